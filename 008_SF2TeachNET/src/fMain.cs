/*
 * Provides the main window for teaching and trying out shape-search models on images. Images come
 * from a file, the clipboard, a dropped file or a grabber through the cvImg control and are shown
 * in cvDisp. There the left-button selection sets the area of interest, and a draggable compass
 * overlay with id 0 marks the model position and rotation. Trained or loaded fModel objects live
 * in two parallel lists, the 1-based _ModelList collection and the clbModels items, which are
 * always added to and removed from together. Search copies the Search-tab settings into every
 * checked model, gathers their hits in _searchResults and draws them with ids equal to result
 * index plus one. Workspaces write the settings and every model that holds an image to one binary
 * stream, in the order LoadGlobalSettings and LoadWorkspace read them back.
 */
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;

namespace SF2TeachNET
{
    /// <summary>
    /// Form that owns the display, the model list and all handlers; most handlers end by calling
    /// SetupUI or UpdateUI so control states follow the current image and model count.
    /// </summary>
    public class fMain : Form
    {
        /// <summary>
        /// Container that Dispose releases; the tool tip is created with it so it is disposed
        /// together with the form.
        /// </summary>
        private System.ComponentModel.IContainer components;
        internal virtual AxCVDISPLAYLib.AxCVdisplay cvDisp {get; set;}
        internal virtual Button btnDeleteAllModels {get; set;}
        internal virtual Button btnAddNewModel {get; set;}
        internal virtual CheckedListBox clbModels {get; set;}
        internal virtual AxCVIMAGELib.AxCVimage cvImg {get; set;}
        internal virtual ContextMenu cmModel {get; set;}
        internal virtual Button btnSearch {get; set;}
        internal virtual Panel Panel4 {get; set;}
        internal virtual Label Label4 {get; set;}
        internal virtual Panel Panel3 {get; set;}
        internal virtual Label Label3 {get; set;}
        internal virtual Panel Panel2 {get; set;}
        internal virtual Label Label1 {get; set;}
        internal virtual Panel Panel1 {get; set;}
        internal virtual Label Label2 {get; set;}
        internal virtual NumericUpDown nudMinThreshold {get; set;}
        internal virtual NumericUpDown nudNumObjects {get; set;}
        internal virtual TabPage tbTrain {get; set;}
        internal virtual TabPage tbSearch {get; set;}
        internal virtual StatusBar statusBar {get; set;}
        internal virtual TabControl tabControl {get; set;}
        internal virtual MenuItem miNewModel {get; set;}
        internal virtual MenuItem miEditModel {get; set;}
        internal virtual MenuItem miDeleteModel {get; set;}
        internal virtual MenuItem miDeleteAllModels {get; set;}
        internal virtual Button btnEditModel {get; set;}
        internal virtual Button btnDeleteModel {get; set;}
        internal virtual TabPage tbImage {get; set;}
        internal virtual Button btnOpenImage {get; set;}
        internal virtual Button btnSaveImage {get; set;}
        internal virtual Button btnCopyImage {get; set;}
        internal virtual Button btnPasteImage {get; set;}
        internal virtual CheckBox cbGrab {get; set;}
        internal virtual NumericUpDown nudRelativeThreshold {get; set;}
        internal virtual CheckBox cbLiveSearch {get; set;}
        internal virtual ComboBox cobPrecisionBooster {get; set;}
        internal virtual Button btnSaveModel {get; set;}
        internal virtual MenuItem miSaveModel {get; set;}
        internal virtual ToolTip toolTip {get; set;}
        internal virtual Panel Panel5 {get; set;}
        internal virtual NumericUpDown nudBoosterMinQuality {get; set;}
        internal virtual Label lblBoosterMinQuality {get; set;}
        internal virtual Button btnOpenModel {get; set;}
        internal virtual OpenFileDialog ofdModel {get; set;}
        internal virtual Panel Panel6 {get; set;}
        internal virtual Label lblLocality {get; set;}
        internal virtual NumericUpDown nudLocality {get; set;}
        internal virtual OpenFileDialog ofdWorkspace {get; set;}
        internal virtual SaveFileDialog sfdWorkspace {get; set;}
        internal virtual Button btnSaveWorkspace {get; set;}
        internal virtual Button btnOpenWorkspace {get; set;}
        internal virtual Button btnSnap {get; set;}
        internal virtual MenuItem miGetImage {get; set;}
        internal virtual Panel Panel7 {get; set;}
        internal virtual CheckBox cbShowFeatures {get; set;}
        /// <summary>
        /// Models as a VB Collection, indexed from 1, kept in the same order as clbModels.Items
        /// (indexed from 0), so list index n matches collection index n + 1.
        /// </summary>
        private Microsoft.VisualBasic.Collection _ModelList;
        /// <summary>
        /// Rotation of the training compass overlay, reset to 0 on load, updated when the compass
        /// is dragged or a model image is recalled, and passed to fModel.CreateModel as the model's
        /// initial angle.
        /// </summary>
        private double _InitialRotation;
        private Cvb.Image.IMG _Img;
        /// <summary>
        /// Results of the latest search from all checked models; cleared at the start of every
        /// search, and entry k belongs to the overlay or label with id k + 1.
        /// </summary>
        private ArrayList _searchResults;
        /// <summary>
        /// Id of the last label or overlay chosen through DisplayResultsByIndex (result index + 1);
        /// used to remove its highlight before another one is highlighted.
        /// </summary>
        private int _prevID;

        /// <summary>
        /// The ActiveX display and image controls, the clipboard and the file dialogs need a
        /// single-threaded apartment on the UI thread.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            Application.Run(new fMain());
        }

