using System;
using _talraNo.Controls;
using _talraNo.Data.CallForwarding.Enums;
using _talraNo.Data.CallForwarding.UI.Helpers;
using _talraNo.Data.CallForwarding.Models;
using _talraNo.Data.Util;
using _talraNo.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using ReactiveUI;

namespace _talraNo.Data.CallForwarding.UI.Extensions
{
    public static class CallForwardingInteractionExtensions
    {
        /// <summary>
        /// Wires the custom text dialog to the interaction; the result is the text box value on
        /// close.
        /// </summary>
        public static IDisposable RegisterCustomSettingsInteractionHandler(this IInteraction<string, InteractionResult<string>> interaction, CallForwardingCustomSettingsType customSettingsType,
            Func<XamlRoot> getXamlRoot, IDialogFactory dialogFactory, IDialogManager dialogManager)
        {
            ArgumentNullException.ThrowIfNull(interaction);
            ArgumentNullException.ThrowIfNull(getXamlRoot);
            ArgumentNullException.ThrowIfNull(dialogFactory);
            ArgumentNullException.ThrowIfNull(dialogManager);
            EnumHelper.ThrowIfOutOfRange(customSettingsType);

            // getXamlRoot runs per request, so the dialog takes the root current at that time
            // rather than at registration.
            return interaction.RegisterDialogInteractionHandler(
                input => CreateCustomSettingsDialog(input, getXamlRoot(), dialogFactory, customSettingsType),
                RetrieveCustomSettingsDialogOutput,
                dialogManager,
                false);
        }

        /// <summary>
        /// The dialog shows the incoming interval and returns its view model value.
        /// </summary>
        public static IDisposable RegisterIntervalSettingsInteractionHandler(this IInteraction<int, InteractionResult<int>> interaction, CallForwardingIntervalSettingsType intervalSettingsType,
            Func<XamlRoot> getXamlRoot, IDialogManager dialogManager, ILocalizationService localizationService)
        {
            ArgumentNullException.ThrowIfNull(interaction);
            ArgumentNullException.ThrowIfNull(getXamlRoot);
            ArgumentNullException.ThrowIfNull(dialogManager);
            ArgumentNullException.ThrowIfNull(localizationService);
            EnumHelper.ThrowIfOutOfRange(intervalSettingsType);

            return interaction.RegisterDialogInteractionHandler(
                input => new CallForwardingIntervalSettingsDialog(intervalSettingsType, input, getXamlRoot(), localizationService),
                static dialog => dialog.ViewModel.Value,
                dialogManager,
                false);
        }

        /// <summary>
        /// Returns settings built from the dialog's view model when it closes.
        /// </summary>
        public static IDisposable RegisterDestinationSettingsInteractionHandler(this IInteraction<CallForwardingDestinationSettingsArgs, InteractionResult<CallForwardingDestinationSettings>> interaction,
            CallForwardingStatusSettingsVm viewModel, Func<XamlRoot> getXamlRoot, IDialogManager dialogManager, ILocalizationService localizationService)
        {
            ArgumentNullException.ThrowIfNull(interaction);
            ArgumentNullException.ThrowIfNull(viewModel);
            ArgumentNullException.ThrowIfNull(getXamlRoot);
            ArgumentNullException.ThrowIfNull(dialogManager);
            ArgumentNullException.ThrowIfNull(localizationService);

            return interaction.RegisterDialogInteractionHandler(
                dialogArgs => new CallForwardingDestinationSettingsDialog(dialogArgs, getXamlRoot(), localizationService), 
                dialog => CreateDestinationSettings(dialog.ViewModel),
                dialogManager,
                false);
        }

        private static ContentDialog CreateCustomSettingsDialog(string? value, XamlRoot xamlRoot, IDialogFactory dialogFactory, CallForwardingCustomSettingsType customSettingsType)
        {
            // Input is capped at 128 characters.
            var content = new TextBoxDialogContentControl
            {
                TextBoxValue = value,
                MaxLength = CallForwardingLimits.CustomSettingsTextLength,
            };

            // The two string arguments are button text keys, cancel first, then OK.
            return dialogFactory.CreateCustomContentDialog(xamlRoot,
                CallForwardingLocalizationHelper.GetKey(customSettingsType),
                content,
                "t_Cancel/Text",
                "t_OK/Text");
        }

        private static string RetrieveCustomSettingsDialogOutput(ContentDialog dialog)
        {
            // Direct cast; this only works for dialogs built by CreateCustomSettingsDialog.
            var content = (TextBoxDialogContentControl)dialog.Content;
            return content.TextBoxValue;
        }

        private static CallForwardingDestinationSettings CreateDestinationSettings(CallForwardingDestinationSettingsVm vm)
        {
            // Throws if no destination item is selected when the dialog result is read.
            var selectedDestinationType = vm.SelectedDestinationItem.GetValueOrThrow().Type;

            return new CallForwardingDestinationSettings(
                CurrentExtension: vm.CurrentExtension,
                CurrentMobileNumber: vm.CurrentMobileNumber,
                StatusType: vm.StatusType.GetValueOrThrow(),
                DestinationSettingsType: vm.Type.GetValueOrThrow(),
                DestinationType: selectedDestinationType,
                SelectedNumber: vm.SelectedNumber,
                IsVoiceMailSelected: IsVoiceMailAllowedAndSelected(vm, selectedDestinationType),
                IsReboundSelected: vm.IsReboundSelected,
                IsCallDeflectionSelected: IsCallDeflectionAllowedAndSelected(vm));
        }

        /// <summary>
        /// Voicemail counts only if selected, and for a system extension only when that extension
        /// allows it.
        /// </summary>
        private static bool IsVoiceMailAllowedAndSelected(CallForwardingDestinationSettingsVm vm, CallForwardingDestinationType selectedDestinationType)
        {
            return (selectedDestinationType is not CallForwardingDestinationType.SystemExtension ||
                    vm.IsSystemExtensionVoiceMailAllowed) &&
                   vm.IsVoiceMailSelected;
        }

        private static bool IsCallDeflectionAllowedAndSelected(CallForwardingDestinationSettingsVm vm)
        {
            // Deflection needs both allowed and selected; either false gives false.
            return vm is { IsCallDeflectionAllowed:true, IsCallDeflectionSelected: true };
        }
    }
}
