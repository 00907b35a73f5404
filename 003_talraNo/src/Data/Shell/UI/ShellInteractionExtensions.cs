using System.Reactive;
using _talraNo.Data.Statuses.Models;
using _talraNo.Data.Statuses.UI;
using _talraNo.Data.Util;
using _talraNo.UI;
using Microsoft.UI.Xaml;
using ReactiveUI;

namespace _talraNo.Data.Shell.UI;

/// <summary>
/// The shell's dialogs for the temporary status and the call-quality monitoring. XamlRoot is read when a
/// dialog opens; only the primary button confirms.
/// </summary>
public static class ShellInteractionExtensions
{
    /// <summary>
    /// Confirmed, the temporary status dialog gives the chosen status, duration and message.
    /// </summary>
    public static IDisposable RegisterTemporaryStatusSettingsInteractionHandler(
        this IInteraction<Unit, InteractionResult<TemporaryStatusSettings>> interaction, Func<XamlRoot> getXamlRoot,
        IDialogManager dialogManager, ILocalizationService localizationService) =>
        interaction.RegisterDialogInteractionHandler(
            _ => new TemporaryStatusSettingsDialog(getXamlRoot(), localizationService),
            dialog => new TemporaryStatusSettings(dialog.ViewModel.SelectedStatusItem.ProfileId,
                dialog.ViewModel.SelectedDurationItem.Type, dialog.ViewModel.CustomStatusMessage),
            dialogManager);

    /// <summary>
    /// Confirmed, the monitoring dialog gives the chosen period.
    /// </summary>
    public static IDisposable RegisterMonitorQualityInteractionHandler(
        this IInteraction<Unit, InteractionResult<TimeSpan>> interaction, Func<XamlRoot> getXamlRoot,
        IDialogManager dialogManager) =>
        interaction.RegisterDialogInteractionHandler(
            _ => new SelectQualityMonitoringDurationDialog(getXamlRoot()),
            dialog => dialog.ViewModel.Duration,
            dialogManager);

    /// <summary>
    /// Asks to confirm that the monitoring the header names (getName: the user) stops.
    /// </summary>
    public static IDisposable RegisterDisableMonitorQualityInteractionHandler(
        this IInteraction<Unit, InteractionResult> interaction, Func<XamlRoot> getXamlRoot, IDialogManager dialogManager,
        IDialogFactory dialogFactory, ILocalizationService localizationService, Func<string> getName) =>
        interaction.RegisterDialogInteractionHandler(
            _ => dialogFactory.CreateConfirmationDialogExt(getXamlRoot(),
                localizationService.GetString("t_SetQMonitorHeader/Text", getName()),
                localizationService.GetString("t_ConfirmAction/Text"),
                "t_Yes/Text"),
            dialogManager);
}