        /// <summary>
        /// Wires Load and Closing before the controls are built; both run later, once
        /// Application.Run shows the form.
        /// </summary>
        public fMain()
        {
            // fMain_Load reads the command line only after InitializeComponent has created every
            // control it touches.
            this.Load += this.fMain_Load;
            this.Closing += this.fMain_Closing;
            this._ModelList = new Microsoft.VisualBasic.Collection();
            this._searchResults = new ArrayList();
            // Visual styles are enabled before InitializeComponent so the controls it creates pick
            // them up.
            Application.EnableVisualStyles();
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        
        /// <summary>
        /// Creates every control, hooks all event handlers and sets layout and starting values.
        /// BeginInit and SuspendLayout calls at the top are paired with EndInit and ResumeLayout at
        /// the bottom. Defaults set here: max objects 100 (at most 1000), edge threshold 20 (range
        /// 1 to 254), relative threshold 78, booster minimum quality 60, locality 10. The two
        /// ActiveX controls get their saved state from the form resources, and AllowDrop lets
        /// OnDragEnter and OnDragDrop receive files.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(fMain));
            this.cvDisp = new AxCVDISPLAYLib.AxCVdisplay();
            this.tabControl = new TabControl();
            this.tbImage = new TabPage();
            this.btnSnap = new Button();
            this.btnSaveWorkspace = new Button();
            this.btnOpenWorkspace = new Button();
            this.cbGrab = new CheckBox();
            this.btnPasteImage = new Button();
            this.btnCopyImage = new Button();
            this.btnSaveImage = new Button();
            this.btnOpenImage = new Button();
            this.tbTrain = new TabPage();
            this.Panel7 = new Panel();
            this.btnOpenModel = new Button();
            this.btnSaveModel = new Button();
            this.btnDeleteModel = new Button();
            this.btnEditModel = new Button();
            this.btnAddNewModel = new Button();
            this.btnDeleteAllModels = new Button();
            this.tbSearch = new TabPage();
            this.cbShowFeatures = new CheckBox();
            this.Panel6 = new Panel();
            this.lblLocality = new Label();
            this.nudLocality = new NumericUpDown();
            this.Panel5 = new Panel();
            this.lblBoosterMinQuality = new Label();
            this.nudBoosterMinQuality = new NumericUpDown();
            this.cbLiveSearch = new CheckBox();
            this.Panel4 = new Panel();
            this.Label4 = new Label();
            this.nudRelativeThreshold = new NumericUpDown();
            this.Panel3 = new Panel();
            this.Label3 = new Label();
            this.nudMinThreshold = new NumericUpDown();
            this.Panel2 = new Panel();
            this.cobPrecisionBooster = new ComboBox();
            this.Label1 = new Label();
            this.Panel1 = new Panel();
            this.Label2 = new Label();
            this.nudNumObjects = new NumericUpDown();
            this.btnSearch = new Button();
            this.clbModels = new CheckedListBox();
            this.cmModel = new ContextMenu();
            this.miNewModel = new MenuItem();
            this.miEditModel = new MenuItem();
            this.miSaveModel = new MenuItem();
            this.miDeleteModel = new MenuItem();
            this.miDeleteAllModels = new MenuItem();
            this.miGetImage = new MenuItem();
            this.cvImg = new AxCVIMAGELib.AxCVimage();
            this.statusBar = new StatusBar();
            this.toolTip = new ToolTip(this.components);
            this.ofdModel = new OpenFileDialog();
            this.ofdWorkspace = new OpenFileDialog();
            this.sfdWorkspace = new SaveFileDialog();
            this.cvDisp.OverlayObjectDrag += this.cvDisp_OverlayObjectDrag;
            this.cvDisp.RectDraged += this.cvDisp_RectDraged;
            this.cvDisp.OverlayObjectClick += this.cvDisp_OverlayObjectClick;
            this.cvDisp.LabelClicked += this.cvDisp_LabelClicked;
            this.tabControl.SelectedIndexChanged += this.tabControl_SelectedIndexChanged;
            this.btnSnap.Click += this.btnSnap_Click;
            this.btnSaveWorkspace.Click += this.btnSaveWorkspace_Click;
            this.btnOpenWorkspace.Click += this.btnOpenWorkspace_Click;
            this.cbGrab.CheckedChanged += this.cbGrab_CheckedChanged;
            this.btnPasteImage.Click += this.btnPasteImage_Click;
            this.btnCopyImage.Click += this.btnCopyImage_Click;
            this.btnSaveImage.Click += this.btnSaveImage_Click;
            this.btnOpenImage.Click += this.btnOpenImage_Click;
            this.btnOpenModel.Click += this.btnOpenModel_Click;
            this.btnSaveModel.Click += this.btnSaveModel_Click;
            this.btnDeleteModel.Click += this.btnDeleteModel_Click;
            this.btnEditModel.Click += this.btnEditModel_Click;
            this.btnAddNewModel.Click += this.btnAddNewModel_Click;
            this.btnDeleteAllModels.Click += this.btnDeleteAllModels_Click;
            this.cobPrecisionBooster.SelectedIndexChanged += this.cobPrecisionBooster_SelectedIndexChanged;
            this.btnSearch.Click += this.btnSearch_Click;
            this.clbModels.MouseDown += this.clbModels_MouseDown;
            this.cmModel.Popup += this.cmModel_Popup;
            this.miNewModel.Click += this.miNewModel_Click;
            this.miEditModel.Click += this.miEditModel_Click;
            this.miSaveModel.Click += this.miSaveModel_Click;
            this.miDeleteModel.Click += this.miDeleteModel_Click;
            this.miDeleteAllModels.Click += this.miDeleteAllModels_Click;
            this.miGetImage.Click += this.miGetImage_Click;
            this.cvImg.ImageSnaped += this.cvImg_ImageSnaped;
            ((System.ComponentModel.ISupportInitialize)this.cvDisp).BeginInit();
            this.tabControl.SuspendLayout();
            this.tbImage.SuspendLayout();
            this.tbTrain.SuspendLayout();
            this.tbSearch.SuspendLayout();
            this.Panel6.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)this.nudLocality).BeginInit();
            this.Panel5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)this.nudBoosterMinQuality).BeginInit();
            this.Panel4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)this.nudRelativeThreshold).BeginInit();
            this.Panel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)this.nudMinThreshold).BeginInit();
            this.Panel2.SuspendLayout();
            this.Panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)this.nudNumObjects).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this.cvImg).BeginInit();
            this.SuspendLayout();
            this.cvDisp.Anchor = (AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right));
            this.cvDisp.Location = new Point(8, 8);
            this.cvDisp.Name = "cvDisp";
            this.cvDisp.OcxState = (AxHost.State)resources.GetObject("cvDisp.OcxState");
            this.cvDisp.Size = new Size(456, 476);
            this.cvDisp.TabIndex = 0;
            this.toolTip.SetToolTip(this.cvDisp, "Use the left mouse button to define an AOI");
            this.tabControl.Anchor = (AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right));
            this.tabControl.Controls.Add(this.tbImage);
            this.tabControl.Controls.Add(this.tbTrain);
            this.tabControl.Controls.Add(this.tbSearch);
            this.tabControl.Location = new Point(472, 8);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new Size(224, 296);
            this.tabControl.TabIndex = 7;
            this.tbImage.Controls.Add(this.btnSnap);
            this.tbImage.Controls.Add(this.btnSaveWorkspace);
            this.tbImage.Controls.Add(this.btnOpenWorkspace);
            this.tbImage.Controls.Add(this.cbGrab);
            this.tbImage.Controls.Add(this.btnPasteImage);
            this.tbImage.Controls.Add(this.btnCopyImage);
            this.tbImage.Controls.Add(this.btnSaveImage);
            this.tbImage.Controls.Add(this.btnOpenImage);
            this.tbImage.Location = new Point(4, 22);
            this.tbImage.Name = "tbImage";
            this.tbImage.Size = new Size(216, 270);
            this.tbImage.TabIndex = 2;
            this.tbImage.Text = "Workspace";
            this.btnSnap.Location = new Point(8, 136);
            this.btnSnap.Name = "btnSnap";
            this.btnSnap.Size = new Size(192, 24);
            this.btnSnap.TabIndex = 14;
            this.btnSnap.Text = "Snap";
            this.toolTip.SetToolTip(this.btnSnap, "Snaps a single Image");
            this.btnSaveWorkspace.Font = new Font("Microsoft Sans Serif", (float)8.25, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.btnSaveWorkspace.Location = new Point(8, 240);
            this.btnSaveWorkspace.Name = "btnSaveWorkspace";
            this.btnSaveWorkspace.Size = new Size(192, 24);
            this.btnSaveWorkspace.TabIndex = 13;
            this.btnSaveWorkspace.Text = "Save Workspace";
            this.toolTip.SetToolTip(this.btnSaveWorkspace, "Saves the current workspace");
            this.btnOpenWorkspace.Font = new Font("Microsoft Sans Serif", (float)8.25, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.btnOpenWorkspace.Location = new Point(8, 208);
            this.btnOpenWorkspace.Name = "btnOpenWorkspace";
            this.btnOpenWorkspace.Size = new Size(192, 24);
            this.btnOpenWorkspace.TabIndex = 12;
            this.btnOpenWorkspace.Text = "Open Workspace";
            this.toolTip.SetToolTip(this.btnOpenWorkspace, "Opens a workspace file");
            this.cbGrab.Location = new Point(8, 168);
            this.cbGrab.Name = "cbGrab";
            this.cbGrab.Size = new Size(88, 16);
            this.cbGrab.TabIndex = 6;
            this.cbGrab.Text = "Grab";
            this.toolTip.SetToolTip(this.cbGrab, "Toggles acquisition on and off");
            this.btnPasteImage.Location = new Point(8, 104);
            this.btnPasteImage.Name = "btnPasteImage";
            this.btnPasteImage.Size = new Size(192, 24);
            this.btnPasteImage.TabIndex = 5;
            this.btnPasteImage.Text = "Paste Image";
            this.toolTip.SetToolTip(this.btnPasteImage, "Paste an image from clipboard");
            this.btnCopyImage.Location = new Point(8, 72);
            this.btnCopyImage.Name = "btnCopyImage";
            this.btnCopyImage.Size = new Size(192, 24);
            this.btnCopyImage.TabIndex = 4;
            this.btnCopyImage.Text = "Copy Image";
            this.toolTip.SetToolTip(this.btnCopyImage, "Copies the actual image to the clipboard");
            this.btnSaveImage.Location = new Point(8, 40);
            this.btnSaveImage.Name = "btnSaveImage";
            this.btnSaveImage.Size = new Size(192, 24);
            this.btnSaveImage.TabIndex = 3;
            this.btnSaveImage.Text = "Save Image";
            this.toolTip.SetToolTip(this.btnSaveImage, "Saves the actual image");
            this.btnOpenImage.Location = new Point(8, 8);
            this.btnOpenImage.Name = "btnOpenImage";
            this.btnOpenImage.Size = new Size(192, 24);
            this.btnOpenImage.TabIndex = 2;
            this.btnOpenImage.Text = "Open Image";
            this.toolTip.SetToolTip(this.btnOpenImage, "Opens an image from a file or a grabber");
            this.tbTrain.Controls.Add(this.Panel7);
            this.tbTrain.Controls.Add(this.btnOpenModel);
            this.tbTrain.Controls.Add(this.btnSaveModel);
            this.tbTrain.Controls.Add(this.btnDeleteModel);
            this.tbTrain.Controls.Add(this.btnEditModel);
            this.tbTrain.Controls.Add(this.btnAddNewModel);
            this.tbTrain.Controls.Add(this.btnDeleteAllModels);
            this.tbTrain.Location = new Point(4, 22);
            this.tbTrain.Name = "tbTrain";
            this.tbTrain.Size = new Size(216, 270);
            this.tbTrain.TabIndex = 0;
            this.tbTrain.Text = "Train";
            this.Panel7.Anchor = (AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right));
            this.Panel7.Location = new Point(4, 232);
            this.Panel7.Name = "Panel7";
            this.Panel7.Size = new Size(208, 32);
            this.Panel7.TabIndex = 10;
            this.btnOpenModel.Location = new Point(8, 40);
            this.btnOpenModel.Name = "btnOpenModel";
            this.btnOpenModel.Size = new Size(192, 24);
            this.btnOpenModel.TabIndex = 8;
            this.btnOpenModel.Text = "Open Model";
            this.toolTip.SetToolTip(this.btnOpenModel, "Opens a model from file");
            this.btnSaveModel.Location = new Point(8, 104);
            this.btnSaveModel.Name = "btnSaveModel";
            this.btnSaveModel.Size = new Size(192, 24);
            this.btnSaveModel.TabIndex = 4;
            this.btnSaveModel.Text = "Save Model";
            this.toolTip.SetToolTip(this.btnSaveModel, "Saves the selected model to disk");
            this.btnDeleteModel.Location = new Point(8, 136);
            this.btnDeleteModel.Name = "btnDeleteModel";
            this.btnDeleteModel.Size = new Size(192, 24);
            this.btnDeleteModel.TabIndex = 3;
            this.btnDeleteModel.Text = "Delete Model";
            this.toolTip.SetToolTip(this.btnDeleteModel, "Deletes the selected model");
            this.btnEditModel.Location = new Point(8, 72);
            this.btnEditModel.Name = "btnEditModel";
            this.btnEditModel.Size = new Size(192, 24);
            this.btnEditModel.TabIndex = 2;
            this.btnEditModel.Text = "Edit Model";
            this.toolTip.SetToolTip(this.btnEditModel, "Edits the selected model");
            this.btnAddNewModel.Location = new Point(8, 8);
            this.btnAddNewModel.Name = "btnAddNewModel";
            this.btnAddNewModel.Size = new Size(192, 24);
            this.btnAddNewModel.TabIndex = 1;
            this.btnAddNewModel.Text = "Add New Model";
            this.toolTip.SetToolTip(this.btnAddNewModel, "Learns a new model");
            this.btnDeleteAllModels.Location = new Point(8, 168);
            this.btnDeleteAllModels.Name = "btnDeleteAllModels";
            this.btnDeleteAllModels.Size = new Size(192, 24);
            this.btnDeleteAllModels.TabIndex = 0;
            this.btnDeleteAllModels.Text = "Delete All Models";
            this.toolTip.SetToolTip(this.btnDeleteAllModels, "Deletes all models");
            this.tbSearch.Controls.Add(this.cbShowFeatures);
            this.tbSearch.Controls.Add(this.Panel6);
            this.tbSearch.Controls.Add(this.Panel5);
            this.tbSearch.Controls.Add(this.cbLiveSearch);
            this.tbSearch.Controls.Add(this.Panel4);
            this.tbSearch.Controls.Add(this.Panel3);
            this.tbSearch.Controls.Add(this.Panel2);
            this.tbSearch.Controls.Add(this.Panel1);
            this.tbSearch.Controls.Add(this.btnSearch);
            this.tbSearch.Location = new Point(4, 22);
            this.tbSearch.Name = "tbSearch";
            this.tbSearch.Size = new Size(216, 270);
            this.tbSearch.TabIndex = 1;
            this.tbSearch.Text = "Search";
            this.cbShowFeatures.CheckAlign = ContentAlignment.BottomLeft;
            this.cbShowFeatures.Location = new Point(112, 232);
            this.cbShowFeatures.Name = "cbShowFeatures";
            this.cbShowFeatures.Size = new Size(104, 16);
            this.cbShowFeatures.TabIndex = 16;
            this.cbShowFeatures.Text = "Show Features";
            this.toolTip.SetToolTip(this.cbShowFeatures, "If checked the features of the object will be displayed as an overlay");
            this.Panel6.Anchor = (AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right));
            this.Panel6.Controls.Add(this.lblLocality);
            this.Panel6.Controls.Add(this.nudLocality);
            this.Panel6.Location = new Point(8, 168);
            this.Panel6.Name = "Panel6";
            this.Panel6.Size = new Size(208, 32);
            this.Panel6.TabIndex = 15;
            this.lblLocality.Location = new Point(0, 8);
            this.lblLocality.Name = "lblLocality";
            this.lblLocality.Size = new Size(144, 16);
            this.lblLocality.TabIndex = 4;
            this.lblLocality.Text = "Locality [Pixel]:";
            this.toolTip.SetToolTip(this.lblLocality, "Defines the minimum distance between two objects in pixel");
            this.nudLocality.Location = new Point(152, 6);
            this.nudLocality.Name = "nudLocality";
            this.nudLocality.Size = new Size(48, 20);
            this.nudLocality.TabIndex = 3;
            this.toolTip.SetToolTip(this.nudLocality, "Defines the minimum distance between two objects in pixel");
            this.nudLocality.Value = new decimal(new int[] {10, 0, 0, 0});
            this.Panel5.Anchor = (AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right));
            this.Panel5.Controls.Add(this.lblBoosterMinQuality);
            this.Panel5.Controls.Add(this.nudBoosterMinQuality);
            this.Panel5.Location = new Point(8, 136);
            this.Panel5.Name = "Panel5";
            this.Panel5.Size = new Size(208, 32);
            this.Panel5.TabIndex = 14;
            this.lblBoosterMinQuality.Location = new Point(0, 8);
            this.lblBoosterMinQuality.Name = "lblBoosterMinQuality";
            this.lblBoosterMinQuality.Size = new Size(144, 16);
            this.lblBoosterMinQuality.TabIndex = 4;
            this.lblBoosterMinQuality.Text = "Booster Min. Quality [%]:";
            this.toolTip.SetToolTip(this.lblBoosterMinQuality, "Each object must have at least this correlation to be reported as an object");
            this.nudBoosterMinQuality.Location = new Point(152, 6);
            this.nudBoosterMinQuality.Name = "nudBoosterMinQuality";
            this.nudBoosterMinQuality.Size = new Size(48, 20);
            this.nudBoosterMinQuality.TabIndex = 3;
            this.toolTip.SetToolTip(this.nudBoosterMinQuality, "Each object must have at least this correlation to be reported as an object");
            this.nudBoosterMinQuality.Value = new decimal(new int[] {60, 0, 0, 0});
            this.cbLiveSearch.CheckAlign = ContentAlignment.BottomLeft;
            this.cbLiveSearch.Location = new Point(112, 208);
            this.cbLiveSearch.Name = "cbLiveSearch";
            this.cbLiveSearch.Size = new Size(104, 16);
            this.cbLiveSearch.TabIndex = 13;
            this.cbLiveSearch.Text = "On Live Image";
            this.toolTip.SetToolTip(this.cbLiveSearch, "Repeats the search with every new image (select Grab checkbox in the image tab)");
            this.Panel4.Anchor = (AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right));
            this.Panel4.Controls.Add(this.Label4);
            this.Panel4.Controls.Add(this.nudRelativeThreshold);
            this.Panel4.Location = new Point(8, 104);
            this.Panel4.Name = "Panel4";
            this.Panel4.Size = new Size(208, 32);
            this.Panel4.TabIndex = 12;
            this.Label4.Location = new Point(0, 8);
            this.Label4.Name = "Label4";
            this.Label4.Size = new Size(136, 16);
            this.Label4.TabIndex = 4;
            this.Label4.Text = "Relative Threshold [%]:";
            this.toolTip.SetToolTip(this.Label4, "Each object must have at least this percentage of threshold of the best object to be reported as an object");
            this.nudRelativeThreshold.Location = new Point(152, 6);
            this.nudRelativeThreshold.Name = "nudRelativeThreshold";
            this.nudRelativeThreshold.Size = new Size(48, 20);
            this.nudRelativeThreshold.TabIndex = 3;
            this.toolTip.SetToolTip(this.nudRelativeThreshold, "Each object must have at least this percentage in quality of the best object to be reported as an object");
            this.nudRelativeThreshold.Value = new decimal(new int[] {78, 0, 0, 0});
            this.Panel3.Anchor = (AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right));
            this.Panel3.Controls.Add(this.Label3);
            this.Panel3.Controls.Add(this.nudMinThreshold);
            this.Panel3.Location = new Point(8, 72);
            this.Panel3.Name = "Panel3";
            this.Panel3.Size = new Size(208, 32);
            this.Panel3.TabIndex = 11;
            this.Label3.Location = new Point(0, 10);
            this.Label3.Name = "Label3";
            this.Label3.Size = new Size(146, 22);
            this.Label3.TabIndex = 4;
            this.Label3.Text = "Minimum Edge Threshold:";
            this.toolTip.SetToolTip(this.Label3, "Defines the minimum edge strength");
            this.nudMinThreshold.Location = new Point(152, 8);
            this.nudMinThreshold.Maximum = new decimal(new int[] {254, 0, 0, 0});
            this.nudMinThreshold.Minimum = new decimal(new int[] {1, 0, 0, 0});
            this.nudMinThreshold.Name = "nudMinThreshold";
            this.nudMinThreshold.Size = new Size(48, 20);
            this.nudMinThreshold.TabIndex = 3;
            this.toolTip.SetToolTip(this.nudMinThreshold, "Defines the minum edge strength");
            this.nudMinThreshold.Value = new decimal(new int[] {20, 0, 0, 0});
            this.Panel2.Anchor = (AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right));
            Object[] objectsArray = new Object[] {
                "Off",
                "Low",
                "High"};
            this.cobPrecisionBooster.Items.AddRange(objectsArray);
            this.Panel2.Controls.Add(this.cobPrecisionBooster);
            this.Panel2.Controls.Add(this.Label1);
            this.Panel2.Location = new Point(8, 40);
            this.Panel2.Name = "Panel2";
            this.Panel2.Size = new Size(208, 32);
            this.Panel2.TabIndex = 10;
            this.cobPrecisionBooster.Location = new Point(152, 6);
            this.cobPrecisionBooster.Name = "cobPrecisionBooster";
            this.cobPrecisionBooster.Size = new Size(48, 21);
            this.cobPrecisionBooster.TabIndex = 5;
            this.cobPrecisionBooster.Text = "High";
            this.toolTip.SetToolTip(this.cobPrecisionBooster, "Precision booster set to high gives best accuracy but lowest speed while off gives lowest accuarcy but fastes speed");
            this.Label1.Location = new Point(0, 8);
            this.Label1.Name = "Label1";
            this.Label1.Size = new Size(136, 16);
            this.Label1.TabIndex = 4;
            this.Label1.Text = "Precision Booster:";
            this.toolTip.SetToolTip(this.Label1, "Precision booster set to HIGH gives best accuracy but lowest speed, while OFF gives lowest accuarcy but fastest speed");
            this.Panel1.Anchor = (AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right));
            this.Panel1.Controls.Add(this.Label2);
            this.Panel1.Controls.Add(this.nudNumObjects);
            this.Panel1.Location = new Point(8, 8);
            this.Panel1.Name = "Panel1";
            this.Panel1.Size = new Size(208, 32);
            this.Panel1.TabIndex = 9;
            this.Label2.Location = new Point(0, 8);
            this.Label2.Name = "Label2";
            this.Label2.Size = new Size(136, 16);
            this.Label2.TabIndex = 4;
            this.Label2.Text = "Max. Number of Objects:";
            this.toolTip.SetToolTip(this.Label2, "Defines the maximum number of objects to search for");
            this.nudNumObjects.Location = new Point(152, 6);
            this.nudNumObjects.Maximum = new decimal(new int[] {1000, 0, 0, 0});
            this.nudNumObjects.Name = "nudNumObjects";
            this.nudNumObjects.Size = new Size(48, 20);
            this.nudNumObjects.TabIndex = 3;
            this.toolTip.SetToolTip(this.nudNumObjects, "Defines the maximum number of objects to search for");
            this.nudNumObjects.Value = new decimal(new int[] {100, 0, 0, 0});
            this.btnSearch.Location = new Point(8, 200);
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.Size = new Size(96, 24);
            this.btnSearch.TabIndex = 6;
            this.btnSearch.Text = "Find all Objects";
            this.toolTip.SetToolTip(this.btnSearch, "Performs a search operation");
            this.clbModels.Anchor = (AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Right)));
            this.clbModels.ContextMenu = this.cmModel;
            this.clbModels.Location = new Point(472, 312);
            this.clbModels.Name = "clbModels";
            this.clbModels.Size = new Size(224, 169);
            this.clbModels.TabIndex = 2;
            this.toolTip.SetToolTip(this.clbModels, "Define an AOI and select \'New Model\' from the context menue to learn a model");
            MenuItem[] objectsArray1 = new MenuItem[] {
                this.miNewModel,
                this.miEditModel,
                this.miSaveModel,
                this.miDeleteModel,
                this.miDeleteAllModels,
                this.miGetImage};
            this.cmModel.MenuItems.AddRange(objectsArray1);
            this.miNewModel.Index = 0;
            this.miNewModel.Text = "Add New";
            this.miEditModel.Index = 1;
            this.miEditModel.Text = "Edit";
            this.miSaveModel.Index = 2;
            this.miSaveModel.Text = "Save";
            this.miDeleteModel.Index = 3;
            this.miDeleteModel.Text = "Delete";
            this.miDeleteAllModels.Index = 4;
            this.miDeleteAllModels.Text = "Delete All";
            this.miGetImage.Index = 5;
            this.miGetImage.Text = "Get Image";
            this.cvImg.Enabled = true;
            this.cvImg.Location = new Point(472, 392);
            this.cvImg.Name = "cvImg";
            this.cvImg.OcxState = (AxHost.State)resources.GetObject("cvImg.OcxState");
            this.cvImg.Size = new Size(32, 32);
            this.cvImg.TabIndex = 5;
            this.statusBar.Font = new Font("Microsoft Sans Serif", (float)8.25, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.statusBar.Location = new Point(0, 493);
            this.statusBar.Name = "statusBar";
            this.statusBar.Size = new Size(704, 16);
            this.statusBar.TabIndex = 6;
            this.statusBar.Text = "StatusBar1";
            this.sfdWorkspace.FileName = "doc1";
            this.AllowDrop = true;
            this.AutoScaleBaseSize = new Size(5, 13);
            this.ClientSize = new Size(704, 509);
            this.Controls.Add(this.statusBar);
            this.Controls.Add(this.cvDisp);
            this.Controls.Add(this.cvImg);
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.clbModels);
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.MinimumSize = new Size(712, 536);
            this.Name = "fMain";
            this.Text = "ShapeFinder 2 Teach";
            ((System.ComponentModel.ISupportInitialize)this.cvDisp).EndInit();
            this.tabControl.ResumeLayout(false);
            this.tbImage.ResumeLayout(false);
            this.tbTrain.ResumeLayout(false);
            this.tbSearch.ResumeLayout(false);
            this.Panel6.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)this.nudLocality).EndInit();
            this.Panel5.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)this.nudBoosterMinQuality).EndInit();
            this.Panel4.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)this.nudRelativeThreshold).EndInit();
            this.Panel3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)this.nudMinThreshold).EndInit();
            this.Panel2.ResumeLayout(false);
            this.Panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)this.nudNumObjects).EndInit();
            ((System.ComponentModel.ISupportInitialize)this.cvImg).EndInit();
            this.ResumeLayout(false);
        }

        #region "Event methods"
        /// <summary>
        /// Sets starting UI state and then opens a workspace or model file passed on the command
        /// line.
        /// </summary>
        private void fMain_Load(object sender, EventArgs e)
        {
            this.statusBar.Text = "Load an Image to train a model or to search for a model";
            // Index 2 is "High"; setting it fires cobPrecisionBooster_SelectedIndexChanged, which
            // enables the booster quality controls.
            this.cobPrecisionBooster.SelectedIndex = 2;

            // The left button draws the area of interest that training and search read through
            // GetSelectedArea; the right button scrolls the image.
            this.cvDisp.DirectDrawEnabled = true;
            this.cvDisp.LeftButtonMode = CVDISPLAYLib.LeftButtonMode.SelectionMode;
            this.cvDisp.RightButtonMode = CVDISPLAYLib.RightButtonMode.FreeScrollingMode;
            // Starts the training compass unrotated until the user drags it.
            this._InitialRotation = 0.0;
            // - and make the UI consistent
            this.SetupUI();
            this.UpdateUI();

            // -CODE- Check, if program was launched and open the file specified ->Shell Integration
            String filename = null;
            try
            {
                // Element 0 is the program path, so index 1 is the first argument; with no
                // argument the IndexOutOfRange exception is swallowed and filename stays null.
                filename = Environment.GetCommandLineArgs()[1];
            }
            catch ( Exception )
            {
            }
            // The extension is compared in lower case, so ".SF2WSP" and ".sf2wsp" both open as a
            // workspace; any other extension is ignored apart from the final UpdateUI.
            if (filename != null)
            {
                FileInfo F = new FileInfo(filename);
                if (F.Extension.ToLower() == ".sf2wsp")
                {
                    if (this.LoadWorkspace(F.FullName) != true)
                    {
                        Interaction.MsgBox("Error loading workspace!", MsgBoxStyle.Information, null);
                    }
                }
                else if (F.Extension.ToLower() == ".sf2")
                {
                    if (this.LoadModelFromFile(F.FullName) == false)
                    {
                        Interaction.MsgBox("Error loading model!", MsgBoxStyle.Information, null);
                    }
                }
                this.UpdateUI();
            }
        }

        /// <summary>
        /// Refuses to close while grabbing is on and live search is checked; the user must stop one
        /// of them first.
        /// </summary>
        private void fMain_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (this.cbGrab.Checked && this.cbLiveSearch.Checked)
            {
                e.Cancel = true;
                Interaction.MsgBox("Stop live search before exiting the application!", MsgBoxStyle.OkOnly, null);
            }
        }

        /// <summary>
        /// Shows a hint for the new tab and calls UpdateUI, whose call to cvDisp_RectDraged redraws
        /// overlays for that tab (search results on Search, the compass on Train).
        /// </summary>
        private void tabControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.tabControl.SelectedIndex == 0)
            {
                this.statusBar.Text = "Load an Image to train a model or to search for a model";
            }
            else if (this.tabControl.SelectedIndex == 1)
            {
                this.statusBar.Text = "Once an image is opened use the left mouse button to define an AOI and train a model";
            }
            else if (this.tabControl.SelectedIndex == 2)
            {
                this.statusBar.Text = "Once a model is trained use the left mouse button to define a search AOI";
            }
            this.UpdateUI();
        }

        /// <summary>
        /// Index 0 ("Off") disables the booster minimum quality input and its label; "Low" and
        /// "High" enable them.
        /// </summary>
        private void cobPrecisionBooster_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.cobPrecisionBooster.SelectedIndex == 0)
            {
                this.nudBoosterMinQuality.Enabled = false;
                this.lblBoosterMinQuality.Enabled = false;
            }
            else
            {
                this.nudBoosterMinQuality.Enabled = true;
                this.lblBoosterMinQuality.Enabled = true;
            }
        }

        // Opens an Image
        private void btnOpenImage_Click(object sender, EventArgs e)
        {
            // SetupUI runs only if an image was actually loaded, so a cancelled dialog leaves the
            // display as it was.
            if (this.cvImg.LoadImageByDialog())
            {
                this.SetupUI();
            }
        }

        // Saves an image
        private void btnSaveImage_Click(object sender, EventArgs e)
        {
            this.cvImg.SaveImageByDialog();
        }

        // Copies an Image
        private void btnCopyImage_Click(object sender, EventArgs e)
        {
            this.cvImg.CopyImageToClipboard();
        }

        // Pastes the image in clipboard
        private void btnPasteImage_Click(object sender, EventArgs e)
        {
            // Same as opening: the display is set up again only when the paste produced an image.
            if (this.cvImg.PasteImageFromClipboard())
            {
                this.SetupUI();
            }
        }

        // Snaps a single image and runs the live search on it if enabled
        private void btnSnap_Click(object sender, EventArgs e)
        {
            // Takes one frame and stops continuous grabbing through cbGrab_CheckedChanged.
            this.cvImg.Snap();
            this.cbGrab.Checked = false;
            // Calls the ImageSnaped handler directly so a single snap gets the same treatment as a
            // live frame: a search when live search is checked, otherwise cleared overlays.
            this.cvImg_ImageSnaped(this, new EventArgs());
        }

        // Grabs and active the live search
        private void cbGrab_CheckedChanged(object sender, EventArgs e)
        {
            // Starts or stops continuous acquisition; each new frame raises cvImg_ImageSnaped.
            this.cvImg.Grab = this.cbGrab.Checked;
        }

        // Set the pattern training area. This function is called every time the training
        // area is changed via user input
        private void cvDisp_RectDraged(object sender, EventArgs e)
        {
            // Overlay objects from the previous area are removed before either branch draws new
            // ones.
            cvDisp.RemoveAllOverlayObjects();
            // On the Search tab with at least one model, a changed selection re-runs the search
            // over the new area.
            if ((this.tabControl.SelectedIndex == 2) & (this.clbModels.Items.Count > 0))
            {
                this.btnSearch_Click(this, e);
            }

            // On the Train tab the compass overlay is placed at the middle of the new selection.
            if (this.tabControl.SelectedIndex == 1)
            {
                Double X0 = 0, Y0 = 0, X1 = 0, Y1 = 0, X2 = 0, Y2 = 0;

                // Get the selected area. GetSelectedArea returns the corners of the selection as
                // top left (X0/Y0), bottom left (X1/Y1) and top right (X2/Y2).
                cvDisp.GetSelectedArea(ref X0, ref Y0, ref X1, ref Y1, ref X2, ref Y2);

                int Width, Height;
                // Example: X0=100, Y0=50, X2=300, Y1=150 gives Width=200 and Height=100.
                Width = (Int32)Math.Round(X2 - X0);
                Height = (Int32)Math.Round(Y1 - Y0);

                Int32 X, Y;
                // Calcualte position
                X = (Int32)Math.Round((Int32)Math.Round(X0) + (Width / 2.0));
                Y = (Int32)Math.Round((Int32)Math.Round(Y0) + (Height / 2.0));

                // Create the point list
                Cvb.Image.PIXELLIST testList = Cvb.Image.CreatePixelList(2);
                // The overlay takes its position from a pixel list holding the single centre
                // point.
                Cvb.Image.AddPixel(testList, new double[] { X, Y, 0 });

                // create a OverlayPlugInData object for the NamedCompass overlay
                Cvb.Plugin.TNamedCompassPlugInData compassData;
                // The compass uses _InitialRotation, so a compass that was already rotated keeps
                // its angle when the area is redrawn.
                compassData = new Cvb.Plugin.TNamedCompassPlugInData(15,
                                                          this._InitialRotation,
                                                          7,
                                                          15,
                                                          1,
                                                          15,
                                                          false,
                                                          "Object Position (dragable)",
                                                          false,
                                                          true,
                                                          true);
                

                // add the overlay
                this.cvDisp.AddOverlayObjectNET2("NamedCompass",
                                                "Object Position",
                                                true,
                                                false,
                                                Information.RGB(255, 0, 0),
                                                Information.RGB(255, 0, 0),
                                                true,
                                                0,
                                                (long)(Cvb.Image.OBJ)testList,
                                                compassData.ToIntPtr().ToInt64()
                                                );
                

                // refresh the display to show the new overlay
                this.cvDisp.Refresh();

                // to fix a CVision bug we have to release the cvPointList right before its name is overwritten
                Cvb.Image.ReleaseObj((Cvb.Image.OBJ)testList);
            }
        }

        /// <summary>
        /// Keeps _InitialRotation in step with the training compass while it is dragged; other
        /// overlay ids are ignored.
        /// </summary>
        private void cvDisp_OverlayObjectDrag(object sender, AxCVDISPLAYLib._DCVdisplayEvents_OverlayObjectDragEvent e)
        {
            Int32 PosX1 = 0, PosY1 = 0, PosX2 = 0, PosY2 = 0;
            // Id 0 is the training compass added by cvDisp_RectDraged and miGetImage_Click.
            if (e.iD == 0)
            {
                // use the initial rotation field to track the orientation of the actually select
                // pattern. We need this to calculate the right angle offset when it is trained
                this.cvDisp.GetOverlayObjectPosition(0, 0, ref PosX1, ref PosY1);
                this.cvDisp.GetOverlayObjectPosition(0, 1, ref PosX2, ref PosY2);
                // The angle is the argument of the vector from overlay point 0 to overlay point 1,
                // worked out from the integer positions read back from the display.
                this._InitialRotation = Cvb.Image.Argument((double)(PosX2 - PosX1), (double)(PosY2 - PosY1));
            }
        }

        /// <summary>
        /// Runs for each grabbed frame and for btnSnap_Click: with live search it searches the new
        /// image, otherwise it clears overlays left from earlier results.
        /// </summary>
        private void cvImg_ImageSnaped(object sender, EventArgs e)
        {
            if (this.cbLiveSearch.Checked)
            {
                this.btnSearch_Click(this, e);
                // Passes the form handle to Cvb.Utilities.ProcessQueue after each live search, so
                // queued window messages are handled between frames.
                Cvb.Utilities.ProcessQueue(this.Handle);
            }
            else
            {
                this.cvDisp.RemoveAllOverlays();
                this.cvDisp.Refresh();
            }
        }

        /// <summary>
        /// Sets each context-menu item from the state of its matching button, so menu and buttons
        /// stay consistent without repeating the UpdateUI rules.
        /// </summary>
        private void cmModel_Popup(object sender, EventArgs e)
        {
            fModel m = ((fModel)this.clbModels.SelectedItem);
            this.miDeleteModel.Enabled = this.btnDeleteModel.Enabled;
            this.miEditModel.Enabled = this.btnEditModel.Enabled;
            this.miSaveModel.Enabled = this.btnSaveModel.Enabled;
            // New models can only be added from the Train tab, even when the button is enabled.
            this.miNewModel.Enabled = this.btnAddNewModel.Enabled & (this.tabControl.SelectedIndex == 1);
            this.miDeleteAllModels.Enabled = this.btnDeleteAllModels.Enabled;
            // "Get Image" needs a selected model that still holds a valid image.
            this.miGetImage.Enabled = (m != null) && Cvb.Image.IsImage(Cvb.Image.ToCvbOBJ(m.Image));
        }

        /// <summary>
        /// Each menu handler forwards to the matching button handler, so both paths share one
        /// implementation.
        /// </summary>
        private void miEditModel_Click(System.Object sender, System.EventArgs e)
        {
            btnEditModel_Click(RuntimeHelpers.GetObjectValue(sender), e);
        }
        private void miSaveModel_Click(System.Object sender, System.EventArgs e)
        {
            btnSaveModel_Click(RuntimeHelpers.GetObjectValue(sender), e);
        }

        private void miNewModel_Click(System.Object sender, System.EventArgs e)
        {
            btnAddNewModel_Click(RuntimeHelpers.GetObjectValue(sender), e);
        }

        private void miDeleteAllModels_Click(System.Object sender, System.EventArgs e)
        {
            btnDeleteAllModels_Click(RuntimeHelpers.GetObjectValue(sender), e);
        }

        private void miDeleteModel_Click(System.Object sender, System.EventArgs e)
        {
            btnDeleteModel_Click(RuntimeHelpers.GetObjectValue(sender), e);
        }

        /// <summary>
        /// Restores the image a model was trained on, together with its training rotation and area,
        /// so the model can be checked or trained again.
        /// </summary>
        private void miGetImage_Click(System.Object sender, System.EventArgs e)
        {
            Cvb.Image.TArea a = default(Cvb.Image.TArea);
            fModel m = ((fModel)this.clbModels.SelectedItem);
            // The model's stored image becomes the source image; SetupUI below copies it into the
            // display.
            this.cvImg.Image = (long)(Cvb.Image.OBJ)m.Image;
            this._InitialRotation = m.InitialAngle;
            // Rebuilds the absolute area from the frame offsets kept relative to the model
            // position; with PosX=200 and FWL=-100 the left edge is 100. This undoes the
            // subtraction done in btnAddNewModel_Click.
            a.X0 = (Int32)(m.FWL + m.PosX);
            a.Y0 = (Int32)(m.FWT + m.PosY);
            a.X1 = a.X0;
            a.Y1 = (Int32)(m.FWB + m.PosY);
            a.X2 = (Int32)(m.FWR + m.PosX);
            a.Y2 = a.Y0;
            // SetupUI restores the area it read before redisplaying, so the model's area has to be
            // set after it, not before.
            this.SetupUI();
            this.cvDisp.SetSelectedArea(a.X0, a.Y0, a.X1, a.Y1, a.X2, a.Y2);

            // Only the Train tab shows the compass, placed at the stored model position with the
            // restored rotation.
            if (this.tabControl.SelectedIndex == 1)
            {
                this.cvDisp.RemoveAllOverlayObjects();

                // Create the point list
                Cvb.Image.PIXELLIST testList = Cvb.Image.CreatePixelList(2);
                Cvb.Image.AddPixel(testList, new double[] { m.PosX, m.PosY, 0 });

                // create a OverlayPlugInData object for the NamedCompass overlay
                Cvb.Plugin.TNamedCompassPlugInData compassData;
                compassData = new Cvb.Plugin.TNamedCompassPlugInData(15,
                                                          this._InitialRotation,
                                                          7,
                                                          15,
                                                          1,
                                                          15,
                                                          false,
                                                          "Object Position (dragable)",
                                                          false,
                                                          true,
                                                          true);
                
                // add the overlay
                this.cvDisp.AddOverlayObjectNET2("NamedCompass",
                                                "Object Position",
                                                true,
                                                false,
                                                Information.RGB(255, 0, 0),
                                                Information.RGB(255, 0, 0),
                                                true,
                                                0,
                                                (long)(Cvb.Image.OBJ)testList,
                                                compassData.ToIntPtr().ToInt64()
                                                );
                
                // refresh the display to show the new overlay
                this.cvDisp.Refresh();

                // to fix a CVision bug we have to release the cvPointList right before its name is overwritten
                Cvb.Image.ReleaseObj((Cvb.Image.OBJ)testList);
            }
        }

        /// <summary>
        /// A click with any button other than left selects the item under the pointer, so the
        /// context menu acts on that model.
        /// </summary>
        private void clbModels_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
            {
                // IndexFromPoint returns a negative value when no item lies under the pointer, and
                // the selection then stays unchanged.
                Int32 Index = this.clbModels.IndexFromPoint(e.X, e.Y);
                if (Index >= 0)
                {
                    this.clbModels.SelectedIndex = Index;
                }
            }
        }
        #endregion

        #region "General displaying functions"

        /// <summary>
        /// Copies the source image into the display, keeps the selected area and re-enables
        /// controls that depend on the image. It is called after every image change.
        /// </summary>
        private void SetupUI()
        {
            Cvb.Image.IMG Img = null;
            // Remember the traing AOI. The display is refreshed and allows no selection, so
            // the current AOI must be restored afterwards
            Cvb.Image.TArea t = default(Cvb.Image.TArea);
            // The area is read before the display's image is replaced and written back afterwards,
            // so changing the image keeps the user's selection.
            this.cvDisp.GetSelectedArea(ref t.X0, ref t.Y0, ref t.X1, ref t.Y1, ref t.X2, ref t.Y2);

            // Display the image in CVdisplay
            if (this.cvImg.ImageDimension > 1)
            {
                String message, title, defaultValue;
                Int32 index;
                message = "Please enter the color plane you want to use.\r\n";
                message += "Press Cancel to cancel imaging loading.";
                title = "Specify the plane index";
                defaultValue = "";   // Default setting for the InputBox.
                // An image with more than one plane cannot be shown as is, so the user chooses one
                // plane.
                String input = Interaction.InputBox(message, title, defaultValue, -1, -1);
                // InputBox returns an empty string on Cancel; SetupUI then returns without
                // changing the display or any control.
                if (input == "")
                {
                    return;
                }
                else
                {
                    try
                    {
                        // Text that does not convert to an integer also aborts without changes.
                        index = Conversions.ToInteger(input);
                    }
                    catch ( Exception )
                    {
                        return;
                    }
                }
                
                // Builds an image that holds only the chosen plane (one plane starting at index)
                // and shows it.
                Cvb.Image.CreateImageSubList(Cvb.Image.ToCvbIMG((Cvb.Image.IMG)this.cvImg.Image), index, 1, true, ref Img);
                this.cvDisp.Image = (long)(Cvb.Image.OBJ)Img;
                this.cvDisp.SetSelectedArea(t.X0, t.Y0, t.X1, t.Y1, t.X2, t.Y2);
                this.cvDisp.RemoveAllOverlays();
            }
            else
            {
                // display the image and restore the training AOI
                this.cvDisp.Image = this.cvImg.Image;
                this.cvDisp.SetSelectedArea(t.X0, t.Y0, t.X1, t.Y1, t.X2, t.Y2);

                // remove any overlays that may exist from training
                this.cvDisp.RemoveAllOverlays();
            }

            // Grab, Snap and live search are only available when the image source is a grabber.
            this.cbGrab.Enabled = this.cvImg.IsGrabber;
            this.btnSnap.Enabled = this.cbGrab.Enabled;
            // Unchecking Grab also stops acquisition through cbGrab_CheckedChanged, so a new image
            // never starts in grab mode.
            this.cbGrab.Checked = false;
            this.cbLiveSearch.Enabled = this.cbGrab.Enabled;

            // Saving, copying and training a new model need a valid source image.
            this.btnSaveImage.Enabled = Cvb.Image.IsImage((Cvb.Image.OBJ)new Cvb.Image.IMG(this.cvImg.Image));
            this.btnAddNewModel.Enabled = this.btnSaveImage.Enabled;
            this.btnCopyImage.Enabled = this.btnSaveImage.Enabled;

            try
            {
                // Shows the source file name in the title bar; if no usable file name exists the
                // exception is swallowed and the title stays as it was.
                FileInfo fileInfo = new FileInfo(this.cvImg.Filename);
                this.Text = "ShapeFinder 2 Teach: " + fileInfo.Name;
            }
            catch ( Exception )
            {
            }
        }

        /// <summary>
        /// Enables the model and search controls by model count and redraws overlays for the
        /// current tab.
        /// </summary>
        private void UpdateUI()
        {
            Boolean isModel;
            // The Search tab and all model buttons except Add depend only on whether the list
            // holds at least one model.
            isModel = this.clbModels.Items.Count > 0;

            this.tbSearch.Enabled = isModel;
            this.btnEditModel.Enabled = isModel;
            this.btnSaveModel.Enabled = isModel;
            this.btnDeleteModel.Enabled = isModel;
            this.btnDeleteAllModels.Enabled = isModel;

            // Save Workspace uses the same test StoreWorkspace uses, so the button is only enabled
            // when at least one model holds an image.
            if (this.CanStoreWorkspace())
            {
                this.btnSaveWorkspace.Enabled = true;
            }
            else
            {
                this.btnSaveWorkspace.Enabled = false;
            }

            try
            {
                System.EventArgs e = new System.EventArgs();
                // Re-runs the selection handler to redraw the compass or search results; any
                // failure there is swallowed so the UI update still completes.
                this.cvDisp_RectDraged(this, e);
            }
            catch ( Exception )
            {
            }
        }
        #endregion

        #region "General functions for displaying"
        // To add all new model dialog
        private void btnAddNewModel_Click(object sender, EventArgs e)
        {
            fModel f;
            String message, title, defaultValue;
            String input;

            // Asks for a name, builds a model from the current display and area, shows the model
            // dialog and adds the model only if it then holds a search object.
            f = new fModel();
            Cvb.Image.IMG Img = null; // The image was trained
            Int32 PosX = 0, PosY = 0, FWL, FWR, FWT, FWB;
            Double X0 = 0, Y0 = 0, X1 = 0, Y1 = 0, X2 = 0, Y2 = 0;

            message = "Please enter a name for this model.\r\n";
            message += "Press Cancel to cancel model generation.";
            title = "Name the model";
            defaultValue = "";   // Default setting for the InputBox.
            input = Interaction.InputBox(message, title, defaultValue, -1, -1);
            // An empty name (Cancel) creates nothing, but UpdateUI still runs.
            if (input != "")
            {
                f.ModelName = input;

                // Create a duplicate image of the display image. This surely looses
                // some speed. But i guess its better to let the user change the displayed image
                // but keep the model.
                Cvb.Image.CreateDuplicateImage(Cvb.Image.ToCvbIMG((Cvb.Image.IMG)this.cvDisp.Image), out Img);

                // Create a model for the defined AOI
                this.cvDisp.GetOverlayObjectPosition(0, 0, ref PosX, ref PosY);

                // The area is stored as offsets from the compass position read just above.
                this.cvDisp.GetSelectedArea(ref X0, ref Y0, ref X1, ref Y1, ref X2, ref Y2);
                // Example: area left 100, top 50, right 300, bottom 150 with the compass at
                // (200,100) gives FWL=-100, FWT=-50, FWR=100, FWB=50.
                FWL = (Int32)Math.Round(X0 - PosX);
                FWT = (Int32)Math.Round(Y0 - PosY);
                FWR = (Int32)Math.Round(X2 - PosX);
                FWB = (Int32)Math.Round(Y1 - PosY);

                // The model is built from the duplicate image, so a later change of the displayed
                // image does not affect it.
                f.CreateModel(Img, PosX, PosY, this._InitialRotation, FWL, FWT, FWR, FWB);

                // Release the reference again.
                Cvb.Image.ReleaseObj((Cvb.Image.OBJ)Img);

                f.ShowDialog();
                // A model is kept only if it has a search object after the dialog closes;
                // otherwise it is dropped.
                if ( f.SF != null )
                {
                    this.clbModels.DisplayMember = "ModelName";
                    this._ModelList.Add(f);
                    this.clbModels.Items.Add(f);
                    // The new model is last in both lists, so Count - 1 is its list-box index; it
                    // is selected and checked so the next search uses it.
                    this.clbModels.SelectedIndex = this._ModelList.Count - 1;
                    this.clbModels.SetItemChecked(this._ModelList.Count - 1, true);
                }
            }
            this.UpdateUI();
        }

        // Loads a model from file
        private void btnOpenModel_Click(object sender, EventArgs e)
        {

            // Limits the dialog to .sf2 files; the actual loading and naming happen in
            // LoadModelFromFile.
            ofdModel.FileName = "*.sf2";
            ofdModel.DefaultExt = ".sf2";
            ofdModel.Filter = "ShapeFinder 2 Model's (*.sf2)|*.sf2";
            if (ofdModel.ShowDialog() == DialogResult.OK)
            {
                // On failure the message is shown and UpdateUI is skipped.
                if (this.LoadModelFromFile(ofdModel.FileName) == false)
                {
                    Interaction.MsgBox("Error loading model!", MsgBoxStyle.Information, null);
                    return;
                }
                this.UpdateUI();
            }
        }

        // Loads model from file and check sucess
        private Boolean LoadModelFromFile(String filename)
        {
            String input;

            try
            {
                FileInfo F = new FileInfo(filename);
                // Default model name is the file name without its last extension, e.g.
                // "part.A.sf2" gives "part.A"; a name without a dot throws here and the method
                // returns false.
                input = F.Name.Remove(F.Name.LastIndexOf("."));
            }
            catch ( Exception )
            {
                return false;
            }

            fModel f = new fModel();
            var match_input2 = input;

            var string1 = "Please enter a name for this model.\r\n" + "Press Cancel to cancel model generation.";
            // The user may change the proposed name; Cancel or an empty entry makes the method
            // return false.
            match_input2 = Interaction.InputBox(string1, "Name the model", match_input2, -1, -1);

            input = match_input2;
            if (input != "")
            {
                f.ModelName = input;
                // on error return false
                if (f.LoadModelFromFile(ref filename) == false)
                {
                    // A model that fails to load is not added to either list.
                    return false;
                }
                // Adds the model at the end of both parallel lists, selects it and checks it so
                // searches include it.
                this.clbModels.DisplayMember = "ModelName";
                this._ModelList.Add(f);
                this.clbModels.Items.Add(f);
                this.clbModels.SelectedIndex = this._ModelList.Count - 1;
                this.clbModels.SetItemChecked(this._ModelList.Count - 1, true);
                this.UpdateUI();
                return true;
            }
            // Reached only when the name prompt returns an empty string.
            return false;

        }

        // To edit a model dialog
        private void btnEditModel_Click(object sender, EventArgs e)
        {
            ((fModel)this.clbModels.SelectedItem).ShowDialog();
        }

        // To save a model dialog
        private void btnSaveModel_Click(object sender, EventArgs e)
        {
            ((fModel)this.clbModels.SelectedItem).SaveModelByDialog();
        }

        // To delete a model dialog
        private void btnDeleteModel_Click(object sender, EventArgs e)
        {
            // The collection is 1-based, so the selected list index is shifted by one; it is
            // removed first, while SelectedIndex still points at the item, because RemoveAt
            // changes the selection.
            this._ModelList.Remove(this.clbModels.SelectedIndex + 1);
            this.clbModels.Items.RemoveAt(this.clbModels.SelectedIndex);

            if (this.clbModels.Items.Count > 0)
            {
                // After deleting, the first remaining model is selected so later Edit, Save or
                // Delete actions have a target.
                this.clbModels.SelectedIndex = 0;
            }
            this.UpdateUI();
        }

        // To delete all models dialog
        private void btnDeleteAllModels_Click(object sender, EventArgs e)
        {
            // Clears the list box, then disposes and removes every model from the collection.
            this.clbModels.Items.Clear();
            // The count is taken before the loop because each pass shrinks the collection.
            var loopTo = this._ModelList.Count;
            for (int I = 1; I <= loopTo; I++)
            {
                // Always works on index 1; after each removal the next model moves to index 1, so
                // after the loop the collection is empty.
                Microsoft.VisualBasic.CompilerServices.NewLateBinding.LateCall(this._ModelList[1], null, "Dispose", new Object[]{}, null, null, null, true);
                this._ModelList.Remove(1);
            }
            this.UpdateUI();
        }

        // If Serach button is clicked by the user or by the live search
        private void btnSearch_Click(object sender, EventArgs e)
        {
            // Searches the selected area of the displayed image with every checked model and shows
            // the combined hits.
            Cvb.Image.TArea a = default(Cvb.Image.TArea);

            // Retrieve the training AOI
            this.cvDisp.GetSelectedArea(ref a.X0, ref a.Y0, ref a.X1, ref a.Y1, ref a.X2, ref a.Y2);
            Int32 L, T, W, H;
            // Example: an area from (100,50) to (300,150) gives L=100, T=50, W=200, H=100.
            L = (Int32)Math.Round(a.X0);
            T = (Int32)Math.Round(a.Y0);
            W = (Int32)Math.Round(a.X2 - a.X0);              // Width of search area
            H = (Int32)Math.Round(a.Y1 - a.Y0);              // Height of search area
            
            Rectangle roi = new Rectangle(L, T, W, H);
            
            // Loop until all models are done
            this._searchResults.Clear();
            // Each model gets the current Search-tab settings just before it searches, so a change
            // in the UI takes effect on the next search.
            foreach (fModel m in clbModels.CheckedItems)
            {
                m.spMinimalThreshold = Convert.ToInt32(this.nudMinThreshold.Value);
                m.spRelativeThreshold = Convert.ToInt32(this.nudRelativeThreshold.Value);
                m.spMaxNumSolutions = Convert.ToInt32(this.nudNumObjects.Value);
                m.spPrecision = this.cobPrecisionBooster.SelectedIndex;
                // The UI shows percent while the model expects a fraction: 60 becomes 0.6.
                m.spBoosterMinQuality = Convert.ToDouble(this.nudBoosterMinQuality.Value) / 100;
                m.spLocality = Convert.ToInt32(this.nudLocality.Value);

                // Each model adds its hits to the shared list, so results from all checked models
                // follow one another in model order.
                m.SFSearch(Cvb.Image.ToCvbIMG((Cvb.Image.IMG)this.cvDisp.Image), roi, ref this._searchResults);
            }

            // Display all results on the overlay
            Int32 i = 1;
            // Ids run from 1 so they line up with result index + 1; id 0 belongs to the training
            // compass.
            this.cvDisp.RemoveAllOverlays();
            foreach (SF2TeachNET.cSF2.SearchResult res in this._searchResults)
            {
                // Create the point list
                Cvb.Image.PIXELLIST testList = Cvb.Image.CreatePixelList(2);

                // With fewer than 10 results each hit gets a compass showing its angle; with 10 or
                // more only a text label at the position is drawn, to keep the image readable.
                if (this._searchResults.Count < 10)
                {
                    // Coordinates are rounded to whole pixels before they go into the point list.
                    Cvb.Image.AddPixel(testList, new double[] { Math.Round(res.Solution.X), Math.Round(res.Solution.Y), 0 });

                    // create a OverlayPlugInData object for the NamedCompass overlay
                    Cvb.Plugin.TNamedCompassPlugInData compassData;
                    compassData = new Cvb.Plugin.TNamedCompassPlugInData(15,
                                                              res.Solution.A,
                                                              7,
                                                              15,
                                                              1,
                                                              15,
                                                              false,
                                                              res.ModelName,
                                                              false,
                                                              true,
                                                              true);
                    

                    // add the overlay
                    this.cvDisp.AddOverlayObjectNET2("NamedCompass",
                                                    res.ModelName,
                                                    false,
                                                    false,
                                                    Information.RGB(255, 0, 0),
                                                    Information.RGB(0, 150, 0),
                                                    true,
                                                     i,
                                                    (long)(Cvb.Image.OBJ)testList,
                                                    compassData.ToIntPtr().ToInt64()
                                                    );
                    

                    // to fix a CVision bug we have to release the cvPointList right before its name is overwritten
                    Cvb.Image.ReleaseObj((Cvb.Image.OBJ)testList);
                }
                else
                {
                    // show labels
                    this.cvDisp.AddLabel(res.ModelName,
                                                false,
                                                Information.RGB(255, 0, 0),
                                                 i,
                                                (Int32)Math.Round(Math.Round(res.Solution.X)),
                                                (Int32)Math.Round(Math.Round(res.Solution.Y))
                                                );
                }
                // Advances the id for every result, whichever of the two overlay kinds was drawn.
                i += 1;
            }

            // Results overview
            if (this._searchResults.Count == 0)
            {
                // With no hits only the status text changes; a single hit shows its details right
                // away.
                this.statusBar.Text = "Nothing found";
            }
            else if (this._searchResults.Count == 1)
            {
                // One result needs no click, so its details go straight to the status bar.
                this.DisplayResultsByIndex(0);
            }
            else
            {
                this.statusBar.Text = this._searchResults.Count.ToString() + " Objects found. Click on a label to retrieve information about this object";
            }

            // Finally show all
            this.cvDisp.Refresh();
        }

        /// <summary>
        /// Shows the details of the result whose label was clicked and moves the highlight to that
        /// label.
        /// </summary>
        private void cvDisp_LabelClicked(object sender, AxCVDISPLAYLib._DCVdisplayEvents_LabelClickedEvent e)
        {
            // Ids below 1 do not belong to a search result and are ignored.
            if ((e.iD < 1))
            {
                return;
            }

            // Clear the highlight of the previously selected label
            this.cvDisp.HighLightLabel(this._prevID, false);

            // Highlight the clicked label
            this.cvDisp.HighLightLabel(e.iD, true);

            // Label ids start at 1 while the result list starts at 0.
            this.DisplayResultsByIndex(e.iD - 1);
        }


        /// <summary>
        /// Same as a label click, but for compass overlays drawn when there are fewer than 10
        /// results.
        /// </summary>
        private void cvDisp_OverlayObjectClick(object sender, AxCVDISPLAYLib._DCVdisplayEvents_OverlayObjectClickEvent e)
        {
            // The training compass (id 0) and the feature overlay (id -1) are not results and are
            // ignored.
            if (e.iD < 1)
            {
                return;
            }

            // Move the highlight from the previously selected overlay to the clicked one
            this.cvDisp.HighLightOverlayObject(this._prevID, false);
            this.cvDisp.HighLightOverlayObject(e.iD, true);
            this.cvDisp.Refresh();
            // The refresh above makes the changed highlight visible before the status text is
            // updated.
            this.DisplayResultsByIndex(e.iD - 1);
        }

        /// <summary>
        /// Writes position, quality, rotation, scale and search time of one result to the status
        /// bar, and can overlay its features. Index must be a valid position in _searchResults.
        /// </summary>
        private void DisplayResultsByIndex(Int32 Index)
        {
            // Stored as an overlay/label id so the next click can turn off this highlight.
            this._prevID = Index + 1;
            // Solution.Z holds the quality and Solution.R the scale, as the status text below
            // shows.
            var res = ((cSF2.SearchResult)this._searchResults[Index]);
            Double X, Y, Q, A, S, T;
            X = res.Solution.X;
            Y = res.Solution.Y;
            Q = res.Solution.Z;
            A = res.Solution.A;
            S = res.Solution.R;
            T = res.SearchTime;
            // Values are shown with three decimals, the search time with two and in milliseconds.
            this.statusBar.Text = "-Position: " + X.ToString("0.000") + " / " + Y.ToString("0.000") + " -Quality: " + Q.ToString("0.000") + " -Rotation: " + A.ToString("0.000") + " -Scale: " + S.ToString("0.000") + " -Search time: " + T.ToString("0.00") + "ms";

            if (this.cbShowFeatures.Checked)
            {
                Cvb.Image.TMatrix m;
                // Rotation by the found angle minus the model's training angle, scaled by the
                // found scale. Example: A=30, InitialAngle=0, S=1 gives A11=0.866, A12=-0.5,
                // A21=0.5, A22=0.866.
                m.A11 = Math.Cos(((A - res.InitialAngle) * Math.PI / 180)) * S;
                m.A12 = -Math.Sin(((A - res.InitialAngle) * Math.PI / 180)) * S;
                m.A21 = Math.Sin(((A - res.InitialAngle) * Math.PI / 180)) * S;
                m.A22 = Math.Cos(((A - res.InitialAngle) * Math.PI / 180)) * S;
                Cvb.Image.PIXELLIST PL = null;
                // Works on a copy so the model's own feature list is not changed by the transform.
                Cvb.Image.CopyPixelList(res.FineFeatures, ref PL);
                // The matrix is applied together with the found position X/Y, which places the
                // features over the found object.
                Cvb.Image.TransformPixelListMatrix(PL, m, X, Y);

                // create a OverlayPlugInData object for the PixelListOverlay overlay
                Cvb.Plugin.TPixelListPlugInData pixelList;
                pixelList = new Cvb.Plugin.TPixelListPlugInData();
                pixelList.PixelList = (IntPtr)(Cvb.Image.OBJ)PL;
                pixelList.PenStyle = Cvb.Plugin.TPenStyle.Solid;
                pixelList.PenWidth = 1;

                // we have to remove any existing overlay first, because have not defined
                // any ID for our overlays
                this.cvDisp.RemoveOverlayObject(-1);

                // add the overlay
                this.cvDisp.AddOverlayObjectNET2("PixelList",
                                                "Fine Feature",
                                                false,
                                                false,
                                                Information.RGB(255, 0, 0),
                                                Information.RGB(255, 0, 0),
                                                false,
                                                -1,
                                                pixelList.PixelList.ToInt64(),
                                                pixelList.ToIntPtr().ToInt64()
                                                );

                // to fix a CVision bug we have to release the cvPointList right before its name is overwritten
                Cvb.Image.ReleaseObj((Cvb.Image.OBJ)PL);

                // refresh the display to show the new overlay
                this.cvDisp.Refresh();
            }
        }
        #endregion

        #region "Drag and Drop"
        /// <summary>
        /// Handles the first dropped file only and picks the loader by extension in lower case;
        /// files of other types are ignored and any exception is swallowed.
        /// </summary>
        protected override void OnDragDrop(DragEventArgs drgevent)
        {
            // The drop data is read as an array of file paths, the format OnDragEnter accepted.
            var maybeFilenames = ((string[])drgevent.Data.GetData(DataFormats.FileDrop, false));
            if (maybeFilenames.Length > 0)
            {

                // Check for allowed extensions
                try
                {
                    FileInfo F = new FileInfo(maybeFilenames[0]);
                    // Image and video types go to the image control, and SetupUI runs only if
                    // loading succeeded.
                    if ((F.Extension.ToLower() == ".bmp") | (F.Extension.ToLower() == ".vin") | (F.Extension.ToLower() == ".tif") | (F.Extension.ToLower() == ".jpg") | (F.Extension.ToLower() == ".avi") | (F.Extension.ToLower() == ".emu"))
                    {
                        if (this.cvImg.LoadImage(F.FullName) == true)
                        {
                            this.SetupUI();
                        }
                    }
                    else if (F.Extension.ToLower() == ".sf2")
                    {
                        if (this.LoadModelFromFile(F.FullName) == false)
                        {
                            Interaction.MsgBox("Error loading model!", MsgBoxStyle.Information, null);
                        }
                        else
                        {
                            this.UpdateUI();
                        }
                    }
                    else if (F.Extension.ToLower() == ".sf2wsp")
                    {
                        if (this.LoadWorkspace(F.FullName) != true)
                        {
                            Interaction.MsgBox("Error loading workspace!", MsgBoxStyle.Information, null);
                        }
                        this.UpdateUI();
                    }
                }
                catch ( Exception )
                {
                }
            }
        }
        /// <summary>
        /// Shows a copy cursor only for file drops, so other data cannot be dropped.
        /// </summary>
        protected override void OnDragEnter(DragEventArgs drgevent)
        {
            if (drgevent.Data.GetDataPresent(DataFormats.FileDrop))
            {
                drgevent.Effect = DragDropEffects.Copy;
            }
            else
            {
                drgevent.Effect = DragDropEffects.None;
            }
        }
        #endregion

        #region "Global functions for workspace handling"
        // Workspace will be opened
        private void btnOpenWorkspace_Click(object sender, EventArgs e)
        {

            // Limits the dialog to workspace files; LoadWorkspace does the reading and replaces
            // the model list.
            this.ofdWorkspace.FileName = "*.sf2wsp";
            this.ofdWorkspace.DefaultExt = ".sf2wsp";
            this.ofdWorkspace.Filter = "ShapeFinder 2 Workspaces (*.sf2wsp)|*.sf2wsp";
            if (ofdWorkspace.ShowDialog() == DialogResult.OK)
            {
                if (this.LoadWorkspace(ofdWorkspace.FileName) != true)
                {
                    Interaction.MsgBox("Error loading workspace!", MsgBoxStyle.Information, null);
                }
            }
        }

        /// <summary>
        /// True as soon as any model holds a valid image, i.e. when StoreWorkspace would have at
        /// least one model to write.
        /// </summary>
        private Boolean CanStoreWorkspace()
        {
            // If we have at least one valid model return true
            var loopTo = this._ModelList.Count;
            // The collection is 1-based, so the loop runs from 1 to Count inclusive.
            for (int I = 1; I <= loopTo; I++)
            {
                var m = (fModel)this._ModelList[I];
                if (Cvb.Image.IsImage(Cvb.Image.ToCvbOBJ(m.Image)) == true)
                {
                    return true;
                }
            }
            return false;
        }

        // Workspace will be saved
        private void btnSaveWorkspace_Click(object sender, EventArgs e)
        {

            // The chosen path is passed to StoreWorkspace, which creates or overwrites the file.
            this.sfdWorkspace.FileName = "*.sf2wsp";
            this.sfdWorkspace.DefaultExt = ".sf2wsp";
            this.sfdWorkspace.Filter = "ShapeFinder 2 Workspaces (*.sf2wsp)|*.sf2wsp";
            if (sfdWorkspace.ShowDialog() == DialogResult.OK)
            {
                if (this.StoreWorkspace(sfdWorkspace.FileName) != true)
                {
                    Interaction.MsgBox("Error saving workspace!", MsgBoxStyle.Information, null);
                }
            }
        }
        #endregion

        #region "Workspace loading and storing"
        // <summary>
        // This routines stores the current *.sf2wsp workspace to disk for future use
        // </summary>
        private Boolean StoreWorkspace(String filename)
        {
            // Only this version is written; with the constant at 2 the header "2.0" and model
            // format 2 are used.
            const Int32 CurrentWSPVersion = 2; // 1=Original; New Version 2 is not compatible with version 1

            // Count the models that hold an image
            Int32 i;
            Int32 num_elements = 0;
            var loopTo = this._ModelList.Count;
            // First pass counts the models that will be written, since the count must come before
            // the models in the file.
            for (i = 1; i <= loopTo; i++)
            {
                var m = (fModel)this._ModelList[i];
                if (Cvb.Image.IsImage(Cvb.Image.ToCvbOBJ(m.Image)) == true)
                {
                    num_elements += 1;
                }
            }

            // Without any model holding an image nothing is written and no file is created.
            if (num_elements == 0)
            {
                return false;
            }

            // FileMode.Create overwrites an existing file with the same name.
            Stream S = File.Open(filename, FileMode.Create, FileAccess.ReadWrite);
            var BF = new BinaryFormatter();
            try
            {
                cSerializationManagedObject Version = null;
                // The header string is the first value in the file; LoadWorkspace reads it to pick
                // the format.
                if (CurrentWSPVersion == 1)
                {
                    Version = new cSerializationManagedObject("1.0", ref S, ref BF);
                }
                else if (CurrentWSPVersion == 2)
                {
                    cSerializationManagedObject Version2 = new cSerializationManagedObject("2.0", ref S, ref BF);
                }
                
                // The values follow in the order LoadGlobalSettings reads them: model count, max
                // objects, booster index, edge threshold, relative threshold, booster minimum
                // quality, locality.
                cSerializationManagedObject MO1 = new cSerializationManagedObject(num_elements, ref S, ref BF);
                cSerializationManagedObject MO2 = new cSerializationManagedObject(this.nudNumObjects.Value, ref S, ref BF);
                cSerializationManagedObject MO3 = new cSerializationManagedObject(this.cobPrecisionBooster.SelectedIndex, ref S, ref BF);
                cSerializationManagedObject MO4 = new cSerializationManagedObject(this.nudMinThreshold.Value, ref S, ref BF);
                cSerializationManagedObject MO5 = new cSerializationManagedObject(this.nudRelativeThreshold.Value, ref S, ref BF);
                cSerializationManagedObject MO6 = new cSerializationManagedObject(this.nudBoosterMinQuality.Value, ref S, ref BF);
                cSerializationManagedObject MO7 = new cSerializationManagedObject(this.nudLocality.Value, ref S, ref BF);
                // Version 2 adds one more boolean value that LoadGlobalSettings reads and
                // discards.
                if (CurrentWSPVersion > 1)
                {
                    cSerializationManagedObject MO8 = new cSerializationManagedObject(false, ref S, ref BF);
                }
                fModel m;
                var loopTo1 = this._ModelList.Count;
                // Second pass writes the same models the first pass counted, in list order, so the
                // stored count matches the number of models that follow.
                for (i = 1; i <= loopTo1; i++)
                {
                    m = (fModel)this._ModelList[i];
                    if (Cvb.Image.IsImage(Cvb.Image.ToCvbOBJ(m.Image)) == true)
                    {
                        if (CurrentWSPVersion == 1)
                        {
                            m.Serialize(ref S, ref BF, 1);
                        }
                        else if (CurrentWSPVersion == 2)
                        {
                            m.Serialize(ref S, ref BF, 2);
                        }
                    }
                }
            }
            catch (Exception)
            {
                // On any write error the stream is closed and false is returned; the file may be
                // left partly written.
                S.Close();
                return false;
            }
            S.Close();
            // Everything went OK. Return true
            return true;
        }

        // <summary>
        // This routine loads a workspace and fills the modellist
        // </summary>
        private Boolean LoadWorkspace(String filename)
        {

            // -CODE- Check if file is readonly
            var F = new FileInfo(filename);
            // The file is opened with read-write access below, so a read-only flag is cleared with
            // the user's consent, or loading stops.
            if (F.Exists && (F.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
            {
                if ((Interaction.MsgBox("The file you selected is readonly.\r" + "\r" + "Remove flag and proceed?", MsgBoxStyle.YesNo | MsgBoxStyle.Question, null)) == MsgBoxResult.Yes)
                {
                    // Only the read-only bit is removed; the other attributes are kept.
                    F.Attributes = F.Attributes & (~FileAttributes.ReadOnly);
                }
                else
                {
                    return false;
                }
            }

            // try to load the workspace file
            cSerializationManagedObject Version =null;
            // The outer try turns a failure to open the file into false; the inner one handles
            // read errors once the stream is open.
            try
            {
                // Opened read-write, which is why the read-only flag was cleared above.
                Stream S = File.Open(filename, FileMode.Open, FileAccess.ReadWrite);
                var BF = new BinaryFormatter();
                try
                {
                    // The first value must be the header string; any other text returns false
                    // before anything is changed.
                    Version = (cSerializationManagedObject)cSerialization.DeSerialize(ref S, ref BF);
                    Int32 WSPVersion;
                    if ("1.0".Equals(Version.ManagedData))
                    {
                        WSPVersion = 1;
                    }
                    else if ("2.0".Equals(Version.ManagedData))
                    {
                        WSPVersion = 2;
                    }
                    else
                    {
                        return false;
                    }

                    // load the global settings of the app
                    Int32 num_elements;
                    // Applies the stored settings to the Search-tab controls and returns the
                    // stored model count.
                    num_elements = this.LoadGlobalSettings(ref S, ref BF, WSPVersion);

                    // if there is at least one model, delete all to disply in propper order
                    if (num_elements > 0)
                    {
                        // Existing models are removed only when the file brings models, so the
                        // list then holds exactly the loaded ones in file order.
                        this.btnDeleteAllModels_Click(this, new EventArgs());
                    }

                    // start loading the model(s)
                    fModel m;
                    var loopTo = num_elements - 1;
                    // Reads exactly the stored count of models; a shorter stream throws and is
                    // caught below.
                    for (Int32 i = 0; i <= loopTo; i++)
                    {
                        m = new fModel();
                        m.DeSerialize(ref S, ref BF, WSPVersion);
                        // A model without a search object after reading is skipped, so the list
                        // may end up with fewer models than the stored count.
                        if (m.SF != null)
                        {
                            this.clbModels.DisplayMember = "ModelName";
                            this._ModelList.Add(m);
                            this.clbModels.Items.Add(m);
                            this.clbModels.SelectedIndex = this._ModelList.Count - 1;
                            this.clbModels.SetItemChecked(this._ModelList.Count - 1, true);
                        }
                    }
                }
                catch (Exception)
                {
                    S.Close();
                    return false;
                }
                S.Close();
                this.UpdateUI();
                return true;
            }
            catch (Exception)
            {
                // Reached when the file cannot be opened.
                return false;
            }
        }
        // <summary>
        // This functions loads to appliations spedific settings and return nettotal of models
        // </summary>
        // <param name="s">stream of the workspace file</param>
        // <param name="bf">formatter used to read the stream</param>
        private Int32 LoadGlobalSettings(ref Stream s, ref BinaryFormatter bf, Int32 Version)
        {
            // Reads the settings in the same order StoreWorkspace writes them and applies them to
            // the controls; returns the model count stored first.
            Int32 num_models;
            // Each value comes wrapped in an object whose ManagedData holds it and is converted
            // with the VB conversion helpers.
            var num_elements = (cSerializationManagedObject)cSerialization.DeSerialize(ref s, ref bf);
            num_models = Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger(num_elements.ManagedData);

            var num_objects = (cSerializationManagedObject)cSerialization.DeSerialize(ref s, ref bf);
            this.nudNumObjects.Value = Microsoft.VisualBasic.CompilerServices.Conversions.ToDecimal(num_objects.ManagedData);

            cSerializationManagedObject precisionBooster;
            precisionBooster = (cSerializationManagedObject)cSerialization.DeSerialize(ref s, ref bf);
            // Setting the index fires cobPrecisionBooster_SelectedIndexChanged, so the booster
            // quality controls follow the loaded value.
            this.cobPrecisionBooster.SelectedIndex = Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger(precisionBooster.ManagedData);

            cSerializationManagedObject edgethreshold,relativethreshold,boostermathscore,minLocality;
            edgethreshold = (cSerializationManagedObject)cSerialization.DeSerialize(ref s, ref bf);
            // A value outside a control's Minimum or Maximum makes the assignment throw, and
            // LoadWorkspace then returns false.
            this.nudMinThreshold.Value = Microsoft.VisualBasic.CompilerServices.Conversions.ToDecimal(edgethreshold.ManagedData);

            relativethreshold = (cSerializationManagedObject)cSerialization.DeSerialize(ref s, ref bf);
            this.nudRelativeThreshold.Value = Microsoft.VisualBasic.CompilerServices.Conversions.ToDecimal(relativethreshold.ManagedData);

            boostermathscore = (cSerializationManagedObject)cSerialization.DeSerialize(ref s, ref bf);
            this.nudBoosterMinQuality.Value = Microsoft.VisualBasic.CompilerServices.Conversions.ToDecimal(boostermathscore.ManagedData);

            minLocality = (cSerializationManagedObject)cSerialization.DeSerialize(ref s, ref bf);
            this.nudLocality.Value = Microsoft.VisualBasic.CompilerServices.Conversions.ToDecimal(minLocality.ManagedData);
            // Version 2 files carry one more value after locality; it is read so the stream is
            // positioned at the first model.
            if (Version > 1)
            {
                cSerializationManagedObject unused = (cSerializationManagedObject)cSerialization.DeSerialize(ref s, ref bf);
            }

            // The caller reads this many models next.
            return num_models;
        }
        #endregion
    }
}
