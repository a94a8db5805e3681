/*
 * Runs a recorder window in which one of three input controls supplies images, an ordered chain of
 * processing plugins transforms them, and one of five output controls writes them. Each input's
 * OnImageSnapped event lands in OnImageSnapped. That method runs the chain through DoProcessing
 * under m_Lock, stamps a timestamp, shows the result in cvDisplay and, while m_bRecording is set,
 * hands it to m_pOutputBase.AddFrame. The OnImageChanged and OnConfigured handlers choose
 * m_pInputBase and m_pOutputBase, and OnNewInput and OnNewOutput then adjust the other controls.
 * pbGetReady_Click carries a recording from BeginRecording to OnEndRecording or CancelRecording,
 * and defaults are loaded from Properties.Settings at startup and saved at close.
 */
namespace MovieInteractive2
{
    using Cvb;
    using static Cvb.Driver;
    using MovieInteractive2PlugIn;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Globalization;
    using System.IO;
    using System.Runtime.CompilerServices;
    using System.Threading;
    using System.Windows.Forms;

    /// <summary>
    /// OnImageSnapped can run as the acquisition callback, so it posts its UI updates with
    /// BeginInvoke. The plugin list it walks is shared with the button handlers, and m_Lock guards
    /// it.
    /// </summary>
    public class fMain : Form
    {
        private CVBMMCCore.Controls.GradientBox gradientBox1;
        private CVBMMCCore.Controls.GradientBox gradientBox2;
        private CVBMMCCore.Controls.GradientBox gradientBox3;
        private CVBMMCCore.Controls.GradientBox gradientBox4;
        private CVBMMCCore.Controls.GradientBox gradientBox5;
        private AxCVDISPLAYLib.AxCVdisplay cvDisplay;
        private CheckBox cbGenerateMetadata;
        private CheckBox cbGrab;
        private IContainer components;
        public DateTimePicker dtpStartEventTime;
        public DateTimePicker dtpStopEventDurationTime;
        public DateTimePicker dtpStopEventTime;
        /// <summary>
        /// Frames per second shown in the image hint. Zero means no rate has been measured, and it
        /// hides both the rate and the data-rate text. It is refreshed once per
        /// DefaultDataRateCounter preview frames and cleared when grabbing is switched off.
        /// </summary>
        private double m_dFPS;
        /// <summary>
        /// True from a successful BeginRecording until OnEndRecording or a cancel. While it is set,
        /// OnImageSnapped sends frames to the output instead of measuring frame rate, and
        /// OnEndRecording checks it so that a second call does nothing.
        /// </summary>
        private bool m_bRecording;
        /// <summary>
        /// The selected input, set by the three OnImageChanged handlers. It stays null until one of
        /// them fires, and the panels and buttons whose handlers use it stay hidden until
        /// OnNewInput shows them.
        /// </summary>
        private IInputBase m_pInputBase;
        /// <summary>
        /// The output chosen by an OnConfigured handler. Adding or removing a plugin sets it back
        /// to null after re-checking every output against the new processed image, and Get Ready
        /// stays hidden until an output is configured again.
        /// </summary>
        private IOutputBase m_pOutputBase;
        private long m_n64Timestart;
        /// <summary>
        /// Position within the current frame-rate window. At 0 the window's stopwatch is about to
        /// start, and reaching DefaultDataRateCounter closes the window.
        /// </summary>
        private uint m_nFramecounter;
        /// <summary>
        /// Holds each input and output control in a list so that OnNewInput, OnNewOutput and the
        /// plugin handlers can reach every control, flush all but the active one and push shared
        /// defaults to every output.
        /// </summary>
        private List<IInputBase> m_Inputs = new List<IInputBase>();
        private List<IOutputBase> m_Outputs = new List<IOutputBase>();
        /// <summary>
        /// Stopwatch handle created in the constructor and destroyed on close. Watch 0 is started
        /// at creation, and watch 1 is restarted at the start of each frame-rate window in
        /// OnImageSnapped.
        /// </summary>
        private Cvb.Utilities.TIMEWATCH m_tw = (Cvb.Utilities.TIMEWATCH)IntPtr.Zero;
        /// <summary>
        /// Guards lbUsedPlugIns.Items. DoProcessing walks the chain, FlushProcessing empties it and
        /// the Add and Remove handlers change it, each while holding this lock.
        /// </summary>
        private object m_Lock = new object();
        /// <summary>
        /// Finds plugin assemblies at startup, creates a new instance for each Add and closes that
        /// instance again when it leaves the chain.
        /// </summary>
        private PlugInServices m_PlugInServices = new PlugInServices();
        /// <summary>
        /// The stop dialog, set only while a live recording waits in pbGetReady_Click.
        /// OnEndRecording closes it with OK and clears it, and OnImageSnapped reads it to count
        /// frames.
        /// </summary>
        private fStopEvent m_StopEvent;
        private usButton pbGetReady;
        private usButton pbOptions;
        private usButton pbPlugInAdd;
        private usButton pbPlugInConfigure;
        private usButton pbPlugInRemove;
        private usButton pbProcessing;
        private usButton pbStartEvent;
        private usButton pbStopEvent;
        private RadioButton rbCameraTimestamp;
        private RadioButton rbNoTimestamp;
        public RadioButton rbStartEventKeyboard;
        public RadioButton rbStartEventTime;
        public RadioButton rbStopEventDurationFrames;
        public RadioButton rbStopEventDurationTime;
        public RadioButton rbStopEventKeyboard;
        public RadioButton rbStopEventTime;
        private RadioButton rbSystemTimestamp;
        public NumericUpDown nudStopEventDurationFrames;
        private NumericUpDown nudStopEventPostFrames;
        private usInputAVI usInputAVI;
        private usInputEMU usInputEMU;
        private usInputVIN usInputVIN;
        private usOutputRawVideoFile usOutputRawVideoFile;
        private usOutputRingBufferStart usOutputRingBufferStart;
        private usOutputRingBufferStop usOutputRingBufferStop;
        private usOutputSingleFiles usOutputSingleFiles;
        private usOutputVideoFile usOutputVideoFile;

        public fMain()
        {
            this.InitializeComponent();
            // Fills both lists after InitializeComponent has created the controls they hold.
            this.m_Inputs.Add(this.usInputVIN);
            this.m_Inputs.Add(this.usInputEMU);
            this.m_Inputs.Add(this.usInputAVI);
            this.m_Outputs.Add(this.usOutputRingBufferStop);
            this.m_Outputs.Add(this.usOutputRingBufferStart);
            this.m_Outputs.Add(this.usOutputVideoFile);
            this.m_Outputs.Add(this.usOutputRawVideoFile);
            this.m_Outputs.Add(this.usOutputSingleFiles);
            // Every option panel and its tab button stays hidden until an input is chosen, and
            // OnNewInput makes them visible.
            this.panelOptions.Visible = false;
            this.panelStartEvent.Visible = false;
            this.panelStopEvent.Visible = false;
            this.panelProcessing.Visible = false;
            this.pbOptions.Visible = false;
            this.pbStartEvent.Visible = false;
            this.pbStopEvent.Visible = false;
            this.pbProcessing.Visible = false;
            // Tick units are set before watch 0 starts, so every later reading of this handle uses
            // the same unit.
            Cvb.Utilities.TWCreate(out this.m_tw);
            Cvb.Utilities.TWSetUnit(this.m_tw, Cvb.Utilities.TTWUNIT.TTW_TICK);
            Cvb.Utilities.TWStartStopWatch(this.m_tw, 0);
            // A saved directory is applied only if it still exists; otherwise the input keeps its
            // designer default, the user's Personal folder. The same local then holds the AVI, EMU
            // and output directories in turn.
            string defaultDirectoryVIN = Properties.Settings.Default.DefaultDirectoryVIN;
            if (System.IO.Directory.Exists(defaultDirectoryVIN))
            {
                this.usInputVIN.DefaultDirectory = defaultDirectoryVIN;
            }
            defaultDirectoryVIN = Properties.Settings.Default.DefaultDirectoryAVI;
            if (System.IO.Directory.Exists(defaultDirectoryVIN))
            {
                this.usInputAVI.DefaultDirectory = defaultDirectoryVIN;
            }
            defaultDirectoryVIN = Properties.Settings.Default.DefaultDirectoryEMU;
            if (System.IO.Directory.Exists(defaultDirectoryVIN))
            {
                this.usInputEMU.DefaultDirectory = defaultDirectoryVIN;
            }
            string defaultCompressor = Properties.Settings.Default.DefaultCompressor;
            defaultDirectoryVIN = Properties.Settings.Default.DefaultOutputDirectory;
            string defaultOutputFilename = Properties.Settings.Default.DefaultOutputFilename;
            // An empty saved filename leaves info null, which skips the directory test below. A
            // non-empty filename is applied only if its folder exists.
            FileInfo info = null;
            if (defaultOutputFilename != "")
            {
                info = new FileInfo(defaultOutputFilename);
            }
            // Every output gets the same directory, compressor, filename and frame time. The
            // compressor is set unconditionally, which replaces designer values such as the raw
            // video output's "CVRawVideo".
            using (List<IOutputBase>.Enumerator enumerator = this.m_Outputs.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    IOutputBase current = enumerator.Current;
                    if (System.IO.Directory.Exists(defaultDirectoryVIN))
                    {
                        current.DefaultDirectory = defaultDirectoryVIN;
                    }
                    current.Compressor = defaultCompressor;
                    if ((info != null) && System.IO.Directory.Exists(info.DirectoryName))
                    {
                        current.Filename = defaultOutputFilename;
                    }
                    current.FrameTime = Properties.Settings.Default.DefaultFrameTime;
                }
            }
            // Plugin instances are listed in the order of AvailablePlugins, and
            // pbPlugInAdd_Clicked relies on that order when it maps the selected index back with
            // GetAt. The Add button appears only when at least one plugin was found, and the first
            // one is preselected.
            this.m_PlugInServices.FindPlugins();
            foreach (AvailablePlugin current2 in this.m_PlugInServices.AvailablePlugins)
            {
                this.lbAvailablePlugIns.Items.Add(current2.Instance);
            }
            this.lbAvailablePlugIns.DisplayMember = "Name";
            if (this.lbAvailablePlugIns.Items.Count > 0)
            {
                this.lbAvailablePlugIns.SelectedIndex = 0;
                this.pbPlugInAdd.Visible = true;
            }
            // Assigning BackColor raises BackColorChanged, which InitializeComponent has already
            // wired, so fMain_BackColorChanged copies the saved color to the center panel and the
            // four option panels.
            this.BackColor = Properties.Settings.Default.DefaultBackcolor;
            // Sets the display up for viewing only: no left-button mode, every status field off,
            // no user text, and the whole image shown.
            this.cvDisplay.LeftButtonMode = CVDISPLAYLib.LeftButtonMode.LB_NONE;
            this.cvDisplay.StatusCurrentPos = false;
            this.cvDisplay.StatusGrayValue = false;
            this.cvDisplay.StatusScale = false;
            this.cvDisplay.StatusImageSize = false;
            this.cvDisplay.StatusEmpty = false;
            this.cvDisplay.StatusUserText = "";
            this.cvDisplay.DirectDrawEnabled = true;
            this.cvDisplay.DisplayRectPercentage = 100;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Writes the acquisition timestamp into img as "&lt;value&gt; Ticks" at the top-left of
        /// plane 0, using a font file under the %cvb% folder. The value is queried on the input's
        /// image rather than on img, so a chain that returned a new image still gets the input's
        /// stamp. OnNewInput offers this option only when that same query returns 0.
        /// </summary>
        private void CameraTimestampToImage(Cvb.Image.IMG img)
        {
            double status = 0.0;
            IGrab2.G2GetGrabStatus(this.m_pInputBase.TheImage, IGrab2.TGrabInfoCMD.GRAB_INFO_TIMESTAMP, out status);
            TextOut.TextInImage(img, 0, status.ToString() + " Ticks", System.Environment.ExpandEnvironmentVariables(@"%cvb%Applications\Arial12.cvf"), 0, 0);
        }

        /// <summary>
        /// Copies the checkbox into the input. OnNewInput also calls this directly, because setting
        /// Checked to its current value raises no CheckedChanged.
        /// </summary>
        private void cbGenerateMetadata_CheckedChanged(object sender, EventArgs e)
        {
            if (this.m_pInputBase != null)
            {
                this.m_pInputBase.GenerateMetaData = this.cbGenerateMetadata.Checked;
            }
        }

        /// <summary>
        /// Turning grab off clears the frame-rate state, so the hint hides the rate and the next
        /// grab starts a fresh window at counter 0.
        /// </summary>
        private void cbGrab_CheckedChanged(object sender, EventArgs e)
        {
            this.m_pInputBase.Grab = this.cbGrab.Checked;
            if (!this.cbGrab.Checked)
            {
                this.m_n64Timestart = 0L;
                this.m_nFramecounter = 0;
                this.m_dFPS = 0.0;
            }
        }

