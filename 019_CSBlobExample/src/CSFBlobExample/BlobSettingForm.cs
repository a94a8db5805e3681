/*
 * Lets the user edit the filter and sorting parameters of an FBLOB in a PropertyGrid. Assigning
 * Blob wraps the handle in a new BlobSettings object. Its property setters write each change
 * straight to the blob through Cvb.Foundation calls, while the filter getters read the current
 * values back from it. Range and RangeConverter let a min and max pair appear as one expandable,
 * editable text entry. The Ok button only hides the form, so the same instance can be shown again.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace CSFBlobExample
{
	/// <summary>
	/// Summary description for BlobSettingForm.
	/// </summary>
	public class BlobSettingForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.PropertyGrid propertyGrid;
		private System.Windows.Forms.Button okButton;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Panel panel1;

		public BlobSettingForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BlobSettingForm));
			this.propertyGrid = new System.Windows.Forms.PropertyGrid();
			this.okButton = new System.Windows.Forms.Button();
			this.panel1 = new System.Windows.Forms.Panel();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// propertyGrid
			// 
			this.propertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.propertyGrid.HelpVisible = false;
			this.propertyGrid.LineColor = System.Drawing.SystemColors.ScrollBar;
			this.propertyGrid.Location = new System.Drawing.Point(0, 0);
			this.propertyGrid.Name = "propertyGrid";
			this.propertyGrid.Size = new System.Drawing.Size(304, 414);
			this.propertyGrid.TabIndex = 0;
			// 
			// okButton
			// 
			this.okButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.okButton.Location = new System.Drawing.Point(92, 8);
			this.okButton.Name = "okButton";
			this.okButton.Size = new System.Drawing.Size(120, 40);
			this.okButton.TabIndex = 1;
			this.okButton.Text = "Ok";
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.okButton);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel1.Location = new System.Drawing.Point(0, 358);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(304, 56);
			this.panel1.TabIndex = 2;
			// 
			// BlobSettingForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(304, 414);
			this.ControlBox = false;
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.propertyGrid);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MinimumSize = new System.Drawing.Size(136, 160);
			this.Name = "BlobSettingForm";
			this.Text = "Blob Settings";
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		public Cvb.Foundation.FBLOB Blob 
		{
			// Write-only. Each assignment builds a new BlobSettings, which also resets its cached
			// sort values to their defaults.
			set 
			{ 
				propertyGrid.SelectedObject = new BlobSettings(value);
			}
		}

		/// <summary>
		/// Hides instead of closing, so the form and its grid stay available for reuse.
		/// </summary>
		private void okButton_Click(object sender, System.EventArgs e)
		{
			Hide();
		}

		private class BlobSettings 
		{
			private Cvb.Foundation.FBLOB blob;
			/// <summary>
			/// The three sort values are cached here because FBlobSetSortParameter takes all of
			/// them in one call. They start at the enum defaults and (0,0), not at whatever the
			/// blob already holds.
			/// </summary>
			private Cvb.Foundation.BlobSortMode sortMode;
			private Cvb.Foundation.BlobSortDirection sortOrder;
			private Point sortDest = new Point(0, 0);

			public BlobSettings(Cvb.Foundation.FBLOB blob)
			{
				this.blob = blob;
			}

			/// <summary>
			/// Exposed as AnchorStyles so the grid can edit the four sides as flags. The getter and
			/// setter map each side one to one, so Left|Top becomes Left|Upper and back.
			/// </summary>
			[Category("Filter")]
			public AnchorStyles TouchBorder 
			{
				get 
				{
					// Starts with no flags; only the sides the blob reports are added to the
					// result.
					Cvb.Foundation.BlobTouchBorderFilter touchFilter = 0;
					Cvb.Foundation.FBlobGetObjectTouchBorder(blob, ref touchFilter);

					AnchorStyles result = AnchorStyles.None;

					if ((touchFilter & Cvb.Foundation.BlobTouchBorderFilter.Right) > 0)
						result = result | AnchorStyles.Right;
					if ((touchFilter & Cvb.Foundation.BlobTouchBorderFilter.Left) > 0)
						result = result | AnchorStyles.Left;
					if ((touchFilter & Cvb.Foundation.BlobTouchBorderFilter.Upper) > 0)
						result = result | AnchorStyles.Top;
					if ((touchFilter & Cvb.Foundation.BlobTouchBorderFilter.Lower) > 0)
						result = result | AnchorStyles.Bottom;

					return result;
				}
				set 
				{ 
					Cvb.Foundation.BlobTouchBorderFilter touchFilter = 0;

					if ((value & AnchorStyles.Right) > 0)
						touchFilter = touchFilter | Cvb.Foundation.BlobTouchBorderFilter.Right;
					if ((value & AnchorStyles.Left) > 0)
						touchFilter = touchFilter | Cvb.Foundation.BlobTouchBorderFilter.Left;
					if ((value & AnchorStyles.Top) > 0)
						touchFilter = touchFilter | Cvb.Foundation.BlobTouchBorderFilter.Upper;
					if ((value & AnchorStyles.Bottom) > 0)
						touchFilter = touchFilter | Cvb.Foundation.BlobTouchBorderFilter.Lower;

					Cvb.Foundation.FBlobSetObjectTouchBorder(blob, touchFilter);
				}
			}
			/// <summary>
			/// Plain min/max pair. The attribute ties it to RangeConverter, so the grid shows it as
			/// text such as 10; 500 and lets Min and Max be expanded and edited separately.
			/// </summary>
			[TypeConverter(typeof(RangeConverter))]
			public struct Range 
			{
				private int min;
				private int max;

				public Range(int min, int max) 
				{
					this.min = min;
					this.max = max;
				}
				public int Min 
				{
					get {return min;}
					set {min = value;}
				}
				public int Max 
				{
					get {return max;}
					set {max = value;}
				}
				public override string ToString() 
				{
					return this.Min.ToString() + "; " + this.Max;
				}
			}
			internal class RangeConverter : ExpandableObjectConverter 
			{
				public override bool CanConvertFrom(ITypeDescriptorContext context, Type t) 
				{
					if (t== typeof(string))
						return true;
					return base.CanConvertFrom(context, t);
				}
				public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo info, object val) 
				{
					if (val is string) 
					{
						try 
						{
							// Splits on ';' only, and int.Parse accepts the space after it, so
							// "10; 500" gives Range(10, 500). Missing or non-numeric parts surface
							// as an ArgumentException.
							string[] s = ((string)val).Split(';');
							return new Range(int.Parse(s[0]), int.Parse(s[1]));
						}
						catch (Exception) {throw new ArgumentException("String not supported");}
					}
					return base.ConvertFrom(context, info, val);
				}
				/// <summary>
				/// Produces the same "min; max" text as Range.ToString, so text converted out here
				/// can be parsed back by ConvertFrom.
				/// </summary>
				public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object val, Type destType) 
				{
					if (destType == typeof(string) && val is Range) 
					{
						Range r = (Range)val;
						return r.Min.ToString() + "; " + r.Max;
					}
					return base.ConvertTo(context, culture, val, destType);
				}
			}

			#region Blob Settings
			[Category("Sorting")]
			public Cvb.Foundation.BlobSortMode SortMode 
			{
				get { return sortMode; }
				set 
				{
					sortMode = value;
					// Sends all three cached values, so changing one sort setting keeps the other
					// two as they were.
					Cvb.Foundation.FBlobSetSortParameter(blob, sortMode, sortDest.X, sortDest.Y, sortOrder);
				}
			}
			[Category("Sorting")]
			public Cvb.Foundation.BlobSortDirection SortOrder 
			{
				get { return sortOrder; }
				set 
				{ 
					sortOrder = value;
					Cvb.Foundation.FBlobSetSortParameter(blob, sortMode, sortDest.X, sortDest.Y, sortOrder);
				}
			}
			[Category("Sorting")]
			public Point SortCoordinate 
			{
				get 
				{
					return sortDest;
				}
				set 
				{
					sortDest = value;
					Cvb.Foundation.FBlobSetSortParameter(blob, sortMode, sortDest.X, sortDest.Y, sortOrder);
				}
			}
			/// <summary>
			/// Unlike the sort values, the limit ranges are not cached. The getter reads them from
			/// the blob each time, and the setter writes both bounds in one call.
			/// </summary>
			[Category("Filter")]
			public Range BlobArea 
			{
				get 
				{
					int min = 0, max = 0;
					Cvb.Foundation.FBlobGetLimitArea(blob, ref min, ref max);
					return new Range(min, max);
				}
				set 
				{
					Cvb.Foundation.FBlobSetLimitArea(blob, value.Min, value.Max);
				}
			}
			[Category("Filter")]
			public Range BlobHeight 
			{
				get 
				{
					int min = 0, max = 0;
					Cvb.Foundation.FBlobGetLimitHeight(blob, ref min, ref max);
					return new Range(min, max);
				}
				set 
				{
					Cvb.Foundation.FBlobSetLimitHeight(blob, value.Min, value.Max);
				}
			}
			[Category("Filter")]
			public Range BlobWidth 
			{
				get 
				{
					int min = 0, max = 0;
					Cvb.Foundation.FBlobGetLimitWidth(blob, ref min, ref max);
					return new Range(min, max);
				}
				set 
				{
					Cvb.Foundation.FBlobSetLimitWidth(blob, value.Min, value.Max);
				}
			}
			#endregion
		}
	}
}
