/*
 * Presents the extraction settings of a Cvb blob result in an editable property grid and writes
 * each edit straight back to the blob handle. Setting the form's write-only Blob property wraps
 * the handle in a new BlobSettings object and selects it into the grid. The grid then calls that
 * object's setters, and each one forwards to a Cvb.Blob Set call. Most getters read the current
 * value back from the handle, but the sort values and NumBlobs are cached in BlobSettings fields.
 * Range values are shown and typed as "min; max" text through RangeConverter.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Cvb;

namespace CSBlobExample
{
	/// <summary>
	/// Summary description for BlobSettingForm.
	/// </summary>
	public class BlobSettingForm : System.Windows.Forms.Form
	{
		private class BlobSettings
		{
			private Blob.BLOB blob;
			/// <summary>
			/// Starts at -1 and is not read from the blob, so the grid shows -1 until the NumBlobs
			/// setter accepts a value.
			/// </summary>
			private int numBlobs = -1;

			/// <summary>
			/// Sort values are kept here because SetSortParameter takes mode, coordinate and order
			/// together; they start at their default values and (0, 0) instead of values read from
			/// the blob.
			/// </summary>
			private Blob.TSortMode sortMode;
			private Blob.TSortOrder sortOrder;
			private Point sortDest = new Point(0, 0);
			
			public BlobSettings(Blob.BLOB blob)
			{
				this.blob = blob;
			}

			public int NumBlobs
			{	
				set
				{
					int max = 0, current = 0;

					// Values above the maximum reported by GetMaxMemoryEx are ignored, touching
					// neither the blob nor the cached count, and negatives become -1 before
					// SetNumBlobs. Example: with a max of 100, 150 is dropped, 40 is sent as 40
					// and -7 is sent as -1.
					Cvb.Blob.GetMaxMemoryEx(blob, ref max, ref current);
					if (value > max)
						return;

					numBlobs = value;
					if (value < 0)
						numBlobs = -1;
					
					Cvb.Blob.SetNumBlobs(blob, numBlobs);
				}
				get
				{
					return numBlobs;
				}
			}

			[Category("Filter")]
			public AnchorStyles TouchBorder
			{
				set 
				{
					// Maps each AnchorStyles flag to the matching border bit; for example, Top |
					// Left becomes BorderTop | BorderLeft, and None gives an empty mask.
					Blob.TBorderMask borderMask = 0;

					if ((value & AnchorStyles.Bottom) > 0)
						borderMask |= Cvb.Blob.TBorderMask.BorderBottom;
					if ((value & AnchorStyles.Left) > 0)
						borderMask |= Cvb.Blob.TBorderMask.BorderLeft;
					if ((value & AnchorStyles.Right) > 0)
						borderMask |= Cvb.Blob.TBorderMask.BorderRight;
					if ((value & AnchorStyles.Top) > 0)
						borderMask |= Cvb.Blob.TBorderMask.BorderTop;

					Cvb.Blob.SetObjectTouchBorder(blob, borderMask);
				}
				get 
				{
					Blob.TBorderMask borderMask = 0;
					AnchorStyles styles = AnchorStyles.None;

					// Reverse of the setter's mapping, so the grid's anchor editor shows the
					// borders currently set on the blob.
					Cvb.Blob.GetObjectTouchBorder(blob, ref borderMask);

					if ((borderMask & Cvb.Blob.TBorderMask.BorderRight) > 0)
						styles |= AnchorStyles.Right;
					if ((borderMask & Cvb.Blob.TBorderMask.BorderLeft) > 0)
						styles |= AnchorStyles.Left;
					if ((borderMask & Cvb.Blob.TBorderMask.BorderTop) > 0)
						styles |= AnchorStyles.Top;
					if ((borderMask & Cvb.Blob.TBorderMask.BorderBottom) > 0)
						styles |= AnchorStyles.Bottom;
					
					return styles;
				}
			}

			[Category("Sorting")]
			public Blob.TSortMode SortMode
			{
				set
				{
					sortMode = value;
					// All three sort setters resend the full parameter set, using the cached
					// values for the two that are not being changed.
					Cvb.Blob.SetSortParameter(blob, sortMode, sortDest.X, sortDest.Y, sortOrder);
				}
				get
				{
					return sortMode;
				}
			}

			[Category("Sorting")]
			public Blob.TSortOrder SortOrder
			{
				set
				{
					sortOrder = value;
					Cvb.Blob.SetSortParameter(blob, sortMode, sortDest.X, sortDest.Y, sortOrder);
				}
				get
				{
					return sortOrder;
				}
			}

			[Category("Sorting")]
			public Point SortCoordinate
			{
				set 
				{
					sortDest = value;
					Cvb.Blob.SetSortParameter(blob, sortMode, sortDest.X, sortDest.Y, sortOrder);
				}
				get
				{
					return sortDest;
				}
			}

			/// <summary>
			/// Projection count and extraction mode are not cached; their getters ask the blob each
			/// time.
			/// </summary>
			public int NumProjections
			{
				set
				{
					Cvb.Blob.SetNumFeret(blob, value);
				}
				get
				{
					int projections = 0;
					Cvb.Blob.GetNumFeretEx(blob, ref projections);

					return projections; 
				}
			}

			public Blob.TExtractionMode ExtractionMode
			{
				set
				{
					Cvb.Blob.SetExtractionMode(blob, value);
				}
				get
				{
					Blob.TExtractionMode mode = 0;
					Cvb.Blob.GetExtractionMode(blob, ref mode);

					return mode;
				}
			}

			#region Range Setters/Getters
				/// <summary>
				/// The TypeConverter attribute lets the grid show a Range as one editable text line
				/// that also expands into Min and Max.
				/// </summary>
				[TypeConverter(typeof(RangeConverter))]
				public struct Range 
				{
					private int min, max;

					public Range(int min, int max) 
					{
						this.min = min;
						this.max = max;
					}

					public int Min
					{ 
						set { min = value; }
						get { return min; }
					}

					public int Max
					{ 
						set { max = value; }
						get { return max; }
					}

					public override String ToString() 
					{
						// Same text form as RangeConverter.ConvertTo; for example, Range(10, 500)
						// gives "10; 500".
						return Min.ToString() + "; " + Max;
					}
				}

				/// <summary>
				/// Each Range property passes Min and Max to the matching Cvb.Blob limit setter,
				/// and its getter builds a new Range from the values returned by the limit getter.
				/// </summary>
				[Category("Filter")]
				public Range BlobArea
				{
					set
					{
						Cvb.Blob.SetLimitArea(blob, value.Min, value.Max);
					}
					get 
					{
						int min = 0, max = 0;
						Cvb.Blob.GetLimitArea(blob, ref min, ref max);

						return new Range(min, max);
					}
				}
				[Category("Filter")]
				public Range HoleArea
				{
					set
					{
						Cvb.Blob.SetHoleLimitArea(blob, value.Min, value.Max);
					}
					get 
					{
						int min = 0, max = 0;
						Cvb.Blob.GetHoleLimitArea(blob, ref min, ref max);

						return new Range(min, max);
					}
				}
				
				[Category("Filter")]
				public Range BlobHeight
				{
					set
					{
						Cvb.Blob.SetLimitHeight(blob, value.Min, value.Max);
					}
					get
					{
						int min = 0, max = 0;
						Cvb.Blob.GetLimitHeight(blob, ref min, ref max);

						return new Range(min, max);
					}
				}
				[Category("Filter")]
				public Range HoleHeight
				{
					set
					{
						Cvb.Blob.SetHoleLimitHeight(blob, value.Min, value.Max);
					}
					get
					{
						int min = 0, max = 0;
						Cvb.Blob.GetHoleLimitHeight(blob, ref min, ref max);

						return new Range(min, max);
					}
				}

				[Category("Filter")]
				public Range BlobWidth
				{
					set
					{
						Cvb.Blob.SetLimitWidth(blob, value.Min, value.Max);
					}
					get
					{
						int min = 0, max = 0;
						Cvb.Blob.GetLimitWidth(blob, ref min, ref max);

						return new Range(min, max);
					}
				}
				[Category("Filter")]
				public Range HoleWidth
				{
					set
					{
						Cvb.Blob.SetHoleLimitWidth(blob, value.Min, value.Max);
					}
					get
					{
						int min = 0, max = 0;
						Cvb.Blob.GetHoleLimitWidth(blob, ref min, ref max);

						return new Range(min, max);
					}
				}

				[Category("Filter")]
				public Range HolesPerBlob
				{
					set
					{
						Cvb.Blob.SetLimitNoMeasHoles(blob, value.Min, value.Max);
					}
					get
					{
						int min = 0, max = 0;
						Cvb.Blob.GetLimitNoMeasHoles(blob, ref min, ref max);

						return new Range(min, max);
					}
				}
			#endregion

			#region Range Converter
			internal class RangeConverter : ExpandableObjectConverter 
			{
				public override bool CanConvertFrom(
					ITypeDescriptorContext context, Type t) 
				{
					if (t == typeof(string))
						return true;
					return base.CanConvertFrom(context, t);
				}

				public override object ConvertFrom(ITypeDescriptorContext context,
					System.Globalization.CultureInfo info, object val) 
				{
					if (val is string) 
					{
						try 
						{
							string s = (string)val;
							// Splits on ';' and parses the first two parts; int.Parse accepts the
							// space after the separator, so "10; 500" gives Range(10, 500), and
							// extra parts such as those in "1;2;3" are ignored.
							string[] numbers = s.Split(';');
							return new BlobSettingForm.BlobSettings.Range(int.Parse(numbers[0]), int.Parse(numbers[1]));
						}
						catch (Exception) 
						{
							// Any parse failure, including text with no ';' that leaves numbers[1]
							// out of range, is reported to the grid as an ArgumentException.
							throw new ArgumentException( "String not supported");
						}
					}
					return base.ConvertFrom (context, info, val);
				}
				
				public override object ConvertTo(ITypeDescriptorContext context,
					System.Globalization.CultureInfo culture, object val, Type destType) 
				{
					// Only Range to string is handled here; other conversions fall through to the
					// expandable base converter.
					if (destType == typeof(string) && val is BlobSettingForm.BlobSettings.Range) 
					{
						BlobSettingForm.BlobSettings.Range r = (BlobSettingForm.BlobSettings.Range)val;
						return r.Min.ToString() + "; " + r.Max;
					}
					return base.ConvertTo(context, culture, val, destType);
				}
			}
			#endregion
		}

		private System.Windows.Forms.PropertyGrid propertyGrid;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Panel panel1;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public BlobSettingForm()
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

		#region Properties
		/// <summary>
		/// Gets or sets the current <see cref="Blob"/>.
		/// </summary>
		public Blob.BLOB Blob
		{
			set 
			{ 
				// Each assignment builds a new BlobSettings bound to the given handle; the form
				// keeps no other reference to it.
				propertyGrid.SelectedObject = new BlobSettings(value); 
			}
		}
		#endregion

		private void okButton_Click(object sender, System.EventArgs e)
		{
			// Hiding instead of closing keeps this instance and its grid available to be shown
			// again.
			this.Hide();
		}
	}
}
