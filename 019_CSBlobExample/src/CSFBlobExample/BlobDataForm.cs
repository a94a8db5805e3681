/*
 * Shows the measured data of one blob from an FBLOB result and draws overlays for the blob results
 * on a display control that the caller supplies. The caller sets Blob and Display before the form
 * loads. The Load handler checks both, limits the blob selector to the blob count, and then runs
 * UpdateData and DisplayBlobData. Changing the selected number does two things: it fills the
 * PropertyGrid with a new read-only BlobData snapshot, and it redraws the overlays, so the grid
 * and the display follow the same blob index.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace CSFBlobExample
{
	/// <summary>
	/// Summary description for BlobDataForm.
	/// </summary>
	public class BlobDataForm : System.Windows.Forms.Form
	{
		private Cvb.Foundation.FBLOB blob;
		private System.Windows.Forms.NumericUpDown blobNumericUpDown;
		private AxCVDISPLAYLib.AxCVdisplay cvDisp;
		private System.Windows.Forms.Panel Seperator;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.RadioButton standardRadioButton;
		private System.Windows.Forms.PropertyGrid propertyGrid;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public BlobDataForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BlobDataForm));
			this.blobNumericUpDown = new System.Windows.Forms.NumericUpDown();
			this.Seperator = new System.Windows.Forms.Panel();
			this.label1 = new System.Windows.Forms.Label();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.standardRadioButton = new System.Windows.Forms.RadioButton();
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
			this.Seperator.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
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
			// Closes with DialogResult.Abort when the handle is not a valid FBLOB or no display
			// has been assigned, so none of the drawing code below runs without a display.
			if (!Cvb.Foundation.IsFBlob(this.Blob) || Display == null) 
			{
				this.DialogResult = DialogResult.Abort;
				Close();
				return;
			}
			int numBlobs = 0;
			Cvb.Foundation.FBlobGetNumBlobs(this.Blob, ref numBlobs);
			// Blob numbers start at zero, so with 5 blobs the selector runs from 0 to 4.
			this.blobNumericUpDown.Maximum = numBlobs - 1;

			UpdateData();
			DisplayBlobData();
		}
		private void UpdateData()
		{
			// Builds a fresh snapshot on every call; the grid shows the values as they were read
			// at this moment.
			propertyGrid.SelectedObject = new BlobData(Blob, (int)blobNumericUpDown.Value);
		}


		/// <summary>
		/// Redraws all overlays from scratch: first a numbered label at the center of every blob,
		/// then the bounding box and minimal-moment line of the selected blob only. Overlay IDs
		/// count up from 0 in drawing order, so each object drawn here gets its own ID.
		/// </summary>
		private void DisplayBlobData()
		{
			
			// display the content of the blobs
			int overlayID = 0;

			// Clears the overlays of the previous call so the redraw starts on an empty display
			// before the IDs restart at 0.
			Display.RemoveAllOverlays();
			// Maximum was set to the blob count minus one, so this loop labels each blob that was
			// found.
			for (int nBlob = 0; nBlob <= this.blobNumericUpDown.Maximum; nBlob++) 
			{
				// write the content to the overlay
				int centerX = 0, centerY = 0;
				Cvb.Foundation.FBlobGetCenter(this.Blob, nBlob, ref centerX, ref centerY);
				this.Display.AddLabel(nBlob.ToString(), false, 255, overlayID++, centerX, centerY);
			}

			// display the area limits of the blob
			Cvb.SharedPixelList pl = new Cvb.SharedPixelList(Cvb.Image.CreatePixelList(3));

			// When Standard is unchecked the pixel list stays empty, and the Area overlay below is
			// still added with no points.
			if (standardRadioButton.Checked)
			{
				// get the content of the blobs
				int left = 0, top = 0, width = 0, height = 0;
				Cvb.Foundation.FBlobGetBoundingBox(this.Blob, (int)this.blobNumericUpDown.Value, ref left, ref top, ref width, ref height);
				// The Area overlay is given three corners: top-left, bottom-left and top-right.
				// For example, left 10, top 20, width 30 and height 40 give (10,20), (10,60) and
				// (40,20).
				Cvb.Image.AddPixel(pl, new double[3] {left, top, 0}); 
				Cvb.Image.AddPixel(pl, new double[3] {left, top + height, 0}); 
				Cvb.Image.AddPixel(pl, new double[3] {left + width, top, 0}); 
			}
			Display.AddOverlayObjectNET2("Area", "Bounding Box", false, false, 255, 255, false, overlayID++, pl, 0);

			{
				// get the content of the blobs
				int xCoord1 = 0, yCoord1 = 0, xCoord2 = 0, yCoord2 = 0;
				Cvb.Foundation.FBlobGetMinMomentPoints(this.Blob, (int)this.blobNumericUpDown.Value, ref xCoord1, ref yCoord1, ref xCoord2, ref yCoord2);
				// A new list is created so the line does not reuse the three bounding box corners.
				pl = new Cvb.SharedPixelList(Cvb.Image.CreatePixelList(3));
				Cvb.Image.AddPixel(pl, new double[3] {xCoord1, yCoord1, 0}); 
				Cvb.Image.AddPixel(pl, new double[3] {xCoord2, yCoord2, 0}); 
			}
			// Drawn in green (0x00ff00) to set it apart from the bounding box, which uses colour
			// 255.
			Display.AddOverlayObjectNET2("Line", "Minimal Moment of Inertia", false, false, 0x00ff00, 0x00ff00, false, overlayID++, pl, 0);

			Display.Refresh();
		}


		private void blobNumericUpDown_ValueChanged(object sender, System.EventArgs e)
		{
			UpdateData();
			DisplayBlobData();
		}
		public Cvb.Foundation.FBLOB Blob
		{
			get { return blob; }
			set { blob = value; }
		}
		public AxCVDISPLAYLib.AxCVdisplay Display
		{
			get { return cvDisp; }
			set { cvDisp = value; }
		}

	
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


		/// <summary>
		/// Read-only snapshot of one blob for the PropertyGrid. The constructor reads every value
		/// from the FBLOB once, and the empty setters discard any edit made in the grid. The
		/// Category attributes group the entries under Dimension and Moments.
		/// </summary>
		private class BlobData 
		{
			private string center;
			private int size;
			private Point[] momentPoints;
			private string minMoment;
			private string maxMoment;

			public BlobData(Cvb.Foundation.FBLOB blob, int blobNum)
			{
				double x = 0, y = 0;
				Cvb.Foundation.FBlobGetCenterEx(blob, blobNum, ref x, ref y);
				// Each coordinate gets one or two decimals, so x 12.25 and y 7 give
				// {X=12.25,Y=7.0}.
				center = "{" + string.Format("X={0:0.0#},Y={1:0.0#}", x, y) + "}";
				Cvb.Foundation.FBlobGetSize(blob, blobNum, ref size);

				momentPoints = new Point[2];
				int x1 = 0, y1 = 0, x2 = 0, y2 = 0;
				Cvb.Foundation.FBlobGetMinMomentPoints(blob, blobNum, ref x1, ref y1, ref x2, ref y2);
				momentPoints[0] = new Point(x1, y1);
				momentPoints[1] = new Point(x2, y2);

				
				double min = 0, max = 0, angle = 0, position = 0;
				// The call fills position before angle, which is why the arguments follow a
				// different order than the declaration above.
				Cvb.Foundation.FBlobGetMoments(blob, blobNum, ref min, ref max, ref position, ref angle);

				// Converts the angle from radians to degrees, so an angle of π/2 shows as A=90.0°.
				minMoment = string.Format("{0:0.0#} (A={1:0.0#}°)", min, angle / Math.PI * 180);
				maxMoment = string.Format("{0:0.0#}", max);

			}

			[Category("Dimension")]
			public int Size 
			{
				get { return size; }
				set { }
			}
			[Category("Dimension")]
			public string Center
			{
				get { return center; }
				set { }
			}
			
			[Category("Moments")]
			public Point[] MinimalPoints 
			{
				get { return momentPoints; }
				set { }
			}
			[Category("Moments")]
			public string MinimalInertia 
			{
				get { return minMoment; }
				set { }
			}
			[Category("Moments")]
			public string MaximalInertia 
			{
				get { return maxMoment; }
				set { }
			}
		}
	}
}
