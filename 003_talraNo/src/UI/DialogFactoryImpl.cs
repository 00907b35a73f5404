/*
 * The public methods turn resource keys into text through T and pass everything to Create, which
 * applies the shared dialog style. CreateConfirmationDialogExt takes title and content as ready
 * text rather than keys. The info variants pass an empty primary text, so they show only a close
 * button. The custom-content variant places any object, such as a page, in the dialog body.
 */
using _talraNo.Data.Util;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace _talraNo.UI;

/// <summary>
/// Builds the app's content dialogs; key parameters are looked up in the localized strings. The
/// primary button confirms, the close button cancels.
/// </summary>
public class DialogFactoryImpl : IDialogFactory
{
    private readonly ILocalizationService _localizationService;

    public DialogFactoryImpl(ILocalizationService localizationService)
    {
        _localizationService = localizationService;
    }

    public ContentDialog CreateConfirmationDialog(XamlRoot xamlRoot, string contentKey, string confirmKey,
        string cancelKey = "t_Cancel/Text", string titleKey = "t_ConfirmAction/Text")
        => CreateConfirmationDialogExt(xamlRoot, T(titleKey), T(contentKey), confirmKey, cancelKey);

    public ContentDialog CreateConfirmationDialogExt(XamlRoot xamlRoot, string title, string content,
        string confirmKey, string cancelKey = "t_Cancel/Text")
        => Create(xamlRoot, title, content, T(confirmKey), T(cancelKey));

    public ContentDialog CreateInfoDialog(XamlRoot xamlRoot, string titleKey, string content,
        string buttonKey = "t_OK/Text")
        => Create(xamlRoot, T(titleKey), content, string.Empty, T(buttonKey));

    public ContentDialog CreateScrollableInfoDialog(XamlRoot xamlRoot, string titleKey, string content,
        string buttonKey = "t_OK/Text")
        => Create(xamlRoot, T(titleKey),
            new ScrollViewer { Content = new TextBlock { Text = content, TextWrapping = TextWrapping.Wrap } },
            string.Empty, T(buttonKey));

    public ContentDialog CreateCustomContentDialog(XamlRoot xamlRoot, string titleKey, object contentPage,
        string cancelKey = "t_Cancel/Text", string buttonKey = "t_OK/Text")
        => Create(xamlRoot, T(titleKey), contentPage, T(buttonKey), T(cancelKey));

    private string T(string key) => _localizationService.GetString(key);

    /// <summary>
    /// An empty primary text leaves the dialog with its close button only.
    /// </summary>
    private static ContentDialog Create(XamlRoot xamlRoot, string title, object content, string primaryText,
        string closeText)
    {
        return new ContentDialog
        {
            XamlRoot = xamlRoot,
            Style = Application.Current.Resources["DefaultContentDialogStyle"] as Style,
            Title = title,
            Content = content,
            PrimaryButtonText = primaryText,
            CloseButtonText = closeText,
            DefaultButton = primaryText.Length > 0 ? ContentDialogButton.Primary : ContentDialogButton.Close,
        };
    }
}
