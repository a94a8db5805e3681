/*
 * Wraps a CheckBox drawn as a flat button inside a user control, and forwards its click and key
 * press events as Clicked and KeyPress. Text, font and colors set on the control are copied to the
 * inner box, at load and on each change. The hover and checked colors map onto its FlatAppearance.
 * With KeepUnChecked the check state is cleared when the pointer leaves, so the box acts as a push
 * button. When both ToolTipLabel and a non-empty ToolTip are set, the label shows the tooltip on
 * enter and is cleared on leave.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MovieInteractive2 {
    public delegate void MyEventClicked(Object sender, EventArgs e);
    public delegate void KeyPressEventHandler(Object sender, KeyPressEventArgs e);

    public partial class usButton : UserControl {

        #region Events

        [Description("Fires when the button was clicked."),
        Category("Custom Action")]
        // Declare the event.
        public event MyEventClicked Clicked;

        private void pbTheButton_Click(object sender, EventArgs e) {
            // The null check lets the click happen with no subscribers; the sender passed on is
            // the inner box, not this control.
            if (Clicked != null) Clicked(sender, e);
        }

        [Category("Custom Action"),
        Description("Fires when a key was pressed.")]
        // Declare the event.
        public event KeyPressEventHandler KeyPress;

        private void pbTheButton_KeyPress(object sender, KeyPressEventArgs e) {
            if (KeyPress != null) KeyPress(sender, e);
        }

        #endregion


        #region Event handlers

        private void usButton_Load(object sender, EventArgs e) {
            this.pbTheButton.Text = this.Text;
            this.pbTheButton.Font = this.Font;
            this.pbTheButton.Checked = this.Checked;
        }

        private void usButton_FontChanged(object sender, EventArgs e) {
            this.pbTheButton.Font = this.Font;
        }

        private void usButton_BackColorChanged(object sender, EventArgs e) {
            this.pbTheButton.BackColor = this.BackColor;
        }
        private void usButton_ForeColorChanged(object sender, EventArgs e) {
            this.pbTheButton.ForeColor = this.ForeColor;
        }


        private void pbTheButton_MouseLeave(object sender, EventArgs e) {
            if (m_bKeepUnChecked) pbTheButton.Checked = false;

            // Buttons with an empty tooltip leave the label alone, so text such as a dialog hint
            // is not wiped.
            if (m_lblToolTipLabel != null && m_sTooltip != "")
                m_lblToolTipLabel.Text = "";
        }

        private void pbTheButton_MouseEnter(object sender, EventArgs e) {
            if (m_lblToolTipLabel != null && m_sTooltip != "")
                m_lblToolTipLabel.Text = m_sTooltip;
        }

        #endregion


        #region Public properties

        [Description("Sets and returns a default tooltip for this component."),
        Category("Custom")]
        public string ToolTip {
            get { return m_sTooltip; }
            set { m_sTooltip = value; }
        }

        [Description("Gets and returns a label to display the tooltip for this component."),
        Category("Custom")]
        public Label ToolTipLabel {
            get { return m_lblToolTipLabel; }
            set { m_lblToolTipLabel = value; }
        }

        /// <summary>
        /// These attributes make Text appear in the designer and be serialized, since the override
        /// also pushes the value into the inner box.
        /// </summary>
        [Browsable(true),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override string Text {
            get { return base.Text; }
            set {
                base.Text = value;
                this.pbTheButton.Text = base.Text;
            }
        }

        [Description("Sets and returns whether the button will keep it's check state or not."),
        Category("Custom")]
        public bool KeepUnChecked {
            get { return m_bKeepUnChecked; }
            set { m_bKeepUnChecked = value; }
        }

        [Description("Gets and returns the check state of this component."),
        Category("Custom")]
        public bool Checked {
            // The check state is stored only in the inner box.
            get { return this.pbTheButton.Checked; }
            set { this.pbTheButton.Checked = value; }
        }

        [Description("Sets and returns the background color when the mouse enters the button."),
        Category("Custom")]
        public Color HoverBackColor {
            get { return this.pbTheButton.FlatAppearance.MouseOverBackColor; }
            set {
                // Pressed and hover use the same color, so the button does not change color when
                // clicked.
                this.pbTheButton.FlatAppearance.MouseOverBackColor = value;
                this.pbTheButton.FlatAppearance.MouseDownBackColor = value;
            }
        }

        [Description("Sets and returns the background color when the button is checked."),
        Category("Custom")]
        public Color CheckedBackColor {
            get { return this.pbTheButton.FlatAppearance.CheckedBackColor; }
            set { this.pbTheButton.FlatAppearance.CheckedBackColor = value; }
        }

        #endregion


        #region Class variables

        private string m_sTooltip = "";
        /// <summary>
        /// Defaults to true, so a button returns to unchecked once the pointer leaves unless this
        /// is set to false.
        /// </summary>
        private bool m_bKeepUnChecked = true;
        private Label m_lblToolTipLabel;

        #endregion


        public usButton() {
            InitializeComponent();
        }
    }
}
