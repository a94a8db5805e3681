/*
 * Shows the measured features of one blob from a Cvb blob result in a property grid and lets the
 * user step through the blobs by index. The caller sets Blob and Display before the form loads.
 * Load checks both and closes with Abort if either is missing; otherwise it limits the index
 * spinner to the blob count and fills the grid. Changing the index builds a new BlobData for that
 * index and then calls DisplayBlobData. Each bounding-box radio button only calls DisplayBlobData.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Cvb;

namespace CSBlobExample
{
	/// <summary>
	/// Summary description for BlobData.
	/// </summary>
	public partial class BlobDataForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Blob result handle supplied through the Blob property; BlobDataForm_Load and UpdateData
		/// read it through that property, so it must be set before the form is shown.
		/// </summary>
		private Blob.BLOB blob;
		private System.Windows.Forms.NumericUpDown blobNumericUpDown;
		/// <summary>
		/// Display control supplied through the Display property; Load aborts the dialog when it is
		/// null.
		/// </summary>
		private AxCVDISPLAYLib.AxCVdisplay cvDisp;
		private System.Windows.Forms.Panel Seperator;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.RadioButton standardRadioButton;
		private System.Windows.Forms.RadioButton minRadioButton;
		private System.Windows.Forms.RadioButton maxRadioButton;
		private System.Windows.Forms.RadioButton minMaxRadioButton;
		private System.Windows.Forms.PropertyGrid propertyGrid;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		#region Helper classes

		private partial class BlobData
		{
			private string center;
			private int size;
			private string perimeter;
			private Point[] convexPoints;
			private string convexPerimeter;
			private string convexSize;
			private string[] feretDiameterAngle;
			private Point[] momentPoints;
			private string minMoment;
			private string maxMoment;
			private int holes;
			private int euler;

			/// <summary>
			/// Category attributes group these values in the property grid; Holes and Euler carry
			/// none and so appear in the grid's default group.
			/// </summary>
			[Category("Dimension")]
			public int Size
			{
				get { return size; }
				// Each setter in this class is empty, so a value typed into the grid is dropped
				// and the getter keeps returning the stored field.
				set {}
			}

			[Category("Dimension")]
			public string Center
			{
				get { return center; }
				set {}
			}

			[Category("Dimension")]
			public string Perimeter
			{
				get { return perimeter; }
				set {}
			}

			[Category("Projection")]
			public Point[] ConvexPoints
			{
				get { return convexPoints; }
				set {}
			}

			[Category("Projection")]
			public string ConvexSize
			{
				get { return convexSize; }
				set {}
			}

			[Category("Projection")]
			public string ConvexPerimeter
			{
				get { return convexPerimeter; }
				set {}
			}

			[Category("Projection")]
			public string[] FeretDiameter
			{
				get { return feretDiameterAngle; }
				set {}
			}

			[Category("Moments")]
			public Point[] MinimalPoints
			{
				get { return momentPoints; }
				set {}
			}

			[Category("Moments")]
			public string MinimalInertia
			{
				get { return minMoment; }
				set {}
			}

			[Category("Moments")]
			public string MaximalInertia
			{
				get { return maxMoment; }
				set {}
			}

			public int Holes
			{
				get { return holes; }
				set {}
			}

			public int Euler
			{
				get { return euler; }
				set {}
			}
		}
		#endregion

		public BlobDataForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		#region Windows Form Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if ( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BlobDataForm));
            this.blobNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.Seperator = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.standardRadioButton = new System.Windows.Forms.RadioButton();
            this.minRadioButton = new System.Windows.Forms.RadioButton();
            this.maxRadioButton = new System.Windows.Forms.RadioButton();
            this.minMaxRadioButton = new System.Windows.Forms.RadioButton();
            this.propertyGrid = new System.Windows.Forms.PropertyGrid();
            ((System.ComponentModel.ISupportInitialize)(this.blobNumericUpDown)).BeginInit();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // blobNumericUpDown
            // 
            this.blobNumericUpDown.Location = new System.Drawing.Point(8, 24);
            this.blobNumericUpDown.Name = "blobNumericUpDown";
            this.blobNumericUpDown.Size = new System.Drawing.Size(48, 20);
            this.blobNumericUpDown.TabIndex = 0;
            this.blobNumericUpDown.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.blobNumericUpDown.ValueChanged += new System.EventHandler(this.blobNumericUpDown_ValueChanged);
            // 
            // Seperator
            // 
            this.Seperator.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left));
            this.Seperator.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.Seperator.Location = new System.Drawing.Point(64, 8);
            this.Seperator.Name = "Seperator";
            this.Seperator.Size = new System.Drawing.Size(4, 384);
            this.Seperator.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(8, 8);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(56, 16);
            this.label1.TabIndex = 2;
            this.label1.Text = "Blob No.";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.standardRadioButton);
            this.groupBox2.Controls.Add(this.minRadioButton);
            this.groupBox2.Controls.Add(this.maxRadioButton);
            this.groupBox2.Controls.Add(this.minMaxRadioButton);
            this.groupBox2.Location = new System.Drawing.Point(72, 320);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(240, 72);
            this.groupBox2.TabIndex = 4;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Bounding Box";
            // 
            // standardRadioButton
            // 
            this.standardRadioButton.Checked = true;
            this.standardRadioButton.Location = new System.Drawing.Point(8, 16);
            this.standardRadioButton.Name = "standardRadioButton";
            this.standardRadioButton.Size = new System.Drawing.Size(88, 16);
            this.standardRadioButton.TabIndex = 0;
            this.standardRadioButton.TabStop = true;
            this.standardRadioButton.Text = "Standard";
            this.standardRadioButton.CheckedChanged += new System.EventHandler(this.standardRadioButton_CheckedChanged);
            // 
            // minRadioButton
            // 
            this.minRadioButton.Location = new System.Drawing.Point(120, 16);
            this.minRadioButton.Name = "minRadioButton";
            this.minRadioButton.Size = new System.Drawing.Size(112, 16);
            this.minRadioButton.TabIndex = 0;
            this.minRadioButton.Text = "Min Diameter";
            this.minRadioButton.CheckedChanged += new System.EventHandler(this.minRadioButton_CheckedChanged);
            // 
            // maxRadioButton
            // 
            this.maxRadioButton.Location = new System.Drawing.Point(120, 32);
            this.maxRadioButton.Name = "maxRadioButton";
            this.maxRadioButton.Size = new System.Drawing.Size(112, 16);
            this.maxRadioButton.TabIndex = 0;
            this.maxRadioButton.Text = "Max Diameter";
            this.maxRadioButton.CheckedChanged += new System.EventHandler(this.maxRadioButton_CheckedChanged);
            // 
            // minMaxRadioButton
            // 
            this.minMaxRadioButton.Location = new System.Drawing.Point(120, 48);
            this.minMaxRadioButton.Name = "minMaxRadioButton";
            this.minMaxRadioButton.Size = new System.Drawing.Size(112, 16);
            this.minMaxRadioButton.TabIndex = 0;
            this.minMaxRadioButton.Text = "MinMax Diameter";
            this.minMaxRadioButton.CheckedChanged += new System.EventHandler(this.minMaxRadioButton_CheckedChanged);
            // 
            // propertyGrid
            // 
            this.propertyGrid.HelpVisible = false;
            this.propertyGrid.LineColor = System.Drawing.SystemColors.ScrollBar;
            this.propertyGrid.Location = new System.Drawing.Point(72, 8);
            this.propertyGrid.Name = "propertyGrid";
            this.propertyGrid.Size = new System.Drawing.Size(240, 304);
            this.propertyGrid.TabIndex = 5;
            this.propertyGrid.ToolbarVisible = false;
            // 
            // BlobDataForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(322, 400);
            this.Controls.Add(this.propertyGrid);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.Seperator);
            this.Controls.Add(this.blobNumericUpDown);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BlobDataForm";
            this.ShowInTaskbar = false;
            this.Text = "Blob Data";
            this.Load += new System.EventHandler(this.BlobDataForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.blobNumericUpDown)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

		private void BlobDataForm_Load(object sender, System.EventArgs e)
		{
			// Without a valid blob or a display the dialog aborts instead of drawing.
			if (!Cvb.Blob.IsBlob(Blob) || Display == null)
			{
				this.DialogResult = DialogResult.Abort;
				Close();
				return;
			}
			int total = 0;

			Cvb.Blob.GetNumBlobs(Blob, ref total);
			// Example: a total of 5 gives spinner indices 0 to 4, matching the zero-based index
			// passed to BlobData.
			blobNumericUpDown.Maximum = total - 1;
			
			// Grid data is rebuilt before DisplayBlobData runs, the same order as in the index
			// handler.
			UpdateData();
			DisplayBlobData();	
		}

		private void UpdateData()
		{
			// A fresh BlobData is built on every index change; the spinner's decimal value is cast
			// to the int index.
			propertyGrid.SelectedObject = new BlobData(Blob, (int)blobNumericUpDown.Value);
		}

		private void blobNumericUpDown_ValueChanged(object sender, System.EventArgs e)
		{
			UpdateData();
			DisplayBlobData();
		}
		
		/// <summary>
		/// When the selection moves between radio buttons, both the cleared and the newly checked
		/// button raise CheckedChanged, so DisplayBlobData runs twice per switch.
		/// </summary>
		private void standardRadioButton_CheckedChanged(object sender, System.EventArgs e)
		{
			DisplayBlobData();
		}

		private void minRadioButton_CheckedChanged(object sender, System.EventArgs e)
		{
			DisplayBlobData();
		}

		private void maxRadioButton_CheckedChanged(object sender, System.EventArgs e)
		{
			DisplayBlobData();
		}

		private void minMaxRadioButton_CheckedChanged(object sender, System.EventArgs e)
		{
			DisplayBlobData();
		}

		#region Properties
		/// <summary>
		/// Gets or sets the current <see cref="Blob"/>.
		/// </summary>
		public Blob.BLOB Blob
		{
			set { blob = value; }
			get { return blob; }
		}
		
		/// <summary>
		/// Gets or sets the current <see cref="CVDisplay"/>.
		/// </summary>
		public AxCVDISPLAYLib.AxCVdisplay Display
		{
			set { cvDisp = value; }
			get { return cvDisp; }
		}

		#endregion
	}
}
