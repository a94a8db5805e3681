/*
 * Wraps a single checkbox drawn as a flat button inside a user control, and exposes the checkbox
 * through the control's own properties and events. Text, Checked and the hover and checked colours
 * write straight through to the inner checkbox. Font and colour changes on the outer control are
 * copied onto it as they happen. Clicks and key presses on the inner checkbox are re-raised as
 * this control's Clicked and KeyPress events. While the mouse is over the button, an optional
 * external label shows the tooltip text. When the mouse leaves, the label is cleared and, if
 * KeepUnChecked is set, the checked state is dropped.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Cvb;

namespace MovieInteractive2
{
    public partial class usButton : UserControl
    {
        // Add Clicked event
        [Description("Fires when the button was clicked."),
        Category("Custom Action")]
        public event MyEventClicked Clicked;

        /// <summary>
        /// InitializeComponent creates pbTheButton, so every property that touches the inner
        /// checkbox only works after this call.
        /// </summary>
        public usButton()
        {
            InitializeComponent();
        }

        /// <summary>
        /// An empty string means no tooltip, and the mouse enter and leave handlers then leave the
        /// label untouched.
        /// </summary>
        String m_sTooltip = "";
        [Description("Sets and returns a default tooltip for this component."),
        Category("Custom")]
        public String ToolTip
        {
            set { m_sTooltip = value; }
            get { return m_sTooltip; }
        }

        Label m_lblToolTipLabel;
        [Description("Gets and returns a label to display the tooltip for this component."), 
        Category("Custom")]
        public Label ToolTipLabel
        {
            set { m_lblToolTipLabel = value; }
            get { return m_lblToolTipLabel; }
        }

        /// <summary>
        /// These attributes re-expose the inherited Text, which UserControl hides from the
        /// designer, so the designer lists and saves it.
        /// </summary>
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public new String Text
        {
            set 
            {
                base.Text = value; 
                pbTheButton.Text = base.Text;
            }
            get { return base.Text; }
        }

        /// <summary>
        /// Defaults to true, so by default the button acts like a push button: any checked state is
        /// cleared when the mouse leaves.
        /// </summary>
        Boolean m_bKeepUnChecked = true;
        [Description("Sets and returns whether the button will keep it's check state or not."),
        Category("Custom")]
        public Boolean KeepUnChecked
        {
            set { m_bKeepUnChecked = value; }
            get { return m_bKeepUnChecked; }
        }

        /// <summary>
        /// Holds no value of its own; every read and write goes to the inner checkbox.
        /// </summary>
        [Description("Gets and returns the check state of this component."),
        Category("Custom")]
        public Boolean Checked
        {
            set { pbTheButton.Checked = value; }
            get { return pbTheButton.Checked; }
        }

        [Description("Sets and returns the background color when the mouse enters the button."),
        Category("Custom")]
        public System.Drawing.Color HoverBackColor
        {
            // Hover and pressed colours are set to the same value, so pressing does not change the
            // colour shown on hover. The getter returns only the hover colour.
            set
            {
                pbTheButton.FlatAppearance.MouseOverBackColor = value;
                pbTheButton.FlatAppearance.MouseDownBackColor = value;
            }
            get { return pbTheButton.FlatAppearance.MouseOverBackColor; }
        }

        [Description("Sets and returns the background color when the button is checked."),
        Category("Custom")]
        public System.Drawing.Color CheckedBackColor
        {
            set
            {
                pbTheButton.FlatAppearance.CheckedBackColor = value;
            }
            get { return pbTheButton.FlatAppearance.CheckedBackColor; }
        }

        /// <summary>
        /// Re-raises with the inner checkbox as sender, not this control.
        /// </summary>
        private void pbTheButton_Click(object sender, EventArgs e)
        {
            if (Clicked != null)
                Clicked(sender, e);
        }

        /// <summary>
        /// Because of new, code that subscribes through a Control-typed reference reaches the base
        /// event, not this one.
        /// </summary>
        [Description("Fires when a key was pressed."),
        Category("Custom Action")]
        public new event KeyPressEventHandler KeyPress;
        private void pbTheButton_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (KeyPress != null)
                KeyPress(sender, e);
        }

        /// <summary>
        /// Copies the caption and font onto the inner checkbox once the control has loaded.
        /// </summary>
        private void usButton_Load(object sender, EventArgs e)
        {
            pbTheButton.Text = this.Text;
            pbTheButton.Font = this.Font;
            pbTheButton.Checked = this.Checked;
        }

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

        /// <summary>
        /// The label is cleared only when this button has its own tooltip, so a label shared with
        /// other controls is not blanked by a button without one.
        /// </summary>
        private void pbTheButton_MouseLeave(object sender, EventArgs e)
        {
            if (m_bKeepUnChecked)
                pbTheButton.Checked = false;

            if ((m_lblToolTipLabel != null) && (m_sTooltip != ""))
            {
                m_lblToolTipLabel.Text = "";
            }
        }

        private void pbTheButton_MouseEnter(object sender, EventArgs e)
        {
            if ((m_lblToolTipLabel != null) && (m_sTooltip != ""))
            {
                m_lblToolTipLabel.Text = m_sTooltip;
            }
        }

    }
}
