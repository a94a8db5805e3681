/*
 * Holds what a confirmation dialog shows and returns: header, text, optional image, an optional
 * knockout checkbox and its state, the result, and which buttons appear. Setting Buttons also sets
 * the four visibility properties to match. The NonShared policy gives each import a new instance.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Media;

using Microsoft.Practices.Prism.Interactivity.InteractionRequest;

using TeachBench.Base;

namespace TeachBench.ViewModels
{
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class ConfirmationViewModel : Notification
    {
        #region Members

        ButtonSet _buttons;

        #endregion
        
        #region Constructor

        /// <summary>
        /// The defaults give an empty dialog with Ok and Cancel shown, no checkbox and no image.
        /// The result stays None until it is set.
        /// </summary>
        public ConfirmationViewModel()
        {
            Header = string.Empty;
            Text = string.Empty;
            ShowKnockoutCheckbox = false;
            KnockoutChecked = false;
            Image = null;

            // Uses the Windows Forms DialogResult type, so callers compare against its values such
            // as OK.
            ReturnStatus = System.Windows.Forms.DialogResult.None;

            Buttons = ButtonSet.Ok_Cancel;
        }

        #endregion

        #region Properties

        public string Header { get; set; }
        public string Text { get; set; }
        public bool ShowKnockoutCheckbox { get; set; }
        public bool KnockoutChecked { get; set; }
        public ImageSource Image { get; set; }

        public System.Windows.Forms.DialogResult ReturnStatus { get; set; }

        public ButtonSet Buttons
        {
            get
            {
                return _buttons;
            }
            set
            {
                _buttons = value;
                // Each known set makes its own buttons Visible and collapses the rest;
                // Yes_No_Cancel, for instance, shows Yes, No and Cancel but hides Ok.
                switch (_buttons)
                {
                    case ButtonSet.Ok_Cancel:
                        VisibilityOk = Visibility.Visible;
                        VisibilityCancel = Visibility.Visible;
                        VisibilityYes = Visibility.Collapsed;
                        VisibilityNo = Visibility.Collapsed;
                        break;
                    case ButtonSet.Yes_No:
                        VisibilityOk = Visibility.Collapsed;
                        VisibilityCancel = Visibility.Collapsed;
                        VisibilityYes = Visibility.Visible;
                        VisibilityNo = Visibility.Visible;
                        break;
                    case ButtonSet.Ok:
                        VisibilityOk = Visibility.Visible;
                        VisibilityCancel = Visibility.Collapsed;
                        VisibilityYes = Visibility.Collapsed;
                        VisibilityNo = Visibility.Collapsed;
                        break;
                    case ButtonSet.Yes_No_Cancel:
                        VisibilityOk = Visibility.Collapsed;
                        VisibilityCancel = Visibility.Visible;
                        VisibilityYes = Visibility.Visible;
                        VisibilityNo = Visibility.Visible;
                        break;
                    // A value outside the four sets keeps the visibilities left by the previous
                    // set, though _buttons still records the new value.
                    default:
                        // Nothing To Do
                        break;
                }
            }
        }

        /// <summary>
        /// Only the Buttons setter writes these four properties.
        /// </summary>
        public Visibility VisibilityOk { get; private set; }
        public Visibility VisibilityCancel { get; private set; }
        public Visibility VisibilityYes { get; private set; }
        public Visibility VisibilityNo { get; private set; }

        #endregion
    }
}
