using System;

namespace MovieInteractive2
{
    /// <summary>
    /// Raised by the input and output tiles when their image or configuration changed.
    /// </summary>
    public delegate void MyEvent();

    /// <summary>
    /// Raised for every acquired frame; false ends the acquisition loop.
    /// </summary>
    public delegate bool MyEventBool();

    /// <summary>
    /// An image source of the input panel: a camera driver, an emulator or a video file.
    /// </summary>
    public interface IInputBase
    {
        /// <summary>The image the source acquires into.</summary>
        Cvb.Image.IMG TheImage { get; set; }
        bool Grab { get; set; }
        bool CanAcquire { get; }
        bool CanEnumerateImages { get; }
        /// <summary>Index of the current frame; -1 for camera inputs.</summary>
        int FrameNumber { get; set; }
        int NumFrames { get; }
        string MetaData { get; set; }
        bool MetaDataAvailable { get; }
        bool GenerateMetaData { get; set; }
        void Flush();
    }

    /// <summary>
    /// A recording target of the output panel.
    /// </summary>
    public interface IOutputBase
    {
        string DefaultDirectory { get; set; }
        string Compressor { get; set; }
        string Filename { get; set; }
        /// <summary>Time between two frames of the recording in milliseconds.</summary>
        uint FrameTime { get; set; }
        bool Available { get; set; }
        int NumFramesRecorded { get; }
        Cvb.Movie2Recorder Recorder { get; }
        /// <summary>Says whether frames of this image's format can be recorded.</summary>
        bool AcceptInputImage(Cvb.Image.IMG image);
        void Flush();
        /// <summary>Opens the recording for frames like the given one; returns the image the input
        /// acquires into while recording, null when the recording cannot be opened.</summary>
        Cvb.Image.IMG BeginRecording(IInputBase input, Cvb.Image.IMG image);
        /// <summary>Records a frame; false ends the acquisition.</summary>
        bool AddFrame(IInputBase input, Cvb.Image.IMG image);
        /// <summary>Finishes the recording; returns the image the input goes on with, null on failure.</summary>
        Cvb.Image.IMG EndRecording();
        Cvb.Image.IMG CancelRecording();
    }
}
