using System.Windows.Forms;

namespace VBNetSchapefinder2
{
    public partial class Form1 : Form
    {

        //Form overrides dispose to clean up the component list.
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        internal virtual Button cbOpen
        {
            get
            {
                return _cbOpen;
            }
            set
            {
                if (_cbOpen != null)
                {
                    _cbOpen.Click -= cbOpen_Click;
                }

                _cbOpen = value;
                if (_cbOpen != null)
                {
                    _cbOpen.Click += cbOpen_Click;
                }
            }
        }

        internal virtual Button cbSnap
        {
            get
            {
                return _cbSnap;
            }
            set
            {
                if (_cbSnap != null)
                {
                    _cbSnap.Click -= cbSnap_Click;
                }

                _cbSnap = value;
                if (_cbSnap != null)
                {
                    _cbSnap.Click += cbSnap_Click;
                }
            }
        }

        internal virtual Button cbTrain
        {
            get
            {
                return _cbTrain;
            }
            set
            {
                if (_cbTrain != null)
                {
                    _cbTrain.Click -= cbTrain_Click;
                }

                _cbTrain = value;
                if (_cbTrain != null)
                {
                    _cbTrain.Click += cbTrain_Click;
                }
            }
        }

        internal virtual Button cbSearch
        {
            get
            {
                return _cbSearch;
            }
            set
            {
                if (_cbSearch != null)
                {
                    _cbSearch.Click -= cbSearch_Click;
                }

                _cbSearch = value;
                if (_cbSearch != null)
                {
                    _cbSearch.Click += cbSearch_Click;
                }
            }
        }

        internal virtual CheckBox cbGrab
        {
            get
            {
                return _cbGrab;
            }
            set
            {
                if (_cbGrab != null)
                {
                    _cbGrab.CheckedChanged -= cbGrab_CheckedChanged;
                }

                _cbGrab = value;
                if (_cbGrab != null)
                {
                    _cbGrab.CheckedChanged += cbGrab_CheckedChanged;
                }
            }
        }

        internal virtual CheckBox cbContinued
        {
            get
            {
                return _cbContinued;
            }
            set
            {
                if (_cbContinued != null)
                {
                    _cbContinued.CheckedChanged -= cbContinued_CheckedChanged;
                }

                _cbContinued = value;
                if (_cbContinued != null)
                {
                    _cbContinued.CheckedChanged += cbContinued_CheckedChanged;
                }
            }
        }

        internal virtual AxCVDISPLAYLib.AxCVdisplay cbDisp
        {
            get
            {
                return _cbDisp;
            }
            set
            {
                if (_cbDisp != null)
                {
                    _cbDisp.RectDraged -= cbDisp_RectDraged;
                }

                _cbDisp = value;
                if (_cbDisp != null)
                {
                    _cbDisp.RectDraged += cbDisp_RectDraged;
                }
            }
        }

        internal virtual AxCVIMAGELib.AxCVimage cbImg
        {
            get
            {
                return _cbImg;
            }
            set
            {
                if (_cbImg != null)
                {
                    _cbImg.ImageSnaped -= cbImg_ImageSnaped;
                }

                _cbImg = value;
                if (_cbImg != null)
                {
                    _cbImg.ImageSnaped += cbImg_ImageSnaped;
                }
            }
        }

        //Required by the Windows Form Designer
        private System.ComponentModel.IContainer components;

