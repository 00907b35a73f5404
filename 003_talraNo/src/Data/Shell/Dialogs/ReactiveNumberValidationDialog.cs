/*
 * A reactive content dialog typed to NumberValidationDialogVm. Its constructor passes null to the
 * base.
 */
using _talraNo.Controls;
using ReactiveUI.Fody.Helpers;

namespace _talraNo.Data.Shell.Dialogs;

public class ReactiveNumberValidationDialog : ReactiveContentDialog<NumberValidationDialogVm>
{
  public ReactiveNumberValidationDialog() : base(null)
  {
  }
}
