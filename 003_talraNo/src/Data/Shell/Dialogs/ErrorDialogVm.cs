using _talraNo.Data.Util;
using ReactiveUI;

namespace _talraNo.Data.Shell.Dialogs;

/// <summary>
/// The error dialog's texts: a translation source shows its key's text, a localized exception its
/// localized message, any other exception the unexpected-error text.
/// </summary>
public class ErrorDialogVm : ReactiveObject
{
    private readonly ILocalizationService _localizationService;

    public ErrorDialogVm(ILocalizationService localizationService)
    {
        _localizationService = localizationService;
    }

    public string Title => _localizationService.GetString("t_Error/Text");

    public string CloseText => _localizationService.GetString("t_OK/Text");

    public string GetMessage(IErrorDialogSource source) => source switch
    {
        IErrorDialogSource.TranslationErrorSource translation => _localizationService.GetString(translation.key),
        IErrorDialogSource.ExceptionErrorSource { Exception: LocalizedException localized } =>
            localized.GetLocalizedMessage(_localizationService),
        _ => _localizationService.GetString("t_UnexpectedError/Text"),
    };
}
