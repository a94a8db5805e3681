/*
 * A user control that wraps a flat CheckBox drawn as a button and raises its own Clicked and
 * KeyPress events when the inner box does, with the inner box as sender. Text, font and colors set
 * on the control are copied onto the inner box. On mouse enter, the ToolTip string is shown in an
 * external label, and on mouse leave it is cleared. With KeepUnChecked set, leaving the button
 * also unchecks it.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Drawing;

using iCVCDRIVERLib;


namespace MovieInteractive2
{
    public delegate void MyEventClicked(Object sender, EventArgs e);
    public delegate void KeyPressEventHandler(Object sender, KeyPressEventArgs e);

	public class usButton : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Label m_lblToolTipLabel;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.CheckBox pbTheButton;
        private string   m_sTooltip = "";
        /// <summary>
        /// Defaults to true, so a click's checked state lasts only until the mouse leaves.
        /// </summary>
        private bool     m_bKeepUnChecked = true;

		public usButton()
		{
			InitializeComponent();
		}

        [Category("Custom"),Description("Sets and returns a default tooltip for this component.")] 
        public string ToolTip 
        {
            get 
            { 
                return m_sTooltip;
            }
            set 
            {
                m_sTooltip = value;
            }
        }

		[Category("Custom"),Description("Gets and returns a label to display the tooltip for this component.")]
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

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),Browsable(true)]  
		public override string Text 
		{
			get 
			{
				return base.Text;
			}
			set 
			{
				base.Text = value;
				// The inner box fills the control, anchored on all sides, so it is what shows the
				// caption.
				pbTheButton.Text = base.Text;
			}
		}

        [Category("Custom"),Description("Sets and returns whether the button will keep it's check state or not.")] 
        public bool KeepUnChecked 
        {
            get 
            { 
                return m_bKeepUnChecked;
            }
            set 
            {
                m_bKeepUnChecked = value;
            }
        }

		[Category("Custom"),Description("Gets and returns the check state of this component.")]
		public bool Checked 
		{
			get 
			{
				// return the button state
				return pbTheButton.Checked;
			}
			set 
			{
				// Setting this changes the inner box's check state directly.
				pbTheButton.Checked = value;
			}
		}

		[Category("Custom"),Description("Sets and returns the background color when the mouse enters the button.")]
        public Color HoverBackColor
        {
            get
            {
                return pbTheButton.FlatAppearance.MouseOverBackColor;
            }
            set
            {
                 // Pressed and hover colors are kept equal, so pressing the button does not change
                 // its color while hovering.
                 pbTheButton.FlatAppearance.MouseOverBackColor = value;
                 pbTheButton.FlatAppearance.MouseDownBackColor = value;
            }
        }

		[Category("Custom"),Description("Sets and returns the background color when the button is checked.")]
        public Color CheckedBackColor
        {
            get
            {
                return pbTheButton.FlatAppearance.CheckedBackColor;
            }
            set
            {
                pbTheButton.FlatAppearance.CheckedBackColor = value;
            }
        }

		[Category("Custom Action"),Description("Fires when the button was clicked.")] 
		public event MyEventClicked Clicked;
                                                 
                                                 
		private void pbTheButton_Click(object sender, System.EventArgs e)
		{
			// The null test skips raising the event when nothing is subscribed.
			if (Clicked != null)
				Clicked(sender, e);             
		}

		[Category("Custom Action"),Description("Fires when a key was pressed.")] 
		public new event KeyPressEventHandler KeyPress = null;

		private void pbTheButton_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if (KeyPress != null)
				KeyPress(sender, e);
		}
                                                 
		private void usButton_Load(object sender, System.EventArgs e)
		{
			// Copies the text and font onto the inner box once the control loads.
			pbTheButton.Text = this.Text;
			pbTheButton.Font = this.Font;
			pbTheButton.Checked = Checked;
		}

		private void usButton_FontChanged(object sender, System.EventArgs e)
		{
			// Keeps the inner box's font in step with later font changes on the control.
			pbTheButton.Font = this.Font;
		}

		private void usButton_BackColorChanged(object sender, System.EventArgs e)
		{
			pbTheButton.BackColor = this.BackColor;
		}

		private void usButton_ForeColorChanged(object sender, System.EventArgs e)
		{
			pbTheButton.ForeColor = this.ForeColor;
		}

		private void pbTheButton_MouseLeave(object sender, System.EventArgs e)
		{
            // Unchecking on leave makes the button act as a momentary push button rather than a
            // toggle.
            if (m_bKeepUnChecked)
                pbTheButton.Checked = false;

			// Clear the tooltip
			if (m_lblToolTipLabel != null && m_sTooltip != "")
				m_lblToolTipLabel.Text = "";
		}

		private void pbTheButton_MouseEnter(object sender, System.EventArgs e)
		{
			// Assign the tooltip
			if (m_lblToolTipLabel != null && m_sTooltip != "")
				m_lblToolTipLabel.Text = m_sTooltip;
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// The designer container is disposed only on explicit disposal, not on the
				// finalizer path.
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.pbTheButton = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// pbTheButton
			// 
			this.pbTheButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.pbTheButton.Appearance = System.Windows.Forms.Appearance.Button;
			this.pbTheButton.BackColor = System.Drawing.Color.Black;
            this.pbTheButton.FlatAppearance.CheckedBackColor = System.Drawing.Color.Black;
            this.pbTheButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Red;
            this.pbTheButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Red;
			this.pbTheButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.pbTheButton.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.pbTheButton.ForeColor = System.Drawing.Color.White;
			this.pbTheButton.Location = new System.Drawing.Point(0, 0);
			this.pbTheButton.Name = "pbTheButton";
			this.pbTheButton.Size = new System.Drawing.Size(75, 31);
			this.pbTheButton.TabIndex = 20;
			this.pbTheButton.Text = "Add";
			this.pbTheButton.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.pbTheButton.UseVisualStyleBackColor = true;
			this.pbTheButton.MouseLeave += new System.EventHandler(this.pbTheButton_MouseLeave);
			this.pbTheButton.MouseEnter += new System.EventHandler(this.pbTheButton_MouseEnter);
			this.pbTheButton.Click += new System.EventHandler(this.pbTheButton_Click);
			this.pbTheButton.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.pbTheButton_KeyPress);
			// 
			// usButton
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.Controls.Add(this.pbTheButton);
			this.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Name = "usButton";
			this.Size = new System.Drawing.Size(75, 31);
			this.Load += new System.EventHandler(this.usButton_Load);
			this.BackColorChanged += new System.EventHandler(this.usButton_BackColorChanged);
			this.FontChanged += new System.EventHandler(this.usButton_FontChanged);
			this.ForeColorChanged += new System.EventHandler(this.usButton_ForeColorChanged);
			this.ResumeLayout(false);

		}
		#endregion	
	}
}
