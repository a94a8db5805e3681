using System;
using System.Drawing;
using System.Windows.Forms;

namespace MovieInteractive2
{
    /// <summary>
    /// The delegator for the button's click event.
    /// </summary>
    /// <param name="sender">The sender of this delegate.</param>
    /// <param name="e">Additional event arguments.</param>
    public delegate void MyEventClicked(object sender, EventArgs e);
    /// <summary>
    /// Declared in this namespace, so KeyPressEventHandler inside usButton binds to this delegate
    /// rather than the Windows Forms type.
    /// </summary>
    public delegate void KeyPressEventHandler(object sender,KeyPressEventArgs e);

    /// <summary>
    /// A flat button that can show a tooltip in a label.
    /// </summary>
    public partial class usButton : UserControl
    {
        /// <summary>
        /// The label may be shared by several buttons on one form. This control only writes its
        /// text and never keeps the previous contents.
        /// </summary>
        private Label m_lblToolTipLabel;

        private string m_sTooltip = "";
        /// <summary>
        /// When true, the inner checkbox acts as a push button: its checked state is dropped when
        /// the mouse leaves.
        /// </summary>
        private bool m_bKeepUnChecked = true;

        #region Standard Methods
        /// <summary>
        /// Constructor to initialize the component.
        /// </summary>
        public usButton()
        {
            InitializeComponent();
        }
        #endregion

        #region Properties

        /// <summary>
        /// Sets and returns a default tooltip for this component.
        /// </summary>
        [System.ComponentModel.Category("Custom"), System.ComponentModel.Description("Sets and returns a default tooltip for this component.")]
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
        /// <summary>
        /// Gets and returns a label to display the tooltip for this component.
        /// </summary>
        [System.ComponentModel.Category("Custom"), System.ComponentModel.Description("Gets and returns a label to display the tooltip for this component.")]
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

        /// <summary>
        /// Gets and sets the text displayed.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
        [System.ComponentModel.Browsable(true)]
        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                base.Text = value;
                // The inner checkbox is what shows the text, so both are kept equal on every set.
                pbTheButton.Text = base.Text;
            }
        }

        /// <summary>
        /// Sets and returns whether the button will keep it's check state or not.
        /// </summary>
        [System.ComponentModel.Category("Custom"), System.ComponentModel.Description("Sets and returns whether the button will keep it's check state or not.")]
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

        /// <summary>
        /// Gets and returns the check state of this component.
        /// </summary>
        [System.ComponentModel.Category("Custom"), System.ComponentModel.Description("Gets and returns the check state of this component.")]
        public bool Checked
        {
            get
            {
                return pbTheButton.Checked;
            }
            set
            {
                pbTheButton.Checked = value;
            }
        }

        /// <summary>
        /// Sets and returns the background color when the mouse enters the button.
        /// </summary>
        [System.ComponentModel.Category("Custom"), System.ComponentModel.Description("Sets and returns the background color when the mouse enters the button.")]
        public Color HoverBackColor
        {
            get
            {
                return pbTheButton.FlatAppearance.MouseOverBackColor;
            }
            set
            {
                // Hover and press share one color, so the button does not change shade while held
                // down.
                pbTheButton.FlatAppearance.MouseOverBackColor = value;
                pbTheButton.FlatAppearance.MouseDownBackColor = value;
            }
        }

        /// <summary>
        /// Sets and returns the background color when the button is checked.
        /// </summary>
        [System.ComponentModel.Category("Custom"), System.ComponentModel.Description("Sets and returns the background color when the button is checked.")]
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
        #endregion

        #region Events
        /// <summary>
        /// Fires when the button was clicked.
        /// </summary>
        [System.ComponentModel.Category("Custom Action"), System.ComponentModel.Description("Fires when the button was clicked.")]
        public event MyEventClicked Clicked;
        /// <summary>
        /// Forwards the inner CheckBox as sender, not this usButton. Handlers must not cast sender
        /// to usButton.
        /// </summary>
        private void pbTheButton_Click(object sender, EventArgs e)
        {
            if (Clicked != null) Clicked(sender,e);
        }

        /// <summary>
        /// Fires when a key was pressed.
        /// </summary>
        [System.ComponentModel.Category("Custom Action"), System.ComponentModel.Description("Fires when a key was pressed.")]
        public event KeyPressEventHandler KeyPress;
        /// <summary>
        /// As with Clicked, sender is the inner CheckBox.
        /// </summary>
        private void pbTheButton_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (KeyPress != null) KeyPress(sender, e);
        }

        private void usButton_Load(object sender, EventArgs e)
        {
            pbTheButton.Text = this.Text;
            pbTheButton.Font = this.Font;
            pbTheButton.Checked = this.Checked;
        }

        /// <summary>
        /// The inner checkbox fills the control, so the control's own font and colors only show
        /// through it.
        /// </summary>
        private void usButton_FontChanged(object sender, EventArgs e)
        {
            pbTheButton.Font = this.Font;
        }


        private void usButton_BackColorChanged(object sender, EventArgs e)
        {
            pbTheButton.BackColor = this.BackColor;
        }

        private void usButton_ForeColorChanged(object sender, EventArgs e)
        {
            pbTheButton.ForeColor = this.ForeColor;
        }
        #endregion

        //Tooltip behavior
        //----------------
        //The mouse pointer enters and leaves the button at run-time
        private void pbTheButton_MouseLeave(object sender, EventArgs e)
        {
            // A CheckBox with Button appearance toggles on each click. Clearing it here stops a
            // clicked button from staying drawn as checked.
            if (m_bKeepUnChecked) pbTheButton.Checked = false;
            // Only a button with a tooltip clears the label, so a button without one never wipes
            // text set by others, such as the form's size hint.
            if (m_lblToolTipLabel != null && m_sTooltip != "") m_lblToolTipLabel.Text = "";

        }

        private void pbTheButton_MouseEnter(object sender, EventArgs e)
        {
            // An empty tooltip leaves the label as it is.
            if (m_lblToolTipLabel != null && m_sTooltip != "") m_lblToolTipLabel.Text = m_sTooltip;
        }
    }
}
