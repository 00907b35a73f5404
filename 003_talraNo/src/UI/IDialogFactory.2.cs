using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace _talraNo.UI;

/// <summary>
/// Each dialog needs the XamlRoot of its hosting window. Methods only create the dialog, and the
/// caller shows it.
/// </summary>
public interface IDialogFactory
{
    /// <summary>
    /// Creates a dialog that allows user to confirm something
    /// </summary>
    /// <param name="contentKey">Text key of content (Should contain "[Caption]")</param>
    /// <param name="confirmKey">Text key of confirmation</param>
    /// <param name="cancelKey">Text key of cancel</param>
    /// <param name="titleKey">Text key of title</param>
    ContentDialog CreateConfirmationDialog(XamlRoot xamlRoot, string contentKey, string confirmKey,
        string cancelKey = "t_Cancel/Text", string titleKey = "t_ConfirmAction/Text");

    /// <summary>
    /// Here content is literal text, while titleKey and buttonKey are text keys.
    /// </summary>
    ContentDialog CreateInfoDialog(XamlRoot xamlRoot, string titleKey, string content,
        string buttonKey = "t_OK/Text");

    /// <summary>
    /// Takes the same parameters as CreateInfoDialog, with content as literal text.
    /// </summary>
    ContentDialog CreateScrollableInfoDialog(XamlRoot xamlRoot, string titleKey, string content,
        string buttonKey = "t_OK/Text");

    /// <summary>
    /// Creates a info ContentDialog with user control as content.
    /// </summary>
    /// <param name="titleKey">The text key of title.</param>
    /// <param name="contentPage">An XAML control utilized as dialog content</param>
    /// <param name="cancelKey">The text key of cancel button.</param>
    /// <param name="buttonKey">The text key of ok button.</param>
    ContentDialog CreateCustomContentDialog(XamlRoot xamlRoot, string titleKey, object contentPage,
        string cancelKey = "t_Cancel/Text",
        string buttonKey = "t_OK/Text");
}