        /// <summary>
        /// Rebuilds the hint only when the display holds an image and the hint is empty. The
        /// panels' MouseEnter handler empties it, so moving from a panel onto the display fills the
        /// hint once rather than on every move.
        /// </summary>
        private void cvDisplay_MouseMoveEvent(object sender, AxCVDISPLAYLib._DCVdisplayEvents_MouseMoveEvent e)
        {
            Cvb.Image.IMG displayImage = Cvb.Image.ToCvbIMG((Cvb.Image.IMG)cvDisplay.Image);
            if ((Cvb.Image.OBJ)displayImage != (Cvb.Image.OBJ)0 && Convert.ToString(lblHint.Text) == "")
                OnUpdateImageHint();
        }

        /// <summary>
        /// Shared MouseEnter handler for every panel. It clears the hint so that
        /// cvDisplay_MouseMoveEvent refills it when the mouse reaches the image.
        /// </summary>
        private void panelCenter_MouseEnter(object sender, EventArgs e)
        {
            this.lblHint.Text = "";
        }

        /// <summary>
        /// Acquired-frame overload: the whole chain runs with no stop plugin, and the first plugin
        /// that rejects the frame ends the call with false.
        /// </summary>
        private bool DoProcessing(Cvb.Image.IMG theSourceImage, out Cvb.Image.IMG theOutputImage)
        {
            return this.DoProcessing(theSourceImage, out theOutputImage, null, true);
        }

        /// <summary>
        /// Preview overload: the chain runs up to, but not including, piBreak (null runs all
        /// plugins), and a rejecting plugin does not stop the later ones.
        /// </summary>
        private bool DoProcessing(Cvb.Image.IMG theSourceImage, out Cvb.Image.IMG theOutputImage, IMovieInteractive2PlugIn piBreak)
        {
            return this.DoProcessing(theSourceImage, out theOutputImage, piBreak, false);
        }

        /// <summary>
        /// theOutputImage starts as the source, so an empty chain returns the source image
        /// unchanged with true. Stopping at piBreak returns the image produced by the plugins
        /// before it, which pbPlugInConfigure_Clicked passes to that plugin's dialog.
        /// </summary>
        private bool DoProcessing(Cvb.Image.IMG theSourceImage, out Cvb.Image.IMG theOutputImage, IMovieInteractive2PlugIn piBreak, bool bDropFrame)
        {
            bool bAccepted = true;
            lock (m_Lock)
            {
                theOutputImage = theSourceImage;
                foreach (IMovieInteractive2PlugIn piMovieInteractive in this.lbUsedPlugIns.Items)
                {
                    if (piMovieInteractive == piBreak)
                    {
                        return bAccepted;
                    }
                    // Each plugin gets the original source and the current chain output. A false
                    // result drops the frame: for an acquired frame the chain stops there; otherwise
                    // the later plugins still run, so that they see the image format the chain gives
                    // them, and the whole call returns false.
                    if (!piMovieInteractive.Execute(theSourceImage, theOutputImage, out theOutputImage))
                    {
                        bAccepted = false;
                        if (bDropFrame)
                        {
                            return false;
                        }
                    }
                }
            }
            return bAccepted;
        }

        /// <summary>
        /// Closes every plugin in the chain and empties it under m_Lock, so OnImageSnapped cannot
        /// walk the list meanwhile. OnNewInput calls this because each plugin was initialized with
        /// an image from the previous input.
        /// </summary>
        private void FlushProcessing()
        {
            lock (m_Lock)
            {
                foreach (IMovieInteractive2PlugIn piMovieInteractive in this.lbUsedPlugIns.Items)
                {
                    this.m_PlugInServices.ClosePlugin(this.m_PlugInServices.AvailablePlugins.Find(piMovieInteractive));
                }
                this.lbUsedPlugIns.Items.Clear();
            }
        }

        /// <summary>
        /// Keeps the center panel and the four option panels in the form's color, both for the
        /// saved color set in the constructor and for later changes.
        /// </summary>
        private void fMain_BackColorChanged(object sender, EventArgs e)
        {
            this.panelCenter.BackColor = this.BackColor;
            this.panelOptions.BackColor = this.BackColor;
            this.panelProcessing.BackColor = this.BackColor;
            this.panelStartEvent.BackColor = this.BackColor;
            this.panelStopEvent.BackColor = this.BackColor;
        }

        /// <summary>
        /// Output directory and frame time are read from usOutputRingBufferStop alone, because the
        /// constructor and OnNewOutput give every output the same values. Grabbing is stopped
        /// before the input is disposed. Settings changed during the session, such as the output
        /// filename, are written to disk only by the Save here.
        /// </summary>
        private void fMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            Properties.Settings.Default.DefaultDirectoryVIN = this.usInputVIN.DefaultDirectory;
            Properties.Settings.Default.DefaultDirectoryAVI = this.usInputAVI.DefaultDirectory;
            Properties.Settings.Default.DefaultDirectoryEMU = this.usInputEMU.DefaultDirectory;
            Properties.Settings.Default.DefaultOutputDirectory = this.usOutputRingBufferStop.DefaultDirectory;
            Properties.Settings.Default.DefaultFrameTime = this.usOutputRingBufferStop.FrameTime;
            Properties.Settings.Default.DefaultBackcolor = this.BackColor;
            Properties.Settings.Default.Save();
            Cvb.Utilities.TWDestroy(this.m_tw);
            
            if (this.m_pInputBase != null)
            {
                this.m_pInputBase.Grab = false;
                ((IDisposable)this.m_pInputBase).Dispose();
            }
        }

