/*
 * Builds the login view, takes its view model from the App container and gives it two dialog
 * callbacks, so the view model can ask the user for input without touching XAML. Each callback
 * shows a dialog on this page and returns its result as a plain value.
 */
using _talraNo.Controls;
using _talraNo.UI;

using Microsoft.UI.Xaml.Controls;

using ReactiveUI;

using System;
using System.Reactive.Disposables;

using _talraNo.Attributes;

namespace _talraNo.Data.Profiles.UI
{
    [Navigate(GoBack = true)]
    public sealed partial class LoginPage : ReactiveLoginPage
    {
        public LoginPage()
        {
            this.InitializeComponent();

            ViewModel = App.GetReactiveVm<LoginPageVm>();

            var dialogFactory = App.GetService<IDialogFactory>();

            // XamlRoot is read when the callback runs, so the page must already be in the visual
            // tree by then.
            ViewModel.RequestSecurityCodeAsync = async () =>
            {
                var content = new TextBoxDialogContentControl();

                var dialog = dialogFactory.CreateCustomContentDialog
                (
                    XamlRoot,
                    "t_SecurityCode/Text",
                    content,
                    "t_Cancel/Text",
                    "t_OK/Text"
                );

                // Only the primary button returns the typed text; cancel, dismissal or a missing
                // content control all give an empty string, which callers must treat as no code.
                return await dialog.ShowAsync() == ContentDialogResult.Primary
                    ? (dialog.Content as TextBoxDialogContentControl)?.TextBoxValue ?? string.Empty
                    : string.Empty;
            };

            ViewModel.RequestOpenWcAsync = async () =>
            {
                var dialog = dialogFactory.CreateConfirmationDialog
                (
                    XamlRoot,
                    "t_2FANotCinfiguredContent/Text",
                    "t_Configure/Text",
                    "t_Cancel/Text",
                    "t_2FANotCinfiguredHeader/Text"
                );

                // True only when the primary button is chosen; any other way of closing the dialog
                // returns false.
                return await dialog.ShowAsync() == ContentDialogResult.Primary;
            };

            this.WhenActivated(_ => { });
        }

    }
}
