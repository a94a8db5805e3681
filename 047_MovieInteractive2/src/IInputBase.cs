/*
 * Two WinForms tiles let the user pick either a Common Vision Blox emulator file (EMU) or a video
 * interface driver (VIN) and turn it into a live acquisition source. A click opens a file dialog
 * and loads the file with Cvb.Image.LoadImageFile. The image is kept only if it offers at least
 * one of the grab interfaces, and is then handed to the embedded cvGrabber ActiveX control through
 * TheImage. When the grabber reports the new image, cvGrabber_ImageUpdated stores it in m_Img and
 * raises OnImageChanged. Grab starts or stops a CAcquisition that reports snaps through
 * OnImageSnapped, and Flush empties the grabber.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Cvb;

namespace MovieInteractive2
{
	/// <summary>
	/// Emulator tile. Its frame count is reported by the driver, and FrameNumber is read and
	/// written through the image's basic digital I/O interface, so CanEnumerateImages is true.
	/// </summary>
	public class usInputEMU : UserControl, IInputBase
	{
		Label m_lblToolTipLabel;

		#region Public API
		public usInputEMU()
		{
			InitializeComponent();
			// Initial folder for the open dialog. The click handler uses it only if the folder
			// exists, and replaces it after each successful load.
			m_sDefaultDirectory = System.Environment.ExpandEnvironmentVariables("%CVB%Tutorial");
		}
		~usInputEMU()
		{
			Dispose();
		}
		/// <summary>
		/// Stops any running acquisition before emptying the grabber, so the CAcquisition is ended
		/// while the image it works on is still assigned.
		/// </summary>
		public void Dispose()
		{
			Grab = false;
			Flush();
			base.Dispose();
		}

		#region Properties
		[System.ComponentModel.CategoryAttribute("Custom"), System.ComponentModel.DescriptionAttribute("Returns a default tooltip for this component.")]
		public string ToolTip
		{
			get { return "Opens Common Vision Blox video interface emulator files (EMU)."; }
		}
		[System.ComponentModel.CategoryAttribute("Custom"), System.ComponentModel.DescriptionAttribute("Gets and returns a label to display the tooltip for this component.")]
		public Label ToolTipLabel
		{
			get
			{
				return m_lblToolTipLabel;
			}
			set
			{
				m_lblToolTipLabel = value;
			}
		}
		[System.ComponentModel.CategoryAttribute("Custom"), System.ComponentModel.DescriptionAttribute("Sets or returns the default directory to load an input source file.")]
		public string DefaultDirectory
		{
			get { return m_sDefaultDirectory; }
			set { m_sDefaultDirectory = value; }
		}
		[System.ComponentModel.CategoryAttribute("Custom"), System.ComponentModel.DescriptionAttribute("Returns the filename of the input that was loaded.")]
		public string Filename
		{
			get { return m_sFilename; }
		}
		[System.ComponentModel.CategoryAttribute("Custom"), System.ComponentModel.DescriptionAttribute("Returns the current CVB image.")]
		public Cvb.Image.IMG TheImage
		{
			// The setter does not store the value in m_Img. It passes the handle to cvGrabber, and
			// m_Img changes only when the grabber raises ImageUpdated. Images with none of the
			// three grab interfaces are ignored without notice.
			set
			{
				// Reassigning the image already held does nothing, so the grabber is not reloaded
				// and no ImageUpdated round trip occurs.
				if (value == m_Img) return;
				if (Cvb.Image.IsImage(value))
				{
					if (Driver.IGrab2.CanGrab2(value) ||
						Driver.IPingPong.CanPingPong(value) ||
						Driver.IGrabber.CanGrabber(value))
						cvGrabber.Image = (long)(Cvb.Image.OBJ)value;
				}
			}
			get
			{
				return m_Img;
			}
		}
		[System.ComponentModel.CategoryAttribute("Custom"), System.ComponentModel.DescriptionAttribute("Returns wether this CVB image can acquire live images.")]
		public bool CanAcquire
		{
			get
			{
				// Checks the image currently held by the grabber, not the last file chosen in the
				// dialog.
				return Driver.IGrab2.CanGrab2(m_Img) || Driver.IPingPong.CanPingPong(m_Img) || Driver.IGrabber.CanGrabber(m_Img);
			}
		}
		[System.ComponentModel.CategoryAttribute("Custom"), System.ComponentModel.DescriptionAttribute("Returns wether we can select any frame at a given index.")]
		public bool CanEnumerateImages
		{
			get { return true; }
		}
		[System.ComponentModel.CategoryAttribute("Custom"), System.ComponentModel.DescriptionAttribute("Starts or stops the acquisition.")]
		public bool Grab
		{
			get { return m_bGrab; }
			set
			{
				// Only a real change of state passes this point, so End and Dispose are never
				// called twice on the same acquisition.
				if (value.Equals(m_bGrab)) return;
				m_bGrab = value;
				if (m_bGrab)
				{
					// A new CAcquisition is created on every start. Delegates are immutable, so it
					// gets the OnImageSnapped handler list as it stands now; handlers added while
					// grabbing are not passed to this acquisition.
					grab = new CAcquisition(this, ImageSnappedEvent);
					grab.Begin();
				}
				else
				{
					grab.End();
					grab.Dispose();
				}
			}
		}
		[System.ComponentModel.CategoryAttribute("Custom"),
		   System.ComponentModel.DescriptionAttribute("Sets or returns the current frame number. -1 for camera inputs, -2 on any error..")]
		public int FrameNumber
		{
			set
			{
				// Values at or past the end are dropped silently; for example, with NumFrames 10,
				// setting 10 keeps the old frame and setting 9 is written. Negative values are not
				// filtered here.
				if (value >= m_nNumFrames) return;
				m_nFrameNumber = value;
				Driver.IBasicDigIO.BDIOSetOutDword(m_Img, 1, m_nFrameNumber, 0);
			}
			get
			{
				// The getter reads the frame number back from the image on each call, so it
				// reflects the driver's position rather than the last value set.
				Driver.IBasicDigIO.BDIOGetInDword(m_Img, 1, ref m_nFrameNumber);
				return m_nFrameNumber;
			}
		}
		[System.ComponentModel.CategoryAttribute("Custom"), System.ComponentModel.DescriptionAttribute("Returns the number of frames in this stream. 0 for camera inputs, -1 on any error.")]
		public int NumFrames
		{
			get { return m_nNumFrames; }
		}
		[System.ComponentModel.CategoryAttribute("Custom"), System.ComponentModel.DescriptionAttribute("Set and returns checked state.")]
		public bool Checked
		{
			get { return m_bChecked; }
			set
			{
				m_bChecked = value;
				// The highlight color marks this tile as the selected input; it is set after a
				// successful load.
				if (m_bChecked) label1.ForeColor = System.Drawing.Color.MediumTurquoise;
				else label1.ForeColor = System.Drawing.Color.White;
			}
		}
		[System.ComponentModel.CategoryAttribute("Custom"), System.ComponentModel.DescriptionAttribute("Set and returns meta data attached to the current image.")]
		public string MetaData
		{
			set { m_sMetaData = value; }
			get { return m_sMetaData; }

		}
		[System.ComponentModel.CategoryAttribute("Custom"), System.ComponentModel.DescriptionAttribute("Returns true if metadata is available.")]
		public bool MetaDataAvailable
		{
			get { return m_bMetaDataAvailable; }
		}
		 
		[System.ComponentModel.CategoryAttribute("Custom"), System.ComponentModel.DescriptionAttribute("Set and returns meta data generation flag.")]
		public bool GenerateMetaData
		{
			get { return m_bGenerateMetaData; }
			set { m_bGenerateMetaData = value; }
		}

		#endregion Properties

		[System.ComponentModel.CategoryAttribute("Custom"), System.ComponentModel.DescriptionAttribute("Releases all resources used in this component.")]
		public void Flush()
		{
			// Setting the grabber image to 0 releases it from the control; CanAcquire and the
			// ImageUpdated handler treat 0 as "no image".
			cvGrabber.Image = 0;
			m_bGenerateMetaData = false;
		}
		#endregion Public API

		#region Private Members
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.OpenFileDialog ofd;
		private System.Windows.Forms.PictureBox pictureBox1;
		#region IInputBase
		private string m_sDefaultDirectory;
		private string m_sFilename;
		private Cvb.Image.IMG m_Img;
		private bool m_bGrab;
		private CAcquisition grab;
		private int m_nFrameNumber;
		private int m_nNumFrames;
		private bool m_bChecked;
		private string m_sMetaData;
		private bool m_bMetaDataAvailable;
		private bool m_bGenerateMetaData;
		/// <summary>
		/// Backing field for OnImageChanged. It is raised from cvGrabber_ImageUpdated only when at
		/// least one handler is attached and the grabber holds a nonzero image.
		/// </summary>
		private MyEvent ImageChangedEvent;
		[System.ComponentModel.CategoryAttribute("Custom Action"), System.ComponentModel.DescriptionAttribute("Fires when a new image have been loaded.")]
		public event MyEvent OnImageChanged
		{
			// Lock-free subscribe: it builds the combined delegate and swaps it in only if the
			// field still holds the list read before. If another thread changed the field in
			// between, CompareExchange returns the newer list and the loop retries, so concurrent
			// subscriptions are not lost.
			add
			{
				MyEvent h = ImageChangedEvent;
				MyEvent h2;
				do
				{
					h2 = h;
					MyEvent h3 = (MyEvent)System.Delegate.Combine(h2, value);
					h = System.Threading.Interlocked.CompareExchange<MyEvent>(ref ImageChangedEvent, h3, h2);
				}
				while (h != h2);
			}
			// Same compare-and-swap retry as add, but with Delegate.Remove; removing a handler
			// that is not subscribed leaves the list unchanged.
			remove
			{
				MyEvent h = ImageChangedEvent;
				MyEvent h2;
				do
				{
					h2 = h;
					MyEvent h3 = (MyEvent)System.Delegate.Remove(h2, value);
					h = System.Threading.Interlocked.CompareExchange<MyEvent>(ref ImageChangedEvent, h3, h2);
				}
				while (h != h2);
			}
		}
		/// <summary>
		/// Backing field for OnImageSnapped. Its current value is passed to each new CAcquisition
		/// when Grab is set to true.
		/// </summary>
		private MyEventBool ImageSnappedEvent;
		public event MyEventBool OnImageSnapped
		{
			add
			{
				MyEventBool h = ImageSnappedEvent;
				MyEventBool h2;
				do
				{
					h2 = h;
					MyEventBool h3 = (MyEventBool)System.Delegate.Combine(h2, value);
					h = System.Threading.Interlocked.CompareExchange<MyEventBool>(ref ImageSnappedEvent, h3, h2);
				}
				while (h != h2);
			}
			remove
			{
				MyEventBool h = ImageSnappedEvent;
				MyEventBool h2;
				do
				{
					h2 = h;
					MyEventBool h3 = (MyEventBool)System.Delegate.Remove(h2, value);
					h = System.Threading.Interlocked.CompareExchange<MyEventBool>(ref ImageSnappedEvent, h3, h2);
				}
				while (h != h2);
			}
		}
		#endregion
		#region usInputEMU
		private AxCVGRABBERLib.AxCVgrabber cvGrabber;
		/// <summary>
		/// Shared Click handler for the tile, its label and its picture. Nothing changes unless the
		/// chosen file loads as an image that supports IGrab2, IPingPong or IGrabber; any other OK
		/// result shows an error box.
		/// </summary>
		private void usInputEMU_Click(object sender, System.EventArgs e)
		{
			if (System.IO.Directory.Exists(m_sDefaultDirectory))
				ofd.InitialDirectory = m_sDefaultDirectory;

			if (ofd.ShowDialog() == DialogResult.OK)
			{
				Cvb.Image.IMG Image;
				Cvb.Image.LoadImageFile(ofd.FileName, out Image);
				if (Cvb.Image.IsImage(Image))
				{
					if (Driver.IGrab2.CanGrab2(Image) ||
						Driver.IPingPong.CanPingPong(Image) ||
						Driver.IGrabber.CanGrabber(Image))
					{
						Checked = true;
						m_sFilename = ofd.FileName;
						System.IO.FileInfo fi = new System.IO.FileInfo(m_sFilename);
						// The next dialog opens in the folder of the file just loaded.
						m_sDefaultDirectory = fi.DirectoryName;
						// The handle is passed to the grabber first and only then released
						// locally, so the grabber has it before the local reference is dropped.
						TheImage = Image;
						Cvb.Image.ReleaseObj(Image);
						return;
					}
				}
				MessageBox.Show("Error loading emulator file!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			else
			{
				// Cancelling the dialog keeps the current source.
				if (Cvb.Image.IsImage(m_Img)) return;
			}
		}
		/// <summary>
		/// Runs when the grabber's image changes, including changes set through TheImage. It
		/// refreshes m_Img and the frame count before notifying listeners, so handlers already see
		/// the new NumFrames.
		/// </summary>
		private void cvGrabber_ImageUpdated(object sender, System.EventArgs e)
		{
			IntPtr ModuleCount = new IntPtr(1);
			IntPtr ModuleNum = new IntPtr(0);
			IntPtr ModuleCookie = new IntPtr(0);
			// Converts the grabber's numeric handle back into an IMG; this is the only place m_Img
			// is assigned in this class.
			m_Img = Cvb.Image.ToCvbIMG((Cvb.Image.IMG)cvGrabber.Image);
			Driver.IGrabber.GetModule(m_Img, ref ModuleCount, ref ModuleNum, ref ModuleCookie);
			// The frame count is the ModuleNum value returned by GetModule, narrowed to int.
			m_nNumFrames = (int)ModuleNum;
			if (ImageChangedEvent != null)
				if (cvGrabber.Image != 0)
					ImageChangedEvent();
		}
		/// <summary>
		/// Opens the grabber's own driver property pages; it does nothing while no image is loaded.
		/// </summary>
		private void lblOptions_Click(object sender, System.EventArgs e)
		{
			if (cvGrabber.Image != 0)
				cvGrabber.ShowPropertyPages();
		}
		#endregion

		/// <summary>
		/// Shows this tile's tooltip in the shared label, if one was assigned through ToolTipLabel;
		/// MouseLeave clears it again.
		/// </summary>
		private void usInputEMU_MouseEnter(object sender, System.EventArgs e)
		{
			if (m_lblToolTipLabel != null) m_lblToolTipLabel.Text = ToolTip;
		}

		private void usInputEMU_MouseLeave(object sender, System.EventArgs e)
		{
			if (m_lblToolTipLabel != null) m_lblToolTipLabel.Text = "";
		}

		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// Designer dispose: frees the components container, then lets UserControl release child
		/// controls.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(usInputEMU));
			this.label1 = new System.Windows.Forms.Label();
			this.ofd = new System.Windows.Forms.OpenFileDialog();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.cvGrabber = new AxCVGRABBERLib.AxCVgrabber();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cvGrabber)).BeginInit();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.label1.BackColor = System.Drawing.Color.Transparent;
			this.label1.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label1.ForeColor = System.Drawing.Color.White;
			this.label1.Location = new System.Drawing.Point(0, 0);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(126, 40);
			this.label1.TabIndex = 0;
			this.label1.Text = "Video Emulators";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.label1.MouseLeave += new System.EventHandler(this.usInputEMU_MouseLeave);
			this.label1.Click += new System.EventHandler(this.usInputEMU_Click);
			this.label1.MouseEnter += new System.EventHandler(this.usInputEMU_MouseEnter);
			// 
			// ofd
			// 
			this.ofd.FileName = "*.EMU";
			this.ofd.Filter = "Emulators|*.EMU";
			this.ofd.Title = "Open a Emulator";
			// 
			// pictureBox1
			// 
			this.pictureBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.pictureBox1.Image = global::MovieInteractive2.Properties.Resources.EMU;
			this.pictureBox1.Location = new System.Drawing.Point(47, 40);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(33, 33);
			this.pictureBox1.TabIndex = 2;
			this.pictureBox1.TabStop = false;
			this.pictureBox1.MouseLeave += new System.EventHandler(this.usInputEMU_MouseLeave);
			this.pictureBox1.Click += new System.EventHandler(this.usInputEMU_Click);
			this.pictureBox1.MouseEnter += new System.EventHandler(this.usInputEMU_MouseEnter);
			// 
			// cvGrabber
			// 
			this.cvGrabber.Enabled = true;
			this.cvGrabber.Location = new System.Drawing.Point(93, 41);
			this.cvGrabber.Name = "cvGrabber";
			this.cvGrabber.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("cvGrabber.OcxState")));
			this.cvGrabber.Size = new System.Drawing.Size(28, 28);
			this.cvGrabber.TabIndex = 4;
			this.cvGrabber.ImageUpdated += new System.EventHandler(this.cvGrabber_ImageUpdated);
			// 
			// usInputEMU
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.cvGrabber);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.label1);
			this.Name = "usInputEMU";
			this.Size = new System.Drawing.Size(126, 105);
			this.MouseLeave += new System.EventHandler(this.usInputEMU_MouseLeave);
			this.Click += new System.EventHandler(this.usInputEMU_Click);
			this.MouseEnter += new System.EventHandler(this.usInputEMU_MouseEnter);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cvGrabber)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion
		#endregion Private Members
	}

	/// <summary>
	/// Video interface tile. Camera drivers have no frame index, so FrameNumber and NumFrames
	/// return fixed values, and the Options and GenICam buttons are shown depending on what the
	/// loaded driver supports.
	/// </summary>
	public class usInputVIN : UserControl, IInputBase
	{
		Label m_lblToolTipLabel;

		#region Public API
		public usInputVIN()
		{
			InitializeComponent();
			// Starts the open dialog in the CVB drivers folder; a successful load replaces it with
			// the folder of the chosen file.
			m_sDefaultDirectory = System.Environment.ExpandEnvironmentVariables("%CVB%Drivers");
		}
		~usInputVIN()
		{
			Dispose();
		}

		/// <summary>
		/// Unlike the emulator tile, this Dispose does not empty the grabber. It stops acquisition
		/// and then clears the cached handle, so TheImage returns a zero handle afterwards.
		/// </summary>
		public void Dispose()
		{
			Grab = false;

			m_Img = (Cvb.Image.IMG)System.IntPtr.Zero;
			base.Dispose();

		}

		#region Properties
		[System.ComponentModel.CategoryAttribute("Custom"), System.ComponentModel.DescriptionAttribute("Returns a default tooltip for this component.")]
		public string ToolTip
		{
			get { return "Opens a Common Vision Blox video interface (VIN)."; }
		}
		[System.ComponentModel.CategoryAttribute("Custom"), System.ComponentModel.DescriptionAttribute("Gets and returns a label to display the tooltip for this component.")]
		public Label ToolTipLabel
		{
			get
			{
				return m_lblToolTipLabel;
			}
			// The label is passed on to both child buttons so their tooltips go to the same place
			// as the tile's own.
			set
			{
				m_lblToolTipLabel = value;
				pbShowGrid.ToolTipLabel = m_lblToolTipLabel;
				pbOptions.ToolTipLabel = m_lblToolTipLabel;
			}
		}
		[System.ComponentModel.CategoryAttribute("Custom"), System.ComponentModel.DescriptionAttribute("Sets or returns the default directory to load an input source file.")]
		public string DefaultDirectory
		{
			get { return m_sDefaultDirectory; }
			set { m_sDefaultDirectory = value; }
		}
		[System.ComponentModel.CategoryAttribute("Custom"), System.ComponentModel.DescriptionAttribute("Returns the filename of the input that was loaded.")]
		public string Filename
		{
			get { return m_sFilename; }
		}
		[System.ComponentModel.CategoryAttribute("Custom"), System.ComponentModel.DescriptionAttribute("Returns the current CVB image.")]
		public Cvb.Image.IMG TheImage
		{
			set
			{
				if (value == m_Img) return;
				if (Cvb.Image.IsImage(value))
				{
					if (Driver.IGrab2.CanGrab2(value) ||
						Driver.IPingPong.CanPingPong(value) ||
						Driver.IGrabber.CanGrabber(value))
						cvGrabber.Image = (long)(Cvb.Image.OBJ)value;
				}
			}
			get
			{
				return m_Img;
			}
		}
		[System.ComponentModel.CategoryAttribute("Custom"), System.ComponentModel.DescriptionAttribute("Returns whether this CVB image can acquire live images.")]
		public bool CanAcquire
		{
			get
			{
				return Driver.IGrab2.CanGrab2(m_Img) || Driver.IPingPong.CanPingPong(m_Img) || Driver.IGrabber.CanGrabber(m_Img);
			}
		}
		[System.ComponentModel.CategoryAttribute("Custom"), System.ComponentModel.DescriptionAttribute("Returns whether we can select any frame at a given index.")]
		public bool CanEnumerateImages
		{
			get { return false; }
		}
		[System.ComponentModel.CategoryAttribute("Custom"), System.ComponentModel.DescriptionAttribute("Starts or stops the acquisition.")]
		public bool Grab
		{
			get { return m_bGrab; }
			set
			{
				if (value.Equals(m_bGrab)) return;
				m_bGrab = value;
				if (m_bGrab)
				{
					grab = new CAcquisition(this, ImageSnappedEvent);
					grab.Begin();
				}
				else
				{
					grab.End();
					grab.Dispose();
				}
			}
		}
		[System.ComponentModel.CategoryAttribute("Custom"), System.ComponentModel.DescriptionAttribute("Sets or returns the current frame number. -1 for camera inputs, -2 on any error..")]
		public int FrameNumber
		{
			// Camera inputs have no frame position, so writes are ignored and reads always return
			// -1, matching NumFrames returning 0.
			set { return; }
			get { return -1; }
		}
		[System.ComponentModel.CategoryAttribute("Custom"), System.ComponentModel.DescriptionAttribute("Returns the number of frames in this stream. 0 for camera inputs, -1 on any error.")]
		public int NumFrames
		{
			get { return 0; }
		}
		[System.ComponentModel.CategoryAttribute("Custom"), System.ComponentModel.DescriptionAttribute("Set and returns checked state.")]
		public bool Checked
		{
			get { return m_bChecked; }
			set
			{
				m_bChecked = value;
				if (m_bChecked) label1.ForeColor = System.Drawing.Color.MediumTurquoise;
				else label1.ForeColor = System.Drawing.Color.White;
			}
		}
		[System.ComponentModel.CategoryAttribute("Custom"), System.ComponentModel.DescriptionAttribute("Set and returns meta data attached to the current image.")]
		public string MetaData
		{
			set { m_sMetaData = value; }
			get { return m_sMetaData; }
		}
		[System.ComponentModel.CategoryAttribute("Custom"), System.ComponentModel.DescriptionAttribute("Returns true if metadata is available.")]
		public bool MetaDataAvailable
		{
			get { return m_bMetaDataAvailable; }
		}
		[System.ComponentModel.CategoryAttribute("Custom"), System.ComponentModel.DescriptionAttribute("Set and returns meta data generation flag.")]
		public bool GenerateMetaData
		{
			get { return m_bGenerateMetaData; }
			set { m_bGenerateMetaData = value; }
		}

		#endregion
		/// <summary>
		/// Besides emptying the grabber, hides and disables both buttons, since they would act on
		/// an image that is gone.
		/// </summary>
		[System.ComponentModel.CategoryAttribute("Custom"), System.ComponentModel.DescriptionAttribute("Releases all resources used in this component.")]
		public void Flush()
		{
			cvGrabber.Image = 0;
			pbOptions.Enabled = false;
			pbOptions.Visible = false;
			pbShowGrid.Enabled = false;
			pbShowGrid.Visible = false;
			m_bGenerateMetaData = false;
		}
		#endregion Public API

		#region Private Members
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.OpenFileDialog ofd;
		private System.Windows.Forms.PictureBox pictureBox1;
		private usButton pbOptions;
		private usButton pbShowGrid;
		#region IInputBase
		private string m_sDefaultDirectory;
		private string m_sFilename;
		private Cvb.Image.IMG m_Img;
		private bool m_bGrab;
		private CAcquisition grab;
		private bool m_bChecked;
		private string m_sMetaData;
		private bool m_bMetaDataAvailable;
		private bool m_bGenerateMetaData;
		private MyEvent ImageChangedEvent;
		[System.ComponentModel.CategoryAttribute("Custom Action"), System.ComponentModel.DescriptionAttribute("Fires when a new image have been loaded.")]
		public event MyEvent OnImageChanged
		{
			add
			{
				MyEvent h = ImageChangedEvent;
				MyEvent h2;
				do
				{
					h2 = h;
					MyEvent h3 = (MyEvent)System.Delegate.Combine(h2, value);
					h = System.Threading.Interlocked.CompareExchange<MyEvent>(ref ImageChangedEvent, h3, h2);
				}
				while (h != h2);
			}
			remove
			{
				MyEvent h = ImageChangedEvent;
				MyEvent h2;
				do
				{
					h2 = h;
					MyEvent h3 = (MyEvent)System.Delegate.Remove(h2, value);
					h = System.Threading.Interlocked.CompareExchange<MyEvent>(ref ImageChangedEvent, h3, h2);
				}
				while (h != h2);
			}
		}
		private MyEventBool ImageSnappedEvent;
		public event MyEventBool OnImageSnapped
		{
			add
			{
				MyEventBool h = ImageSnappedEvent;
				MyEventBool h2;
				do
				{
					h2 = h;
					MyEventBool h3 = (MyEventBool)System.Delegate.Combine(h2, value);
					h = System.Threading.Interlocked.CompareExchange<MyEventBool>(ref ImageSnappedEvent, h3, h2);
				}
				while (h != h2);
			}
			remove
			{
				MyEventBool h = ImageSnappedEvent;
				MyEventBool h2;
				do
				{
					h2 = h;
					MyEventBool h3 = (MyEventBool)System.Delegate.Remove(h2, value);
					h = System.Threading.Interlocked.CompareExchange<MyEventBool>(ref ImageSnappedEvent, h3, h2);
				}
				while (h != h2);
			}
		}
		#endregion
		#region usInputVIN
		private AxCVGRABBERLib.AxCVgrabber cvGrabber;
		/// <summary>
		/// Same load sequence as the emulator tile, with extra steps that show the Options button
		/// and decide whether the GenICam button is offered.
		/// </summary>
		private void usInputVIN_Click(object sender, System.EventArgs e)
		{
			System.Console.Write("usInputVIN_Click\n");
			if (System.IO.Directory.Exists(m_sDefaultDirectory))
				ofd.InitialDirectory = m_sDefaultDirectory;

			if (ofd.ShowDialog() == DialogResult.OK)
			{
				Cvb.Image.IMG Image;
				Cvb.Image.LoadImageFile(ofd.FileName, out Image);
				if (Cvb.Image.IsImage(Image))
				{
					if (Driver.IGrab2.CanGrab2(Image) ||
						Driver.IPingPong.CanPingPong(Image) ||
						Driver.IGrabber.CanGrabber(Image))
					{
						// Options is made visible before the image is assigned so it is already
						// shown when ImageUpdated fires.
						pbOptions.Visible = true;
						pbOptions.Enabled = true;
						Checked = true;
						m_sFilename = ofd.FileName;
						System.IO.FileInfo fi = new System.IO.FileInfo(m_sFilename);
						m_sDefaultDirectory = fi.DirectoryName;
						TheImage = Image;
						Cvb.Image.ReleaseObj(Image);
						// Checked through TheImage, which returns m_Img as refreshed by the
						// grabber's ImageUpdated handler, not through the local handle that was
						// just released.
						if (Driver.INodeMapHandle.CanNodeMapHandle(TheImage))
						{
							// With a node map both buttons share the row: Options at x 0 and
							// GenICam at its designer position, x 66.
							pbOptions.Location = new System.Drawing.Point(0, 79);
							pbShowGrid.Visible = true;
							pbShowGrid.Enabled = true;
						}
						else
						{
							pbShowGrid.Visible = false;
							pbShowGrid.Enabled = false;
							// Without a node map only Options is shown, moved to x 35 in the row.
							pbOptions.Location = new System.Drawing.Point(35, 79);
						}
						return;
					}
				}
				MessageBox.Show("Error loading video interface!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			else
			{
				// Cancelling keeps the buttons when a source is already loaded; otherwise they
				// stay hidden.
				if (Cvb.Image.IsImage(m_Img)) return;
				pbOptions.Visible = false;
				pbOptions.Enabled = false;
			}
		}
		/// <summary>
		/// Unlike the emulator version, this handler reads no module count, since NumFrames is
		/// fixed at 0 for this tile.
		/// </summary>
		private void cvGrabber_ImageUpdated(object sender, System.EventArgs e)
		{
			m_Img = Cvb.Image.ToCvbIMG((Cvb.Image.IMG)cvGrabber.Image);
			if (ImageChangedEvent != null)
				if (cvGrabber.Image != 0)
					ImageChangedEvent();
		}
		private void pbOptions_Click(object sender, System.EventArgs e)
		{
			if (cvGrabber.Image != 0)
				cvGrabber.ShowPropertyPages();
		}
		/// <summary>
		/// Opens a non-modal GenICam grid for the current image and passes both buttons so the form
		/// can disable them while it is open.
		/// </summary>
		private void pbShowGrid_Clicked(object sender, System.EventArgs e)
		{
			fGenicamGrid g = new fGenicamGrid();
			g.TheImage = TheImage;
			usButton[] buts = { pbOptions, pbShowGrid };
			g.ButtonsToDisable = buts;
			g.Show();
		}
		#endregion
		#endregion Private Members

		private void usInputVIN_MouseEnter(object sender, System.EventArgs e)
		{
			if (m_lblToolTipLabel != null) m_lblToolTipLabel.Text = ToolTip;
		}

		private void usInputVIN_MouseLeave(object sender, System.EventArgs e)
		{
			if (m_lblToolTipLabel != null) m_lblToolTipLabel.Text = "";
		}

		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Designer dispose: frees the components container, then lets UserControl release child
		/// controls.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(usInputVIN));
			this.label1 = new System.Windows.Forms.Label();
			this.ofd = new System.Windows.Forms.OpenFileDialog();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.cvGrabber = new AxCVGRABBERLib.AxCVgrabber();
			this.pbShowGrid = new MovieInteractive2.usButton();
			this.pbOptions = new MovieInteractive2.usButton();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cvGrabber)).BeginInit();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.label1.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label1.ForeColor = System.Drawing.Color.White;
			this.label1.Location = new System.Drawing.Point(0, 0);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(126, 40);
			this.label1.TabIndex = 0;
			this.label1.Text = "Video Interfaces";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.label1.MouseLeave += new System.EventHandler(this.usInputVIN_MouseLeave);
			this.label1.Click += new System.EventHandler(this.usInputVIN_Click);
			this.label1.MouseEnter += new System.EventHandler(this.usInputVIN_MouseEnter);
			// 
			// ofd
			// 
			this.ofd.FileName = "*.VIN";
			this.ofd.Filter = "Video Interfaces|*.VIN";
			this.ofd.Title = "Open a Video Interface";
			// 
			// pictureBox1
			// 
			this.pictureBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.pictureBox1.Image = global::MovieInteractive2.Properties.Resources.CVgrabber;
			this.pictureBox1.Location = new System.Drawing.Point(47, 40);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(33, 33);
			this.pictureBox1.TabIndex = 2;
			this.pictureBox1.TabStop = false;
			this.pictureBox1.MouseLeave += new System.EventHandler(this.usInputVIN_MouseLeave);
			this.pictureBox1.Click += new System.EventHandler(this.usInputVIN_Click);
			this.pictureBox1.MouseEnter += new System.EventHandler(this.usInputVIN_MouseEnter);
			// 
			// cvGrabber
			// 
			this.cvGrabber.Enabled = true;
			this.cvGrabber.Location = new System.Drawing.Point(86, 45);
			this.cvGrabber.Name = "cvGrabber";
			this.cvGrabber.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("cvGrabber.OcxState")));
			this.cvGrabber.Size = new System.Drawing.Size(28, 28);
			this.cvGrabber.TabIndex = 1;
			this.cvGrabber.ImageUpdated += new System.EventHandler(this.cvGrabber_ImageUpdated);
			// 
			// pbShowGrid
			// 
			this.pbShowGrid.Checked = false;
			this.pbShowGrid.CheckedBackColor = System.Drawing.Color.Black;
			this.pbShowGrid.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.pbShowGrid.HoverBackColor = System.Drawing.Color.Red;
			this.pbShowGrid.KeepUnChecked = true;
			this.pbShowGrid.Location = new System.Drawing.Point(66, 79);
			this.pbShowGrid.Name = "pbShowGrid";
			this.pbShowGrid.Size = new System.Drawing.Size(60, 26);
			this.pbShowGrid.TabIndex = 20;
			this.pbShowGrid.Text = "GenICam";
			this.pbShowGrid.ToolTip = "Lets you edit GenICam properties";
			this.pbShowGrid.ToolTipLabel = null;
			this.pbShowGrid.Visible = false;
			this.pbShowGrid.Clicked += new MovieInteractive2.MyEventClicked(this.pbShowGrid_Clicked);
			// 
			// pbOptions
			// 
			this.pbOptions.Checked = false;
			this.pbOptions.CheckedBackColor = System.Drawing.Color.Black;
			this.pbOptions.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.pbOptions.HoverBackColor = System.Drawing.Color.Red;
			this.pbOptions.KeepUnChecked = true;
			this.pbOptions.Location = new System.Drawing.Point(0, 79);
			this.pbOptions.Name = "pbOptions";
			this.pbOptions.Size = new System.Drawing.Size(60, 26);
			this.pbOptions.TabIndex = 19;
			this.pbOptions.Text = "Options";
			this.pbOptions.ToolTip = "Lets you edit driver properties";
			this.pbOptions.ToolTipLabel = null;
			this.pbOptions.Visible = false;
			this.pbOptions.Clicked += new MovieInteractive2.MyEventClicked(this.pbOptions_Click);
			// 
			// usInputVIN
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.pbShowGrid);
			this.Controls.Add(this.pbOptions);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.cvGrabber);
			this.Controls.Add(this.label1);
			this.Name = "usInputVIN";
			this.Size = new System.Drawing.Size(126, 105);
			this.MouseLeave += new System.EventHandler(this.usInputVIN_MouseLeave);
			this.Click += new System.EventHandler(this.usInputVIN_Click);
			this.MouseEnter += new System.EventHandler(this.usInputVIN_MouseEnter);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cvGrabber)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion
	}
}