        /// <summary>
        /// Designer layout. Besides placing controls, it wires the events this class depends on:
        /// all three inputs' OnImageSnapped to OnImageSnapped, each output's OnConfigured and
        /// OnEndRecording to its handlers, and every panel's MouseEnter to panelCenter_MouseEnter.
        /// The four option panels share location and size, so only the one brought to front is
        /// seen. The two ring-buffer outputs are created disabled and hidden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(fMain));
            this.panelLeft = new System.Windows.Forms.Panel();
            this.gradientBox3 = new CVBMMCCore.Controls.GradientBox();
            this.gradientBox1 = new CVBMMCCore.Controls.GradientBox();
            this.usInputAVI = new MovieInteractive2.usInputAVI();
            this.lblHint = new System.Windows.Forms.Label();
            this.usInputEMU = new MovieInteractive2.usInputEMU();
            this.label1 = new System.Windows.Forms.Label();
            this.usInputVIN = new MovieInteractive2.usInputVIN();
            this.cbGrab = new System.Windows.Forms.CheckBox();
            this.panelCenter = new System.Windows.Forms.Panel();
            this.panelStopEvent = new System.Windows.Forms.Panel();
            this.nudStopEventDurationFrames = new System.Windows.Forms.NumericUpDown();
            this.rbStopEventDurationFrames = new System.Windows.Forms.RadioButton();
            this.dtpStopEventDurationTime = new System.Windows.Forms.DateTimePicker();
            this.rbStopEventDurationTime = new System.Windows.Forms.RadioButton();
            this.nudStopEventPostFrames = new System.Windows.Forms.NumericUpDown();
            this.label4 = new System.Windows.Forms.Label();
            this.dtpStopEventTime = new System.Windows.Forms.DateTimePicker();
            this.rbStopEventTime = new System.Windows.Forms.RadioButton();
            this.rbStopEventKeyboard = new System.Windows.Forms.RadioButton();
            this.panelOptions = new System.Windows.Forms.Panel();
            this.cbGenerateMetadata = new System.Windows.Forms.CheckBox();
            this.lblFrameNumber = new System.Windows.Forms.Label();
            this.tbFrames = new System.Windows.Forms.TrackBar();
            this.rbCameraTimestamp = new System.Windows.Forms.RadioButton();
            this.rbSystemTimestamp = new System.Windows.Forms.RadioButton();
            this.rbNoTimestamp = new System.Windows.Forms.RadioButton();
            this.panelProcessing = new System.Windows.Forms.Panel();
            this.pbPlugInRemove = new MovieInteractive2.usButton();
            this.pbPlugInConfigure = new MovieInteractive2.usButton();
            this.pbPlugInAdd = new MovieInteractive2.usButton();
            this.lbUsedPlugIns = new System.Windows.Forms.ListBox();
            this.lbAvailablePlugIns = new System.Windows.Forms.ListBox();
            this.label3 = new System.Windows.Forms.Label();
            this.panelStartEvent = new System.Windows.Forms.Panel();
            this.dtpStartEventTime = new System.Windows.Forms.DateTimePicker();
            this.rbStartEventTime = new System.Windows.Forms.RadioButton();
            this.rbStartEventKeyboard = new System.Windows.Forms.RadioButton();
            this.pbProcessing = new MovieInteractive2.usButton();
            this.pbStopEvent = new MovieInteractive2.usButton();
            this.pbStartEvent = new MovieInteractive2.usButton();
            this.pbOptions = new MovieInteractive2.usButton();
            this.pbGetReady = new MovieInteractive2.usButton();
            this.cvDisplay = new AxCVDISPLAYLib.AxCVdisplay();
            this.panelRight = new System.Windows.Forms.Panel();
            this.usOutputRawVideoFile = new MovieInteractive2.usOutputRawVideoFile();
            this.gradientBox4 = new CVBMMCCore.Controls.GradientBox();
            this.gradientBox2 = new CVBMMCCore.Controls.GradientBox();
            this.usOutputRingBufferStop = new MovieInteractive2.usOutputRingBufferStop();
            this.usOutputVideoFile = new MovieInteractive2.usOutputVideoFile();
            this.usOutputRingBufferStart = new MovieInteractive2.usOutputRingBufferStart();
            this.label2 = new System.Windows.Forms.Label();
            this.usOutputSingleFiles = new MovieInteractive2.usOutputSingleFiles();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.gradientBox5 = new CVBMMCCore.Controls.GradientBox();
            this.panelLeft.SuspendLayout();
            this.panelCenter.SuspendLayout();
            this.panelStopEvent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudStopEventDurationFrames)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudStopEventPostFrames)).BeginInit();
            this.panelOptions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbFrames)).BeginInit();
            this.panelProcessing.SuspendLayout();
            this.panelStartEvent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cvDisplay)).BeginInit();
            this.panelRight.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelLeft
            // 
            this.panelLeft.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)));
            this.panelLeft.AutoScroll = true;
            this.panelLeft.Controls.Add(this.gradientBox3);
            this.panelLeft.Controls.Add(this.gradientBox1);
            this.panelLeft.Controls.Add(this.usInputAVI);
            this.panelLeft.Controls.Add(this.usInputEMU);
            this.panelLeft.Controls.Add(this.label1);
            this.panelLeft.Controls.Add(this.usInputVIN);
            this.panelLeft.Location = new System.Drawing.Point(2, 4);
            this.panelLeft.Name = "panelLeft";
            this.panelLeft.Size = new System.Drawing.Size(154, 594);
            this.panelLeft.TabIndex = 0;
            this.panelLeft.MouseEnter += new System.EventHandler(this.panelCenter_MouseEnter);
            // 
            // gradientBox3
            // 
            this.gradientBox3.BackColor = System.Drawing.Color.Silver;
            this.gradientBox3.ForeColor = System.Drawing.Color.Silver;
            this.gradientBox3.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            this.gradientBox3.Location = new System.Drawing.Point(9, 30);
            this.gradientBox3.Name = "gradientBox3";
            this.gradientBox3.Size = new System.Drawing.Size(134, 1);
            this.gradientBox3.TabIndex = 5;
            // 
            // gradientBox1
            // 
            this.gradientBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.gradientBox1.BackColor = System.Drawing.Color.Silver;
            this.gradientBox1.ForeColor = System.Drawing.Color.Silver;
            this.gradientBox1.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            this.gradientBox1.Location = new System.Drawing.Point(150, 0);
            this.gradientBox1.Name = "gradientBox1";
            this.gradientBox1.Size = new System.Drawing.Size(1, 594);
            this.gradientBox1.TabIndex = 4;
            // 
            // usInputAVI
            // 
            this.usInputAVI.Checked = false;
            this.usInputAVI.DefaultDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            this.usInputAVI.FrameNumber = 0;
            this.usInputAVI.GenerateMetaData = false;
            this.usInputAVI.Grab = false;
            this.usInputAVI.Location = new System.Drawing.Point(11, 271);
            this.usInputAVI.MetaData = null;
            this.usInputAVI.Name = "usInputAVI";
            this.usInputAVI.Size = new System.Drawing.Size(126, 116);
            this.usInputAVI.TabIndex = 3;
            this.usInputAVI.TheImage = null;
            this.usInputAVI.ToolTipLabel = this.lblHint;
            this.usInputAVI.OnImageChanged += new MovieInteractive2.MyEvent(this.usInputAVI_OnImageChanged);
            this.usInputAVI.OnImageSnapped += new MovieInteractive2.MyEventBool(this.OnImageSnapped);
            // 
            // lblHint
            // 
            this.lblHint.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblHint.BackColor = System.Drawing.Color.Transparent;
            this.lblHint.ForeColor = System.Drawing.Color.White;
            this.lblHint.Location = new System.Drawing.Point(5, 601);
            this.lblHint.Name = "lblHint";
            this.lblHint.Size = new System.Drawing.Size(769, 17);
            this.lblHint.TabIndex = 2;
            // 
            // usInputEMU
            // 
            this.usInputEMU.Checked = false;
            this.usInputEMU.DefaultDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            this.usInputEMU.FrameNumber = 0;
            this.usInputEMU.GenerateMetaData = false;
            this.usInputEMU.Grab = false;
            this.usInputEMU.Location = new System.Drawing.Point(11, 156);
            this.usInputEMU.MetaData = null;
            this.usInputEMU.Name = "usInputEMU";
            this.usInputEMU.Size = new System.Drawing.Size(126, 116);
            this.usInputEMU.TabIndex = 2;
            this.usInputEMU.TheImage = null;
            this.usInputEMU.ToolTipLabel = this.lblHint;
            this.usInputEMU.OnImageChanged += new MovieInteractive2.MyEvent(this.usInputEMU_OnImageChanged);
            this.usInputEMU.OnImageSnapped += new MovieInteractive2.MyEventBool(this.OnImageSnapped);
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Arial", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = System.Drawing.Color.White;
            this.label1.Location = new System.Drawing.Point(9, 5);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(126, 24);
            this.label1.TabIndex = 1;
            this.label1.Text = "Inputs";
            this.label1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // usInputVIN
            // 
            this.usInputVIN.BackColor = System.Drawing.Color.Transparent;
            this.usInputVIN.Checked = false;
            this.usInputVIN.DefaultDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            this.usInputVIN.FrameNumber = -1;
            this.usInputVIN.GenerateMetaData = false;
            this.usInputVIN.Grab = false;
            this.usInputVIN.Location = new System.Drawing.Point(11, 45);
            this.usInputVIN.MetaData = null;
            this.usInputVIN.Name = "usInputVIN";
            this.usInputVIN.Size = new System.Drawing.Size(126, 116);
            this.usInputVIN.TabIndex = 0;
            this.usInputVIN.TheImage = null;
            this.usInputVIN.ToolTipLabel = this.lblHint;
            this.usInputVIN.OnImageChanged += new MovieInteractive2.MyEvent(this.usInputVIN_OnImageChanged);
            this.usInputVIN.OnImageSnapped += new MovieInteractive2.MyEventBool(this.OnImageSnapped);
            // 
            // cbGrab
            // 
            this.cbGrab.AutoSize = true;
            this.cbGrab.BackColor = System.Drawing.Color.Transparent;
            this.cbGrab.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbGrab.ForeColor = System.Drawing.Color.White;
            this.cbGrab.Location = new System.Drawing.Point(3, 9);
            this.cbGrab.Name = "cbGrab";
            this.cbGrab.Size = new System.Drawing.Size(50, 18);
            this.cbGrab.TabIndex = 2;
            this.cbGrab.Text = "Grab";
            this.cbGrab.UseVisualStyleBackColor = false;
            this.cbGrab.CheckedChanged += new System.EventHandler(this.cbGrab_CheckedChanged);
            // 
            // panelCenter
            // 
            this.panelCenter.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelCenter.Controls.Add(this.panelStopEvent);
            this.panelCenter.Controls.Add(this.panelOptions);
            this.panelCenter.Controls.Add(this.panelProcessing);
            this.panelCenter.Controls.Add(this.panelStartEvent);
            this.panelCenter.Controls.Add(this.pbProcessing);
            this.panelCenter.Controls.Add(this.pbStopEvent);
            this.panelCenter.Controls.Add(this.pbStartEvent);
            this.panelCenter.Controls.Add(this.pbOptions);
            this.panelCenter.Controls.Add(this.pbGetReady);
            this.panelCenter.Controls.Add(this.cvDisplay);
            this.panelCenter.Location = new System.Drawing.Point(162, 4);
            this.panelCenter.Name = "panelCenter";
            this.panelCenter.Size = new System.Drawing.Size(453, 594);
            this.panelCenter.TabIndex = 1;
            this.panelCenter.MouseEnter += new System.EventHandler(this.panelCenter_MouseEnter);
            // 
            // panelStopEvent
            // 
            this.panelStopEvent.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelStopEvent.BackColor = System.Drawing.Color.Black;
            this.panelStopEvent.Controls.Add(this.nudStopEventDurationFrames);
            this.panelStopEvent.Controls.Add(this.rbStopEventDurationFrames);
            this.panelStopEvent.Controls.Add(this.dtpStopEventDurationTime);
            this.panelStopEvent.Controls.Add(this.rbStopEventDurationTime);
            this.panelStopEvent.Controls.Add(this.nudStopEventPostFrames);
            this.panelStopEvent.Controls.Add(this.label4);
            this.panelStopEvent.Controls.Add(this.dtpStopEventTime);
            this.panelStopEvent.Controls.Add(this.rbStopEventTime);
            this.panelStopEvent.Controls.Add(this.rbStopEventKeyboard);
            this.panelStopEvent.Location = new System.Drawing.Point(3, 35);
            this.panelStopEvent.Name = "panelStopEvent";
            this.panelStopEvent.Size = new System.Drawing.Size(447, 180);
            this.panelStopEvent.TabIndex = 9;
            this.panelStopEvent.MouseEnter += new System.EventHandler(this.panelCenter_MouseEnter);
            // 
            // nudStopEventDurationFrames
            // 
            this.nudStopEventDurationFrames.Enabled = false;
            this.nudStopEventDurationFrames.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.nudStopEventDurationFrames.Location = new System.Drawing.Point(167, 105);
            this.nudStopEventDurationFrames.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.nudStopEventDurationFrames.Name = "nudStopEventDurationFrames";
            this.nudStopEventDurationFrames.Size = new System.Drawing.Size(82, 20);
            this.nudStopEventDurationFrames.TabIndex = 19;
            // 
            // rbStopEventDurationFrames
            // 
            this.rbStopEventDurationFrames.AutoSize = true;
            this.rbStopEventDurationFrames.BackColor = System.Drawing.Color.Transparent;
            this.rbStopEventDurationFrames.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rbStopEventDurationFrames.ForeColor = System.Drawing.Color.White;
            this.rbStopEventDurationFrames.Location = new System.Drawing.Point(3, 105);
            this.rbStopEventDurationFrames.Name = "rbStopEventDurationFrames";
            this.rbStopEventDurationFrames.Size = new System.Drawing.Size(151, 18);
            this.rbStopEventDurationFrames.TabIndex = 18;
            this.rbStopEventDurationFrames.Text = "Specific duration (frames)";
            this.rbStopEventDurationFrames.UseVisualStyleBackColor = false;
            this.rbStopEventDurationFrames.Click += new System.EventHandler(this.rbStopEventDurationFrames_Click);
            // 
            // dtpStopEventDurationTime
            // 
            this.dtpStopEventDurationTime.CustomFormat = "HH:mm:ss";
            this.dtpStopEventDurationTime.Enabled = false;
            this.dtpStopEventDurationTime.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dtpStopEventDurationTime.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpStopEventDurationTime.Location = new System.Drawing.Point(167, 70);
            this.dtpStopEventDurationTime.Name = "dtpStopEventDurationTime";
            this.dtpStopEventDurationTime.ShowUpDown = true;
            this.dtpStopEventDurationTime.Size = new System.Drawing.Size(82, 20);
            this.dtpStopEventDurationTime.TabIndex = 17;
            // 
            // rbStopEventDurationTime
            // 
            this.rbStopEventDurationTime.AutoSize = true;
            this.rbStopEventDurationTime.BackColor = System.Drawing.Color.Transparent;
            this.rbStopEventDurationTime.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rbStopEventDurationTime.ForeColor = System.Drawing.Color.White;
            this.rbStopEventDurationTime.Location = new System.Drawing.Point(3, 70);
            this.rbStopEventDurationTime.Name = "rbStopEventDurationTime";
            this.rbStopEventDurationTime.Size = new System.Drawing.Size(136, 18);
            this.rbStopEventDurationTime.TabIndex = 16;
            this.rbStopEventDurationTime.Text = "Specific duration (time)";
            this.rbStopEventDurationTime.UseVisualStyleBackColor = false;
            this.rbStopEventDurationTime.Click += new System.EventHandler(this.rbStopEventDurationTime_Click);
            // 
            // nudStopEventPostFrames
            // 
            this.nudStopEventPostFrames.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.nudStopEventPostFrames.Location = new System.Drawing.Point(310, 142);
            this.nudStopEventPostFrames.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.nudStopEventPostFrames.Name = "nudStopEventPostFrames";
            this.nudStopEventPostFrames.Size = new System.Drawing.Size(47, 20);
            this.nudStopEventPostFrames.TabIndex = 15;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.BackColor = System.Drawing.Color.Transparent;
            this.label4.ForeColor = System.Drawing.Color.White;
            this.label4.Location = new System.Drawing.Point(3, 144);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(301, 13);
            this.label4.TabIndex = 6;
            this.label4.Text = "Number of frames to be recorded, after the Stop Event occurs:";
            // 
            // dtpStopEventTime
            // 
            this.dtpStopEventTime.CustomFormat = "dddd dd.MM.yyyy HH:mm:ss";
            this.dtpStopEventTime.Enabled = false;
            this.dtpStopEventTime.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dtpStopEventTime.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpStopEventTime.Location = new System.Drawing.Point(167, 34);
            this.dtpStopEventTime.Name = "dtpStopEventTime";
            this.dtpStopEventTime.ShowUpDown = true;
            this.dtpStopEventTime.Size = new System.Drawing.Size(190, 20);
            this.dtpStopEventTime.TabIndex = 5;
            // 
            // rbStopEventTime
            // 
            this.rbStopEventTime.AutoSize = true;
            this.rbStopEventTime.BackColor = System.Drawing.Color.Transparent;
            this.rbStopEventTime.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rbStopEventTime.ForeColor = System.Drawing.Color.White;
            this.rbStopEventTime.Location = new System.Drawing.Point(3, 34);
            this.rbStopEventTime.Name = "rbStopEventTime";
            this.rbStopEventTime.Size = new System.Drawing.Size(116, 18);
            this.rbStopEventTime.TabIndex = 4;
            this.rbStopEventTime.Text = "Specific date / time";
            this.rbStopEventTime.UseVisualStyleBackColor = false;
            this.rbStopEventTime.Click += new System.EventHandler(this.rbStopEventTime_Click);
            // 
            // rbStopEventKeyboard
            // 
            this.rbStopEventKeyboard.AutoSize = true;
            this.rbStopEventKeyboard.BackColor = System.Drawing.Color.Transparent;
            this.rbStopEventKeyboard.Checked = true;
            this.rbStopEventKeyboard.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rbStopEventKeyboard.ForeColor = System.Drawing.Color.White;
            this.rbStopEventKeyboard.Location = new System.Drawing.Point(3, 10);
            this.rbStopEventKeyboard.Name = "rbStopEventKeyboard";
            this.rbStopEventKeyboard.Size = new System.Drawing.Size(146, 18);
            this.rbStopEventKeyboard.TabIndex = 3;
            this.rbStopEventKeyboard.TabStop = true;
            this.rbStopEventKeyboard.Text = "Keyboard or mouse input";
            this.rbStopEventKeyboard.UseVisualStyleBackColor = false;
            this.rbStopEventKeyboard.Click += new System.EventHandler(this.rbStopEventKeyboard_Click);
            // 
            // panelOptions
            // 
            this.panelOptions.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelOptions.BackColor = System.Drawing.Color.Black;
            this.panelOptions.Controls.Add(this.cbGenerateMetadata);
            this.panelOptions.Controls.Add(this.lblFrameNumber);
            this.panelOptions.Controls.Add(this.tbFrames);
            this.panelOptions.Controls.Add(this.rbCameraTimestamp);
            this.panelOptions.Controls.Add(this.rbSystemTimestamp);
            this.panelOptions.Controls.Add(this.cbGrab);
            this.panelOptions.Controls.Add(this.rbNoTimestamp);
            this.panelOptions.Location = new System.Drawing.Point(3, 35);
            this.panelOptions.Name = "panelOptions";
            this.panelOptions.Size = new System.Drawing.Size(447, 180);
            this.panelOptions.TabIndex = 2;
            this.panelOptions.MouseEnter += new System.EventHandler(this.panelCenter_MouseEnter);
            // 
            // cbGenerateMetadata
            // 
            this.cbGenerateMetadata.AutoSize = true;
            this.cbGenerateMetadata.BackColor = System.Drawing.Color.Transparent;
            this.cbGenerateMetadata.ForeColor = System.Drawing.Color.White;
            this.cbGenerateMetadata.Location = new System.Drawing.Point(199, 35);
            this.cbGenerateMetadata.Name = "cbGenerateMetadata";
            this.cbGenerateMetadata.Size = new System.Drawing.Size(163, 17);
            this.cbGenerateMetadata.TabIndex = 8;
            this.cbGenerateMetadata.Text = "Stream metadata to video file";
            this.cbGenerateMetadata.UseVisualStyleBackColor = false;
            this.cbGenerateMetadata.CheckedChanged += new System.EventHandler(this.cbGenerateMetadata_CheckedChanged);
            // 
            // lblFrameNumber
            // 
            this.lblFrameNumber.AutoSize = true;
            this.lblFrameNumber.BackColor = System.Drawing.Color.Transparent;
            this.lblFrameNumber.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFrameNumber.ForeColor = System.Drawing.Color.White;
            this.lblFrameNumber.Location = new System.Drawing.Point(3, 160);
            this.lblFrameNumber.Name = "lblFrameNumber";
            this.lblFrameNumber.Size = new System.Drawing.Size(119, 14);
            this.lblFrameNumber.TabIndex = 7;
            this.lblFrameNumber.Text = "Current frame number: ";
            // 
            // tbFrames
            // 
            this.tbFrames.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbFrames.Location = new System.Drawing.Point(3, 112);
            this.tbFrames.Name = "tbFrames";
            this.tbFrames.Size = new System.Drawing.Size(431, 45);
            this.tbFrames.TabIndex = 6;
            this.tbFrames.Scroll += new System.EventHandler(this.tbFrames_Scroll);
            // 
            // rbCameraTimestamp
            // 
            this.rbCameraTimestamp.AutoSize = true;
            this.rbCameraTimestamp.BackColor = System.Drawing.Color.Transparent;
            this.rbCameraTimestamp.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rbCameraTimestamp.ForeColor = System.Drawing.Color.White;
            this.rbCameraTimestamp.Location = new System.Drawing.Point(3, 81);
            this.rbCameraTimestamp.Name = "rbCameraTimestamp";
            this.rbCameraTimestamp.Size = new System.Drawing.Size(183, 18);
            this.rbCameraTimestamp.TabIndex = 5;
            this.rbCameraTimestamp.Text = "Write camera timestamp to image";
            this.rbCameraTimestamp.UseVisualStyleBackColor = false;
            // 
            // rbSystemTimestamp
            // 
            this.rbSystemTimestamp.AutoSize = true;
            this.rbSystemTimestamp.BackColor = System.Drawing.Color.Transparent;
            this.rbSystemTimestamp.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rbSystemTimestamp.ForeColor = System.Drawing.Color.White;
            this.rbSystemTimestamp.Location = new System.Drawing.Point(3, 58);
            this.rbSystemTimestamp.Name = "rbSystemTimestamp";
            this.rbSystemTimestamp.Size = new System.Drawing.Size(182, 18);
            this.rbSystemTimestamp.TabIndex = 4;
            this.rbSystemTimestamp.Text = "Write system timestamp to image";
            this.rbSystemTimestamp.UseVisualStyleBackColor = false;
            // 
            // rbNoTimestamp
            // 
            this.rbNoTimestamp.AutoSize = true;
            this.rbNoTimestamp.BackColor = System.Drawing.Color.Transparent;
            this.rbNoTimestamp.Checked = true;
            this.rbNoTimestamp.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rbNoTimestamp.ForeColor = System.Drawing.Color.White;
            this.rbNoTimestamp.Location = new System.Drawing.Point(3, 34);
            this.rbNoTimestamp.Name = "rbNoTimestamp";
            this.rbNoTimestamp.Size = new System.Drawing.Size(178, 18);
            this.rbNoTimestamp.TabIndex = 3;
            this.rbNoTimestamp.TabStop = true;
            this.rbNoTimestamp.Text = "Do not write timestamp to image";
            this.rbNoTimestamp.UseVisualStyleBackColor = false;
            // 
            // panelProcessing
            // 
            this.panelProcessing.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelProcessing.BackColor = System.Drawing.Color.Black;
            this.panelProcessing.Controls.Add(this.pbPlugInRemove);
            this.panelProcessing.Controls.Add(this.pbPlugInConfigure);
            this.panelProcessing.Controls.Add(this.pbPlugInAdd);
            this.panelProcessing.Controls.Add(this.lbUsedPlugIns);
            this.panelProcessing.Controls.Add(this.lbAvailablePlugIns);
            this.panelProcessing.Controls.Add(this.label3);
            this.panelProcessing.Location = new System.Drawing.Point(3, 35);
            this.panelProcessing.Name = "panelProcessing";
            this.panelProcessing.Size = new System.Drawing.Size(447, 180);
            this.panelProcessing.TabIndex = 8;
            this.panelProcessing.MouseEnter += new System.EventHandler(this.panelCenter_MouseEnter);
            // 
            // pbPlugInRemove
            // 
            this.pbPlugInRemove.BackColor = System.Drawing.Color.Transparent;
            this.pbPlugInRemove.Checked = false;
            this.pbPlugInRemove.CheckedBackColor = System.Drawing.Color.Black;
            this.pbPlugInRemove.Font = new System.Drawing.Font("Arial", 8.25F);
            this.pbPlugInRemove.HoverBackColor = System.Drawing.Color.Red;
            this.pbPlugInRemove.KeepUnChecked = true;
            this.pbPlugInRemove.Location = new System.Drawing.Point(302, 145);
            this.pbPlugInRemove.Name = "pbPlugInRemove";
            this.pbPlugInRemove.Size = new System.Drawing.Size(94, 29);
            this.pbPlugInRemove.TabIndex = 25;
            this.pbPlugInRemove.Text = "Remove";
            this.pbPlugInRemove.ToolTip = "Removes the currently selected processing plugin";
            this.pbPlugInRemove.ToolTipLabel = this.lblHint;
            this.pbPlugInRemove.Visible = false;
            this.pbPlugInRemove.Clicked += new MovieInteractive2.MyEventClicked(this.pbPlugInRemove_Clicked);
            // 
            // pbPlugInConfigure
            // 
            this.pbPlugInConfigure.BackColor = System.Drawing.Color.Transparent;
            this.pbPlugInConfigure.Checked = false;
            this.pbPlugInConfigure.CheckedBackColor = System.Drawing.Color.Black;
            this.pbPlugInConfigure.Font = new System.Drawing.Font("Arial", 8.25F);
            this.pbPlugInConfigure.HoverBackColor = System.Drawing.Color.Red;
            this.pbPlugInConfigure.KeepUnChecked = true;
            this.pbPlugInConfigure.Location = new System.Drawing.Point(302, 105);
            this.pbPlugInConfigure.Name = "pbPlugInConfigure";
            this.pbPlugInConfigure.Size = new System.Drawing.Size(94, 29);
            this.pbPlugInConfigure.TabIndex = 24;
            this.pbPlugInConfigure.Text = "Configure";
            this.pbPlugInConfigure.ToolTip = "Configures the currently selected processing plugin";
            this.pbPlugInConfigure.ToolTipLabel = this.lblHint;
            this.pbPlugInConfigure.Visible = false;
            this.pbPlugInConfigure.Clicked += new MovieInteractive2.MyEventClicked(this.pbPlugInConfigure_Clicked);
            // 
            // pbPlugInAdd
            // 
            this.pbPlugInAdd.BackColor = System.Drawing.Color.Transparent;
            this.pbPlugInAdd.Checked = false;
            this.pbPlugInAdd.CheckedBackColor = System.Drawing.Color.Black;
            this.pbPlugInAdd.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.pbPlugInAdd.HoverBackColor = System.Drawing.Color.Red;
            this.pbPlugInAdd.KeepUnChecked = true;
            this.pbPlugInAdd.Location = new System.Drawing.Point(302, 26);
            this.pbPlugInAdd.Name = "pbPlugInAdd";
            this.pbPlugInAdd.Size = new System.Drawing.Size(94, 28);
            this.pbPlugInAdd.TabIndex = 23;
            this.pbPlugInAdd.Text = "Add";
            this.pbPlugInAdd.ToolTip = "Add the currently selected processing plugin to the processing pipeline";
            this.pbPlugInAdd.ToolTipLabel = this.lblHint;
            this.pbPlugInAdd.Visible = false;
            this.pbPlugInAdd.Clicked += new MovieInteractive2.MyEventClicked(this.pbPlugInAdd_Clicked);
            // 
            // lbUsedPlugIns
            // 
            this.lbUsedPlugIns.FormattingEnabled = true;
            this.lbUsedPlugIns.Location = new System.Drawing.Point(3, 105);
            this.lbUsedPlugIns.Name = "lbUsedPlugIns";
            this.lbUsedPlugIns.Size = new System.Drawing.Size(294, 69);
            this.lbUsedPlugIns.TabIndex = 9;
            this.lbUsedPlugIns.SelectedIndexChanged += new System.EventHandler(this.lbUsedPlugIns_SelectedIndexChanged);
            // 
            // lbAvailablePlugIns
            // 
            this.lbAvailablePlugIns.FormattingEnabled = true;
            this.lbAvailablePlugIns.Location = new System.Drawing.Point(3, 26);
            this.lbAvailablePlugIns.Name = "lbAvailablePlugIns";
            this.lbAvailablePlugIns.Size = new System.Drawing.Size(294, 69);
            this.lbAvailablePlugIns.TabIndex = 8;
            this.lbAvailablePlugIns.MouseLeave += new System.EventHandler(this.lbAvailablePlugIns_MouseLeave);
            this.lbAvailablePlugIns.MouseMove += new System.Windows.Forms.MouseEventHandler(this.lbAvailablePlugIns_MouseMove);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.BackColor = System.Drawing.Color.Transparent;
            this.label3.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.ForeColor = System.Drawing.Color.White;
            this.label3.Location = new System.Drawing.Point(3, 9);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(145, 14);
            this.label3.TabIndex = 7;
            this.label3.Text = "Available processing plugins";
            // 
            // panelStartEvent
            // 
            this.panelStartEvent.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelStartEvent.BackColor = System.Drawing.Color.Black;
            this.panelStartEvent.Controls.Add(this.dtpStartEventTime);
            this.panelStartEvent.Controls.Add(this.rbStartEventTime);
            this.panelStartEvent.Controls.Add(this.rbStartEventKeyboard);
            this.panelStartEvent.Location = new System.Drawing.Point(3, 35);
            this.panelStartEvent.Name = "panelStartEvent";
            this.panelStartEvent.Size = new System.Drawing.Size(447, 180);
            this.panelStartEvent.TabIndex = 8;
            this.panelStartEvent.MouseEnter += new System.EventHandler(this.panelCenter_MouseEnter);
            // 
            // dtpStartEventTime
            // 
            this.dtpStartEventTime.CustomFormat = "dddd dd.MM.yyyy HH:mm:ss";
            this.dtpStartEventTime.Enabled = false;
            this.dtpStartEventTime.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dtpStartEventTime.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpStartEventTime.Location = new System.Drawing.Point(167, 34);
            this.dtpStartEventTime.Name = "dtpStartEventTime";
            this.dtpStartEventTime.ShowUpDown = true;
            this.dtpStartEventTime.Size = new System.Drawing.Size(190, 20);
            this.dtpStartEventTime.TabIndex = 5;
            // 
            // rbStartEventTime
            // 
            this.rbStartEventTime.AutoSize = true;
            this.rbStartEventTime.BackColor = System.Drawing.Color.Transparent;
            this.rbStartEventTime.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rbStartEventTime.ForeColor = System.Drawing.Color.White;
            this.rbStartEventTime.Location = new System.Drawing.Point(3, 34);
            this.rbStartEventTime.Name = "rbStartEventTime";
            this.rbStartEventTime.Size = new System.Drawing.Size(116, 18);
            this.rbStartEventTime.TabIndex = 4;
            this.rbStartEventTime.Text = "Specific date / time";
            this.rbStartEventTime.UseVisualStyleBackColor = false;
            this.rbStartEventTime.Click += new System.EventHandler(this.rbStartEventTime_Click);
            // 
            // rbStartEventKeyboard
            // 
            this.rbStartEventKeyboard.AutoSize = true;
            this.rbStartEventKeyboard.BackColor = System.Drawing.Color.Transparent;
            this.rbStartEventKeyboard.Checked = true;
            this.rbStartEventKeyboard.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rbStartEventKeyboard.ForeColor = System.Drawing.Color.White;
            this.rbStartEventKeyboard.Location = new System.Drawing.Point(3, 10);
            this.rbStartEventKeyboard.Name = "rbStartEventKeyboard";
            this.rbStartEventKeyboard.Size = new System.Drawing.Size(146, 18);
            this.rbStartEventKeyboard.TabIndex = 3;
            this.rbStartEventKeyboard.TabStop = true;
            this.rbStartEventKeyboard.Text = "Keyboard or mouse input";
            this.rbStartEventKeyboard.UseVisualStyleBackColor = false;
            this.rbStartEventKeyboard.Click += new System.EventHandler(this.rbStartEventKeyboard_Click);
            // 
            // pbProcessing
            // 
            this.pbProcessing.BackColor = System.Drawing.Color.Transparent;
            this.pbProcessing.Checked = false;
            this.pbProcessing.CheckedBackColor = System.Drawing.Color.Red;
            this.pbProcessing.Font = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.pbProcessing.HoverBackColor = System.Drawing.Color.Maroon;
            this.pbProcessing.KeepUnChecked = false;
            this.pbProcessing.Location = new System.Drawing.Point(303, 4);
            this.pbProcessing.Name = "pbProcessing";
            this.pbProcessing.Size = new System.Drawing.Size(96, 28);
            this.pbProcessing.TabIndex = 18;
            this.pbProcessing.Text = "Processing";
            this.pbProcessing.ToolTip = "Defines frame processing options.";
            this.pbProcessing.ToolTipLabel = this.lblHint;
            this.pbProcessing.Clicked += new MovieInteractive2.MyEventClicked(this.pbProcessing_Click);
            // 
            // pbStopEvent
            // 
            this.pbStopEvent.BackColor = System.Drawing.Color.Transparent;
            this.pbStopEvent.Checked = false;
            this.pbStopEvent.CheckedBackColor = System.Drawing.Color.Red;
            this.pbStopEvent.Font = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.pbStopEvent.HoverBackColor = System.Drawing.Color.Maroon;
            this.pbStopEvent.KeepUnChecked = false;
            this.pbStopEvent.Location = new System.Drawing.Point(202, 4);
            this.pbStopEvent.Name = "pbStopEvent";
            this.pbStopEvent.Size = new System.Drawing.Size(94, 28);
            this.pbStopEvent.TabIndex = 17;
            this.pbStopEvent.Text = "Stop Event";
            this.pbStopEvent.ToolTip = "Let you select and configure a stop event.";
            this.pbStopEvent.ToolTipLabel = this.lblHint;
            this.pbStopEvent.Clicked += new MovieInteractive2.MyEventClicked(this.pbStopEvent_Click);
            // 
            // pbStartEvent
            // 
            this.pbStartEvent.BackColor = System.Drawing.Color.Transparent;
            this.pbStartEvent.Checked = false;
            this.pbStartEvent.CheckedBackColor = System.Drawing.Color.Red;
            this.pbStartEvent.Font = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.pbStartEvent.HoverBackColor = System.Drawing.Color.Maroon;
            this.pbStartEvent.KeepUnChecked = false;
            this.pbStartEvent.Location = new System.Drawing.Point(101, 4);
            this.pbStartEvent.Name = "pbStartEvent";
            this.pbStartEvent.Size = new System.Drawing.Size(94, 28);
            this.pbStartEvent.TabIndex = 16;
            this.pbStartEvent.Text = "Start Event";
            this.pbStartEvent.ToolTip = "Let you select and configure a start event.";
            this.pbStartEvent.ToolTipLabel = this.lblHint;
            this.pbStartEvent.Clicked += new MovieInteractive2.MyEventClicked(this.pbStartEvent_Click);
            // 
            // pbOptions
            // 
            this.pbOptions.BackColor = System.Drawing.Color.Transparent;
            this.pbOptions.Checked = false;
            this.pbOptions.CheckedBackColor = System.Drawing.Color.Red;
            this.pbOptions.Font = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.pbOptions.ForeColor = System.Drawing.SystemColors.ControlText;
            this.pbOptions.HoverBackColor = System.Drawing.Color.Maroon;
            this.pbOptions.KeepUnChecked = false;
            this.pbOptions.Location = new System.Drawing.Point(0, 4);
            this.pbOptions.Name = "pbOptions";
            this.pbOptions.Size = new System.Drawing.Size(94, 28);
            this.pbOptions.TabIndex = 15;
            this.pbOptions.Text = "Options";
            this.pbOptions.ToolTip = "Defines common settings.";
            this.pbOptions.ToolTipLabel = this.lblHint;
            this.pbOptions.Clicked += new MovieInteractive2.MyEventClicked(this.pbOptions_Click);
            // 
            // pbGetReady
            // 
            this.pbGetReady.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pbGetReady.BackColor = System.Drawing.Color.LightSeaGreen;
            this.pbGetReady.Checked = false;
            this.pbGetReady.CheckedBackColor = System.Drawing.Color.LightSeaGreen;
            this.pbGetReady.Font = new System.Drawing.Font("Arial", 12F);
            this.pbGetReady.HoverBackColor = System.Drawing.Color.LightSeaGreen;
            this.pbGetReady.KeepUnChecked = true;
            this.pbGetReady.Location = new System.Drawing.Point(3, 562);
            this.pbGetReady.Margin = new System.Windows.Forms.Padding(4);
            this.pbGetReady.Name = "pbGetReady";
            this.pbGetReady.Size = new System.Drawing.Size(450, 28);
            this.pbGetReady.TabIndex = 14;
            this.pbGetReady.Text = "Get Ready";
            this.pbGetReady.ToolTip = "Starts the recording by jumping to the start event.";
            this.pbGetReady.ToolTipLabel = this.lblHint;
            this.pbGetReady.Visible = false;
            this.pbGetReady.Clicked += new MovieInteractive2.MyEventClicked(this.pbGetReady_Click);
            // 
            // cvDisplay
            // 
            this.cvDisplay.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cvDisplay.Location = new System.Drawing.Point(0, 218);
            this.cvDisplay.Margin = new System.Windows.Forms.Padding(0);
            this.cvDisplay.Name = "cvDisplay";
            this.cvDisplay.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("cvDisplay.OcxState")));
            this.cvDisplay.Size = new System.Drawing.Size(450, 334);
            this.cvDisplay.TabIndex = 0;
            this.cvDisplay.MouseMoveEvent += new AxCVDISPLAYLib._DCVdisplayEvents_MouseMoveEventHandler(this.cvDisplay_MouseMoveEvent);
            // 
            // panelRight
            // 
            this.panelRight.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelRight.Controls.Add(this.usOutputRawVideoFile);
            this.panelRight.Controls.Add(this.gradientBox4);
            this.panelRight.Controls.Add(this.gradientBox2);
            this.panelRight.Controls.Add(this.usOutputRingBufferStop);
            this.panelRight.Controls.Add(this.usOutputVideoFile);
            this.panelRight.Controls.Add(this.usOutputRingBufferStart);
            this.panelRight.Controls.Add(this.label2);
            this.panelRight.Controls.Add(this.usOutputSingleFiles);
            this.panelRight.Location = new System.Drawing.Point(621, 4);
            this.panelRight.Name = "panelRight";
            this.panelRight.Size = new System.Drawing.Size(154, 594);
            this.panelRight.TabIndex = 1;
            this.panelRight.MouseEnter += new System.EventHandler(this.panelCenter_MouseEnter);
            // 
            // usOutputRawVideoFile
            // 
            this.usOutputRawVideoFile.Available = true;
            this.usOutputRawVideoFile.Checked = false;
            this.usOutputRawVideoFile.Compressor = "CVRawVideo";
            this.usOutputRawVideoFile.DefaultDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            this.usOutputRawVideoFile.Filename = null;
            this.usOutputRawVideoFile.FrameTime = ((uint)(40u));
            this.usOutputRawVideoFile.Location = new System.Drawing.Point(17, 249);
            this.usOutputRawVideoFile.Name = "usOutputRawVideoFile";
            this.usOutputRawVideoFile.NumFrames = 0;
            this.usOutputRawVideoFile.Size = new System.Drawing.Size(126, 105);
            this.usOutputRawVideoFile.TabIndex = 11;
            this.usOutputRawVideoFile.TheImage = null;
            this.usOutputRawVideoFile.ToolTipLabel = this.lblHint;
            this.usOutputRawVideoFile.OnConfigured += new MovieInteractive2.MyEvent(this.usOutputRawVideoFile_OnConfigured);
            this.usOutputRawVideoFile.OnEndRecording += new MovieInteractive2.MyEvent(this.usOutputRawVideoFile_OnEndRecording);
            // 
            // gradientBox4
            // 
            this.gradientBox4.BackColor = System.Drawing.Color.Silver;
            this.gradientBox4.ForeColor = System.Drawing.Color.Silver;
            this.gradientBox4.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            this.gradientBox4.Location = new System.Drawing.Point(9, 30);
            this.gradientBox4.Name = "gradientBox4";
            this.gradientBox4.Size = new System.Drawing.Size(134, 1);
            this.gradientBox4.TabIndex = 9;
            // 
            // gradientBox2
            // 
            this.gradientBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.gradientBox2.BackColor = System.Drawing.Color.Silver;
            this.gradientBox2.ForeColor = System.Drawing.Color.Silver;
            this.gradientBox2.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            this.gradientBox2.Location = new System.Drawing.Point(1, 0);
            this.gradientBox2.Name = "gradientBox2";
            this.gradientBox2.Size = new System.Drawing.Size(1, 594);
            this.gradientBox2.TabIndex = 8;
            // 
            // usOutputRingBufferStop
            // 
            this.usOutputRingBufferStop.Available = true;
            this.usOutputRingBufferStop.Checked = false;
            this.usOutputRingBufferStop.Compressor = "No Compression";
            this.usOutputRingBufferStop.DefaultDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            this.usOutputRingBufferStop.Enabled = false;
            this.usOutputRingBufferStop.Filename = null;
            this.usOutputRingBufferStop.FrameTime = ((uint)(40u));
            this.usOutputRingBufferStop.Location = new System.Drawing.Point(15, 472);
            this.usOutputRingBufferStop.Name = "usOutputRingBufferStop";
            this.usOutputRingBufferStop.NumFrames = 0;
            this.usOutputRingBufferStop.Size = new System.Drawing.Size(126, 127);
            this.usOutputRingBufferStop.TabIndex = 5;
            this.usOutputRingBufferStop.TheImage = null;
            this.usOutputRingBufferStop.ToolTipLabel = this.lblHint;
            this.usOutputRingBufferStop.Visible = false;
            this.usOutputRingBufferStop.OnConfigured += new MovieInteractive2.MyEvent(this.usOutputRingBufferStop_OnConfigured);
            this.usOutputRingBufferStop.OnEndRecording += new MovieInteractive2.MyEvent(this.usOutputRingBufferStop_OnEndRecording);
            // 
            // usOutputVideoFile
            // 
            this.usOutputVideoFile.Available = true;
            this.usOutputVideoFile.Checked = false;
            this.usOutputVideoFile.Compressor = "No Compression";
            this.usOutputVideoFile.DefaultDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            this.usOutputVideoFile.Filename = null;
            this.usOutputVideoFile.FrameTime = ((uint)(40u));
            this.usOutputVideoFile.Location = new System.Drawing.Point(14, 35);
            this.usOutputVideoFile.Name = "usOutputVideoFile";
            this.usOutputVideoFile.NumFrames = 0;
            this.usOutputVideoFile.Size = new System.Drawing.Size(126, 116);
            this.usOutputVideoFile.TabIndex = 7;
            this.usOutputVideoFile.TheImage = null;
            this.usOutputVideoFile.ToolTipLabel = this.lblHint;
            this.usOutputVideoFile.OnConfigured += new MovieInteractive2.MyEvent(this.usOutputVideoFile_OnConfigured);
            this.usOutputVideoFile.OnEndRecording += new MovieInteractive2.MyEvent(this.usOutputVideoFile_OnEndRecording);
            // 
            // usOutputRingBufferStart
            // 
            this.usOutputRingBufferStart.Available = true;
            this.usOutputRingBufferStart.Checked = false;
            this.usOutputRingBufferStart.Compressor = "No Compression";
            this.usOutputRingBufferStart.DefaultDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            this.usOutputRingBufferStart.Enabled = false;
            this.usOutputRingBufferStart.Filename = null;
            this.usOutputRingBufferStart.FrameTime = ((uint)(40u));
            this.usOutputRingBufferStart.Location = new System.Drawing.Point(15, 364);
            this.usOutputRingBufferStart.Name = "usOutputRingBufferStart";
            this.usOutputRingBufferStart.NumFrames = 0;
            this.usOutputRingBufferStart.Size = new System.Drawing.Size(126, 116);
            this.usOutputRingBufferStart.TabIndex = 6;
            this.usOutputRingBufferStart.TheImage = null;
            this.usOutputRingBufferStart.ToolTipLabel = this.lblHint;
            this.usOutputRingBufferStart.Visible = false;
            this.usOutputRingBufferStart.OnConfigured += new MovieInteractive2.MyEvent(this.usOutputRingBufferStart_OnConfigured);
            this.usOutputRingBufferStart.OnEndRecording += new MovieInteractive2.MyEvent(this.usOutputRingBufferStart_OnEndRecording);
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("Arial", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.ForeColor = System.Drawing.Color.White;
            this.label2.Location = new System.Drawing.Point(15, 5);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(126, 24);
            this.label2.TabIndex = 4;
            this.label2.Text = "Outputs";
            this.label2.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // usOutputSingleFiles
            // 
            this.usOutputSingleFiles.Available = true;
            this.usOutputSingleFiles.Checked = false;
            this.usOutputSingleFiles.Compressor = "No Compression";
            this.usOutputSingleFiles.DefaultDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            this.usOutputSingleFiles.Filename = null;
            this.usOutputSingleFiles.FrameTime = ((uint)(40u));
            this.usOutputSingleFiles.Location = new System.Drawing.Point(14, 140);
            this.usOutputSingleFiles.Name = "usOutputSingleFiles";
            this.usOutputSingleFiles.NumFrames = 0;
            this.usOutputSingleFiles.Size = new System.Drawing.Size(126, 116);
            this.usOutputSingleFiles.TabIndex = 10;
            this.usOutputSingleFiles.TheImage = null;
            this.usOutputSingleFiles.ToolTipLabel = this.lblHint;
            this.usOutputSingleFiles.OnConfigured += new MovieInteractive2.MyEvent(this.usOutputSingleFiles_OnConfigured);
            this.usOutputSingleFiles.OnEndRecording += new MovieInteractive2.MyEvent(this.usOutputSingleFiles_OnEndRecording);
            // 
            // toolTip
            // 
            this.toolTip.AutoPopDelay = 10000;
            this.toolTip.InitialDelay = 500;
            this.toolTip.IsBalloon = true;
            this.toolTip.ReshowDelay = 100;
            // 
            // gradientBox5
            // 
            this.gradientBox5.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gradientBox5.BackColor = System.Drawing.Color.Silver;
            this.gradientBox5.ForeColor = System.Drawing.Color.Silver;
            this.gradientBox5.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            this.gradientBox5.Location = new System.Drawing.Point(2, 599);
            this.gradientBox5.Name = "gradientBox5";
            this.gradientBox5.Size = new System.Drawing.Size(773, 1);
            this.gradientBox5.TabIndex = 10;
            // 
            // fMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Black;
            this.ClientSize = new System.Drawing.Size(775, 620);
            this.Controls.Add(this.gradientBox5);
            this.Controls.Add(this.lblHint);
            this.Controls.Add(this.panelRight);
            this.Controls.Add(this.panelCenter);
            this.Controls.Add(this.panelLeft);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(732, 587);
            this.Name = "fMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Movie Interactive 2";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.fMain_FormClosing);
            this.BackColorChanged += new System.EventHandler(this.fMain_BackColorChanged);
            this.panelLeft.ResumeLayout(false);
            this.panelCenter.ResumeLayout(false);
            this.panelStopEvent.ResumeLayout(false);
            this.panelStopEvent.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudStopEventDurationFrames)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudStopEventPostFrames)).EndInit();
            this.panelOptions.ResumeLayout(false);
            this.panelOptions.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbFrames)).EndInit();
            this.panelProcessing.ResumeLayout(false);
            this.panelProcessing.PerformLayout();
            this.panelStartEvent.ResumeLayout(false);
            this.panelStartEvent.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cvDisplay)).EndInit();
            this.panelRight.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Clears the plugin tooltip once the mouse leaves the list.
        /// </summary>
        private void lbAvailablePlugIns_MouseLeave(object sender, EventArgs e)
        {
            this.lblHint.Text = "";
        }

        /// <summary>
        /// IndexFromPoint gives a negative index when the mouse is below the last item or the list
        /// is empty. In that case the hint is cleared instead of showing a plugin's Tooltip.
        /// </summary>
        private void lbAvailablePlugIns_MouseMove(object sender, MouseEventArgs e)
        {
            int index = this.lbAvailablePlugIns.IndexFromPoint(new Point(e.X, e.Y));
            if (index >= 0)
            {
                IMovieInteractive2PlugIn piMovieInteractive = (IMovieInteractive2PlugIn) this.lbAvailablePlugIns.Items[index];
                this.lblHint.Text = piMovieInteractive.Tooltip;
            }
            else
            {
                this.lblHint.Text = "";
            }
        }

        /// <summary>
        /// Configure and Remove act on the selected chain plugin, so they are visible only while
        /// one is selected.
        /// </summary>
        private void lbUsedPlugIns_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.lbUsedPlugIns.SelectedIndex >= 0)
            {
                this.pbPlugInConfigure.Visible = true;
                this.pbPlugInRemove.Visible = true;
            }
            else
            {
                this.pbPlugInConfigure.Visible = false;
                this.pbPlugInRemove.Visible = false;
            }
        }

        /// <summary>
        /// Runs at most once per recording, because m_bRecording is cleared at the end. It is
        /// queued from each output's OnEndRecording event and also called by pbGetReady_Click. An
        /// open stop dialog is closed with OK, which returns control to the live branch of
        /// pbGetReady_Click.
        /// </summary>
        private void OnEndRecording()
        {
            if (this.m_bRecording)
            {
                if ((this.m_StopEvent != null) && (this.m_StopEvent.Handle != IntPtr.Zero))
                {
                    this.m_StopEvent.DialogResult = DialogResult.OK;
                    this.m_StopEvent.Close();
                    this.m_StopEvent = null;
                }
                // Grabbing is stopped before EndRecording. The image EndRecording returns becomes
                // the input's image again, and a null result reports that the file could not be
                // created.
                this.m_pInputBase.Grab = false;
                Cvb.Image.IMG theImage = this.m_pOutputBase.EndRecording();
                if ((Cvb.Image.OBJ)theImage != (Cvb.Image.OBJ)null)
                {
                    this.m_pInputBase.TheImage = theImage;
                    MessageBox.Show("Recording successfully finished!", "Recording ended", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                else
                {
                    MessageBox.Show("Error creating video file!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
                // Get Ready comes back after success and after failure, so another recording can
                // start.
                this.pbGetReady.Enabled = true;
                this.pbGetReady.Visible = true;
                this.m_bRecording = false;
            }
        }

        /// <summary>
        /// The hint is rebuilt only outside a recording, because during one it shows the frame
        /// count from OnUpdateRecordingHint.
        /// </summary>
        private void OnImageDisplay()
        {
            this.cvDisplay.Refresh();
            if (!this.m_bRecording)
            {
                this.OnUpdateImageHint();
            }
        }

        /// <summary>
        /// Returns the answer to the input's OnImageSnapped event: true for a frame the chain
        /// rejected and for every preview frame, and AddFrame's result while recording.
        /// </summary>
        private bool OnImageSnapped()
        {
            Cvb.Image.IMG theOutputImage = this.m_pInputBase.TheImage;
            // A rejected frame is not stamped, shown, counted for the frame rate or recorded.
            if (!this.DoProcessing(this.m_pInputBase.TheImage, out theOutputImage))
            {
                return true;
            }
            if (this.rbCameraTimestamp.Checked)
            {
                this.CameraTimestampToImage(theOutputImage);
            }
            else if (this.rbSystemTimestamp.Checked)
            {
                this.SystemTimestampToImage(theOutputImage);
            }
            // The display gets the processed image. The repaint follows below, either queued or
            // done directly.
            cvDisplay.Image = (long)(Cvb.Image.OBJ)theOutputImage;
            if (this.m_pInputBase.CanEnumerateImages)
            {
                // Inputs with a known frame count update the trackbar through a call queued onto
                // the UI thread.
                base.BeginInvoke(new OnUpdateTrackBarDelegate(this.OnUpdateTrackBar));
            }
            if (this.m_bRecording)
            {
                base.BeginInvoke(new OnUpdateRecordingHintDelegate(this.OnUpdateRecordingHint));
                // During recording the display repaints only every DefaultRecordingUpdateCounter
                // frames. With a setting of 10, it repaints when the recorded count is 0, 10, 20
                // and so on, while the count hint updates on every frame.
                if ((this.m_pOutputBase.NumFramesRecorded % Properties.Settings.Default.DefaultRecordingUpdateCounter) == 0L)
                {
                    base.BeginInvoke(new OnImageDisplayDelegate(this.OnImageDisplay));
                }
                fStopEvent stopEvent = this.m_StopEvent;
                if (stopEvent != null)
                {
                    // The counter is bumped through BeginInvoke so the stop dialog's FrameCounter
                    // is only touched on the UI thread, never from the acquisition callback that
                    // runs this method. The dialog is held here, because OnEndRecording may clear
                    // m_StopEvent before the queued call runs.
                    base.BeginInvoke(new FrameStopDelegate(() => ++ stopEvent.FrameCounter));
                }
                // AddFrame's result is returned to the input as this frame's answer.
                return this.m_pOutputBase.AddFrame(this.m_pInputBase, theOutputImage);
            }
            // Times a frame-rate window of N = DefaultDataRateCounter frames. The call that finds
            // the counter at 0 restarts watch 1 and sets the counter to 1, later calls count up,
            // and the call that finds N reads the watch, so N frame intervals are timed. With N =
            // 25 and a reading of 1,000,000, m_dFPS = 25 / 1,000,000 * 1,000,000 = 25.
            if (this.m_nFramecounter == 0)
            {
                Cvb.Utilities.TWStartStopWatch(this.m_tw, 1);
                this.m_nFramecounter++;
            }
            else if (this.m_nFramecounter == Properties.Settings.Default.DefaultDataRateCounter)
            {
                double pdtime = 0.0;
                Cvb.Utilities.TWReadStopWatch(this.m_tw, 1, out pdtime);
                this.m_dFPS = ((double)Properties.Settings.Default.DefaultDataRateCounter) / pdtime * 1000000.0;
                this.m_nFramecounter = 0;
            }
            else
            {
                this.m_nFramecounter++;
            }
            // Inputs that support IGrabber but neither IGrab2 nor IPingPong repaint directly here
            // and only queue the hint. All other inputs queue OnImageDisplay, which repaints and
            // updates the hint.
            if ((!IGrab2.CanGrab2(this.m_pInputBase.TheImage) && !IPingPong.CanPingPong(this.m_pInputBase.TheImage)) && IGrabber.CanGrabber(this.m_pInputBase.TheImage))
            {
                this.cvDisplay.Refresh();
                base.BeginInvoke(new OnUpdateImageHintDelegate(this.OnUpdateImageHint));
            }
            else
            {
                base.BeginInvoke(new OnImageDisplayDelegate(this.OnImageDisplay));
            }
            return true;
        }

        /// <summary>
        /// Called after m_pInputBase changes. The chain and the other inputs are flushed first, and
        /// then the controls are shown or hidden to suit what the new input can do.
        /// </summary>
        private void OnNewInput()
        {
            this.FlushProcessing();
            using (List<IInputBase>.Enumerator enumerator = this.m_Inputs.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    IInputBase current = enumerator.Current;
                    if (current != this.m_pInputBase)
                    {
                        current.Flush();
                    }
                }
            }
            this.panelOptions.Visible = true;
            this.panelStartEvent.Visible = true;
            this.panelStopEvent.Visible = true;
            this.panelProcessing.Visible = true;
            this.pbOptions.Visible = true;
            this.pbStartEvent.Visible = true;
            this.pbStopEvent.Visible = true;
            this.pbProcessing.Visible = true;
            // Unchecking grab resets the frame-rate state through cbGrab_CheckedChanged if the box
            // was checked. The checkbox is offered only for inputs that can acquire.
            this.cbGrab.Checked = false;
            if (this.m_pInputBase.CanAcquire)
            {
                this.cbGrab.Visible = this.cbGrab.Enabled = true;
            }
            else
            {
                this.cbGrab.Visible = this.cbGrab.Enabled = false;
            }
            this.cbGenerateMetadata.Checked = this.m_pInputBase.MetaDataAvailable;
            this.cbGenerateMetadata_CheckedChanged(this, new EventArgs());
            // The camera timestamp choice is offered only when an IGrab2 timestamp query returns
            // 0. Otherwise a selected camera timestamp falls back to no timestamp.
            if (IGrab2.CanGrab2(this.m_pInputBase.TheImage))
            {
                double status = 0.0;
                int result = IGrab2.G2GetGrabStatus(this.m_pInputBase.TheImage, IGrab2.TGrabInfoCMD.GRAB_INFO_TIMESTAMP, out status);
                if (result == 0)
                {
                    this.rbCameraTimestamp.Visible = this.rbCameraTimestamp.Enabled = true;
                }
                else
                {
                    this.rbCameraTimestamp.Visible = this.rbCameraTimestamp.Enabled = false;
                    if (this.rbCameraTimestamp.Checked)
                    {
                        this.rbNoTimestamp.Checked = true;
                    }
                }
            }
            else
            {
                this.rbCameraTimestamp.Visible = this.rbCameraTimestamp.Enabled = false;
                if (this.rbCameraTimestamp.Checked)
                {
                    this.rbNoTimestamp.Checked = true;
                }
            }
            // The trackbar spans frames 0 to NumFrames - 1, with about ten ticks when there are
            // more than 10 positions. For example, 250 frames give Maximum 249 and a tick every
            // 24, while 8 frames give Maximum 7 and a tick every 7 / 5 = 1.
            if (this.m_pInputBase.CanEnumerateImages)
            {
                this.tbFrames.Visible = this.tbFrames.Enabled = true;
                this.lblFrameNumber.Visible = this.lblFrameNumber.Enabled = true;
                this.lblFrameNumber.Text = "Current frame number: " + this.m_pInputBase.FrameNumber.ToString();
                this.tbFrames.Minimum = 0;
                this.tbFrames.Maximum = this.m_pInputBase.NumFrames - 1;
                if (this.tbFrames.Maximum > 10)
                {
                    this.tbFrames.TickFrequency = this.tbFrames.Maximum / 10;
                }
                else
                {
                    this.tbFrames.TickFrequency = this.tbFrames.Maximum / 5;
                }
                this.tbFrames.Value = 0;
            }
            else
            {
                this.tbFrames.Visible = this.tbFrames.Enabled = false;
                this.lblFrameNumber.Visible = this.lblFrameNumber.Enabled = false;
            }
            // Opens the Options tab as if its button had been clicked, and marks that button
            // checked.
            this.pbOptions_Click(this, new EventArgs());
            this.pbOptions.Checked = true;
            // Outputs are checked against the unprocessed input image, because the chain was just
            // emptied. An output that refuses the image is flushed.
            foreach (IOutputBase output in this.m_Outputs)
            {
                output.Available = output.AcceptInputImage(this.m_pInputBase.TheImage);
                if (!output.Available)
                {
                    output.Flush();
                }
            }
            // Get Ready needs an already configured output that still accepts the new input.
            if ((this.m_pOutputBase != null) && this.m_pOutputBase.Available)
            {
                this.pbGetReady.Enabled = true;
                this.pbGetReady.Visible = true;
            }
            else
            {
                this.pbGetReady.Enabled = false;
                this.pbGetReady.Visible = false;
            }
        }

        /// <summary>
        /// Makes the configured output's filename, compressor and frame time the shared default.
        /// The values go into settings, which are saved only on close, and to every output, and all
        /// other outputs are flushed. Get Ready also needs an input.
        /// </summary>
        private void OnNewOutput()
        {
            Properties.Settings.Default.DefaultOutputFilename = this.m_pOutputBase.Filename;
            Properties.Settings.Default.DefaultCompressor = this.m_pOutputBase.Compressor;
            Properties.Settings.Default.DefaultFrameTime = this.m_pOutputBase.FrameTime;
            foreach (IOutputBase output in this.m_Outputs)
            {
                output.Filename = Properties.Settings.Default.DefaultOutputFilename;
                output.Compressor = Properties.Settings.Default.DefaultCompressor;
                output.FrameTime = Properties.Settings.Default.DefaultFrameTime;
                if (output != this.m_pOutputBase)
                {
                    output.Flush();
                }
            }
            if (this.m_pInputBase != null)
            {
                this.pbGetReady.Enabled = true;
                this.pbGetReady.Visible = true;
            }
            else
            {
                this.pbGetReady.Enabled = false;
                this.pbGetReady.Visible = false;
            }
        }

        /// <summary>
        /// Builds the image description only while the mouse is over the display, with the edges
        /// counted as inside. Bits per pixel add the low byte of each plane's data type, so three
        /// 8-bit planes give 24.
        /// </summary>
        private void OnUpdateImageHint()
        {
            Point pt = this.cvDisplay.PointToClient(Control.MousePosition);
            if ((((pt.X >= 0) && (pt.Y >= 0)) && (pt.X <= this.cvDisplay.Width)) && (pt.Y <= this.cvDisplay.Height))
            {
                Cvb.Image.IMG theImage = Cvb.Image.ToCvbIMG((Cvb.Image.IMG)this.cvDisplay.Image);
                int planes = Cvb.Image.ImageDimension(theImage);
                int width = Cvb.Image.ImageWidth(theImage);
                int height = Cvb.Image.ImageHeight(theImage);
                int bits = 0;
                for (int i = 0; i < planes; i++)
                {
                    bits += Cvb.Image.ImageDatatype(theImage, i) & 0xff;
                }
                this.lblHint.Text = "Image size is " + width.ToString() + "x" + height.ToString() + " pixel, ";
                this.lblHint.Text = this.lblHint.Text + planes.ToString() + " planes, ";
                this.lblHint.Text = this.lblHint.Text + bits.ToString() + " bits per pixel. ";
                if (this.m_dFPS != 0.0)
                {
                    this.lblHint.Text = this.lblHint.Text + "Acquisition rate is " + this.m_dFPS.ToString(".0") + " FPS. ";
                    // Bytes per second are width * height * bits / 8 * FPS, divided by 1048576 for
                    // MB/s; bits is already summed over all planes. For example, 1 plane, 640x480, 8
                    // bits at 25 FPS gives about 7.3 MB/s.
                    this.lblHint.Text = this.lblHint.Text + "Data rate is " + ((((width * height * bits) / 8.0) * this.m_dFPS) / 1048576.0).ToString(".0") + " MByte/s. ";
                }
                // Metadata text is appended only for inputs that report metadata.
                if (this.m_pInputBase.MetaDataAvailable)
                {
                    this.lblHint.Text = this.lblHint.Text + "Metadata: " + this.m_pInputBase.MetaData;
                }
            }
        }

        /// <summary>
        /// With a known frame count the hint reads, for example, "Recording 40 of 250 frames.";
        /// otherwise only the recorded count is shown.
        /// </summary>
        private void OnUpdateRecordingHint()
        {
            if (this.m_pInputBase.CanEnumerateImages)
            {
                this.lblHint.Text = "Recording " + this.m_pOutputBase.NumFramesRecorded.ToString() + " of " + this.m_pInputBase.NumFrames.ToString() + " frames.";
            }
            else
            {
                this.lblHint.Text = "Recording " + this.m_pOutputBase.NumFramesRecorded.ToString() + " frames.";
            }
        }

        /// <summary>
        /// Runs on the UI thread, queued by OnImageSnapped. A negative frame number leaves the bar
        /// alone. The value is clamped to the bar's Maximum because a TrackBar rejects values
        /// outside its range, so frame 250 of 250 frames sets 249.
        /// </summary>
        public void OnUpdateTrackBar()
        {
            int frameNumber = this.m_pInputBase.FrameNumber;
            if (frameNumber >= 0)
            {
                this.lblFrameNumber.Text = "Current frame number: " + frameNumber.ToString();
                this.tbFrames.Value = Math.Min(frameNumber, this.m_pInputBase.NumFrames - 1);
            }
        }

        /// <summary>
        /// Preview grabbing is stopped, and then the chain runs once without dropping, so
        /// BeginRecording sees the processed image format.
        /// </summary>
        private void pbGetReady_Click(object sender, EventArgs e)
        {
            if (this.cbGrab.Checked)
            {
                this.cbGrab.Checked = false;
            }
            Cvb.Image.IMG theOutputImage = this.m_pInputBase.TheImage;
            this.DoProcessing(this.m_pInputBase.TheImage, out theOutputImage, null);
            // BeginRecording returns the image the input uses during recording, or null on
            // failure. On failure, the message adds advice only for the RawVideo engine.
            Cvb.Image.IMG recordingImage = this.m_pOutputBase.BeginRecording(this.m_pInputBase, theOutputImage);
            if ((Cvb.Image.OBJ)recordingImage == (Cvb.Image.OBJ)null)
            {
                if (this.m_pOutputBase.Recorder.RecordingEngine == Cvb.Movie2Recorder.RecordingEngineType.RawVideo)
                {
                    MessageBox.Show("Video file creation failed. Recording will be aborted. If using RawVideo, check if image resolution and color format are supported. See CVB Logging and CVB manual for additional information.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
                else
                {
                    MessageBox.Show("Video file creation failed. Recording will be aborted.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
            else
            {
                // From here on m_bRecording is true, so frames reaching OnImageSnapped go to the
                // output. Every path out below either ends or cancels the recording.
                this.m_pInputBase.TheImage = recordingImage;
                this.m_bRecording = true;
                this.pbGetReady.Enabled = false;
                this.pbGetReady.Visible = false;
                fStartEvent startEvent = new fStartEvent(this);
                if (startEvent.ShowDialog() == DialogResult.OK)
                {
                    // Inputs with a known frame count are recorded in one loop on the UI thread,
                    // with all three panels disabled. Each frame runs the chain inline and stops
                    // at the first plugin that rejects it, and a false AddFrame ends the loop.
                    if (this.m_pInputBase.CanEnumerateImages)
                    {
                        this.panelCenter.Enabled = false;
                        this.panelLeft.Enabled = false;
                        this.panelRight.Enabled = false;
                        for (int i = 0; i < this.m_pInputBase.NumFrames; i++)
                        {
                            this.m_pInputBase.FrameNumber = i;
                            Cvb.Image.IMG frameImage = this.m_pInputBase.TheImage;
                            bool success = true;
                            foreach (IMovieInteractive2PlugIn piMovieInteractive in this.lbUsedPlugIns.Items)
                            {
                                success = piMovieInteractive.Execute(this.m_pInputBase.TheImage, frameImage, out frameImage);
                                if (!success)
                                {
                                    break;
                                }
                            }
                            if (success)
                            {
                                if (this.rbCameraTimestamp.Checked)
                                {
                                    this.CameraTimestampToImage(frameImage);
                                }
                                else if (this.rbSystemTimestamp.Checked)
                                {
                                    this.SystemTimestampToImage(frameImage);
                                }
                                if (!this.m_pOutputBase.AddFrame(this.m_pInputBase, frameImage))
                                {
                                    break;
                                }
                                this.OnUpdateRecordingHint();
                                if ((this.m_pOutputBase.NumFramesRecorded % Properties.Settings.Default.DefaultRecordingUpdateCounter) == 0L)
                                {
                                    base.BeginInvoke(new OnImageDisplayDelegate(this.OnImageDisplay));
                                }
                                // DoEvents lets the window repaint and run the queued
                                // OnImageDisplay calls while the loop is still going.
                                Application.DoEvents();
                            }
                        }
                        this.panelCenter.Enabled = true;
                        this.panelLeft.Enabled = true;
                        this.panelRight.Enabled = true;
                        this.OnEndRecording();
                    }
                    else
                    {
                        // Live inputs grab until the stop dialog closes, and OnImageSnapped
                        // records the frames meanwhile.
                        this.m_pInputBase.Grab = true;
                        this.m_StopEvent = new fStopEvent(this);
                        if (this.m_StopEvent.ShowDialog() == DialogResult.OK)
                        {
                            // After OK, the loop waits for the post-event frames while pumping
                            // messages. With 120 frames recorded and 30 post frames, it waits
                            // until the count reaches 150.
                            int lastFrame = this.m_pOutputBase.NumFramesRecorded + ((int)this.nudStopEventPostFrames.Value);
                            while (lastFrame > this.m_pOutputBase.NumFramesRecorded)
                            {
                                Thread.Sleep(0);
                                Application.DoEvents();
                            }
                            this.OnEndRecording();
                        }
                        else
                        {
                            // A cancelled stop dialog stops grabbing, restores the input image
                            // from CancelRecording and offers to delete the partly written file.
                            this.m_pInputBase.Grab = false;
                            this.m_bRecording = false;
                            this.m_pInputBase.TheImage = this.m_pOutputBase.CancelRecording();
                            if ((MessageBox.Show("Recording canceled!\n\nDo you want to delete the output file?", "Recording", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes) && System.IO.File.Exists(this.m_pOutputBase.Filename))
                            {
                                System.IO.File.Delete(this.m_pOutputBase.Filename);
                            }
                            this.pbGetReady.Enabled = true;
                            this.pbGetReady.Visible = true;
                        }
                    }
                }
                else
                {
                    // A cancelled start dialog abandons the recording before any frame is taken.
                    this.m_bRecording = false;
                    this.m_pInputBase.TheImage = this.m_pOutputBase.CancelRecording();
                    this.pbGetReady.Enabled = true;
                    this.pbGetReady.Visible = true;
                }
            }
        }

        /// <summary>
        /// Each tab button brings its panel to the front and unchecks the other three, so only one
        /// tab stays marked. The start, stop and processing handlers below follow the same pattern.
        /// </summary>
        private void pbOptions_Click(object sender, EventArgs e)
        {
            this.panelOptions.BringToFront();
            this.pbStartEvent.Checked = false;
            this.pbStopEvent.Checked = false;
            this.pbProcessing.Checked = false;
        }

        /// <summary>
        /// A new instance of the selected plugin is created from its assembly path and initialized
        /// with the output of the current chain, so it gets the image format it will receive in
        /// that position. If initialization fails, the plugin is not added.
        /// </summary>
        private void pbPlugInAdd_Clicked(object sender, EventArgs e)
        {
            if (this.lbAvailablePlugIns.SelectedIndex >= 0)
            {
                AvailablePlugin plugin = this.m_PlugInServices.AddPlugin(this.m_PlugInServices.AvailablePlugins.GetAt(this.lbAvailablePlugIns.SelectedIndex).AssemblyPath);
                if (plugin != null)
                {
                    Cvb.Image.IMG theImage = this.m_pInputBase.TheImage;
                    this.DoProcessing(this.m_pInputBase.TheImage, out theImage, null);
                    Cvb.Image.IMG theOutputImage;
                    if (!plugin.Instance.Initialize(theImage, out theOutputImage))
                    {
                        MessageBox.Show("Error initializing plug-in!\n\nMaybe image format not supported by the plug-in.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        return;
                    }
                    // The plugin is added under m_Lock, so OnImageSnapped cannot walk the list
                    // while it changes.
                    lock (this.m_Lock)
                    {
                        this.lbUsedPlugIns.Items.Add(plugin.Instance);
                    }
                    this.lbUsedPlugIns.DisplayMember = "Name";
                    // One run of the new plugin gives the chain's new output, and every output is
                    // checked against it again. The active output is dropped and Get Ready is
                    // hidden until an output is configured anew.
                    plugin.Instance.Execute(this.m_pInputBase.TheImage, theImage, out theImage);
                    foreach (IOutputBase output in this.m_Outputs)
                    {
                        output.Available = output.AcceptInputImage(theImage);
                        if (!output.Available)
                        {
                            output.Flush();
                        }
                    }
                    this.pbGetReady.Enabled = false;
                    this.pbGetReady.Visible = false;
                    this.m_pOutputBase = null;
                    this.lbUsedPlugIns.SelectedIndex = this.lbUsedPlugIns.Items.Count - 1;
                    // If the chain returns the image already shown, a repaint is enough; otherwise
                    // the display switches to the new image.
                    if ((Cvb.Image.OBJ)theImage == (Cvb.Image.OBJ)this.cvDisplay.Image)
                    {
                        this.cvDisplay.Refresh();
                    }
                    else
                    {
                        this.cvDisplay.Image = (long)(Cvb.Image.OBJ)theImage;
                    }
                }
            }
        }

        /// <summary>
        /// The chain runs up to the selected plugin, so its dialog gets exactly the image that
        /// plugin receives. Afterwards the plugin is reinitialized and the full chain is rerun for
        /// the display.
        /// </summary>
        private void pbPlugInConfigure_Clicked(object sender, EventArgs e)
        {
            if (this.lbUsedPlugIns.SelectedIndex >= 0)
            {
                IMovieInteractive2PlugIn plugIn = (IMovieInteractive2PlugIn) this.lbUsedPlugIns.SelectedItem;
                Cvb.Image.IMG theImage;
                this.DoProcessing(this.m_pInputBase.TheImage, out theImage, plugIn);
                plugIn.ShowConfigurationDialog(theImage);
                plugIn.Initialize();
                theImage = this.m_pInputBase.TheImage;
                this.DoProcessing(this.m_pInputBase.TheImage, out theImage, null);
                if ((Cvb.Image.OBJ)theImage == (Cvb.Image.OBJ)this.cvDisplay.Image)
                {
                    this.cvDisplay.Refresh();
                }
                else
                {
                    cvDisplay.Image = (long)(Cvb.Image.OBJ)theImage;
                }
            }
        }

        /// <summary>
        /// Closing and removal happen under m_Lock. The first remaining plugin is then selected,
        /// and the outputs and Get Ready are handled as after an Add, because the chain's output
        /// format may have changed.
        /// </summary>
        private void pbPlugInRemove_Clicked(object sender, EventArgs e)
        {
            if (this.lbUsedPlugIns.SelectedIndex >= 0)
            {
                lock (this.m_Lock)
                {
                    this.m_PlugInServices.ClosePlugin(this.m_PlugInServices.AvailablePlugins.Find((IMovieInteractive2PlugIn) this.lbUsedPlugIns.SelectedItem));
                    this.lbUsedPlugIns.Items.RemoveAt(this.lbUsedPlugIns.SelectedIndex);
                }
                if (this.lbUsedPlugIns.Items.Count > 0)
                {
                    this.lbUsedPlugIns.SelectedIndex = 0;
                }
                Cvb.Image.IMG theImage = this.m_pInputBase.TheImage;
                this.DoProcessing(this.m_pInputBase.TheImage, out theImage, null);
                foreach (IOutputBase output in this.m_Outputs)
                {
                    output.Available = output.AcceptInputImage(theImage);
                    if (!output.Available)
                    {
                        output.Flush();
                    }
                }
                this.pbGetReady.Enabled = false;
                this.pbGetReady.Visible = false;
                this.m_pOutputBase = null;
                if ((Cvb.Image.OBJ)theImage == (Cvb.Image.OBJ)this.cvDisplay.Image)
                {
                    this.cvDisplay.Refresh();
                }
                else
                {
                    this.cvDisplay.Image = (long)(Cvb.Image.OBJ)theImage;
                }
            }
        }

        private void pbProcessing_Click(object sender, EventArgs e)
        {
            this.panelProcessing.BringToFront();
            this.pbStartEvent.Checked = false;
            this.pbOptions.Checked = false;
            this.pbStopEvent.Checked = false;
        }

        private void pbStartEvent_Click(object sender, EventArgs e)
        {
            this.panelStartEvent.BringToFront();
            this.pbOptions.Checked = false;
            this.pbStopEvent.Checked = false;
            this.pbProcessing.Checked = false;
        }

        private void pbStopEvent_Click(object sender, EventArgs e)
        {
            this.panelStopEvent.BringToFront();
            this.pbStartEvent.Checked = false;
            this.pbOptions.Checked = false;
            this.pbProcessing.Checked = false;
        }

        private void rbStartEventKeyboard_Click(object sender, EventArgs e)
        {
            this.dtpStartEventTime.Enabled = false;
        }

        /// <summary>
        /// The start time defaults to 20 minutes from now, and earlier times cannot be picked.
        /// Value is set before MinDate, and it already lies after the new minimum.
        /// </summary>
        private void rbStartEventTime_Click(object sender, EventArgs e)
        {
            this.dtpStartEventTime.Enabled = true;
            this.dtpStartEventTime.Value = DateTime.Now.AddMinutes(20.0);
            this.dtpStartEventTime.MinDate = DateTime.Now;
        }

        private void rbStopEventDurationFrames_Click(object sender, EventArgs e)
        {
            this.nudStopEventDurationFrames.Enabled = true;
            this.dtpStopEventTime.Enabled = false;
            this.dtpStopEventDurationTime.Enabled = false;
            // The frame duration defaults to 100, within the 0 to 100000 range set in the
            // designer.
            this.nudStopEventDurationFrames.Value = 100M;
        }

        private void rbStopEventDurationTime_Click(object sender, EventArgs e)
        {
            this.dtpStopEventDurationTime.Enabled = true;
            this.dtpStopEventTime.Enabled = false;
            this.nudStopEventDurationFrames.Enabled = false;
            // The picker shows only HH:mm:ss, so the default reads 00:30:00 and the date part is
            // not displayed.
            this.dtpStopEventDurationTime.Value = new DateTime(2014, 1, 1) + new TimeSpan(0, 30, 0);
        }

        /// <summary>
        /// Choosing keyboard or mouse as the stop event disables every other stop input.
        /// </summary>
        private void rbStopEventKeyboard_Click(object sender, EventArgs e)
        {
            this.dtpStopEventTime.Enabled = false;
            this.dtpStopEventDurationTime.Enabled = false;
            this.nudStopEventDurationFrames.Enabled = false;
        }

        /// <summary>
        /// As with the start time, the stop time defaults to 20 minutes ahead, and earlier times
        /// cannot be picked.
        /// </summary>
        private void rbStopEventTime_Click(object sender, EventArgs e)
        {
            this.dtpStopEventTime.Enabled = true;
            this.dtpStopEventDurationTime.Enabled = false;
            this.nudStopEventDurationFrames.Enabled = false;
            this.dtpStopEventTime.Value = DateTime.Now.AddMinutes(20.0);
            this.dtpStopEventTime.MinDate = DateTime.Now;
        }

        /// <summary>
        /// Writes the local time in the current culture's default format, which has no fraction of
        /// a second, followed by the milliseconds, at the top-left of plane 0.
        /// </summary>
        private void SystemTimestampToImage(Cvb.Image.IMG img)
        {
            System.Globalization.Calendar invariantCalendar = CultureInfo.InvariantCulture.Calendar;
            DateTime now = DateTime.Now;
            string str = now.ToString() + " + " + now.Millisecond.ToString() + "ms";
            TextOut.TextInImage(img, 0, str, Environment.ExpandEnvironmentVariables(@"%cvb%Applications\Arial12.cvf"), 0, 0);
        }

        /// <summary>
        /// Grabbing is switched off first. Then the input jumps to the chosen frame, and the label,
        /// display and hint are updated.
        /// </summary>
        private void tbFrames_Scroll(object sender, EventArgs e)
        {
            if (this.cbGrab.Checked)
            {
                this.cbGrab.Checked = false;
            }
            this.m_pInputBase.FrameNumber = this.tbFrames.Value;
            this.lblFrameNumber.Text = "Current frame number: " + this.tbFrames.Value.ToString();
            this.cvDisplay.Refresh();
            this.OnUpdateImageHint();
        }

        /// <summary>
        /// Each input handler unchecks the other two inputs and stops grabbing. It then sets
        /// m_pInputBase before calling OnNewInput, which flushes every input except that one.
        /// </summary>
        private void usInputAVI_OnImageChanged()
        {
            this.usInputEMU.Checked = false;
            this.usInputVIN.Checked = false;
            this.cbGrab.Checked = false;
            this.m_pInputBase = this.usInputAVI;
            cvDisplay.Image = (long)(Cvb.Image.OBJ)m_pInputBase.TheImage;
            this.OnNewInput();
        }

        private void usInputEMU_OnImageChanged()
        {
            this.usInputVIN.Checked = false;
            this.usInputAVI.Checked = false;
            this.cbGrab.Checked = false;
            this.m_pInputBase = this.usInputEMU;
            cvDisplay.Image = (long)(Cvb.Image.OBJ)m_pInputBase.TheImage;
            this.OnNewInput();
        }

        private void usInputVIN_OnImageChanged()
        {
            this.usInputEMU.Checked = false;
            this.usInputAVI.Checked = false;
            this.cbGrab.Checked = false;
            this.m_pInputBase = this.usInputVIN;
            cvDisplay.Image = (long)(Cvb.Image.OBJ)m_pInputBase.TheImage;
            this.OnNewInput();
        }

        /// <summary>
        /// Each OnConfigured handler makes its output the active one and spreads its settings
        /// through OnNewOutput.
        /// </summary>
        private void usOutputRawVideoFile_OnConfigured()
        {
            this.m_pOutputBase = this.usOutputRawVideoFile;
            this.OnNewOutput();
        }

        /// <summary>
        /// Output end events are queued onto the UI thread with BeginInvoke rather than run
        /// directly. OnEndRecording's guard makes a second end call do nothing.
        /// </summary>
        private void usOutputRawVideoFile_OnEndRecording()
        {
            base.BeginInvoke(new OnEndRecordingDelegate(this.OnEndRecording));
        }

        private void usOutputRingBufferStart_OnConfigured()
        {
            this.m_pOutputBase = this.usOutputRingBufferStart;
            this.OnNewOutput();
        }

        private void usOutputRingBufferStart_OnEndRecording()
        {
            base.BeginInvoke(new OnEndRecordingDelegate(this.OnEndRecording));
        }

        private void usOutputRingBufferStop_OnConfigured()
        {
            this.m_pOutputBase = this.usOutputRingBufferStop;
            this.OnNewOutput();
        }

        private void usOutputRingBufferStop_OnEndRecording()
        {
            base.BeginInvoke(new OnEndRecordingDelegate(this.OnEndRecording));
        }

        private void usOutputSingleFiles_OnConfigured()
        {
            this.m_pOutputBase = this.usOutputSingleFiles;
            this.OnNewOutput();
        }

        private void usOutputSingleFiles_OnEndRecording()
        {
            base.BeginInvoke(new OnEndRecordingDelegate(this.OnEndRecording));
        }

        private void usOutputVideoFile_OnConfigured()
        {
            this.m_pOutputBase = this.usOutputVideoFile;
            this.OnNewOutput();
        }

        private void usOutputVideoFile_OnEndRecording()
        {
            base.BeginInvoke(new OnEndRecordingDelegate(this.OnEndRecording));
        }

        private Panel panelCenter;
        private Panel panelLeft;
        private Panel panelOptions;
        private Panel panelProcessing;
        private Panel panelRight;
        private Panel panelStartEvent;
        private Panel panelStopEvent;
        private TrackBar tbFrames;
        private Label lblFrameNumber;
        private ListBox lbAvailablePlugIns;
        private Label label1;
        private Label label2;
        private ListBox lbUsedPlugIns;
        private Label label3;
        private Label label4;
        private Label lblHint;
        private ToolTip toolTip;

        /// <summary>
        /// Used for the stop-dialog frame-counter increment that OnImageSnapped queues.
        /// </summary>
        private delegate void FrameStopDelegate();

        public delegate void OnEndRecordingDelegate();

        public delegate void OnImageDisplayDelegate();

        public delegate bool OnImageSnappedDelegate();

        public delegate void OnUpdateImageHintDelegate();

        public delegate void OnUpdateRecordingHintDelegate();

        public delegate void OnUpdateTrackBarDelegate();
    }
}
