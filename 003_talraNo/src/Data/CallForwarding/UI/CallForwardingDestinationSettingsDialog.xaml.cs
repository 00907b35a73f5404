/*
 * Hosts a dialog for editing one call-forwarding destination setting, titled with the localized
 * name of the args' setting type. Two auto-suggest boxes feed only user-typed text into the view
 * model's regular and system extension selectors as search text. Submitting a query passes the
 * chosen contact-number suggestion to the view model for processing.
 */
using Destructurama.Attributed;
using System;
using System.Collections.Immutable;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Runtime.CompilerServices;
using Windows.UI;
using _talraNo.Data.CallForwarding.Enums;
using _talraNo.Data.CallForwarding.UI.Helpers;
using _talraNo.Data.Contacts;
using _talraNo.Data.Util;
using Microsoft.Extensions.Logging;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using ReactiveUI;

namespace _talraNo.Data.CallForwarding.UI;

public sealed partial class CallForwardingDestinationSettingsDialog
    : CallForwardingDestinationSettingsReactiveDialog
{
    public CallForwardingDestinationSettingsDialog(CallForwardingDestinationSettingsArgs args, XamlRoot xamlRoot, ILocalizationService localizationService)
    {
        ArgumentNullException.ThrowIfNull(xamlRoot);
        ArgumentNullException.ThrowIfNull(localizationService);
        ArgumentNullException.ThrowIfNull(args);
        // Validated before any UI is built, so an unusable setting type fails before
        // InitializeComponent runs or the title key is looked up.
        EnumHelper.ThrowIfOutOfRange(args.SettingType);
        InitializeComponent();
        this.InitInstanceCounter();
        DefaultButton = ContentDialogButton.Primary;
        Style = Application.Current.Resources["DefaultContentDialogStyle"] as Style;

        // The view model receives the args after InitializeComponent, so it must already exist
        // once the component is initialized.
        ViewModel.Args = args;
        XamlRoot = xamlRoot;
        Title = localizationService.GetString(CallForwardingLocalizationHelper.GetKey(args.SettingType));

        WhenActivated(_ => { });
    }


    private void RegularExtensionSelectorBox_TextChanged(AutoSuggestBox sender, AutoSuggestBoxTextChangedEventArgs args)
    {
        if (IsNotUserInput(args))
            return;

        ViewModel.RegularExtensionSelector.SearchText = RegularExtensionSelectorBox.Text;
    }
    
    private void SystemExtensionSelectorBox_TextChanged(AutoSuggestBox sender, AutoSuggestBoxTextChangedEventArgs args)
    {
        if (IsNotUserInput(args))
            return;
        
        ViewModel.SystemExtensionSelector.SearchText = SystemExtensionSelectorBox.Text;
    }

    private void ExtensionSelectorBox_QuerySubmitted(AutoSuggestBox a, AutoSuggestBoxQuerySubmittedEventArgs args)
    {
        // When Enter is pressed without picking a suggestion, ChosenSuggestion is null and the
        // query is ignored. Any other suggestion type is ignored too.
        if (args.ChosenSuggestion is not ContactNumberItem suggestion)
            return;

        ViewModel.ProcessExtensionSelection(suggestion);
    }

    private static bool IsNotUserInput(AutoSuggestBoxTextChangedEventArgs args)
    {
        // Any reason other than UserInput, such as SuggestionChosen or ProgrammaticChange, counts
        // as not user input.
        return args.Reason != AutoSuggestionBoxTextChangeReason.UserInput;
    }
}
