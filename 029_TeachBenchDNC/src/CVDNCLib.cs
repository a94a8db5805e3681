/*
 * Declares P/Invoke entry points into two native libraries: one builds, edits, stores and renders
 * a set of samples generated from a model mesh, and the other teaches a finder from such a set.
 * Native objects travel as opaque IntPtr handles, so a handle from Create, CreateSamplesFromFile
 * or GetModel is what the other sample calls take. Every call returns the native int status
 * unchanged and delivers its data through out parameters. GetModelname is the only managed body,
 * turning a native wide-string buffer into a string.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using Stemmer.Cvb;
using Stemmer.Cvb.Dnc;

namespace TeachBench.DNC
{
    class CVDNCLib
    {
        /// <summary>
        /// The sample functions bind to this library name, while the finder functions below use
        /// DNCFINDERLIB instead.
        /// </summary>
        private const string DllName = "CVDNCSamples";
        public const string DNCFINDERLIB = "CVDNCFind";
        
        [DllImport( DllName, EntryPoint = "DNCSCreate" )]
        public static extern int Create( out IntPtr samples );

        [DllImport( DllName, EntryPoint = "DNCSCreateFromFileW" )]
        public static extern int CreateSamplesFromFile( [MarshalAs( UnmanagedType.LPWStr )] string fileName, out IntPtr samples );

        [DllImport( DllName, EntryPoint = "DNCSClear" )]
        public static extern int Clear( IntPtr samples );

        [DllImport( DllName, EntryPoint = "DNCSDeleteSample" )]
        public static extern int DeleteSample( IntPtr samples, int sampleIndex );

        [DllImport( DllName, EntryPoint = "DNCSGetNumSamples" )]
        public static extern int GetNumSamples( IntPtr sample );

        /// <summary>
        /// Reads one sample's stored settings: resolution, the alpha, beta and gamma angles, the
        /// camera longitude, latitude and roll, plus the cog and delta points.
        /// </summary>
        [DllImport( DllName, EntryPoint = "DNCSGetSampleData" )]
        public static extern int GetSampleData( IntPtr samples, int sampleIndex,
            out double resolution, out double alpha, out double beta, out double gamma, out double camLong, out double camLat, out double camRoll, out Point3Dd cog, out Point3Dd delta );

        [DllImport( DllName, EntryPoint = "DNCSGetSamplePointcloud" )]
        public static extern int GetSamplePointCloud( IntPtr samples, int sampleIndex, IntPtr v, out double theta, out IntPtr pointCloud );

        [DllImport( DllName, EntryPoint = "DNCSSaveW" )]
        public static extern int Save( IntPtr samples, [MarshalAs( UnmanagedType.LPWStr )] string fileName );

        [DllImport( DllName, EntryPoint = "DNCSLoadW" )]
        public static extern int Load( IntPtr samples, [MarshalAs( UnmanagedType.LPWStr )] string fileName );

        [DllImport( DllName, EntryPoint = "DNCSSetModelnameW" )]
        public static extern int SetModelname( IntPtr samples, [MarshalAs( UnmanagedType.LPWStr )] string modelName );

        /// <summary>
        /// Call this before GetModelname so that the buffer can be sized from modelnameLength.
        /// </summary>
        [DllImport( DllName, EntryPoint = "DNCSGetModelnameLength" )]
        public static extern int GetModelnameLength( IntPtr samples, out uint modelnameLength );

        /// <summary>
        /// The string is copied through a buffer of maxLen characters; maxLen should come from GetModelnameLength.
        /// </summary>
        public static int GetModelname( IntPtr samples, out string modelName, uint maxLen )
        {
            // maxLen is cast unchecked, so a value above int.MaxValue turns negative and the
            // StringBuilder constructor throws before any native call is made.
            var buffer = new StringBuilder( (int)maxLen );
            int result = GetModelnameNative( samples, buffer, maxLen );
            // modelName is set even when result reports a failure, holding whatever text the
            // native call left in the buffer.
            modelName = buffer.ToString();
            return result;
        }

        [DllImport( DllName, EntryPoint = "DNCSGetModelnameW" )]
        private static extern int GetModelnameNative( IntPtr samples, [MarshalAs( UnmanagedType.LPWStr )] StringBuilder modelName, uint maxLen );

        /// <summary>
        /// The angles and camera pose are the same quantities that GetSampleData reads back, and
        /// the new sample's position comes out in sampleIndex.
        /// </summary>
        [DllImport( DllName, EntryPoint = "DNCSGenerateSample" )]
        public static extern int GenerateSample( IntPtr samples, double alpha, double beta, double gamma, double camLong, double camLat, double camRoll, out int sampleIndex );
        
        [DllImport( DllName, EntryPoint = "DNCSSetModel" )]
        public static extern int SetModel( IntPtr samples, IntPtr mesh );

        [DllImport( DllName, EntryPoint = "DNCSGetModel" )]
        public static extern int GetModel( IntPtr samples, out IntPtr mesh );

        [DllImport( DllName, EntryPoint = "DNCSSetResolution" )]
        public static extern int SetResolution( IntPtr samples, double pixPerMm );

        [DllImport(DllName, EntryPoint = "DNCSGetResolution")]
        public static extern int GetResolution(IntPtr samples, out double pixPerMm);

        [DllImport( DllName, EntryPoint = "DNCSSetFringe" )]
        public static extern int SetFringe( IntPtr samples, double fringeMm );

        [DllImport(DllName, EntryPoint = "DNCSGetFringe")]
        public static extern int GetFringe(IntPtr samples, out double fringeMm);

        [DllImport( DllName, EntryPoint = "DNCSCreate24bitImage" )]
        public static extern int Create24bitImage( IntPtr samples, int idx, out IntPtr image );

        [DllImport( DllName, EntryPoint = "DNCSGetZMapPlanes" )]
        public static extern int GetZMapPlanes( IntPtr samples, int idx, out IntPtr planeX, out IntPtr planeY, out IntPtr planeZ );

        [DllImport( DllName, EntryPoint = "DNCSGetSampleList" )]
        public static extern int GetSampleList( IntPtr samples, out IntPtr sampleList );

        /// <summary>
        /// This delegate is marshaled to the native teach call as a function pointer and receives
        /// the done and total counts and the pPrivate pointer.
        /// </summary>
        public delegate bool TeachCallback( int done, int total, IntPtr pPrivate );

        /// <summary>
        /// Takes a sample set handle and TeachParameters by value, yields the finder handle, and is
        /// given callbackFunc and pPrivate for progress calls.
        /// </summary>
        [DllImport(DNCFINDERLIB, EntryPoint = "CVDNCCreateFromSamples")]
        public static extern int CreateFinderFromSamples(IntPtr samples, TeachParameters teachParams, out IntPtr finder, TeachCallback callbackFunc, IntPtr pPrivate);

        

        /// <summary>
        /// Reads resolution, fringe and TeachParameters out of a finder handle, alongside the
        /// sample set's own GetResolution and GetFringe.
        /// </summary>
        [DllImport(DNCFINDERLIB, EntryPoint = "CVDNCGetTeachParams")]
        public static extern int GetTeachParams(IntPtr finder, out double resolution, out double fringe, out TeachParameters teachParams);
    }
}
