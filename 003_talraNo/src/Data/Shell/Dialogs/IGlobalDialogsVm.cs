/*
 * Global dialogs as ReactiveUI interactions for E.164 number entry and errors, plus helpers that
 * show SMS confirmation or error dialogs and return observables.
 */
using ReactiveUI;

namespace _talraNo.Data.Shell.Dialogs;

public interface IGlobalDialogsVm
{
    IInteraction<string, ComplexContentDialogResult<string>> ToE164NumberDialog { get; }

    IInteraction<IErrorDialogSource, SimpleDialogResult> ErrorDialog { get; }

    IObservable<string> ShowSmsConfirmationDialogAndSanitizeInputNumber(string number);

    IObservable<DialogResult> ShowError(Exception ex);

    IObservable<DialogResult> ShowError(IErrorDialogSource ex);
}
