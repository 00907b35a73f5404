/*
 * A dialog for entering a call forwarding interval as a whole number. Its title is the localized
 * name for the chosen setting type, its keystrokes are filtered to digits, and its view model
 * holds the text and decides whether it is valid.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using System;
using System.Linq;
using _talraNo.Data.CallForwarding.UI.Helpers;
using _talraNo.Data.Util;
using _talraNo.Util;
using Microsoft.UI.Xaml.Markup;
using ReactiveUI;
using ReactiveUI.WinUI;
using Microsoft.Extensions.DependencyInjection;
using _talraNo.Data.CallForwarding.Enums;

namespace _talraNo.Data.CallForwarding.UI;

public sealed partial class CallForwardingIntervalSettingsDialog: CallForwardingIntervalSettingsReactiveDialog
{
    public CallForwardingIntervalSettingsDialog(CallForwardingIntervalSettingsType intervalSettingsType, int value, XamlRoot xamlRoot, ILocalizationService localizationService)
    {
        ArgumentNullException.ThrowIfNull(xamlRoot);
        ArgumentNullException.ThrowIfNull(localizationService);

        // The setting type is checked before the UI is built or the title key is looked up.
        EnumHelper.ThrowIfOutOfRange(intervalSettingsType);
            
        InitializeComponent();
            
        this.InitInstanceCounter();
            
        DefaultButton = ContentDialogButton.Primary;
        Style         = Microsoft.UI.Xaml.Application.Current.Resources["DefaultContentDialogStyle"] as Style;
            
        // The starting number becomes the view model's text, so 30 shows as "30".
        ViewModel.Input = $"{value}";

        XamlRoot = xamlRoot;
        Title    = localizationService.GetString(CallForwardingLocalizationHelper.GetKey(intervalSettingsType));

        WhenActivated(_ =>
        {
        });
    }

    /// <summary>
    /// Any edit whose resulting text has a non-digit is cancelled, so a pasted "1a" or a minus sign
    /// is rejected. Clearing the box is allowed because the empty text has no characters.
    /// </summary>
    private void TextBox_OnBeforeTextChanging(object sender, TextBoxBeforeTextChangingEventArgs args) => 
        args.Cancel = args.NewText.Any(c => !char.IsDigit(c));
}
