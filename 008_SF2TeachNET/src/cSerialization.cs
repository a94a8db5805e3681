/*
 * Turns an arbitrary object, a Cvb image, a Cvb pixel list and two ShapeFinder parameter structs
 * into data that BinaryFormatter can write to a file or to a stream the caller supplies, and
 * rebuilds them from it. Each wrapper class writes a type-name tag, the version string "1.0" and a
 * size, followed by its payload as plain managed values: a byte array, a two-dimensional double
 * array, or separately named numbers. Its private deserialization constructor checks the tag and
 * reverses the conversion. The base class caches the managed form, which is computed on first
 * access through the subclass's GetManagedData. Reading attaches a binder that limits which types
 * the stream may name.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace SF2TeachNET
{
    /// <summary>
    /// Base class for the wrappers; holds the cached managed form and the file and stream entry
    /// points shared by every subclass.
    /// </summary>
    public abstract class cSerialization
    {
        /// <summary>
        /// Subclass constructors set this directly, and the ManagedData getter fills it lazily;
        /// null means the form has not been produced yet.
        /// </summary>
        protected object m_ManagedData;

        /// <summary>
        /// Subclasses return a BinaryFormatter-friendly copy of their payload, or null when there
        /// is nothing valid to store.
        /// </summary>
        protected abstract object GetManagedData();

        public object ManagedData
        {
            get
            {
                // While the cached value stays null, GetManagedData runs again on every access;
                // once it is non-null, later changes to the wrapped object no longer reach it.
                if (m_ManagedData == null)
                {
                    m_ManagedData = GetManagedData();
                }
                return m_ManagedData;
            }
        }

        public void Serialize(string Filename)
        {
            string sFilename;
            BinaryFormatter oFormatter;

            sFilename = Filename;
            // FileMode.Create replaces an existing file of that name or creates a new one.
            Stream oStream = File.Open(sFilename, FileMode.Create, FileAccess.ReadWrite);
            oFormatter = new BinaryFormatter();
            // Because each subclass implements ISerializable, the formatter calls its
            // GetObjectData here instead of copying fields.
            oFormatter.Serialize(oStream, this);
            oStream.Close();
        }

        /// <summary>
        /// Writes into the caller's stream without closing it, so the caller can write several
        /// wrappers one after another and owns the stream's lifetime.
        /// </summary>
        public void Serialize(ref Stream s, ref BinaryFormatter bf)
        {
            bf.Serialize(s, this);
        }

        public static object DeSerialize(string Filename)
        {
            string sFilename;
            BinaryFormatter oFormatter;
            object obj;

            sFilename = Filename;
            // FileMode.Open throws if the file does not exist.
            Stream oStream = File.Open(sFilename, FileMode.Open, FileAccess.ReadWrite);
            oFormatter = new BinaryFormatter();
            // The binder is set before Deserialize so that every type name in the file is checked
            // as it is resolved.
            oFormatter.Binder = new cAllowedTypesBinder();
            // The cast throws InvalidCastException if the root object in the file is not one of
            // the wrapper classes.
            obj = (cSerialization)oFormatter.Deserialize(oStream);
            oStream.Close();

            return obj;
        }

        public static object DeSerialize(ref Stream s, ref BinaryFormatter bf)
        {
            object obj;

            // Replaces any binder the caller had set on bf, and it remains attached after this
            // method returns.
            bf.Binder = new cAllowedTypesBinder();
            obj = (cSerialization)bf.Deserialize(s);

            return obj;
        }

        /// <summary>
        /// Resolves each type named in the stream and rejects any type that IsAllowed does not
        /// accept by throwing SerializationException.
        /// </summary>
        private sealed class cAllowedTypesBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                // The name is assembly-qualified, and throwOnError is false, so an unknown type
                // yields null and takes the same rejection path.
                Type t = Type.GetType(typeName + ", " + assemblyName, false);
                if (t == null || !IsAllowed(t))
                {
                    throw new SerializationException("Unexpected type in settings file: " + typeName);
                }
                return t;
            }

            private static bool IsAllowed(Type t)
            {
                // Arrays are reduced to their element type, so byte[] checks as byte and double[,]
                // as double, and both pass as primitives.
                while (t.IsArray)
                {
                    t = t.GetElementType();
                }
                // Types from other assemblies are rejected unless they are primitive, string,
                // decimal or DateTime. An object stored through cSerializationManagedObject must
                // therefore have a type from this assembly or one of these kinds to be read back.
                return t.Assembly == typeof(cSerialization).Assembly || t.IsPrimitive || t == typeof(string) || t == typeof(decimal) || t == typeof(DateTime);
            }
        }
    }

    /// <summary>
    /// Stores any object unchanged under "Data", so the object itself must be serializable by
    /// BinaryFormatter.
    /// </summary>
    [Serializable]
    public class cSerializationManagedObject : cSerialization, ISerializable
    {
        public cSerializationManagedObject()
        {
        }

        public cSerializationManagedObject(object Data)
        {
            m_ManagedData = Data;
        }

        /// <summary>
        /// Builds the wrapper and writes it to the stream at once.
        /// </summary>
        public cSerializationManagedObject(object Data, ref Stream s, ref BinaryFormatter bf)
        {
            m_ManagedData = Data;
            Serialize(ref s, ref bf);
        }

        /// <summary>
        /// Called by the formatter on reading. A tag written by a different wrapper class throws;
        /// any version other than "1.0" leaves the payload null without an error.
        /// </summary>
        private cSerializationManagedObject(SerializationInfo info, StreamingContext c)
        {
            string retrievedType;
            string Version;
            int iDataSize;

            retrievedType = info.GetString("Type");
            if (retrievedType != this.GetType().ToString())
            {
                throw new System.Exception("Invalid datatype during deserialization!");
            }

            Version = info.GetString("Version");
            if (Version == "1.0")
            {
                iDataSize = info.GetInt32("Size");
                m_ManagedData = info.GetValue("Data", typeof(object));
            }
        }

        /// <summary>
        /// Throws if there is no payload, so a wrapper built with the parameterless constructor
        /// cannot be written.
        /// </summary>
        protected void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (ManagedData == null)
            {
                throw new System.Exception("Conversion Failed during serialization!");
            }

            // the information to be serialized goes here.
            info.AddValue("Type", this.GetType().ToString());
            info.AddValue("Version", "1.0");
            info.AddValue("Size", Microsoft.VisualBasic.Strings.Len(ManagedData));
            info.AddValue("Data", ManagedData);
        }

        /// <summary>
        /// The explicit interface method is what the formatter calls; it forwards to the protected
        /// method.
        /// </summary>
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            GetObjectData(info, context);
        }

        /// <summary>
        /// Returns whatever the constructor stored.
        /// </summary>
        protected override object GetManagedData()
        {
            return m_ManagedData;
        }
    }

    /// <summary>
    /// Stores a Cvb image as the byte array that Cvb's ImageToMemory produces, and rebuilds the
    /// image from that array when read.
    /// </summary>
    [Serializable]
    public class cSerializationCVBimage : cSerialization, ISerializable
    {
        private Cvb.Image.IMG m_Image;

        public Cvb.Image.IMG Image
        {
            get
            {
                return m_Image;
            }
        }

        public cSerializationCVBimage()
        {
        }

        public cSerializationCVBimage(Cvb.Image.IMG Image)
        {
            m_Image = Image;
        }

        /// <summary>
        /// Builds the wrapper and writes it immediately; the image conversion happens during that
        /// write through ManagedData.
        /// </summary>
        public cSerializationCVBimage(Cvb.Image.IMG Image, ref Stream s, ref BinaryFormatter bf)
        {
            m_Image = Image;
            Serialize(ref s, ref bf);
        }

        private cSerializationCVBimage(SerializationInfo info, StreamingContext c)
        {
            string retrievedType;
            string Version;
            int iDataSize;

            retrievedType = info.GetString("Type");
            if (retrievedType != this.GetType().ToString())
            {
                throw new System.Exception("Invalid datatype during deserialization!");
            }

            Version = info.GetString("Version");
            if (Version == "1.0")
            {
                iDataSize = info.GetInt32("Size");
                // A size of -1 is written when the image was invalid. No "Data" entry exists in
                // that case, and the image becomes the handle ToCvbIMG builds from zero.
                if (iDataSize == -1)
                {
                    m_ManagedData = null;
                    m_Image = Cvb.Image.ToCvbIMG(0);
                }
                else
                {
                    // byte[] passes the binder because its element type is primitive.
                    m_ManagedData = info.GetValue("Data", typeof(byte[]));
                    byte[] saveArray = (byte[])m_ManagedData;
                    m_Image = SaveArrayToImageObject(ref saveArray);
                    // Keeping the byte array as the cached form lets a later write reuse it
                    // without converting the image again.
                    m_ManagedData = saveArray;
                }
            }
        }

        /// <summary>
        /// Reading ManagedData here triggers the image-to-bytes conversion the first time the
        /// wrapper is written.
        /// </summary>
        protected void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // the information to be serialized goes here.

            if (ManagedData == null)
            {
                info.AddValue("Type", this.GetType().ToString());
                info.AddValue("Version", "1.0");
                // Matches the -1 branch of the deserialization constructor.
                info.AddValue("Size", -1);
            }
            else
            {
                info.AddValue("Type", this.GetType().ToString());
                info.AddValue("Version", "1.0");
                // The array length is the Cvb memory size plus one (see ImageObjectToSaveArray).
                info.AddValue("Size", ((Array)ManagedData).Length);
                info.AddValue("Data", ManagedData);
            }
        }

        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            GetObjectData(info, context);
        }

        /// <summary>
        /// Returns null for an invalid image, which makes GetObjectData write the -1 form instead
        /// of converting.
        /// </summary>
        protected override object GetManagedData()
        {
            if (!Cvb.Image.IsImage(Cvb.Image.ToCvbOBJ(m_Image)))
            {
                return null;
            }

            return ImageObjectToSaveArray(m_Image);
        }

        /// <summary>
        /// Asks Cvb for the serialized size, lets Cvb write the image into an unmanaged buffer of
        /// that size, and copies it into a managed array one byte longer. For a size of 1000, the
        /// array has 1001 bytes, bytes 0 to 999 are copied, and byte 1000 stays zero.
        /// </summary>
        private byte[] ImageObjectToSaveArray(Cvb.Image.IMG img)
        {
            long iMemorySize = 0;
            byte[] bByteArray;
            IntPtr iMemPointer;

            // get memory size for an Image
            Cvb.Image.ImageToMemorySize(img, ref iMemorySize);
            // allocate memory
            bByteArray = new byte[checked((int)iMemorySize + 1)];
            // Each checked cast throws OverflowException when the size does not fit in an int; the
            // +1 above can overflow on its own at int.MaxValue.
            iMemPointer = System.Runtime.InteropServices.Marshal.AllocHGlobal(checked((int)iMemorySize));
            // Image to Memoy conversion
            Cvb.Image.ImageToMemory(img, iMemPointer, iMemorySize);
            // We need the following command to make the data accessible to .Net.
            // Please notice that you transfer the data from Unmanaged Memory to Managed Memory
            System.Runtime.InteropServices.Marshal.Copy(iMemPointer, bByteArray, 0, checked((int)iMemorySize));
            // The unmanaged buffer is released once its contents are in the managed array.
            System.Runtime.InteropServices.Marshal.FreeHGlobal(iMemPointer);

            return bByteArray;
        }

        /// <summary>
        /// Copies the whole array into an unmanaged buffer, including the trailing byte added when
        /// saving. It passes that length to MemoryToImage, which fills Image through its ref
        /// parameter, and frees the buffer as soon as the call returns.
        /// </summary>
        private Cvb.Image.IMG SaveArrayToImageObject(ref byte[] SaveArray)
        {
            Cvb.Image.IMG Image = null;
            IntPtr Pointer;
            Pointer = System.Runtime.InteropServices.Marshal.AllocHGlobal(SaveArray.Length);
            System.Runtime.InteropServices.Marshal.Copy(SaveArray, 0, Pointer, SaveArray.Length);
            Cvb.Image.MemoryToImage(Pointer, SaveArray.Length, ref Image);
            System.Runtime.InteropServices.Marshal.FreeHGlobal(Pointer);

            return Image;
        }
    }

    /// <summary>
    /// Writes the symmetry parameters as five separate numbers, Data0 to Data4, so the binder never
    /// has to resolve the Cvb struct type itself.
    /// </summary>
    [Serializable]
    public class cSerializationSF2SymmetryParams : cSerialization, ISerializable
    {
        private Cvb.ShapeFinder.SF2.TSymmetryParams m_SymmetryParams;

        public Cvb.ShapeFinder.SF2.TSymmetryParams SymmetryParams
        {
            get
            {
                return m_SymmetryParams;
            }
        }

        public cSerializationSF2SymmetryParams()
        {
        }

        /// <summary>
        /// Both fields are set so that ManagedData is non-null and GetObjectData can write without
        /// raising its exception.
        /// </summary>
        public cSerializationSF2SymmetryParams(Cvb.ShapeFinder.SF2.TSymmetryParams Data)
        {
            m_ManagedData = Data;
            m_SymmetryParams = Data;
        }

        public cSerializationSF2SymmetryParams(Cvb.ShapeFinder.SF2.TSymmetryParams Data, ref Stream s, ref BinaryFormatter bf)
        {
            m_ManagedData = Data;
            m_SymmetryParams = Data;
            Serialize(ref s, ref bf);
        }

        /// <summary>
        /// The keys must stay paired with GetObjectData: Data0 and Data1 are A0 and A1, Data2 and
        /// Data3 are R0 and R1, and Data4 is ContrastMode.
        /// </summary>
        private cSerializationSF2SymmetryParams(SerializationInfo info, StreamingContext c)
        {
            string retrievedType;
            string Version;
            int iDataSize;

            retrievedType = info.GetString("Type");
            if (retrievedType != this.GetType().ToString())
            {
                throw new System.Exception("Invalid datatype during deserialization!");
            }

            Version = info.GetString("Version");
            if (Version == "1.0")
            {
                iDataSize = info.GetInt32("Size");
                m_SymmetryParams.A0 = info.GetDouble("Data0");
                m_SymmetryParams.A1 = info.GetDouble("Data1");
                m_SymmetryParams.R0 = info.GetDouble("Data2");
                m_SymmetryParams.R1 = info.GetDouble("Data3");
                m_SymmetryParams.ContrastMode = info.GetInt32("Data4");
                // Setting the cached form lets this instance be written again after reading.
                m_ManagedData = m_SymmetryParams;
            }
        }

        /// <summary>
        /// Values are written from m_SymmetryParams; ManagedData only serves for the null check, so
        /// the parameterless constructor leads to the exception below.
        /// </summary>
        protected void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (ManagedData == null)
            {
                throw new System.Exception("Conversion Failed during serialization!");
            }

            // the information to be serialized goes here.
            info.AddValue("Type", this.GetType().ToString());
            info.AddValue("Version", "1.0");
            info.AddValue("Size", Microsoft.VisualBasic.Strings.Len(ManagedData));
            info.AddValue("Data0", m_SymmetryParams.A0);
            info.AddValue("Data1", m_SymmetryParams.A1);
            info.AddValue("Data2", m_SymmetryParams.R0);
            info.AddValue("Data3", m_SymmetryParams.R1);
            // ContrastMode is written as an int and read back with GetInt32.
            info.AddValue("Data4", m_SymmetryParams.ContrastMode);
        }

        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            GetObjectData(info, context);
        }

        protected override object GetManagedData()
        {
            return m_ManagedData;
        }
    }

    /// <summary>
    /// Writes the search parameters as seven separately named int values, Data0 to Data6, instead
    /// of the struct itself.
    /// </summary>
    [Serializable]
    public class cSerializationSF2SearchAllParams : cSerialization, ISerializable
    {
        private Cvb.ShapeFinder.SF2.TSearchAllParams m_SearchAllParams;

        public Cvb.ShapeFinder.SF2.TSearchAllParams SearchAllParams
        {
            get
            {
                return m_SearchAllParams;
            }
        }

        public cSerializationSF2SearchAllParams()
        {
        }

        public cSerializationSF2SearchAllParams(Cvb.ShapeFinder.SF2.TSearchAllParams Data)
        {
            m_ManagedData = Data;
            m_SearchAllParams = Data;
        }

        public cSerializationSF2SearchAllParams(Cvb.ShapeFinder.SF2.TSearchAllParams Data, ref Stream s, ref BinaryFormatter bf)
        {
            m_ManagedData = Data;
            m_SearchAllParams = Data;
            Serialize(ref s, ref bf);
        }

        /// <summary>
        /// Same tag and version checks as the other wrappers; on "1.0" each field is read back from
        /// its Data key.
        /// </summary>
        private cSerializationSF2SearchAllParams(SerializationInfo info, StreamingContext c)
        {
            string retrievedType;
            string Version;
            int iDataSize;

            retrievedType = info.GetString("Type");
            if (retrievedType != this.GetType().ToString())
            {
                throw new System.Exception("Invalid datatype during deserialization!");
            }

            Version = info.GetString("Version");
            if (Version == "1.0")
            {
                iDataSize = info.GetInt32("Size");
                // Key order must match GetObjectData: Data0 is MaxNumSolutions, Data1
                // MinimalThreshold, Data2 RelativeThreshold, Data3 Precision, and Data4 to Data6
                // are LocA, LocR and LocXY.
                m_SearchAllParams.MaxNumSolutions = info.GetInt32("Data0");
                m_SearchAllParams.MinimalThreshold = info.GetInt32("Data1");
                m_SearchAllParams.RelativeThreshold = info.GetInt32("Data2");
                m_SearchAllParams.Precision = info.GetInt32("Data3");
                m_SearchAllParams.LocA = info.GetInt32("Data4");
                m_SearchAllParams.LocR = info.GetInt32("Data5");
                m_SearchAllParams.LocXY = info.GetInt32("Data6");
                // Setting the cached form lets a read-back instance be written again.
                m_ManagedData = m_SearchAllParams;
            }
        }

        /// <summary>
        /// Values are taken from m_SearchAllParams; ManagedData only gates the exception for a
        /// wrapper with no data.
        /// </summary>
        protected void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (ManagedData == null)
            {
                throw new System.Exception("Conversion Failed during serialization!");
            }

            // the information to be serialized goes here.
            info.AddValue("Type", this.GetType().ToString());
            info.AddValue("Version", "1.0");
            info.AddValue("Size", Microsoft.VisualBasic.Strings.Len(ManagedData));
            info.AddValue("Data0", m_SearchAllParams.MaxNumSolutions);
            info.AddValue("Data1", m_SearchAllParams.MinimalThreshold);
            info.AddValue("Data2", m_SearchAllParams.RelativeThreshold);
            info.AddValue("Data3", m_SearchAllParams.Precision);
            info.AddValue("Data4", m_SearchAllParams.LocA);
            info.AddValue("Data5", m_SearchAllParams.LocR);
            info.AddValue("Data6", m_SearchAllParams.LocXY);
        }

        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            GetObjectData(info, context);
        }

        protected override object GetManagedData()
        {
            return m_ManagedData;
        }
    }

    /// <summary>
    /// Stores a Cvb pixel list as a double[,] in which each row is one pixel and each column one
    /// coordinate, and rebuilds the list from it when read.
    /// </summary>
    [Serializable]
    public class cSerializationCVBpixelList : cSerialization, ISerializable
    {
        private Cvb.Image.PIXELLIST m_PixelList;

        public Cvb.Image.PIXELLIST PixelList
        {
            get
            {
                return m_PixelList;
            }
        }

        public cSerializationCVBpixelList()
        {
        }

        public cSerializationCVBpixelList(Cvb.Image.PIXELLIST PixelList)
        {
            m_PixelList = PixelList;
        }

        /// <summary>
        /// Builds the wrapper and writes it immediately, converting the pixel list through
        /// ManagedData.
        /// </summary>
        public cSerializationCVBpixelList(Cvb.Image.PIXELLIST PixelList, ref Stream s, ref BinaryFormatter bf)
        {
            m_PixelList = PixelList;
            Serialize(ref s, ref bf);
        }

        private cSerializationCVBpixelList(SerializationInfo info, StreamingContext c)
        {
            string retrievedType;
            string Version;
            int iDataSize;

            retrievedType = info.GetString("Type");
            if (retrievedType != this.GetType().ToString())
            {
                throw new System.Exception("Invalid datatype during deserialization!");
            }

            Version = info.GetString("Version");
            if (Version == "1.0")
            {
                iDataSize = info.GetInt32("Size");
                // The -1 size marks an invalid pixel list; m_PixelList is then left at its default
                // value.
                if (iDataSize == -1)
                {
                    m_ManagedData = null;
                }
                else
                {
                    // double[,] passes the binder because its element type is primitive.
                    m_ManagedData = info.GetValue("Data", typeof(double[,]));
                    double[,] saveArray = (double[,])m_ManagedData;
                    m_PixelList = SaveArrayToPixelList(ref saveArray);
                    // The array is kept as the cached form, so a second write skips the
                    // conversion.
                    m_ManagedData = saveArray;
                }
            }
        }

        protected void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // the information to be serialized goes here.

            if (ManagedData == null)
            {
                info.AddValue("Type", this.GetType().ToString());
                info.AddValue("Version", "1.0");
                info.AddValue("Size", -1);
            }
            else
            {
                info.AddValue("Type", this.GetType().ToString());
                info.AddValue("Version", "1.0");
                // Length of a two-dimensional array is its total element count, for example 10
                // pixels of dimension 3 give 30; reading uses the array bounds instead.
                info.AddValue("Size", ((Array)ManagedData).Length);
                info.AddValue("Data", ManagedData);
            }
        }

        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            GetObjectData(info, context);
        }

        /// <summary>
        /// Returns null when Cvb does not recognise the object as a pixel list, which makes
        /// GetObjectData write the -1 form.
        /// </summary>
        protected override object GetManagedData()
        {
            if (!Cvb.Image.IsPixels(Cvb.Image.ToCvbOBJ(m_PixelList)))
            {
                return null;
            }

            return PixelListToSaveArray(m_PixelList);
        }

        /// <summary>
        /// Reads the count and dimension, then fetches each pixel with ListPixelEx into a buffer
        /// one slot longer than the dimension and copies the first iDimension values into that
        /// pixel's row. Two pixels of dimension 3 give a 2 by 3 array and a buffer of 4.
        /// </summary>
        private double[,] PixelListToSaveArray(Cvb.Image.PIXELLIST PixelList)
        {
            int iCount;
            int iDimension;
            double[,] dSaveArray;
            double[] dPixelList;

            // Create Arrays
            iCount = Cvb.Image.PixelListCount(PixelList);
            iDimension = Cvb.Image.PixelListDimension(PixelList);
            dSaveArray = new double[iCount, iDimension];
            dPixelList = new double[iDimension + 1];

            // Copy into Array
            for (int j = 0; j <= iCount - 1; j++)
            {
                Cvb.Image.ListPixelEx(PixelList, j, ref dPixelList);
                for (int i = 0; i <= iDimension - 1; i++)
                {
                    dSaveArray[j, i] = dPixelList[i];
                }
            }

            return dSaveArray;
        }

        /// <summary>
        /// Creates a list whose dimension is the array's column count and appends each row as one
        /// pixel through a reused buffer. An array with no rows yields an empty list of that
        /// dimension.
        /// </summary>
        private Cvb.Image.PIXELLIST SaveArrayToPixelList(ref double[,] SaveArray)
        {
            int iCount;
            int iDimension;
            Cvb.Image.PIXELLIST PixelList;
            double[] dPixelList;

            // Get Length
            iCount = SaveArray.GetLength(0);
            iDimension = SaveArray.GetLength(1);

            // create Array
            dPixelList = new double[iDimension + 1];
            PixelList = Cvb.Image.CreatePixelList(iDimension);

            // Copy into Array
            for (int j = 0; j <= iCount - 1; j++)
            {
                for (int i = 0; i <= iDimension - 1; i++)
                {
                    dPixelList[i] = SaveArray[j, i];
                }
                // The buffer is one slot longer than the dimension; only its first iDimension
                // entries are set from the row.
                Cvb.Image.AddPixel(PixelList, dPixelList);
            }

            return PixelList;
        }
    }
}
