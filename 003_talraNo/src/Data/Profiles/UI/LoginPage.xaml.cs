/*
 * Adds two dialog helpers to the login page that ask the user for a security code and ask whether
 * to configure two-factor authentication, each shown on the page's XamlRoot and awaited.
 */
using System;
using System.Threading.Tasks;
using _talraNo.Attributes;
using _talraNo.UI;
using Microsoft.UI.Xaml.Controls;

namespace _talraNo.Data.Profiles.UI;

[Navigate(GoBack = true)]
public sealed partial class LoginPage : ReactiveLoginPage
{
    private async Task<string> RequestTwoFaCodeFromUser()
    {
        var dialogFactory = AppInstaller.DialogFactory;
        var dialog = dialogFactory.CreateCustomContentDialog(XamlRoot, "t_SecurityCode/Text",
            new Controls.TextBoxDialogContentControl(), "t_Cancel/Text", "t_OK/Text");
        // Any result other than the primary button, or content that is not the text box control,
        // yields an empty string instead of the typed value.
        return await dialog.ShowAsync() != ContentDialogResult.Primary ||
               dialog.Content is not Controls.TextBoxDialogContentControl content
            ? string.Empty
            : content.TextBoxValue;
    }

    private async Task<bool> PromptUserToConfigure2Fa()
    {
        var dialogFactory = AppInstaller.DialogFactory;
        var dialog = dialogFactory.CreateConfirmationDialog(XamlRoot, "t_2FANotCinfiguredContent/Text",
            "t_Configure/Text", "t_Cancel/Text", "t_2FANotCinfiguredHeader/Text");
        // Only the primary button counts as consent; closing or cancelling gives false.
        return await dialog.ShowAsync() == ContentDialogResult.Primary;
    }
}
