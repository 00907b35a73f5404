using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using _talraNo.Data.CallForwarding.Enums;
using _talraNo.Data.CallForwarding.Models;
using _talraNo.Data.Util;
using DynamicData.Binding;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace _talraNo.Data.CallForwarding.UI;

/// <summary>
/// Shows the inactive-status forwarding destinations as read-only values. The two "always
/// available" switches are two-way: they follow the stored settings and save user changes.
/// </summary>
public sealed class CallForwardingInactiveStatusSettingsVm : CallForwardingStatusSettingsVm
{
    [ObservableAsProperty] public string InternalDestination { get; }
    [ObservableAsProperty] public string ExternalDestination { get; }
    
    [Reactive] public bool IsInternalDestinationAlwaysAvailable { get; set; }
    [Reactive] public bool IsExternalDestinationAlwaysAvailable { get; set; }
    
    public CallForwardingInactiveStatusSettingsVm(ILoggerFactory loggerFactory, ISchedulerProvider schedulerProvider, 
        ICallForwardingSettingsService callForwardingSettingsService, ICallForwardingSettingsUpdateService callForwardingSettingsUpdateService, 
        ICallForwardingDestinationSettingsUpdateService callForwardingDestinationSettingsUpdateService, ILocalizationService localizationService) 
        : base(loggerFactory.Get<CallForwardingInactiveStatusSettingsVm>(), schedulerProvider, callForwardingSettingsService,
            callForwardingSettingsUpdateService, callForwardingDestinationSettingsUpdateService, localizationService)
    {
        // The subscriptions live only while the view is active and are disposed on deactivation.
        this.WhenActivated(subscriptions =>
        {
            ObserveStatusSettings(subscriptions);
            // Runs after the bindings above so the switches already hold the stored values when
            // the save subscriptions attach.
            ReflectSwitcherSettingsChanges(subscriptions);
        });
    }
    
    private void ObserveStatusSettings(System.Reactive.Disposables.CompositeDisposable subscriptions)
    {
        // A null settings info shows an empty destination, and lines 50 and 55 show the switch as
        // off.
        _settingsInfoStream.Select(settingsInfo => settingsInfo?.InactiveStatusInfo.InternalDestination ?? string.Empty)
            .DistinctUntilChanged()
            .ToPropertyEx(this, item => item.InternalDestination)
            .DisposeWith(subscriptions);
        
        _settingsInfoStream.Select(settingsInfo => settingsInfo?.InactiveStatusInfo.ExternalDestination ?? string.Empty)
            .DistinctUntilChanged()
            .ToPropertyEx(this, item => item.ExternalDestination)
            .DisposeWith(subscriptions);
        
        // The DistinctUntilChanged calls keep repeated identical settings from re-setting the
        // switches and triggering redundant saves.
        _settingsInfoStream.Select(settingsInfo => settingsInfo?.InactiveStatusInfo.IsInternalDestinationAlwaysAvailable ?? false)
            .DistinctUntilChanged()
            .BindTo(this, item => item.IsInternalDestinationAlwaysAvailable)
            .DisposeWith(subscriptions);
        
        _settingsInfoStream.Select(settingsInfo => settingsInfo?.InactiveStatusInfo.IsExternalDestinationAlwaysAvailable ?? false)
            .DistinctUntilChanged()
            .BindTo(this, item => item.IsExternalDestinationAlwaysAvailable)
            .DisposeWith(subscriptions);
    }

    private void ReflectSwitcherSettingsChanges(System.Reactive.Disposables.CompositeDisposable subscriptions)
    {
        // Every value written to the switch is saved, including values pushed in from the settings
        // stream, so a settings update is written back once through this path. The initial value
        // at activation also passes through here.
        this.WhenValueChanged(vm => vm.IsInternalDestinationAlwaysAvailable)
            .SwitchMap(isInternalDestinationAlwaysAvailable => 
                UpdateSwitcherSettings(CallForwardingSwitcherSettingsType.IsInternalDestinationAlwaysAvailable, isInternalDestinationAlwaysAvailable))
            .Subscribe()
            .DisposeWith(subscriptions);
        
        this.WhenValueChanged(vm => vm.IsExternalDestinationAlwaysAvailable)
            .SwitchMap(isExternalDestinationAlwaysAvailable =>
                UpdateSwitcherSettings(CallForwardingSwitcherSettingsType.IsExternalDestinationAlwaysAvailable, isExternalDestinationAlwaysAvailable))
            .Subscribe()
            .DisposeWith(subscriptions);
    }
}
