using System.Collections.Immutable;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows.Input;
using _talraNo.Data.FwProfiles;
using _talraNo.Data.Profiles;
using _talraNo.Data.Shell;
using _talraNo.Data.Util;
using _talraNo.Data.Util.Wrappers;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Serilog;

namespace _talraNo.Data.CallForwarding.UI;

/// <summary>
/// Lists the active account's forwarding status profiles and opens their edit pages or the
/// exception rules in the web client.
/// </summary>
public sealed class CallForwardingSettingsVm : ReactiveObject, IActivatableViewModel
{
    private readonly ILogger _logger;
    private readonly INavigationService _navigationService;
    private readonly IProfileRegistry _profileRegistry;
    private readonly IFwProfilesService _fwProfilesService;

    public ICommand EditActiveStatusSettings { get; }

    public ICommand EditInactiveStatusSettings { get; }

    [ObservableAsProperty]
    public IImmutableList<CallForwardingStatusSettingsItem> StatusSettingsItemSource { get; }

    public ViewModelActivator Activator { get; } = new ();

    public CallForwardingSettingsVm(ILoggerFactory loggerFactory, INavigationService navigationService, IProfileRegistry profileRegistry, IWebclientLinkRunner webclientLinkRunner, IFwProfilesService fwProfilesService)
    {
        this._logger = loggerFactory.Get<CallForwardingSettingsVm>();
        this._navigationService = navigationService;
        this._profileRegistry = profileRegistry;
        this._fwProfilesService = fwProfilesService;

        this.EditActiveStatusSettings = ReactiveCommand.Create<CallForwardingStatusSettingsItem>((CallForwardingStatusSettingsItem item) =>
        {
            navigationService.NavigateToActiveStatusCallForwardingSettingsPage(ToArgs(item));
        });
        this.EditInactiveStatusSettings = ReactiveCommand.Create<CallForwardingStatusSettingsItem>((CallForwardingStatusSettingsItem item) =>
        {
            navigationService.NavigateToInactiveStatusCallForwardingSettingsPage(ToArgs(item));
        });
        this.OpenExceptionRulles = ReactiveCommand.Create(() =>
        {
            webclientLinkRunner.Run(IWebclientLinkRunner.Destination.ExceptionRules);
        });

        // Profiles are observed only while the view is active; the subscription is disposed on
        // deactivation.
        this.WhenActivated(this.ObserveForwardingProfiles);
    }

    private void ObserveForwardingProfiles(CompositeDisposable subscriptions)
    {
        // SwitchMap drops the previous account's profile stream when the active profile changes,
        // so items from an old account never arrive late.
        this._profileRegistry.GetActiveProfileStream().SwitchMap(currentProfile =>
                {
                    // With no active profile the list is empty rather than left stale.
                    if (currentProfile == null) return Observable.Return(ImmutableList<CallForwardingStatusSettingsItem>.Empty);

                    // A load failure is logged and replaced by an empty list, so the stream keeps
                    // running and the screen shows no items.
                    return this._fwProfilesService.GetFwProfilesStream(currentProfile.Guid)
                        .ToOperationResultWithValue()
                        .UnwrapSuccessfulOrDefault(exception => this._logger.Error(exception, "Failed to retrieve forwarding profiles."), ReadOnlyList<FwProfile>.Empty)
                        .DistinctUntilChanged()
                        .Select(fwProfiles =>
                            fwProfiles.Select(fwProfile => new CallForwardingStatusSettingsItem(currentProfile.Guid, currentProfile.Number, fwProfile.Type, fwProfile.Name))
                                      .OrderBy(fwProfile => fwProfile.Type)
                                      .ToImmutableList());
                })
                .ToPropertyEx(this, (CallForwardingSettingsVm vm) => vm.StatusSettingsItemSource)
                .DisposeWith(subscriptions);
    }

    public ICommand OpenExceptionRulles { get; }

    /// <summary>
    /// Copies only what the edit page needs; the display name is dropped.
    /// </summary>
    private static CallForwardingStatusSettingsArgs ToArgs(CallForwardingStatusSettingsItem item)
    {
        return new CallForwardingStatusSettingsArgs(item.ProfileGuid, item.ExtensionNumber, item.Type);
    }
}
