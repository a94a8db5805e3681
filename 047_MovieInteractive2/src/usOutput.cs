/*
 * WinForms tiles of the output panel, each wrapping a Movie2Recorder and implementing IOutputBase.
 * Clicking an available tile asks for a target file, checks the tile and raises OnConfigured.
 * During a recording the caller calls BeginRecording, then AddFrame for each frame, then
 * EndRecording or CancelRecording. The base class passes these calls to the overridable Open,
 * Store and Close steps, which the subclasses replace to write a video file, a raw video, one
 * bitmap per frame, or a ring buffer kept in memory and written at Close. OnEndRecording tells the
 * owner when an output ends the recording by itself.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Cvb;

namespace MovieInteractive2
{
    /// <summary>
    /// Tile of the output panel. A click asks for the target file; the tile is then checked and raises
    /// OnConfigured. The subclasses say how the frames handed in while recording are stored.
    /// </summary>
    public abstract class usOutputBase : UserControl, IOutputBase
    {
        private Label m_lblToolTipLabel;
        /// <summary>
        /// Starts at the user's documents folder and later follows the folder of each chosen file.
        /// </summary>
        private string m_sDefaultDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
        private string m_sFilename;
        private string m_sCompressor = "No Compression";
        /// <summary>
        /// The default of 40 ms gives 25 frames per second until the owner sets FrameTime.
        /// </summary>
        private uint m_uiFrameTime = 40;
        private bool m_bAvailable = true;
        private bool m_bChecked;
        private int m_nNumFramesRecorded;
        /// <summary>
        /// Stored at BeginRecording so that EndRecording and CancelRecording can return the input's
        /// image.
        /// </summary>
        private IInputBase m_Input;
        private Cvb.Image.IMG m_Img;
        /// <summary>
        /// Created once per tile with the engine the subclass passes in, and disposed together with
        /// the control.
        /// </summary>
        protected readonly Movie2Recorder m_Recorder;

        protected usOutputBase(string title, Movie2Recorder.RecordingEngineType engine)
        {
            InitializeComponent();
            label1.Text = title;
            m_Recorder = new Movie2Recorder(engine);
        }

        #region Properties
        [Category("Custom"), Description("Returns a default tooltip for this component.")]
        public abstract string ToolTip { get; }

        /// <summary>Filter of the file dialog that asks for the target.</summary>
        protected abstract string FileFilter { get; }

        [Category("Custom"), Description("Gets and returns a label to display the tooltip for this component.")]
        public Label ToolTipLabel
        {
            get { return m_lblToolTipLabel; }
            set { m_lblToolTipLabel = value; }
        }

        [Category("Custom"), Description("Sets or returns the default directory of the output files.")]
        public string DefaultDirectory
        {
            get { return m_sDefaultDirectory; }
            set { m_sDefaultDirectory = value; }
        }

        [Category("Custom"), Description("Sets or returns the name of the compressor.")]
        public string Compressor
        {
            get { return m_sCompressor; }
            set { m_sCompressor = value; }
        }

        [Category("Custom"), Description("Sets or returns the output file.")]
        public string Filename
        {
            get { return m_sFilename; }
            set
            {
                m_sFilename = value;
                // The label shows only the file name, e.g. "clip.avi" for a full path.
                lblFile.Text = string.IsNullOrEmpty(value) ? "" : Path.GetFileName(value);
                // fMain hands the chosen file to every output, so all of them share its folder.
                string folder = string.IsNullOrEmpty(value) ? null : Path.GetDirectoryName(value);
                // A bare file name has no folder part, so the previous default directory is kept.
                if (!string.IsNullOrEmpty(folder))
                    m_sDefaultDirectory = folder;
            }
        }

        [Category("Custom"), Description("Sets or returns the time between two frames in milliseconds.")]
        public uint FrameTime
        {
            get { return m_uiFrameTime; }
            set { m_uiFrameTime = value; }
        }

        [Category("Custom"), Description("Sets or returns whether the output can record the current image format.")]
        public bool Available
        {
            get { return m_bAvailable; }
            set
            {
                m_bAvailable = value;
                // Gray when unavailable, turquoise when checked, white otherwise; unavailable wins
                // over checked.
                label1.ForeColor = !m_bAvailable ? Color.Gray : m_bChecked ? Color.MediumTurquoise : Color.White;
            }
        }

        [Category("Custom"), Description("Set and returns checked state.")]
        public bool Checked
        {
            get { return m_bChecked; }
            set
            {
                m_bChecked = value;
                // Reassigning Available repaints the title in the colour for the new checked
                // state.
                Available = m_bAvailable;
            }
        }

        [Category("Custom"), Description("Sets or returns the number of frames the output keeps (ring buffers).")]
        public virtual int NumFrames { get; set; }

        [Category("Custom"), Description("Returns the image the recording was opened for.")]
        public Cvb.Image.IMG TheImage
        {
            get { return m_Img; }
            set { m_Img = value; }
        }

        public int NumFramesRecorded
        {
            get { return m_nNumFramesRecorded; }
        }

        public Movie2Recorder Recorder
        {
            get { return m_Recorder; }
        }
        #endregion

        [Category("Custom Action"), Description("Fires when the output was chosen and configured.")]
        public event MyEvent OnConfigured;
        [Category("Custom Action"), Description("Fires when the output ends the recording by itself.")]
        public event MyEvent OnEndRecording;

        #region Recording
        public virtual bool AcceptInputImage(Cvb.Image.IMG image)
        {
            // By default the recorder decides whether it can take the image's format.
            return m_Recorder.Accepts(image);
        }

        public void Flush()
        {
            // Flush only unchecks the tile; the file name and the folder stay.
            Checked = false;
        }

        public Cvb.Image.IMG BeginRecording(IInputBase input, Cvb.Image.IMG image)
        {
            m_Input = input;
            m_Img = image;
            // The counter restarts, so single-file numbering begins again at 000000.
            m_nNumFramesRecorded = 0;
            // Compressor and frame time are copied into the recorder here, so changing them later
            // does not affect the recording that is starting.
            m_Recorder.Compressor = m_sCompressor;
            m_Recorder.FrameTime = m_uiFrameTime;
            // On success the input keeps acquiring into its own image; null tells the caller the
            // target could not be opened.
            return Open(image) ? input.TheImage : null;
        }

        public bool AddFrame(IInputBase input, Cvb.Image.IMG image)
        {
            // Metadata goes along only when the input is asked to stream it.
            if (!Store(image, input.GenerateMetaData ? input.MetaData : null))
            {
                // A failed store raises OnEndRecording and returns false, which ends the
                // acquisition loop; the failed frame is not counted.
                EndRecordingEvent();
                return false;
            }
            // Counts every frame that Store accepted, including frames the start ring buffer skips
            // once it is full.
            m_nNumFramesRecorded++;
            return true;
        }

        public Cvb.Image.IMG EndRecording()
        {
            // Null tells the caller the target could not be finished.
            return Close() ? m_Input.TheImage : null;
        }

        public Cvb.Image.IMG CancelRecording()
        {
            // The result of Close is ignored, so a cancelled recording always returns the input's
            // image.
            Close();
            return m_Input.TheImage;
        }

        protected void EndRecordingEvent()
        {
            if (OnEndRecording != null)
                OnEndRecording();
        }

        /// <summary>Opens the target for frames like the given one.</summary>
        protected virtual bool Open(Cvb.Image.IMG image)
        {
            // The recorder opens the chosen file for frames in the format of the given image.
            return m_Recorder.Start(m_sFilename, image);
        }

        /// <summary>Stores one frame; false on failure.</summary>
        protected virtual bool Store(Cvb.Image.IMG image, string metaData)
        {
            return m_Recorder.AddFrame(image, metaData);
        }

        /// <summary>Finishes the target; false when it could not be written.</summary>
        protected virtual bool Close()
        {
            return m_Recorder.Stop();
        }
        #endregion

        private void usOutput_Click(object sender, EventArgs e)
        {
            // Gray, unavailable tiles ignore clicks.
            if (!m_bAvailable)
                return;
            // Only an existing folder is preset; otherwise the dialog chooses its own starting
            // folder.
            if (Directory.Exists(m_sDefaultDirectory))
                sfd.InitialDirectory = m_sDefaultDirectory;
            sfd.Filter = FileFilter;
            sfd.FileName = string.IsNullOrEmpty(m_sFilename) ? "" : Path.GetFileName(m_sFilename);
            // Cancelling leaves the file name, the checked state and the events unchanged.
            if (sfd.ShowDialog() == DialogResult.OK)
            {
                // The Filename setter also updates the label and the default directory.
                Filename = sfd.FileName;
                Checked = true;
                if (OnConfigured != null)
                    OnConfigured();
            }
        }

        private void usOutput_MouseEnter(object sender, EventArgs e)
        {
            if (m_lblToolTipLabel != null) m_lblToolTipLabel.Text = ToolTip;
        }

        private void usOutput_MouseLeave(object sender, EventArgs e)
        {
            if (m_lblToolTipLabel != null) m_lblToolTipLabel.Text = "";
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                m_Recorder.Dispose();
            base.Dispose(disposing);
        }

        private Label label1;
        private Label lblFile;
        private PictureBox pictureBox1;
        private SaveFileDialog sfd;

        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.lblFile = new Label();
            this.pictureBox1 = new PictureBox();
            this.sfd = new SaveFileDialog();
            ((ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            this.label1.BackColor = Color.Transparent;
            this.label1.Font = new Font("Arial", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = Color.White;
            this.label1.Location = new Point(0, 0);
            this.label1.Name = "label1";
            this.label1.Size = new Size(126, 40);
            this.label1.TextAlign = ContentAlignment.MiddleCenter;
            this.pictureBox1.Image = global::MovieInteractive2.Properties.Resources.EMU11;
            this.pictureBox1.Location = new Point(47, 40);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new Size(33, 33);
            this.pictureBox1.TabStop = false;
            this.lblFile.BackColor = Color.Transparent;
            this.lblFile.Font = new Font("Arial", 8.25F);
            this.lblFile.ForeColor = Color.White;
            this.lblFile.Location = new Point(0, 76);
            this.lblFile.Name = "lblFile";
            this.lblFile.Size = new Size(126, 28);
            this.lblFile.TextAlign = ContentAlignment.TopCenter;
            this.sfd.Title = "Choose the output file";
            this.sfd.OverwritePrompt = true;
            foreach (Control c in new Control[] { this.label1, this.pictureBox1, this.lblFile })
            {
                c.Click += new EventHandler(this.usOutput_Click);
                c.MouseEnter += new EventHandler(this.usOutput_MouseEnter);
                c.MouseLeave += new EventHandler(this.usOutput_MouseLeave);
            }
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.lblFile);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.label1);
            this.Name = "usOutput";
            this.Size = new Size(126, 105);
            this.Click += new EventHandler(this.usOutput_Click);
            this.MouseEnter += new EventHandler(this.usOutput_MouseEnter);
            this.MouseLeave += new EventHandler(this.usOutput_MouseLeave);
            ((ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
        }
    }

    /// <summary>
    /// Records a video file through the compressor.
    /// </summary>
    public class usOutputVideoFile : usOutputBase
    {
        public usOutputVideoFile() : base("Video File", Movie2Recorder.RecordingEngineType.DirectShow) { }

        public override string ToolTip
        {
            get { return "Records the frames into a video file."; }
        }

        protected override string FileFilter
        {
            get { return "Video files|*.avi|All files (*.*)|*.*"; }
        }
    }

    /// <summary>
    /// Records an uncompressed raw video file.
    /// </summary>
    public class usOutputRawVideoFile : usOutputBase
    {
        /// <summary>
        /// Uses the raw video engine; whether a frame format fits is decided by the recorder's
        /// Accepts check.
        /// </summary>
        public usOutputRawVideoFile() : base("Raw Video", Movie2Recorder.RecordingEngineType.RawVideo) { }

        public override string ToolTip
        {
            get { return "Records the frames into a raw video file (8 bit mono or RGB images)."; }
        }

        protected override string FileFilter
        {
            get { return "Raw video files|*.cvrv|All files (*.*)|*.*"; }
        }
    }

    /// <summary>
    /// Stores every frame as a bitmap file: the chosen name with the frame number appended.
    /// </summary>
    public class usOutputSingleFiles : usOutputBase
    {
        public usOutputSingleFiles() : base("Single Files", Movie2Recorder.RecordingEngineType.DirectShow) { }

        public override string ToolTip
        {
            get { return "Stores every frame as a single bitmap file."; }
        }

        protected override string FileFilter
        {
            get { return "Bitmap files|*.bmp"; }
        }

        public override bool AcceptInputImage(Cvb.Image.IMG image)
        {
            // Any valid image is accepted, whatever its format, because each frame is written as
            // its own file.
            return Cvb.Image.IsImage(image);
        }

        /// <summary>Name of the file of the given frame, e.g. "shot_000042.bmp" for "shot.bmp".</summary>
        public string FrameFilename(int frame)
        {
            // Frame 42 of "rec\shot.bmp" gives "rec\shot_000042.bmp"; the extension is always
            // .bmp, and numbers above 999999 get more digits.
            return Path.Combine(Path.GetDirectoryName(Filename), Path.GetFileNameWithoutExtension(Filename) + "_" + frame.ToString("000000") + ".bmp");
        }

        protected override bool Open(Cvb.Image.IMG image)
        {
            // Nothing is opened here; the check only makes sure a name is set and its folder
            // exists, since each frame writes its own file.
            return !string.IsNullOrEmpty(Filename) && Directory.Exists(Path.GetDirectoryName(Path.GetFullPath(Filename)));
        }

        protected override bool Store(Cvb.Image.IMG image, string metaData)
        {
            try
            {
                // NumFramesRecorded is incremented only after this call, so the first frame gets
                // number 0.
                return Cvb.Image.WriteImageFile(image, FrameFilename(NumFramesRecorded));
            }
            catch (IOException)
            {
                // An I/O failure becomes false, which ends the recording through AddFrame.
                return false;
            }
        }

        protected override bool Close()
        {
            // No file stays open between frames, so finishing cannot fail.
            return true;
        }
    }

    /// <summary>
    /// Keeps copies of NumFrames frames in memory and writes them as a video file when the recording
    /// ends.
    /// </summary>
    public abstract class usOutputRingBuffer : usOutputBase
    {
        /// <summary>
        /// Frames and their metadata are kept in two queues that are always enqueued and dequeued
        /// together, so both heads belong to the same frame.
        /// </summary>
        private readonly Queue<Cvb.Image.IMG> m_Frames = new Queue<Cvb.Image.IMG>();
        private readonly Queue<string> m_MetaData = new Queue<string>();

        /// <summary>
        /// Every ring buffer writes its frames through the DirectShow engine when the recording
        /// closes.
        /// </summary>
        protected usOutputRingBuffer(string title) : base(title, Movie2Recorder.RecordingEngineType.DirectShow) { }

        protected override string FileFilter
        {
            get { return "Video files|*.avi|All files (*.*)|*.*"; }
        }

        protected int Count
        {
            get { return m_Frames.Count; }
        }

        protected override bool Open(Cvb.Image.IMG image)
        {
            // Frames left over from an earlier recording are released before the new one starts.
            Clear();
            return !string.IsNullOrEmpty(Filename) && Directory.Exists(Path.GetDirectoryName(Path.GetFullPath(Filename)));
        }

        protected override bool Store(Cvb.Image.IMG image, string metaData)
        {
            Cvb.Image.IMG copy;
            // A duplicate is queued, not the caller's image; if duplication fails, nothing is
            // queued and the recording ends.
            if (!Cvb.Image.CreateDuplicateImage(image, out copy))
                return false;
            m_Frames.Enqueue(copy);
            m_MetaData.Enqueue(metaData);
            return true;
        }

        /// <summary>Drops the oldest frame.</summary>
        protected void DropOldest()
        {
            // The queue owns its copies, so a dropped frame's image is released here.
            Cvb.Image.ReleaseObj(m_Frames.Dequeue());
            m_MetaData.Dequeue();
        }

        protected override bool Close()
        {
            // The video is opened with the oldest kept frame's format; an empty buffer writes
            // nothing and reports failure.
            bool ok = m_Frames.Count > 0 && m_Recorder.Start(Filename, m_Frames.Peek());
            while (m_Frames.Count > 0)
            {
                // After one failure the remaining frames are no longer written, but they are still
                // dequeued and released, so the buffer always ends up empty.
                ok = ok && m_Recorder.AddFrame(m_Frames.Peek(), m_MetaData.Peek());
                DropOldest();
            }
            // Stop runs even after a failure; with three frames where the second fails, the result
            // is false.
            return m_Recorder.Stop() && ok;
        }

        private void Clear()
        {
            while (m_Frames.Count > 0)
                DropOldest();
        }
    }

    /// <summary>
    /// Keeps the first NumFrames frames from the start event on and then ends the recording.
    /// </summary>
    public class usOutputRingBufferStart : usOutputRingBuffer
    {
        public usOutputRingBufferStart() : base("Ring Buffer (Start)") { }

        public override string ToolTip
        {
            get { return "Keeps the given number of frames from the start event on."; }
        }

        protected override bool Store(Cvb.Image.IMG image, string metaData)
        {
            // Once the buffer is full, further frames are skipped but reported as stored, so the
            // loop does not end with a failure.
            if (Count >= NumFrames)
                return true;
            bool ok = base.Store(image, metaData);
            // With NumFrames 100, storing the 100th frame raises OnEndRecording once; later frames
            // are caught by the check above.
            if (Count >= NumFrames)
                EndRecordingEvent();
            return ok;
        }
    }

    /// <summary>
    /// Keeps the last NumFrames frames before the end of the recording.
    /// </summary>
    public class usOutputRingBufferStop : usOutputRingBuffer
    {
        public usOutputRingBufferStop() : base("Ring Buffer (Stop)") { }

        public override string ToolTip
        {
            get { return "Keeps the given number of frames before the stop event."; }
        }

        protected override bool Store(Cvb.Image.IMG image, string metaData)
        {
            bool ok = base.Store(image, metaData);
            // With NumFrames 100, storing the 101st frame drops the oldest, so only the last 100
            // remain; with NumFrames 0 nothing is kept.
            while (Count > NumFrames)
                DropOldest();
            return ok;
        }
    }
}
