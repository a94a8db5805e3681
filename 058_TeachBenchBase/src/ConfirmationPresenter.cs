using Microsoft.Practices.ServiceLocation;
using System;
using System.Configuration;
using System.Linq.Expressions;
using System.Reflection;
using System.Windows.Forms;



namespace TeachBench.Base
{
  /// <summary>
  /// Provides a dialog confirmation service that allows the user to prevent the 
  /// confirmation dialog to showup again</summary>
  public static class ConfirmationPresenter
  {
    /// <summary>
    /// Provides a standard confirmation dialog according to the <see cref="IConfirmationPresenter"/> service and reads and writes
    /// the showup policy from a propert contained in <paramref name="propContainer"/></summary>
    /// <typeparam name="TPropertyContainer">
    /// The type of the property container</typeparam>
    /// <param name="propContainer">
    /// The property container</param>
    /// <param name="propertyExpression">
    /// Provides a lambda/linq expression to the showup policy property</param>
    /// <param name="dialogTitle">
    /// The title of the dialog</param>
    /// <param name="dialogHint">
    /// The hint displayed in the header of the dialog</param>
    /// <param name="dialogText">
    /// The actual text to display in the confirmation dialog</param>
    /// <returns>
    /// The <see cref="DialogResult"/> that corresponds to the clicked button in the dialog</returns>
    public static DialogResult GetPersistentConfirmation<TPropertyContainer>(
      this TPropertyContainer propContainer, 
      Expression<Func<TPropertyContainer, bool>> propertyExpression,
      string dialogTitle,
      string dialogHint,
      string dialogText)
      where TPropertyContainer : ApplicationSettingsBase
    {
      // The expression must be a direct property access such as s => s.ShowX; any other form makes
      // a cast fail here.
      var prop = (PropertyInfo)((MemberExpression)propertyExpression.Body).Member;
      var dlgRes = DialogResult.OK;

      // The setting holds the show-again flag: true means the dialog is shown, false gives OK
      // without asking.
      bool showAgain = (bool)prop.GetValue(propContainer);
      if (showAgain)
      {
        dlgRes = ServiceLocator.Current.GetInstance<IConfirmationPresenter>()
          .ShowConfirmationDialog(dialogTitle, dialogHint, dialogText, null, ButtonSet.OkCancel, ref showAgain);

        // in case we are to never show the confirmation dialog again, save this
        if (dlgRes == DialogResult.OK)
        {
          // Saved only on OK, so a cancelled dialog leaves the show-again choice unchanged.
          prop.SetValue(propContainer, showAgain);
          propContainer.Save();
        }
      }
      return dlgRes;
    }
  } // class ConfirmationPresenter
} // namespace TeachBench.Base
