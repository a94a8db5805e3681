/*
 * Wraps a CheckBox drawn as a flat button inside a user control and forwards most settings and
 * events to it. Text, Checked and the hover and checked colours read and write the inner box, and
 * the Load, FontChanged, BackColorChanged and ForeColorChanged handlers copy the control's own
 * values onto it. Its Click and KeyPress are raised again as this control's Clicked and KeyPress
 * events. Hovering writes the ToolTip text into an outside label and leaving clears that label.
 * With KeepUnChecked set, leaving also unchecks the box, so it acts like a push button rather than
 * a toggle.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace MovieInteractive2
{
    public delegate void MyEventClicked(object sender, EventArgs e);

    public delegate void KeyPressEventHandler(object sender, KeyPressEventArgs e);

    public partial class usButton : UserControl
    {
        #region Data Area

        /// <summary>
        /// An empty string turns off both writing and clearing of the tooltip label in the mouse
        /// handlers.
        /// </summary>
        private string m_sTooltip = "";
        private Label m_lblToolTipLabel;
        /// <summary>
        /// Defaults to true, so each new button drops its checked state whenever the mouse leaves
        /// it.
        /// </summary>
        private bool m_bKeepUnChecked = true;
        #endregion

        public usButton()
        {
            InitializeComponent();
        }

        #region properties
        [Category("Custom"), Description("Sets and returns a default tooltip for this component.")]
        public string ToolTip
        {
            get { return m_sTooltip; }
            set { m_sTooltip = value; }
        }
        [Category("Custom"), Description("Gets and returns a label to display the tooltip for this component.")]
        public Label ToolTipLabel
        {
            get { return m_lblToolTipLabel; }
            set { m_lblToolTipLabel = value; }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(true)]
        public new string Text
        {
            get { return base.Text; }
            // Stores the value on the base control first, then copies it to the inner box, whose
            // caption is what is actually drawn.
            set { base.Text = value; pbTheButton.Text = base.Text; }
        }

        [Category("Custom"), Description("Sets and returns whether the button will keep it's check state or not.")]
        public bool KeepUnChecked
        {
            get { return m_bKeepUnChecked; }
            set { m_bKeepUnChecked = value; }
        }
        [Category("Custom"), Description("Gets and returns the check state of this component.")]
        public bool Checked
        {
            get { return pbTheButton.Checked; }
            set { pbTheButton.Checked = value; }
        }

        [Category("Custom"), Description("Sets and returns the background color when the mouse enters the button.")]
        public Color HoverBackColor
        {
            get { return pbTheButton.FlatAppearance.MouseOverBackColor; }
            set
            {
                // The pressed colour is kept equal to the hover colour, so a click shows no second
                // colour.
                pbTheButton.FlatAppearance.MouseOverBackColor = value;
                pbTheButton.FlatAppearance.MouseDownBackColor = value;
            }
        }
        [Category("Custom"), Description("Sets and returns the background color when the button is checked.")]
        public Color CheckedBackColor
        {
            get { return pbTheButton.FlatAppearance.CheckedBackColor ; }
            set
            {
                this.pbTheButton.FlatAppearance.CheckedBackColor = value;
            }
        }
        #endregion
        #region Events

        [Category("Custom Action"), Description("Fires when the button was clicked.")]
        public event MyEventClicked Clicked;

        private void pbTheButton_Click(object sender, System.EventArgs e)
        {
            // The sender passed on is the inner CheckBox, not this usButton.
            if (Clicked != null)
                Clicked(sender, e);
        }

        [Category("Custom Action"), Description("Fires when a key was pressed.")]
        public new event KeyPressEventHandler KeyPress;
        /// <summary>
        /// Hides the UserControl's KeyPress, so subscribers only get keys pressed while the inner
        /// box has focus.
        /// </summary>
        private void pbTheButton_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (KeyPress != null)
                KeyPress(sender, e);
        }
        private void usButton_Load(object sender, EventArgs e)
        {
            this.pbTheButton.Text = Text;
            this.pbTheButton.Font = this.Font;
            this.pbTheButton.Checked = Checked;
        }

        private void usButton_FontChanged(object sender, EventArgs e)
        {
            this.pbTheButton.Font = this.Font;
        }
        private void usButton_BackColorChanged(object sender, EventArgs e)
        {
            this.pbTheButton.BackColor = this.BackColor;
        }

        private void usButton_ForeColorChanged(object sender, EventArgs e)
        {
            this.pbTheButton.ForeColor = this.ForeColor;
        }

        // mouse leave
        private void pbTheButton_MouseLeave(object sender, System.EventArgs e)
        {
            // A click toggles the button-style CheckBox to checked, so without this reset it would
            // keep showing CheckedBackColor after the mouse leaves.
            if (m_bKeepUnChecked)
            {
                pbTheButton.Checked = false;
            }
            if (m_lblToolTipLabel != null && m_sTooltip != "")
            {
                // Only a button that has its own tooltip clears the label, so a button without one
                // leaves the label's text as it is.
                m_lblToolTipLabel.Text = "";
            }
        }
        private void pbTheButton_MouseEnter(object sender, System.EventArgs e)
        {
            if (m_lblToolTipLabel != null && m_sTooltip != "") 
            {
                m_lblToolTipLabel.Text = m_sTooltip;
            }
        }
        #endregion


    }


}
