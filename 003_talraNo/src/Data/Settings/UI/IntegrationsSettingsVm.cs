using System;
using System.Collections.Immutable;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using _BRIVOLIA.Client.Util.Settings;
using _talraNo.Activation;
using _talraNo.Data.Util;
using _talraNo.Integrations.ExternalApp;
using ReactiveUI;
using Serilog;
using DynamicData.Binding;
using ReactiveUI.Fody.Helpers;

namespace _talraNo.Data.Settings.UI;

public sealed class IntegrationsSettingsVm : SettingsBaseVm
{
    private readonly ILogger _logger;
    private readonly ILocalizationService _localizationService;

    private readonly bool _isTapiSupported;
    private readonly bool _isHidSupported;
    private readonly string _tapiIntegrationNotSupportedTitle;

    /// <summary>
    /// Upper limit offered to the view for the parameters text box.
    /// </summary>
    public int MaxAppParametersLength => IntegrationSettingsConstraints.MaxAppParametersLength;

    public ImmutableArray<CrmIntegrationOption> CrmIntegrationActions { get; }

    [Reactive]
    public bool CrmIntegration { get; set; }

    [Reactive]
    public CrmIntegrationOption? CrmIntegrationSelectedAction { get; set; }

    [Reactive]
    public string ExternalAppPath { get; set; }

    [Reactive]
    public string ParametersToSend { get; set; }

    [Reactive]
    public int CurrentNotifyWhenOption { get; set; }

    [Reactive]
    public bool TapiIntegrationEnabled { get; set; }

    [ObservableAsProperty]
    public bool LaunchExternalAppEnabled { get; }

    [ObservableAsProperty]
    public bool TapiIntegrationConnected { get; }

    [ObservableAsProperty]
    public string? TapiIntegrationStatus { get; }

    public IntegrationsSettingsVm(ISchedulerProvider schedulerProvider, ILoggerFactory loggerFactory, IAsserts asserts, ISettingsService settingsService, ILocalizationService localizationService, ITapiManager tapiManager)
        : base(schedulerProvider, loggerFactory, asserts, settingsService)
    {
        _logger = loggerFactory.Get<IntegrationsSettingsVm>();
        _localizationService = localizationService;

        ExternalAppPath = string.Empty;
        ParametersToSend = string.Empty;

        CrmIntegrationActions = GetCrmIntegrationActions();

        this.WhenActivated(subscriptions =>
        {
            // Crm integration switch
            settingsService.GetWithFallback(SettingsRegistry.CrmIntegration, SettingsRegistry.LaunchExternalApp)
                .Take(1)
                .Subscribe(enabled => CrmIntegration = enabled)
                .DisposeWith(subscriptions);

            // Every change, including the value loaded from settings above, is written back;
            // SelectMany lets overlapping saves run concurrently rather than cancelling earlier
            // ones.
            this.WhenValueChanged(vm => vm.CrmIntegration)
                .SelectMany(crmIntegration => settingsService.Save(SettingsRegistry.CrmIntegration, crmIntegration))
                .Subscribe()
                .DisposeWith(subscriptions);

            settingsService.Get(SettingsRegistry.CrmIntegrationActionSetting)
                .Take(1)
                .Subscribe(selectedAction =>
                {
                    // An unmatched stored action throws inside the subscriber, so the stored value
                    // must be one of the two entries in CrmIntegrationActions; this subscription
                    // is not added to the activation disposables.
                    CrmIntegrationSelectedAction = CrmIntegrationActions.FirstOrDefault(action => action.Action == selectedAction)
                                                   ?? throw new Exception($"Failed to match selected action {selectedAction}");
                });

            this.WhenValueChanged(vm => vm.CrmIntegrationSelectedAction)
                .WhereNotNull()
                .SwitchMap(selectedOption => settingsService.Save(SettingsRegistry.CrmIntegrationActionSetting, selectedOption.Action))
                .Subscribe()
                .DisposeWith(subscriptions);

            // The external app path and parameters only apply when integration is on and the "run
            // app" action is chosen.
            this.WhenAnyValue(vm => vm.CrmIntegration
                        , vm => vm.CrmIntegrationSelectedAction
                        , (crmIntegration, selectedAction) => crmIntegration && selectedAction?.Action == CrmIntegrationAction.OpenApp)
                .DistinctUntilChanged()
                .ToPropertyEx(this, vm => vm.LaunchExternalAppEnabled)
                .DisposeWith(subscriptions);

            // Run crm integration app
            settingsService.Handle(this, subscriptions, SettingsRegistry.LaunchExternalAppPath, vm => vm.ExternalAppPath);
            settingsService.Handle(this, subscriptions, SettingsRegistry.LaunchExternalAppParameters, vm => vm.ParametersToSend);

            settingsService.Get(SettingsRegistry.NotifyWhenCallStateOption)
                .Take(1)
                .Subscribe(option => CurrentNotifyWhenOption = (int)option)
                .DisposeWith(subscriptions);

            // The int is cast back to the enum, so the bound control's index must match the enum
            // values; ConcatMap keeps saves in change order.
            this.WhenValueChanged(vm => vm.CurrentNotifyWhenOption)
                .ConcatMap(show => settingsService.Save(SettingsRegistry.NotifyWhenCallStateOption, (SelectedNotifyWhenCallStateOptions)show))
                .Subscribe()
                .DisposeWith(subscriptions);

            // Tapi integration property
            settingsService.Get(SettingsRegistry.TapiIntegration)
                .Subscribe(tapiIntegrationEnabled => TapiIntegrationEnabled = tapiIntegrationEnabled)
                .DisposeWith(subscriptions);

            // DistinctUntilChanged avoids re-saving when the stream above pushes the value that
            // was just saved.
            this.WhenValueChanged(vm => vm.TapiIntegrationEnabled)
                .DistinctUntilChanged()
                .SwitchMap(enabled => settingsService.Save(SettingsRegistry.TapiIntegration, enabled))
                .Subscribe()
                .DisposeWith(subscriptions);

            tapiManager.ConnectionStateStream
                .ToPropertyEx(this, vm => vm.TapiIntegrationConnected)
                .DisposeWith(subscriptions);

            this.WhenAnyValue(vm => vm.TapiIntegrationEnabled, vm => vm.TapiIntegrationConnected,
                    (enabled, connected) =>
                    {
                        // Enabled and connected gives "connected"; enabled but not connected and
                        // disabled each use their own disconnected text.
                        var statusStringId = enabled ? connected ? "t_Connected/Text" : "t_StatusDisconnected/Text" : "t_StateDisconnected/Text";
                        return localizationService.GetString(statusStringId);
                    })
                .ToPropertyEx(this, vm => vm.TapiIntegrationStatus)
                .DisposeWith(subscriptions);
        });
    }

    /// <summary>
    /// Order here is the order shown in the selector; labels are resolved once, at construction.
    /// </summary>
    private ImmutableArray<CrmIntegrationOption> GetCrmIntegrationActions() =>
    [
        new CrmIntegrationOption(CrmIntegrationAction.OpenBrowser, _localizationService.GetString("t_ServerSideCRM/Text")),
        new CrmIntegrationOption(CrmIntegrationAction.OpenApp, _localizationService.GetString("t_RunAppOnCall/Text"))
    ];
}
