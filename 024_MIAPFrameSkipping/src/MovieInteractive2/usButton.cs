/*
 * Wraps a flat check box drawn as a button in a user control, mirroring the control's text, font
 * and colors onto it and exposing its hover and checked colors. Clicks and key presses on the
 * inner check box are passed on through the control's own Clicked and KeyPress events. On mouse
 * enter and leave it writes and clears a tooltip string in an outside label. When KeepUnChecked is
 * set, leaving also drops the checked state, so the box acts like a push button.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace MovieInteractive2
{
    public partial class usButton : UserControl
    {
        /// <summary>
        /// InitializeComponent creates pbTheButton, and the properties below that write to it need
        /// this to have run first.
        /// </summary>
        public usButton()
        {
            InitializeComponent();
        }

        #region Properties

        /// <summary>
        /// Sets and returns a default tooltip for this component.
        /// </summary>
        [Category( "Custom" )]
        [Description( "Sets and returns a default tooltip for this component." )]
        public string ToolTip
        {
            set
            {
                m_sTooltip = value;
            }
            get
            {
                return m_sTooltip;
            }
        }

        /// <summary>
        /// Gets and returns a label to display the tooltip for this component.
        /// </summary>
        [Category( "Custom" )]
        [Description( "Gets and returns a label to display the tooltip for this component." )]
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
        /// Hides UserControl.Text so the designer shows and serializes it; the setter copies the
        /// text onto the inner check box, which is what the user sees.
        /// </summary>
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public new string Text
        {
            set
            {
                base.Text = value;
                pbTheButton.Text = base.Text;
            }
            get
            {
                return base.Text;
            }
        }

        /// <summary>
        /// Sets and returns whether the button will keep it's check state or not.
        /// </summary>
        [Category( "Custom" )]
        [Description( "Sets and returns whether the button will keep it's check state or not." )]
        public bool KeepUnChecked
        {
            set
            {
                m_bKeepUnChecked = value;
            }
            get
            {
                return m_bKeepUnChecked;
            }
        }

        /// <summary>
        /// Gets and returns the check state of this component.
        /// </summary>
        [Category( "Custom" )]
        [Description( "Gets and returns the check state of this component." )]
        public bool Checked
        {
            set
            {
                pbTheButton.Checked = value;
            }
            get
            {
                return pbTheButton.Checked;
            }
        }

        /// <summary>
        /// Sets and returns the background color when the mouse enters the button.
        /// </summary>
        [Category( "Custom" )]
        [Description( "Sets and returns the background color when the mouse enters the button." )]
        public Color HoverBackColor
        {
            set
            {
                // Hover and pressed share one color, so the getter returns only the hover color.
                pbTheButton.FlatAppearance.MouseOverBackColor = value;
                pbTheButton.FlatAppearance.MouseDownBackColor = value;
            }
            get
            {
                return pbTheButton.FlatAppearance.MouseOverBackColor;
            }
        }

        /// <summary>
        /// Sets and returns the background color when the button is checked.
        /// </summary>
        [Category( "Custom" )]
        [Description( "Sets and returns the background color when the button is checked." )]
        public Color CheckedBackColor
        {
            set
            {
                pbTheButton.FlatAppearance.CheckedBackColor = value;
            }
            get
            {
                return pbTheButton.FlatAppearance.CheckedBackColor;
            }
        }
        #endregion

        #region Actions

        /// <summary>
        /// Fires when the button was clicked.
        /// </summary>
        [Category( "Custom Action" )]
        [Description( "Fires when the button was clicked." )]
        public event MyEventClicked Clicked
        {
            // Adds without a lock: read the current handler list, combine it with the new handler,
            // and store the result only if the field still holds what was read. If another thread
            // changed it in between, CompareExchange returns that other value and the loop
            // retries.
            add
            {
                MyEventClicked inHandler;
                MyEventClicked newHandler;

                do
                {
                    inHandler = m_eClicked;
                    newHandler = (MyEventClicked)System.Delegate.Combine( inHandler, value );
                } while (inHandler != System.Threading.Interlocked.CompareExchange<MyEventClicked>
                                    (ref m_eClicked, newHandler, inHandler));
            }
            // Same retry loop as add. Delegate.Remove yields null once the last handler is gone,
            // and removing a handler that is not in the list leaves the list unchanged.
            remove
            {
                MyEventClicked inHandler;
                MyEventClicked newHandler;

                do
                {
                    inHandler = m_eClicked;
                    newHandler = (MyEventClicked)System.Delegate.Remove( inHandler, value );
                } while (inHandler != System.Threading.Interlocked.CompareExchange<MyEventClicked>
                                    (ref m_eClicked, newHandler, inHandler));
            }
        }

        /// <summary>
        /// Raised from the inner check box, so the sender passed on is the CheckBox, not this
        /// control.
        /// </summary>
        private void pbTheButton_Click( object sender, EventArgs e )
        {
            if (m_eClicked != null)
            {
                m_eClicked( sender, e );
            }

        }
        #endregion

        #region Actions
        /// <summary>
        /// Fires when a key was pressed.
        /// </summary>
        [Category( "Custom Action" )]
        [Description( "Fires when a key was pressed." )]
        public event KeyPressEventHandler KeyPress
        {
            // Replaces the inherited KeyPress for users of usButton, with the same
            // compare-and-retry loop as Clicked.
            add
            {
                KeyPressEventHandler inHandler;
                KeyPressEventHandler newHandler;

                do
                {
                    inHandler = m_ekeyPress;
                    newHandler = (KeyPressEventHandler)System.Delegate.Combine( inHandler, value );
                } while (inHandler != System.Threading.Interlocked.CompareExchange<KeyPressEventHandler>
                                    (ref m_ekeyPress, newHandler, inHandler));
            }
            remove
            {
                KeyPressEventHandler inHandler;
                KeyPressEventHandler newHandler;

                do
                {
                    inHandler = m_ekeyPress;
                    newHandler = (KeyPressEventHandler)System.Delegate.Remove( inHandler, value );
                } while (inHandler != System.Threading.Interlocked.CompareExchange<KeyPressEventHandler>
                                    (ref m_ekeyPress, newHandler, inHandler));
            }
        }

        /// <summary>
        /// Fires only for keys pressed while the inner check box has focus, with that check box as
        /// sender.
        /// </summary>
        private void pbTheButton_KeyPress( object sender, KeyPressEventArgs e )
        {
            if (m_ekeyPress != null)
            {
                m_ekeyPress( sender, e );
            }
        }
        #endregion

        /// <summary>
        /// Pushes the designer-set text and font onto the inner check box when the control loads.
        /// Checked reads from the check box itself, so that line keeps its current state.
        /// </summary>
        private void usButton_Load( object sender, EventArgs e )
        {
            pbTheButton.Text = this.Text;
            pbTheButton.Font = this.Font;
            pbTheButton.Checked = this.Checked;
        }

        /// <summary>
        /// This handler and the two color handlers below keep the inner check box in step with
        /// later changes on the control.
        /// </summary>
        private void usButton_FontChanged( object sender, EventArgs e )
        {
            pbTheButton.Font = this.Font;
        }

        private void usButton_BackColorChanged( object sender, EventArgs e )
        {
            pbTheButton.BackColor = this.BackColor;
        }

        private void usButton_ForeColorChanged( object sender, EventArgs e )
        {
            pbTheButton.ForeColor = this.ForeColor;
        }

        /// <summary>
        /// A click toggles the check box. With KeepUnChecked set, clearing it here stops the
        /// checked look from lasting after the pointer moves away.
        /// </summary>
        private void pbTheButton_MouseLeave( object sender, EventArgs e )
        {
            if (m_bKeepUnChecked)
            {
                pbTheButton.Checked = false;
            }

            // Only a button that has a tooltip clears the label, so buttons without one leave
            // alone the text of others that share it.
            if (m_lblToolTipLabel != null && m_sTooltip != "")
            {
                m_lblToolTipLabel.Text = "";
            }
        }

        /// <summary>
        /// Shows the tooltip in the shared label; with no label or an empty tooltip, nothing is
        /// written.
        /// </summary>
        private void pbTheButton_MouseEnter( object sender, EventArgs e )
        {
            if (m_lblToolTipLabel != null && m_sTooltip != "")
            {
                m_lblToolTipLabel.Text = m_sTooltip;
            }
        }
    }

    /// <summary>
    /// Declared in this namespace, so inside it the name KeyPressEventHandler means this delegate,
    /// not the Windows Forms one. The designer wiring for the inner check box names the Windows
    /// Forms type in full.
    /// </summary>
    public delegate void KeyPressEventHandler( object sender, KeyPressEventArgs e );

    public delegate void MyEventClicked( object sender, EventArgs e );
}
