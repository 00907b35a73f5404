/*
 * Declares app-wide dialogs as ReactiveUI interactions, one for E.164 number input and one for
 * errors. It adds observable helpers that sanitize a number or show an error and yield the
 * DialogResult.
 */
using _talraNo.Alternative.Controls;
using _talraNo.Data.ErrorHandling;
using _talraNo.Data.Network.MyPhone;
using ReactiveUI;

namespace _talraNo.Data.Shell.Dialogs;

public interface IGlobalDialogsVm
{
    Interaction<string, ComplexContentDialogResult<string>> ToE164NumberDialog { get; }
    Interaction<IErrorDialogSource, SimpleDialogResult> ErrorDialog { get; }

    IObservable<string> GetSanitizedNumber(string number);

    IObservable<DialogResult> ShowError(Exception ex);

    IObservable<DialogResult> ShowError(IErrorDialogSource ex);
}
