namespace CSPoseEstimation
{
    partial class Form1
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelˆscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode fÏr die Designerunterstˆtzung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor ge‰ndert werden.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.axCVdisplay1 = new AxCVDISPLAYLib.AxCVdisplay();
            this.axCVimage1 = new AxCVIMAGELib.AxCVimage();
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            this.printDialog1 = new System.Windows.Forms.PrintDialog();
            this.panelMenu = new System.Windows.Forms.Panel();
            this.axCVdisplay2 = new AxCVDISPLAYLib.AxCVdisplay();
            this.label_TrackingInfo = new System.Windows.Forms.Label();
            this.groupBox_SearchResults3D = new System.Windows.Forms.GroupBox();
            this.label_PoseAlphaText = new System.Windows.Forms.Label();
            this.label_PoseBeta = new System.Windows.Forms.Label();
            this.label_PoseGamma = new System.Windows.Forms.Label();
            this.label_PoseGammaText = new System.Windows.Forms.Label();
            this.label_PoseAlpha = new System.Windows.Forms.Label();
            this.label_PoseBetaText = new System.Windows.Forms.Label();
            this.groupBox_SearchResults2D = new System.Windows.Forms.GroupBox();
            this.label_PositionXY = new System.Windows.Forms.Label();
            this.label_posX = new System.Windows.Forms.Label();
            this.label_posY = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label_Orientation = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label_Scale = new System.Windows.Forms.Label();
            this.groupBox_SearchResultsCommon = new System.Windows.Forms.GroupBox();
            this.label_CStatus = new System.Windows.Forms.Label();
            this.label_ClassificationStatus = new System.Windows.Forms.Label();
            this.label_NumObjectsB = new System.Windows.Forms.Label();
            this.label_NumObjects = new System.Windows.Forms.Label();
            this.labelFPS = new System.Windows.Forms.Label();
            this.label_PTime = new System.Windows.Forms.Label();
            this.label_ProcessingTime = new System.Windows.Forms.Label();
            this.label_FPS = new System.Windows.Forms.Label();
            this.groupBox_Processing = new System.Windows.Forms.GroupBox();
            this.button_ManualSearch = new System.Windows.Forms.Button();
            this.label_Threshold = new System.Windows.Forms.Label();
            this.numericUpDown_Threshold = new System.Windows.Forms.NumericUpDown();
            this.label_GridY = new System.Windows.Forms.Label();
            this.label_GridX = new System.Windows.Forms.Label();
            this.numericUpDown_GridY = new System.Windows.Forms.NumericUpDown();
            this.checkBox_Grab = new System.Windows.Forms.CheckBox();
            this.numericUpDown_GridX = new System.Windows.Forms.NumericUpDown();
            this.groupBox_Input = new System.Windows.Forms.GroupBox();
            this.label_PathImageSource = new System.Windows.Forms.Label();
            this.label_PathClassifier = new System.Windows.Forms.Label();
            this.button_LoadImage = new System.Windows.Forms.Button();
            this.button_LoadClassifier = new System.Windows.Forms.Button();
            this.label6 = new System.Windows.Forms.Label();
            this.label_VizHeight = new System.Windows.Forms.Label();
            this.trackBar_VizHeight = new System.Windows.Forms.TrackBar();
            this.fileSystemWatcher1 = new System.IO.FileSystemWatcher();
            this.pictureBox_CoordinateSystem = new System.Windows.Forms.PictureBox();
            this.panelDisplay = new System.Windows.Forms.Panel();
            this.transparentPanel = new CSPoseEstimation.TransparentPanel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.panelDispAndVizHeight = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.axCVdisplay1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.axCVimage1)).BeginInit();
            this.panelMenu.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.axCVdisplay2)).BeginInit();
            this.groupBox_SearchResults3D.SuspendLayout();
            this.groupBox_SearchResults2D.SuspendLayout();
            this.groupBox_SearchResultsCommon.SuspendLayout();
            this.groupBox_Processing.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_Threshold)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_GridY)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_GridX)).BeginInit();
            this.groupBox_Input.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBar_VizHeight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fileSystemWatcher1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_CoordinateSystem)).BeginInit();
            this.panelDisplay.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.panelDispAndVizHeight.SuspendLayout();
            this.SuspendLayout();
            // 
            // axCVdisplay1
            // 
            this.axCVdisplay1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.axCVdisplay1.Location = new System.Drawing.Point(0, 0);
            this.axCVdisplay1.Name = "axCVdisplay1";
            this.axCVdisplay1.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axCVdisplay1.OcxState")));
            this.axCVdisplay1.Size = new System.Drawing.Size(794, 807);
            this.axCVdisplay1.TabIndex = 0;
            // 
            // axCVimage1
            // 
            this.axCVimage1.Enabled = true;
            this.axCVimage1.Location = new System.Drawing.Point(0, 443);
            this.axCVimage1.Name = "axCVimage1";
            this.axCVimage1.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axCVimage1.OcxState")));
            this.axCVimage1.Size = new System.Drawing.Size(32, 32);
            this.axCVimage1.TabIndex = 1;
            this.axCVimage1.ImageSnaped += new System.EventHandler(this.axCVdisplay1_ImageSnaped);
            // 
            // printDialog1
            // 
            this.printDialog1.UseEXDialog = true;
            // 
            // panelMenu
            // 
            this.panelMenu.Controls.Add(this.axCVdisplay2);
            this.panelMenu.Controls.Add(this.label_TrackingInfo);
            this.panelMenu.Controls.Add(this.groupBox_SearchResults3D);
            this.panelMenu.Controls.Add(this.groupBox_SearchResults2D);
            this.panelMenu.Controls.Add(this.groupBox_SearchResultsCommon);
            this.panelMenu.Controls.Add(this.groupBox_Processing);
            this.panelMenu.Controls.Add(this.groupBox_Input);
            this.panelMenu.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelMenu.Location = new System.Drawing.Point(0, 0);
            this.panelMenu.MinimumSize = new System.Drawing.Size(280, 862);
            this.panelMenu.Name = "panelMenu";
            this.panelMenu.Padding = new System.Windows.Forms.Padding(5);
            this.panelMenu.Size = new System.Drawing.Size(280, 862);
            this.panelMenu.TabIndex = 19;
            // 
            // axCVdisplay2
            // 
            this.axCVdisplay2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.axCVdisplay2.Location = new System.Drawing.Point(5, 575);
            this.axCVdisplay2.Name = "axCVdisplay2";
            this.axCVdisplay2.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axCVdisplay2.OcxState")));
            this.axCVdisplay2.Size = new System.Drawing.Size(270, 237);
            this.axCVdisplay2.TabIndex = 40;
            // 
            // label_TrackingInfo
            // 
            this.label_TrackingInfo.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.label_TrackingInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_TrackingInfo.Location = new System.Drawing.Point(5, 812);
            this.label_TrackingInfo.Name = "label_TrackingInfo";
            this.label_TrackingInfo.Size = new System.Drawing.Size(270, 45);
            this.label_TrackingInfo.TabIndex = 21;
            this.label_TrackingInfo.Text = "A left-click selects a found object.";
            this.label_TrackingInfo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // groupBox_SearchResults3D
            // 
            this.groupBox_SearchResults3D.Controls.Add(this.label_PoseAlphaText);
            this.groupBox_SearchResults3D.Controls.Add(this.label_PoseBeta);
            this.groupBox_SearchResults3D.Controls.Add(this.label_PoseGamma);
            this.groupBox_SearchResults3D.Controls.Add(this.label_PoseGammaText);
            this.groupBox_SearchResults3D.Controls.Add(this.label_PoseAlpha);
            this.groupBox_SearchResults3D.Controls.Add(this.label_PoseBetaText);
            this.groupBox_SearchResults3D.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox_SearchResults3D.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox_SearchResults3D.Location = new System.Drawing.Point(5, 483);
            this.groupBox_SearchResults3D.Name = "groupBox_SearchResults3D";
            this.groupBox_SearchResults3D.Size = new System.Drawing.Size(270, 92);
            this.groupBox_SearchResults3D.TabIndex = 44;
            this.groupBox_SearchResults3D.TabStop = false;
            this.groupBox_SearchResults3D.Text = "3D Search Results";
            // 
            // label_PoseAlphaText
            // 
            this.label_PoseAlphaText.AutoSize = true;
            this.label_PoseAlphaText.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_PoseAlphaText.Location = new System.Drawing.Point(8, 26);
            this.label_PoseAlphaText.Name = "label_PoseAlphaText";
            this.label_PoseAlphaText.Size = new System.Drawing.Size(80, 13);
            this.label_PoseAlphaText.TabIndex = 12;
            this.label_PoseAlphaText.Text = "Pose - Alpha-X:";
            // 
            // label_PoseBeta
            // 
            this.label_PoseBeta.AutoSize = true;
            this.label_PoseBeta.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_PoseBeta.Location = new System.Drawing.Point(171, 50);
            this.label_PoseBeta.Name = "label_PoseBeta";
            this.label_PoseBeta.Size = new System.Drawing.Size(0, 13);
            this.label_PoseBeta.TabIndex = 16;
            // 
            // label_PoseGamma
            // 
            this.label_PoseGamma.AutoSize = true;
            this.label_PoseGamma.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_PoseGamma.Location = new System.Drawing.Point(171, 72);
            this.label_PoseGamma.Name = "label_PoseGamma";
            this.label_PoseGamma.Size = new System.Drawing.Size(0, 13);
            this.label_PoseGamma.TabIndex = 17;
            // 
            // label_PoseGammaText
            // 
            this.label_PoseGammaText.AutoSize = true;
            this.label_PoseGammaText.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_PoseGammaText.Location = new System.Drawing.Point(8, 72);
            this.label_PoseGammaText.Name = "label_PoseGammaText";
            this.label_PoseGammaText.Size = new System.Drawing.Size(89, 13);
            this.label_PoseGammaText.TabIndex = 14;
            this.label_PoseGammaText.Text = "Pose - Gamma-Z:";
            // 
            // label_PoseAlpha
            // 
            this.label_PoseAlpha.AutoSize = true;
            this.label_PoseAlpha.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_PoseAlpha.Location = new System.Drawing.Point(171, 26);
            this.label_PoseAlpha.Name = "label_PoseAlpha";
            this.label_PoseAlpha.Size = new System.Drawing.Size(0, 13);
            this.label_PoseAlpha.TabIndex = 15;
            // 
            // label_PoseBetaText
            // 
            this.label_PoseBetaText.AutoSize = true;
            this.label_PoseBetaText.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_PoseBetaText.Location = new System.Drawing.Point(8, 50);
            this.label_PoseBetaText.Name = "label_PoseBetaText";
            this.label_PoseBetaText.Size = new System.Drawing.Size(75, 13);
            this.label_PoseBetaText.TabIndex = 13;
            this.label_PoseBetaText.Text = "Pose - Beta-Y:";
            // 
            // groupBox_SearchResults2D
            // 
            this.groupBox_SearchResults2D.Controls.Add(this.label_PositionXY);
            this.groupBox_SearchResults2D.Controls.Add(this.label_posX);
            this.groupBox_SearchResults2D.Controls.Add(this.label_posY);
            this.groupBox_SearchResults2D.Controls.Add(this.label1);
            this.groupBox_SearchResults2D.Controls.Add(this.label_Orientation);
            this.groupBox_SearchResults2D.Controls.Add(this.label3);
            this.groupBox_SearchResults2D.Controls.Add(this.label_Scale);
            this.groupBox_SearchResults2D.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox_SearchResults2D.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox_SearchResults2D.Location = new System.Drawing.Point(5, 390);
            this.groupBox_SearchResults2D.Name = "groupBox_SearchResults2D";
            this.groupBox_SearchResults2D.Size = new System.Drawing.Size(270, 93);
            this.groupBox_SearchResults2D.TabIndex = 43;
            this.groupBox_SearchResults2D.TabStop = false;
            this.groupBox_SearchResults2D.Text = "2D Search Results";
            // 
            // label_PositionXY
            // 
            this.label_PositionXY.AutoSize = true;
            this.label_PositionXY.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_PositionXY.Location = new System.Drawing.Point(8, 30);
            this.label_PositionXY.Name = "label_PositionXY";
            this.label_PositionXY.Size = new System.Drawing.Size(70, 13);
            this.label_PositionXY.TabIndex = 5;
            this.label_PositionXY.Text = "Position X, Y:";
            // 
            // label_posX
            // 
            this.label_posX.AutoSize = true;
            this.label_posX.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_posX.Location = new System.Drawing.Point(171, 30);
            this.label_posX.Name = "label_posX";
            this.label_posX.Size = new System.Drawing.Size(0, 13);
            this.label_posX.TabIndex = 6;
            // 
            // label_posY
            // 
            this.label_posY.AutoSize = true;
            this.label_posY.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_posY.Location = new System.Drawing.Point(229, 30);
            this.label_posY.Name = "label_posY";
            this.label_posY.Size = new System.Drawing.Size(0, 13);
            this.label_posY.TabIndex = 39;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(8, 53);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(37, 13);
            this.label1.TabIndex = 8;
            this.label1.Text = "Angle:";
            // 
            // label_Orientation
            // 
            this.label_Orientation.AutoSize = true;
            this.label_Orientation.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_Orientation.Location = new System.Drawing.Point(171, 52);
            this.label_Orientation.Name = "label_Orientation";
            this.label_Orientation.Size = new System.Drawing.Size(0, 13);
            this.label_Orientation.TabIndex = 9;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.Location = new System.Drawing.Point(8, 75);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(37, 13);
            this.label3.TabIndex = 10;
            this.label3.Text = "Scale:";
            // 
            // label_Scale
            // 
            this.label_Scale.AutoSize = true;
            this.label_Scale.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_Scale.Location = new System.Drawing.Point(171, 74);
            this.label_Scale.Name = "label_Scale";
            this.label_Scale.Size = new System.Drawing.Size(0, 13);
            this.label_Scale.TabIndex = 11;
            // 
            // groupBox_SearchResultsCommon
            // 
            this.groupBox_SearchResultsCommon.Controls.Add(this.label_CStatus);
            this.groupBox_SearchResultsCommon.Controls.Add(this.label_ClassificationStatus);
            this.groupBox_SearchResultsCommon.Controls.Add(this.label_NumObjectsB);
            this.groupBox_SearchResultsCommon.Controls.Add(this.label_NumObjects);
            this.groupBox_SearchResultsCommon.Controls.Add(this.labelFPS);
            this.groupBox_SearchResultsCommon.Controls.Add(this.label_PTime);
            this.groupBox_SearchResultsCommon.Controls.Add(this.label_ProcessingTime);
            this.groupBox_SearchResultsCommon.Controls.Add(this.label_FPS);
            this.groupBox_SearchResultsCommon.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox_SearchResultsCommon.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox_SearchResultsCommon.Location = new System.Drawing.Point(5, 266);
            this.groupBox_SearchResultsCommon.Name = "groupBox_SearchResultsCommon";
            this.groupBox_SearchResultsCommon.Size = new System.Drawing.Size(270, 124);
            this.groupBox_SearchResultsCommon.TabIndex = 42;
            this.groupBox_SearchResultsCommon.TabStop = false;
            this.groupBox_SearchResultsCommon.Text = "Common Search Results";
            // 
            // label_CStatus
            // 
            this.label_CStatus.AutoSize = true;
            this.label_CStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_CStatus.Location = new System.Drawing.Point(8, 29);
            this.label_CStatus.Name = "label_CStatus";
            this.label_CStatus.Size = new System.Drawing.Size(116, 13);
            this.label_CStatus.TabIndex = 5;
            this.label_CStatus.Text = "Status of Classification:";
            // 
            // label_ClassificationStatus
            // 
            this.label_ClassificationStatus.AutoSize = true;
            this.label_ClassificationStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_ClassificationStatus.Location = new System.Drawing.Point(146, 29);
            this.label_ClassificationStatus.Name = "label_ClassificationStatus";
            this.label_ClassificationStatus.Size = new System.Drawing.Size(25, 13);
            this.label_ClassificationStatus.TabIndex = 15;
            this.label_ClassificationStatus.Text = "n.a.";
            // 
            // label_NumObjectsB
            // 
            this.label_NumObjectsB.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label_NumObjectsB.AutoSize = true;
            this.label_NumObjectsB.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_NumObjectsB.Location = new System.Drawing.Point(8, 55);
            this.label_NumObjectsB.Name = "label_NumObjectsB";
            this.label_NumObjectsB.Size = new System.Drawing.Size(126, 13);
            this.label_NumObjectsB.TabIndex = 19;
            this.label_NumObjectsB.Text = "Number of found objects:";
            // 
            // label_NumObjects
            // 
            this.label_NumObjects.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label_NumObjects.AutoSize = true;
            this.label_NumObjects.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_NumObjects.Location = new System.Drawing.Point(146, 55);
            this.label_NumObjects.Name = "label_NumObjects";
            this.label_NumObjects.Size = new System.Drawing.Size(25, 13);
            this.label_NumObjects.TabIndex = 20;
            this.label_NumObjects.Text = "n.a.";
            // 
            // labelFPS
            // 
            this.labelFPS.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelFPS.AutoSize = true;
            this.labelFPS.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelFPS.Location = new System.Drawing.Point(8, 81);
            this.labelFPS.Name = "labelFPS";
            this.labelFPS.Size = new System.Drawing.Size(128, 13);
            this.labelFPS.TabIndex = 17;
            this.labelFPS.Text = "Current FrameRate (FPS):";
            // 
            // label_PTime
            // 
            this.label_PTime.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label_PTime.AutoSize = true;
            this.label_PTime.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_PTime.Location = new System.Drawing.Point(8, 104);
            this.label_PTime.Name = "label_PTime";
            this.label_PTime.Size = new System.Drawing.Size(110, 13);
            this.label_PTime.TabIndex = 8;
            this.label_PTime.Text = "Processing Time (ms):";
            // 
            // label_ProcessingTime
            // 
            this.label_ProcessingTime.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label_ProcessingTime.AutoSize = true;
            this.label_ProcessingTime.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_ProcessingTime.Location = new System.Drawing.Point(146, 104);
            this.label_ProcessingTime.Name = "label_ProcessingTime";
            this.label_ProcessingTime.Size = new System.Drawing.Size(25, 13);
            this.label_ProcessingTime.TabIndex = 15;
            this.label_ProcessingTime.Text = "n.a.";
            // 
            // label_FPS
            // 
            this.label_FPS.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label_FPS.AutoSize = true;
            this.label_FPS.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_FPS.Location = new System.Drawing.Point(146, 81);
            this.label_FPS.Name = "label_FPS";
            this.label_FPS.Size = new System.Drawing.Size(25, 13);
            this.label_FPS.TabIndex = 18;
            this.label_FPS.Text = "n.a.";
            // 
            // groupBox_Processing
            // 
            this.groupBox_Processing.Controls.Add(this.button_ManualSearch);
            this.groupBox_Processing.Controls.Add(this.label_Threshold);
            this.groupBox_Processing.Controls.Add(this.numericUpDown_Threshold);
            this.groupBox_Processing.Controls.Add(this.label_GridY);
            this.groupBox_Processing.Controls.Add(this.label_GridX);
            this.groupBox_Processing.Controls.Add(this.numericUpDown_GridY);
            this.groupBox_Processing.Controls.Add(this.checkBox_Grab);
            this.groupBox_Processing.Controls.Add(this.numericUpDown_GridX);
            this.groupBox_Processing.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox_Processing.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox_Processing.Location = new System.Drawing.Point(5, 106);
            this.groupBox_Processing.Name = "groupBox_Processing";
            this.groupBox_Processing.Size = new System.Drawing.Size(270, 160);
            this.groupBox_Processing.TabIndex = 29;
            this.groupBox_Processing.TabStop = false;
            this.groupBox_Processing.Text = "Polimago Search Options";
            // 
            // button_ManualSearch
            // 
            this.button_ManualSearch.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.button_ManualSearch.Location = new System.Drawing.Point(23, 123);
            this.button_ManualSearch.Name = "button_ManualSearch";
            this.button_ManualSearch.Size = new System.Drawing.Size(65, 23);
            this.button_ManualSearch.TabIndex = 15;
            this.button_ManualSearch.Text = "Search";
            this.button_ManualSearch.UseVisualStyleBackColor = true;
            this.button_ManualSearch.Click += new System.EventHandler(this.button_ManualSearch_Click);
            // 
            // label_Threshold
            // 
            this.label_Threshold.AutoSize = true;
            this.label_Threshold.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_Threshold.Location = new System.Drawing.Point(131, 91);
            this.label_Threshold.Name = "label_Threshold";
            this.label_Threshold.Size = new System.Drawing.Size(54, 13);
            this.label_Threshold.TabIndex = 14;
            this.label_Threshold.Text = "Threshold";
            // 
            // numericUpDown_Threshold
            // 
            this.numericUpDown_Threshold.DecimalPlaces = 1;
            this.numericUpDown_Threshold.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.numericUpDown_Threshold.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.numericUpDown_Threshold.Location = new System.Drawing.Point(23, 89);
            this.numericUpDown_Threshold.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            65536});
            this.numericUpDown_Threshold.Name = "numericUpDown_Threshold";
            this.numericUpDown_Threshold.Size = new System.Drawing.Size(65, 20);
            this.numericUpDown_Threshold.TabIndex = 13;
            this.numericUpDown_Threshold.Value = new decimal(new int[] {
            5,
            0,
            0,
            65536});
            // 
            // label_GridY
            // 
            this.label_GridY.AutoSize = true;
            this.label_GridY.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_GridY.Location = new System.Drawing.Point(131, 59);
            this.label_GridY.Name = "label_GridY";
            this.label_GridY.Size = new System.Drawing.Size(101, 13);
            this.label_GridY.TabIndex = 10;
            this.label_GridY.Text = "Search Grid Delta Y";
            // 
            // label_GridX
            // 
            this.label_GridX.AutoSize = true;
            this.label_GridX.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_GridX.Location = new System.Drawing.Point(131, 27);
            this.label_GridX.Name = "label_GridX";
            this.label_GridX.Size = new System.Drawing.Size(101, 13);
            this.label_GridX.TabIndex = 9;
            this.label_GridX.Text = "Search Grid Delta X";
            // 
            // numericUpDown_GridY
            // 
            this.numericUpDown_GridY.DecimalPlaces = 1;
            this.numericUpDown_GridY.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.numericUpDown_GridY.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.numericUpDown_GridY.Location = new System.Drawing.Point(23, 57);
            this.numericUpDown_GridY.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            65536});
            this.numericUpDown_GridY.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.numericUpDown_GridY.Name = "numericUpDown_GridY";
            this.numericUpDown_GridY.Size = new System.Drawing.Size(65, 20);
            this.numericUpDown_GridY.TabIndex = 8;
            this.numericUpDown_GridY.Value = new decimal(new int[] {
            6,
            0,
            0,
            65536});
            // 
            // checkBox_Grab
            // 
            this.checkBox_Grab.AutoSize = true;
            this.checkBox_Grab.Checked = true;
            this.checkBox_Grab.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBox_Grab.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.checkBox_Grab.Location = new System.Drawing.Point(134, 127);
            this.checkBox_Grab.Name = "checkBox_Grab";
            this.checkBox_Grab.Size = new System.Drawing.Size(81, 17);
            this.checkBox_Grab.TabIndex = 26;
            this.checkBox_Grab.Text = "Grab active";
            this.checkBox_Grab.UseVisualStyleBackColor = true;
            this.checkBox_Grab.CheckedChanged += new System.EventHandler(this.checkBox_Grab_CheckedChanged_1);
            // 
            // numericUpDown_GridX
            // 
            this.numericUpDown_GridX.DecimalPlaces = 1;
            this.numericUpDown_GridX.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.numericUpDown_GridX.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.numericUpDown_GridX.Location = new System.Drawing.Point(23, 25);
            this.numericUpDown_GridX.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            65536});
            this.numericUpDown_GridX.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.numericUpDown_GridX.Name = "numericUpDown_GridX";
            this.numericUpDown_GridX.Size = new System.Drawing.Size(65, 20);
            this.numericUpDown_GridX.TabIndex = 7;
            this.numericUpDown_GridX.Value = new decimal(new int[] {
            6,
            0,
            0,
            65536});
            // 
            // groupBox_Input
            // 
            this.groupBox_Input.Controls.Add(this.label_PathImageSource);
            this.groupBox_Input.Controls.Add(this.label_PathClassifier);
            this.groupBox_Input.Controls.Add(this.button_LoadImage);
            this.groupBox_Input.Controls.Add(this.button_LoadClassifier);
            this.groupBox_Input.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox_Input.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold);
            this.groupBox_Input.Location = new System.Drawing.Point(5, 5);
            this.groupBox_Input.Name = "groupBox_Input";
            this.groupBox_Input.Size = new System.Drawing.Size(270, 101);
            this.groupBox_Input.TabIndex = 41;
            this.groupBox_Input.TabStop = false;
            this.groupBox_Input.Text = "Application Options";
            // 
            // label_PathImageSource
            // 
            this.label_PathImageSource.AutoSize = true;
            this.label_PathImageSource.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_PathImageSource.Location = new System.Drawing.Point(111, 72);
            this.label_PathImageSource.Name = "label_PathImageSource";
            this.label_PathImageSource.Size = new System.Drawing.Size(25, 13);
            this.label_PathImageSource.TabIndex = 7;
            this.label_PathImageSource.Text = "n.a.";
            // 
            // label_PathClassifier
            // 
            this.label_PathClassifier.AutoSize = true;
            this.label_PathClassifier.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_PathClassifier.Location = new System.Drawing.Point(111, 36);
            this.label_PathClassifier.Name = "label_PathClassifier";
            this.label_PathClassifier.Size = new System.Drawing.Size(25, 13);
            this.label_PathClassifier.TabIndex = 6;
            this.label_PathClassifier.Text = "n.a.";
            // 
            // button_LoadImage
            // 
            this.button_LoadImage.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.button_LoadImage.Location = new System.Drawing.Point(13, 66);
            this.button_LoadImage.Name = "button_LoadImage";
            this.button_LoadImage.Size = new System.Drawing.Size(91, 23);
            this.button_LoadImage.TabIndex = 1;
            this.button_LoadImage.Text = "Image Source";
            this.button_LoadImage.UseVisualStyleBackColor = true;
            this.button_LoadImage.Click += new System.EventHandler(this.button_LoadImage_Click);
            // 
            // button_LoadClassifier
            // 
            this.button_LoadClassifier.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.button_LoadClassifier.Location = new System.Drawing.Point(13, 30);
            this.button_LoadClassifier.Name = "button_LoadClassifier";
            this.button_LoadClassifier.Size = new System.Drawing.Size(91, 23);
            this.button_LoadClassifier.TabIndex = 0;
            this.button_LoadClassifier.Text = "Load Classifier";
            this.button_LoadClassifier.UseVisualStyleBackColor = true;
            this.button_LoadClassifier.Click += new System.EventHandler(this.button_LoadClassifier_Click);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label6.Location = new System.Drawing.Point(8, 5);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(255, 35);
            this.label6.TabIndex = 29;
            this.label6.Text = "Visualization Height:";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label_VizHeight
            // 
            this.label_VizHeight.AutoSize = true;
            this.label_VizHeight.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label_VizHeight.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_VizHeight.Location = new System.Drawing.Point(530, 5);
            this.label_VizHeight.Name = "label_VizHeight";
            this.label_VizHeight.Size = new System.Drawing.Size(256, 35);
            this.label_VizHeight.TabIndex = 30;
            this.label_VizHeight.Text = "50";
            this.label_VizHeight.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // trackBar_VizHeight
            // 
            this.trackBar_VizHeight.Location = new System.Drawing.Point(269, 8);
            this.trackBar_VizHeight.Maximum = 100;
            this.trackBar_VizHeight.Name = "trackBar_VizHeight";
            this.trackBar_VizHeight.Size = new System.Drawing.Size(255, 29);
            this.trackBar_VizHeight.SmallChange = 10;
            this.trackBar_VizHeight.TabIndex = 31;
            this.trackBar_VizHeight.TickFrequency = 10;
            this.trackBar_VizHeight.Value = 50;
            this.trackBar_VizHeight.Scroll += new System.EventHandler(this.trackBar_VizHeight_Scroll);
            // 
            // fileSystemWatcher1
            // 
            this.fileSystemWatcher1.EnableRaisingEvents = true;
            this.fileSystemWatcher1.SynchronizingObject = this;
            // 
            // pictureBox_CoordinateSystem
            // 
            this.pictureBox_CoordinateSystem.BackColor = System.Drawing.SystemColors.WindowText;
            this.pictureBox_CoordinateSystem.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.pictureBox_CoordinateSystem.ErrorImage = null;
            this.pictureBox_CoordinateSystem.InitialImage = null;
            this.pictureBox_CoordinateSystem.Location = new System.Drawing.Point(4, 687);
            this.pictureBox_CoordinateSystem.Name = "pictureBox_CoordinateSystem";
            this.pictureBox_CoordinateSystem.Size = new System.Drawing.Size(168, 144);
            this.pictureBox_CoordinateSystem.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox_CoordinateSystem.TabIndex = 28;
            this.pictureBox_CoordinateSystem.TabStop = false;
            // 
            // panelDisplay
            // 
            this.panelDisplay.Controls.Add(this.transparentPanel);
            this.panelDisplay.Controls.Add(this.axCVdisplay1);
            this.panelDisplay.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelDisplay.Location = new System.Drawing.Point(5, 5);
            this.panelDisplay.Margin = new System.Windows.Forms.Padding(5);
            this.panelDisplay.Name = "panelDisplay";
            this.panelDisplay.Size = new System.Drawing.Size(794, 807);
            this.panelDisplay.TabIndex = 33;
            // 
            // transparentPanel
            // 
            this.transparentPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.transparentPanel.Location = new System.Drawing.Point(0, 3);
            this.transparentPanel.Name = "transparentPanel";
            this.transparentPanel.Size = new System.Drawing.Size(791, 788);
            this.transparentPanel.TabIndex = 32;
            this.transparentPanel.MouseUp += new System.Windows.Forms.MouseEventHandler(this.transparentPanel1_MouseUp);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel1.Controls.Add(this.label6, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.trackBar_VizHeight, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.label_VizHeight, 2, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(5, 812);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.Padding = new System.Windows.Forms.Padding(5);
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(794, 45);
            this.tableLayoutPanel1.TabIndex = 34;
            // 
            // panelDispAndVizHeight
            // 
            this.panelDispAndVizHeight.Controls.Add(this.panelDisplay);
            this.panelDispAndVizHeight.Controls.Add(this.tableLayoutPanel1);
            this.panelDispAndVizHeight.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelDispAndVizHeight.Location = new System.Drawing.Point(280, 0);
            this.panelDispAndVizHeight.Margin = new System.Windows.Forms.Padding(5);
            this.panelDispAndVizHeight.MinimumSize = new System.Drawing.Size(804, 862);
            this.panelDispAndVizHeight.Name = "panelDispAndVizHeight";
            this.panelDispAndVizHeight.Padding = new System.Windows.Forms.Padding(5);
            this.panelDispAndVizHeight.Size = new System.Drawing.Size(804, 862);
            this.panelDispAndVizHeight.TabIndex = 35;
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.ClientSize = new System.Drawing.Size(1084, 862);
            this.Controls.Add(this.panelDispAndVizHeight);
            this.Controls.Add(this.panelMenu);
            this.Controls.Add(this.axCVimage1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(1100, 900);
            this.Name = "Form1";
            this.Text = "CS Polimago Pose Estimation Demo";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
            this.Load += new System.EventHandler(this.Form1_Load);
            ((System.ComponentModel.ISupportInitialize)(this.axCVdisplay1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.axCVimage1)).EndInit();
            this.panelMenu.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.axCVdisplay2)).EndInit();
            this.groupBox_SearchResults3D.ResumeLayout(false);
            this.groupBox_SearchResults3D.PerformLayout();
            this.groupBox_SearchResults2D.ResumeLayout(false);
            this.groupBox_SearchResults2D.PerformLayout();
            this.groupBox_SearchResultsCommon.ResumeLayout(false);
            this.groupBox_SearchResultsCommon.PerformLayout();
            this.groupBox_Processing.ResumeLayout(false);
            this.groupBox_Processing.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_Threshold)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_GridY)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_GridX)).EndInit();
            this.groupBox_Input.ResumeLayout(false);
            this.groupBox_Input.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBar_VizHeight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fileSystemWatcher1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_CoordinateSystem)).EndInit();
            this.panelDisplay.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.panelDispAndVizHeight.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
        private AxCVDISPLAYLib.AxCVdisplay axCVdisplay1;
        private AxCVIMAGELib.AxCVimage axCVimage1;
        private System.ComponentModel.BackgroundWorker backgroundWorker1;
        private System.Windows.Forms.PrintDialog printDialog1;
        private System.Windows.Forms.Panel panelMenu;
        private System.Windows.Forms.Label label_FPS;
        private System.Windows.Forms.Label labelFPS;
        private System.Windows.Forms.Label label_ProcessingTime;
        private System.Windows.Forms.Label label_ClassificationStatus;
        private System.Windows.Forms.Label label_PTime;
        private System.Windows.Forms.Label label_CStatus;
        private System.Windows.Forms.Label label_PoseAlphaText;
        private System.Windows.Forms.Label label_PoseGammaText;
        private System.Windows.Forms.Label label_PoseBetaText;
        private System.Windows.Forms.Label label_PoseAlpha;
        private System.Windows.Forms.Label label_PoseGamma;
        private System.Windows.Forms.Label label_PoseBeta;

        private System.Windows.Forms.Label label_Scale;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label_Orientation;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label_posX;

        private System.Windows.Forms.Label label_PositionXY;

        private System.Windows.Forms.CheckBox checkBox_Grab;

        private System.Windows.Forms.PictureBox pictureBox_CoordinateSystem;
        private System.Windows.Forms.Label label6;

        private System.Windows.Forms.Label label_VizHeight;
        private System.Windows.Forms.TrackBar trackBar_VizHeight;


        private System.Windows.Forms.Label label_NumObjectsB;
        private System.Windows.Forms.Label label_NumObjects;


        private System.Windows.Forms.Label label_TrackingInfo;
        private System.IO.FileSystemWatcher fileSystemWatcher1;
        private System.Windows.Forms.Label label_posY;
        private AxCVDISPLAYLib.AxCVdisplay axCVdisplay2;
        private System.Windows.Forms.GroupBox groupBox_SearchResults3D;
        private System.Windows.Forms.GroupBox groupBox_SearchResults2D;
        private System.Windows.Forms.GroupBox groupBox_SearchResultsCommon;
        private System.Windows.Forms.GroupBox groupBox_Input;
        private System.Windows.Forms.Label label_PathImageSource;
        private System.Windows.Forms.Label label_PathClassifier;
        private System.Windows.Forms.Button button_LoadImage;
        private System.Windows.Forms.Button button_LoadClassifier;
        private System.Windows.Forms.GroupBox groupBox_Processing;
        private System.Windows.Forms.Label label_Threshold;
        private System.Windows.Forms.NumericUpDown numericUpDown_Threshold;
        private System.Windows.Forms.Label label_GridY;
        private System.Windows.Forms.Label label_GridX;
        private System.Windows.Forms.NumericUpDown numericUpDown_GridY;
        private System.Windows.Forms.NumericUpDown numericUpDown_GridX;
        private System.Windows.Forms.Button button_ManualSearch;
        private TransparentPanel transparentPanel;
        private System.Windows.Forms.Panel panelDisplay;
        private System.Windows.Forms.Panel panelDispAndVizHeight;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;

    }
}