        //NOTE: The following procedure is required by the Windows Form Designer
        //It can be modified using the Windows Form Designer.  
        //Do not modify it using the code editor.
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.cbDisp = new AxCVDISPLAYLib.AxCVdisplay();
            this.cbImg = new AxCVIMAGELib.AxCVimage();
            this.cbDispModel = new AxCVDISPLAYLib.AxCVdisplay();
            this.cbOpen = new System.Windows.Forms.Button();
            this.cbSnap = new System.Windows.Forms.Button();
            this.cbTrain = new System.Windows.Forms.Button();
            this.cbSearch = new System.Windows.Forms.Button();
            this.cbGrab = new System.Windows.Forms.CheckBox();
            this.cbContinued = new System.Windows.Forms.CheckBox();
            this.Label1 = new Label();
            ((System.ComponentModel.ISupportInitialize)this.cbDisp).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this.cbImg).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this.cbDispModel).BeginInit();
            this.SuspendLayout();
            // 
            // cbDisp
            // 
            this.cbDisp.Location = new System.Drawing.Point(8, 8);
            this.cbDisp.Name = "cbDisp";
            this.cbDisp.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("cbDisp.OcxState")));
            this.cbDisp.Size = new System.Drawing.Size(456, 424);
            this.cbDisp.TabIndex = 0;
            // 
            // cbImg
            // 
            this.cbImg.Enabled = true;
            this.cbImg.Location = new System.Drawing.Point(560, 296);
            this.cbImg.Name = "cbImg";
            this.cbImg.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("cbImg.OcxState")));
            this.cbImg.Size = new System.Drawing.Size(32, 32);
            this.cbImg.TabIndex = 1;
            // 
            // cbDispModel
            // 
            this.cbDispModel.Location = new System.Drawing.Point(472, 8);
            this.cbDispModel.Name = "cbDispModel";
            this.cbDispModel.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("cbDispModel.OcxState")));
            this.cbDispModel.Size = new System.Drawing.Size(320, 280);
            this.cbDispModel.TabIndex = 2;
            // 
            // cbOpen
            // 
            this.cbOpen.Location = new System.Drawing.Point(472, 296);
            this.cbOpen.Name = "cbOpen";
            this.cbOpen.Size = new System.Drawing.Size(75, 24);
            this.cbOpen.TabIndex = 3;
            this.cbOpen.Text = "Open Image";
            // 
            // cbSnap
            // 
            this.cbSnap.Location = new System.Drawing.Point(472, 360);
            this.cbSnap.Name = "cbSnap";
            this.cbSnap.Size = new System.Drawing.Size(75, 24);
            this.cbSnap.TabIndex = 4;
            this.cbSnap.Text = "Snap";
            // 
            // cbTrain
            // 
            this.cbTrain.Location = new System.Drawing.Point(640, 296);
            this.cbTrain.Name = "cbTrain";
            this.cbTrain.Size = new System.Drawing.Size(75, 24);
            this.cbTrain.TabIndex = 5;
            this.cbTrain.Text = "Train";
            // 
            // cbSearch
            // 
            this.cbSearch.Location = new System.Drawing.Point(720, 296);
            this.cbSearch.Name = "cbSearch";
            this.cbSearch.Size = new System.Drawing.Size(75, 24);
            this.cbSearch.TabIndex = 6;
            this.cbSearch.Text = "Search";
            // 
            // cbGrab
            // 
            this.cbGrab.Location = new System.Drawing.Point(472, 336);
            this.cbGrab.Name = "cbGrab";
            this.cbGrab.Size = new System.Drawing.Size(88, 24);
            this.cbGrab.TabIndex = 7;
            this.cbGrab.Text = "Grab";
            // 
            // cbContinued
            // 
            this.cbContinued.Location = new System.Drawing.Point(472, 392);
            this.cbContinued.Name = "cbContinued";
            this.cbContinued.Size = new System.Drawing.Size(112, 24);
            this.cbContinued.TabIndex = 8;
            this.cbContinued.Text = "Continued search";
            // 
            // Label1
            // 
            this.Label1.Location = new System.Drawing.Point(584, 336);
            this.Label1.Name = "Label1";
            this.Label1.Size = new System.Drawing.Size(208, 96);
            this.Label1.TabIndex = 9;
            this.Label1.Text = resources.GetString("Label1.Text");
            
            // 
            // Form1
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(802, 439);
            this.Controls.Add(this.Label1);
            this.Controls.Add(this.cbContinued);
            this.Controls.Add(this.cbGrab);
            this.Controls.Add(this.cbSearch);
            this.Controls.Add(this.cbTrain);
            this.Controls.Add(this.cbSnap);
            this.Controls.Add(this.cbOpen);
            this.Controls.Add(this.cbDispModel);
            this.Controls.Add(this.cbImg);
            this.Controls.Add(this.cbDisp);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "Form1";
            this.Text = "VB.Net Tutorial for CVB  Shapefinder2";
            ((System.ComponentModel.ISupportInitialize)this.cbDisp).EndInit();
            ((System.ComponentModel.ISupportInitialize)this.cbImg).EndInit();
            ((System.ComponentModel.ISupportInitialize)this.cbDispModel).EndInit();
            this.ResumeLayout(false);
        }
        private Button _cbOpen;

        private Button _cbSnap;

        private Button _cbTrain;

        private Button _cbSearch;

        private CheckBox _cbGrab;

        private CheckBox _cbContinued;

        private AxCVDISPLAYLib.AxCVdisplay _cbDisp;

        private AxCVIMAGELib.AxCVimage _cbImg;

        private AxCVDISPLAYLib.AxCVdisplay _cbDispModel;
        internal virtual AxCVDISPLAYLib.AxCVdisplay cbDispModel
        {
            get
            {
                return _cbDispModel;
            }
            set
            {
                _cbDispModel = value;
            }
        }
        private Label _Label1;

        internal virtual Label Label1
        {
            get
            {
                return _Label1;
            }
            set
            {
                _Label1 = value;
            }
        }
    }
}
