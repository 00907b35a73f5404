/*
 * Builds WinUI ContentDialogs. Each method takes the XamlRoot to host the dialog, because a
 * ContentDialog in WinUI needs its XamlRoot set before it can be shown. Button and title arguments
 * default to key strings such as "t_OK/Text" and "t_Cancel/Text". CreateConfirmationDialogExt
 * takes its title and content directly, and CreateCustomContentDialog takes any object as content.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace _talraNo.UI
{
    public interface IDialogFactory
    {
        ContentDialog CreateConfirmationDialog(XamlRoot xamlRoot, string contentKey, string confirmKey, string cancelKey = "t_Cancel/Text", string titleKey = "t_ConfirmAction/Text");

        ContentDialog CreateConfirmationDialogExt(XamlRoot xamlRoot, string title, string content, string confirmKey, string cancelKey = "t_Cancel/Text");

        ContentDialog CreateInfoDialog(XamlRoot xamlRoot, string titleKey, string content, string buttonKey = "t_OK/Text");

        ContentDialog CreateScrollableInfoDialog(XamlRoot xamlRoot, string titleKey, string content, string buttonKey = "t_OK/Text");

        ContentDialog CreateCustomContentDialog(XamlRoot xamlRoot, string titleKey, object contentPage, string cancelKey = "t_Cancel/Text", string buttonKey = "t_OK/Text");
    }
}
