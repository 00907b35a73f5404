/*
 * A settings-screen view model that exposes app preferences and device choices as bindable
 * properties and keeps each one in step with a settings store or the service that owns it. The
 * constructor builds the commands and the bound collections. All other wiring runs inside
 * WhenActivated, so those subscriptions live only while the view is active and are disposed
 * together. Most stored settings use a pair of pipelines: one reads the stored value once with
 * Take(1) into the property, and one watches the property with WhenValueChanged(..., false) and
 * saves it back. Device lists are rebuilt from service streams, and the user's selection is pushed
 * back to the owning service.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Windows.Input;
using _BRIVOLIA.Client.Util.Settings;
using _talraNo.Activation;
using _talraNo.Data.Dialer;
using _talraNo.Data.Shell;
using _talraNo.Data.Shell.BLF;
using _talraNo.Data.Util;
using _talraNo.Headsets;
using _talraNo.Integrations.ExternalApp;
using _talraNo.Telephony;
using _talraNo.Telephony.Phones;
using _talraNo.Themes;
using DynamicData;
using DynamicData.Binding;
using Microsoft.Windows.AppLifecycle;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Serilog;
using Windows.ApplicationModel.Core;

namespace _talraNo.Data.Settings.UI;

/// <summary>
/// Implements IActivatableViewModel so the view drives activation. Activator must be assigned
/// before WhenActivated is registered in the constructor, because registration reads it.
/// </summary>
public class SettingsVm : ReactiveObject, IActivatableViewModel
{
    /// <summary>
    /// Code outside the WhenActivated block runs once per instance. The block itself runs again on
    /// every activation, which re-reads stored values each time the view is shown.
    /// </summary>
    public SettingsVm(
        IThemeSelector themesService,
        ILanguageSelector languageSelector,
        ISchedulerProvider schedulerProvider,
        IAutoStartupService autoStartupService,
        ICallManager callManager,
        ITapiManager tapiManager,
        IDevicesRepo devicesRepo,
        ILoggerFactory loggerFactory,
        IDialerModel dialerModel,
        ISettingsService settingsService,
        IAudioDeviceSelector audioDeviceSelector,
        ILocalizationService localizationService,
        IPhoneDeviceSelector phoneDeviceSelector,
        INavigationService navigationService)
    {
        // These defaults hold only until the auto-start status stream and the stored
        // ShowUnregisteredExtensions value arrive after activation.
        AutoStartEnabled = true;
        ShowUnregisteredExtensions = true;
        // The collections are created once and never replaced, so view bindings to them stay
        // valid. Their contents are swapped later with Clear and AddRange.
        CaptureDevices = new ObservableCollection<MediaDevice>();
        PlaybackDevices = new ObservableCollection<MediaDevice>();
        AudioOutputDevices = new ObservableCollection<MediaDevice>();
        // Strings start empty rather than null, so bound text shows nothing until the stored
        // values load.
        ReplacePlusWith = String.Empty;
        ParametersToSend = String.Empty;
        ExtrenalAppPath = String.Empty;
        Activator = new ViewModelActivator();
        _themesService = themesService;
        _languageSelector = languageSelector;
        _autoStartupService = autoStartupService;
        _log = loggerFactory.Get<SettingsVm>();

        // Theme and language are held as int indices cast from their enums. They are set before
        // any WhenValueChanged subscription exists, so this first assignment does not call
        // SetThemeAsync or SetLanguageAsync.
        CurrentTheme = (int)themesService.Theme;
        Language = (int)_languageSelector.Language;

        // The command runs SetStatusAsync with its bool parameter and is enabled only while
        // CanChangeStatusStream reports true. It is kept in a local so activation can dispose it.
        var changeStatusReactivecommand =
            ReactiveCommand.CreateFromTask<bool>(autoStartupService.SetStatusAsync, autoStartupService.CanChangeStatusStream);
        ToggleAutoStart = changeStatusReactivecommand;

        // Asks the call manager to refresh its device lists now, so the media device streams carry
        // current data when the view subscribes.
        callManager.ForceUpdateDevicesList();

        // AppInstance.Restart returns only when the restart could not be performed, so the log
        // line runs only on failure. The empty string passes no command-line arguments.
        Restart = ReactiveCommand.Create(() =>
        {
            var result = AppInstance.Restart(string.Empty);
            _log.Error("Restart failed - reason {RestartFailureReason}", result);
        });

        // The parameter is the current value, and the negation is saved: show=true stores false.
        // Only the store is written; the property here is read from the store once per activation.
        ToggleShowUnregisteredExtensions = ReactiveCommand.CreateFromObservable<bool, Unit>(show => settingsService
            .Save(SettingsRegistry.ShowUnregisteredExtensions, !show));

        // Selects every registry setting whose key starts with "app.debug" and restores each one
        // to its default. Zip emits once every restore observable has produced a value, and that
        // result is mapped to Unit for the command.
        ResetDebugDefaults = ReactiveCommand.CreateFromObservable(() =>
            SettingsRegistry.Settings
                .Where(setting => setting.Key.StartsWith("app.debug"))
                .Select(setting => settingsService.RestoreDefault(setting))
                .Zip()
                .Select(_ => Unit.Default));

        // The pop-up is identified by the full type name of the debug window.
        OpenDebugWindow = ReactiveCommand.CreateFromTask(() =>
            navigationService.PopupAsync(typeof(_talraNo.Util.DebugTools.UI.DebugWindow).FullName));

        // Executing this throws inside the command. ReactiveCommand routes the exception to
        // ThrownExceptions and, if nothing observes that, to RxApp.DefaultExceptionHandler.
        CrashTheApp = ReactiveCommand.Create(() => throw new Exception("Intentional crash"));

        // UseReplaceForUpdates=false applies an update as remove plus add. A change set with more
        // than 25 changes resets the bound collection instead of applying each change. The first
        // load is always applied as a reset.
        var options = new BindingOptions { UseReplaceForUpdates = false, ResetThreshold = 25, ResetOnFirstTimeLoad = true };
        
        // Moves to the main scheduler before Bind, because Bind writes the collection the UI
        // observes. The sort puts devices with an empty Id first, since false sorts before true,
        // then orders by name. For example, {"", "None"}, {"a", "Zeta"}, {"b", "Alpha"} gives
        // None, Alpha, Zeta. _headsets is created here but fills only while the stream is
        // subscribed, which happens on activation.
        var headsetItemsStream = devicesRepo.Items
            .ObserveOn(schedulerProvider.Main)
            .ToChangeSetStream()
            .Sort(OrderedComparer<DeviceItem>.OrderBy(item => item.Device.Id.IsNotEmpty()).ThenBy(item => item.Device.Name))
            .Bind(out _headsets, options);

        // Items are keyed by Device.Id, and a reset replaces individual changes above 25. Unlike
        // the headset stream, no ObserveOn is applied here.
        var phoneDevStream = dialerModel.PhoneDeviceItems
            .ToChangeSetStream(x => x.Device.Id)
            .Bind(out _phoneDevices, 25);

        // Every disposable added to subscriptions is disposed when the view deactivates.
        this.WhenActivated((CompositeDisposable subscriptions) =>
        {
            // Ties the auto-start command's lifetime to this activation.
            changeStatusReactivecommand.DisposeWith(subscriptions);

            // Moves to the main scheduler because it sets a bound property.
            _autoStartupService.CurrentStatusStream
                .ObserveOn(schedulerProvider.Main)
                .Subscribe(x => AutoStartEnabled = x)
                .DisposeWith(subscriptions);

            // This subscription is what runs the phone device pipeline and fills PhoneDevices.
            // After each change, it takes the first item marked IsSelected, or null when none is
            // selected. A null is dropped by WhereNotNull below, so nothing is pushed in that
            // case.
            phoneDevStream
                .QueryWhenChanged()
                .Subscribe(q => SelectedPhoneDeviceValue = q.Items.FirstOrDefault(x => x.IsSelected)?.Device)
                .DisposeWith(subscriptions);

            // CanSelectPhoneDevice is true only while the call list is empty.
            dialerModel.CallsItemsStream
                .Select(items => items.None())
                .ToPropertyEx(this, vm => vm.CanSelectPhoneDevice)
                .DisposeWith(subscriptions);

            // Passing false skips the value present at subscription, so only later changes reach
            // the selector. These include changes made by the query above.
            this.WhenValueChanged(vm => vm.SelectedPhoneDeviceValue, false)
                .WhereNotNull()
                .Subscribe(phoneDeviceSelector.SelectDevice)
                .DisposeWith(subscriptions);

            // Reads the stored value once and writes it straight into the property.
            settingsService.Get(SettingsRegistry.ShowUnregisteredExtensions)
                .Take(1)
                .BindTo(this, vm => vm.ShowUnregisteredExtensions)
                .DisposeWith(subscriptions);

            // ConcatMap runs theme changes one at a time and in order. Each SetThemeAsync
            // completes before the next one starts.
            this.WhenValueChanged(vm => vm.CurrentTheme, false)
                .ConcatMap(themeIdx => themesService.SetThemeAsync((SelectedTheme)themeIdx).ToObservable())
                .Subscribe()
                .DisposeWith(subscriptions);

            // Language changes are serialized the same way. Whether a restart is needed is worked
            // out separately below.
            this.WhenValueChanged(vm => vm.Language, false)
                .ConcatMap(langIdx => _languageSelector.SetLanguageAsync((SelectedLanguage)langIdx).ToObservable())
                .Subscribe()
                .DisposeWith(subscriptions);

            // capture device

            callManager.MediaDevicesStream
                .Select(x => (x.CaptureDevices, SelectedCaptureDevice))
                .DistinctUntilChanged(devs2selected => devs2selected.CaptureDevices)
                .Subscribe(devs2selected =>
                {
                    // Select pairs the new list with the view model's current selection at the
                    // moment the event arrives. Clearing the collection can make a bound list
                    // control drop its selection, so that captured selection is reassigned after
                    // the list is rebuilt.
                    CaptureDevices.Clear();
                    CaptureDevices.AddRange(devs2selected.CaptureDevices);
                    SelectedCaptureDevice = devs2selected.SelectedCaptureDevice;
                })
                .DisposeWith(subscriptions);

            // Follows the call manager's own selected capture device. DistinctUntilChanged sets
            // the property only when that device actually changes.
            callManager.MediaDevicesStream
                .Select(state => state.SelectedCaptureDevice)
                .DistinctUntilChanged()
                .Subscribe(device => SelectedCaptureDevice = device)
                .DisposeWith(subscriptions);

            // playback device

            callManager.MediaDevicesStream
                .Select(x => (x.PlaybackDevices, SelectedPlaybackDevice))
                .DistinctUntilChanged(devs2selected => devs2selected.PlaybackDevices)
                .Subscribe(devs2selected =>
                {
                    // Same rebuild-then-restore step as for capture devices, using the captured
                    // playback selection.
                    PlaybackDevices.Clear();
                    PlaybackDevices.AddRange(devs2selected.PlaybackDevices);
                    SelectedPlaybackDevice = devs2selected.SelectedPlaybackDevice;
                })
                .DisposeWith(subscriptions);

            // Follows the call manager's selected playback device, setting the property only on
            // actual changes.
            callManager.MediaDevicesStream
                .Select(state => state.SelectedPlaybackDevice)
                .DistinctUntilChanged()
                .Subscribe(device => SelectedPlaybackDevice = device)
                .DisposeWith(subscriptions);

            // audio output device

            audioDeviceSelector.AudioDevicesStream
                .DistinctUntilChanged(state => state.MediaDevices)
                .ObserveOn(schedulerProvider.Main)
                .Subscribe(state =>
                {
                    // Unlike the capture and playback lists, the selection here comes from the
                    // selector's state and not from the view model. ObserveOn runs after
                    // DistinctUntilChanged, so the comparison happens on the source thread.
                    AudioOutputDevices.Clear();
                    AudioOutputDevices.AddRange(state.MediaDevices);
                    SelectedAudioOutputDevice = state.SelectedDevice;
                })
                .DisposeWith(subscriptions);

            // Follows the selector's chosen output device on the main scheduler.
            audioDeviceSelector.AudioDevicesStream
                .Select(state => state.SelectedDevice)
                .DistinctUntilChanged()
                .ObserveOn(schedulerProvider.Main)
                .Subscribe(x => SelectedAudioOutputDevice = x)
                .DisposeWith(subscriptions);

            // Stores the chosen device by Guid. WhereNotNull runs first, so the empty-string
            // fallback applies only when Guid itself is null. SwitchMap drops a pending save once
            // a newer choice arrives.
            this.WhenValueChanged(vm => vm.SelectedAudioOutputDevice, false)
                .WhereNotNull()
                .Select(device => device?.Guid ?? string.Empty)
                .DistinctUntilChanged()
                .SwitchMap(guid => settingsService.Save(SettingsRegistry.AudioDeviceId, guid))
                .Subscribe()
                .DisposeWith(subscriptions);

            // DistinctUntilChanged stops reassigning the same device, as the list rebuild above
            // does, from calling SetCaptureDevice again. SwitchMap keeps only the latest request.
            this.WhenValueChanged(vm => vm.SelectedCaptureDevice, false)
                .Where(device => device != null)
                .DistinctUntilChanged()
                .SwitchMap(device => callManager.SetCaptureDevice(device.SettingGuid))
                .Subscribe()
                .DisposeWith(subscriptions);

            // Same guard and SwitchMap for the playback device.
            this.WhenValueChanged(vm => vm.SelectedPlaybackDevice, false)
                .Where(device => device != null)
                .DistinctUntilChanged()
                .SwitchMap(device => callManager.SetPlaybackDevice(device.SettingGuid))
                .Subscribe()
                .DisposeWith(subscriptions);

            // Without the false argument this also emits the current value at activation, so
            // RequiresRestart gets a value at once. With InitialLanguage 0, choosing 1 gives true
            // and returning to 0 gives false.
            this.WhenValueChanged(static vm => vm.Language)
                .Select(selectedLanguage => selectedLanguage != (int)_languageSelector.InitialLanguage)
                .DistinctUntilChanged()
                .ToPropertyEx(this, vm => vm.RequiresRestart)
                .DisposeWith(subscriptions);

            // TapiIntegrationConnected reflects the connection state stream.
            tapiManager.ConnectionStateStream
                .ToPropertyEx(this, vm => vm.TapiIntegrationConnected)
                .DisposeWith(subscriptions);

            // The status text is chosen from three resource keys. Disabled gives
            // "t_StateDisconnected/Text". Enabled and connected gives "t_Connected/Text". Enabled
            // but not connected gives "t_StatusDisconnected/Text".
            this.WhenAnyValue(vm => vm.TapiIntegrationEnabled, vm => vm.TapiIntegrationConnected,
                    (enabled, connected) =>
                        localizationService.GetString(enabled
                            ? connected ? "t_Connected/Text" : "t_StatusDisconnected/Text"
                            : "t_StateDisconnected/Text"))
                .ToPropertyEx(this, vm => vm.TapiIntegrationStatus)
                .DisposeWith(subscriptions);

            // There is no Take(1) here, so every store update is followed. Saving the same value
            // back does not loop, because [Reactive] raises change notifications only when the
            // value differs.
            settingsService.Get(SettingsRegistry.TapiIntegration)
                .Subscribe(tapiIntegrationEnabled => TapiIntegrationEnabled = tapiIntegrationEnabled)
                .DisposeWith(subscriptions);

            // Writes user changes to the TAPI integration setting to the store.
            this.WhenValueChanged(vm => vm.TapiIntegrationEnabled, false)
                .DistinctUntilChanged()
                .SwitchMap(enabled => settingsService.Save(SettingsRegistry.TapiIntegration, enabled))
                .Subscribe()
                .DisposeWith(subscriptions);

            // Follows the repository's enabled flag continuously rather than once.
            devicesRepo.IsEnabled
                .Subscribe(enabled => HeadsetIntegrationEnabled = enabled)
                .DisposeWith(subscriptions);

            // An equal value coming from the repository raises no notification, so it is not sent
            // back.
            this.WhenValueChanged(vm => vm.HeadsetIntegrationEnabled, false)
                .DistinctUntilChanged()
                .Subscribe(enabled => devicesRepo.SetEnabled(enabled))
                .DisposeWith(subscriptions);

            // This subscription runs the headset pipeline and fills Headsets. SelectedHeadset is
            // reassigned only when the selected item's Device differs, so a new item instance for
            // the same device does not trigger a selection. When nothing is selected, the property
            // becomes null.
            headsetItemsStream.QueryWhenChanged(q =>
                {
                    var selected = q.FirstOrDefault(item => item.IsSelected);
                    if (selected?.Device != SelectedHeadset?.Device)
                    {
                        SelectedHeadset = selected;
                    }

                    return Unit.Default;
                }).Subscribe()
                .DisposeWith(subscriptions);

            // Only items not already marked IsSelected are sent, so selections that came from the
            // repository are not echoed back. For null, null?.IsSelected == false evaluates to
            // false, so null is filtered out.
            this.WhenValueChanged(vm => vm.SelectedHeadset, false)
                .Where(selectedHeadset => selectedHeadset?.IsSelected == false)
                .Subscribe(item => devicesRepo.SelectDevice(item?.Device?.Id ?? string.Empty))
                .DisposeWith(subscriptions);

            // BLF

            settingsService.Get(SettingsRegistry.ShowBlfPanel)
                .Take(1)
                .Subscribe(showBlf => ShowBlfPanel = showBlf)
                .DisposeWith(subscriptions);

            // ConcatMap saves each panel toggle in order.
            this.WhenValueChanged(vm => vm.ShowBlfPanel, false)
                .ConcatMap(show => settingsService.Save(SettingsRegistry.ShowBlfPanel, show))
                .Subscribe()
                .DisposeWith(subscriptions);

            // The stored enum is cast to an int index for binding, and the save below casts it
            // back.
            settingsService.Get(SettingsRegistry.BlfViewOption)
                .Take(1)
                .Subscribe(option => CurrentBlfViewOption = (int)option)
                .DisposeWith(subscriptions);
            
            // Casts the index back to SelectedBlfViewOption before saving.
            this.WhenValueChanged(vm => vm.CurrentBlfViewOption, false)
                .ConcatMap(show => settingsService.Save(SettingsRegistry.BlfViewOption, (SelectedBlfViewOption)show))
                .Subscribe()
                .DisposeWith(subscriptions);
            
            // dialer controls

            settingsService.Get(SettingsRegistry.ReplacePlusEnabled)
                .Take(1)
                .Subscribe(enabled => ReplacePlusEnabled = enabled)
                .DisposeWith(subscriptions);

            // Saves the replace-plus toggle, keeping changes in order.
            this.WhenValueChanged(vm => vm.ReplacePlusEnabled, false)
                .ConcatMap(enabled => settingsService.Save(SettingsRegistry.ReplacePlusEnabled, enabled))
                .Subscribe()
                .DisposeWith(subscriptions);

            settingsService.Get(SettingsRegistry.ReplacePlusWith)
                .Take(1)
                .Subscribe(substitution => ReplacePlusWith = substitution)
                .DisposeWith(subscriptions);

            // A null substitution is never saved. An empty string is saved.
            this.WhenValueChanged(vm => vm.ReplacePlusWith, false)
                .WhereNotNull()
                .ConcatMap(substitution => settingsService.Save(SettingsRegistry.ReplacePlusWith, substitution))
                .Subscribe()
                .DisposeWith(subscriptions);

            // The save pipeline is subscribed before the read below. If the loaded value differs
            // from the current property, for example stored true over the default false, that
            // value is saved back to the store.
            this.WhenValueChanged(vm => vm.AutoAnswer, false)
                .ConcatMap(enabled =>settingsService.Save(SettingsRegistry.AutoAnswer, enabled))
                .Subscribe()
                .DisposeWith(subscriptions);

            settingsService.Get(SettingsRegistry.AutoAnswer)
                .Take(1)
                .Subscribe(enabled =>
                { 
                    // Setting this triggers the save pipeline subscribed just above.
                    AutoAnswer = enabled;
                })
                .DisposeWith(subscriptions);
            
            // external app

            this.WhenValueChanged(vm => vm.LaunchExternalApp, false)
                .ConcatMap(enabled => settingsService.Save(SettingsRegistry.LaunchExternalApp, enabled))
                .Subscribe()
                .DisposeWith(subscriptions);

            // The save pipeline already exists, so a loaded value that differs from the property
            // is written back.
            settingsService.Get(SettingsRegistry.LaunchExternalApp)
                .Take(1)
                .Subscribe(enabled => LaunchExternalApp = enabled)
                .DisposeWith(subscriptions);

            // Null parameters are skipped, and the read below is saved back when it changes the
            // value.
            this.WhenValueChanged(vm => vm.ParametersToSend, false)
                .WhereNotNull()
                .ConcatMap(p => settingsService.Save(SettingsRegistry.LaunchExternalAppParameters, p))
                .Subscribe()
                .DisposeWith(subscriptions);

            // Reads the stored parameters once per activation.
            settingsService.Get(SettingsRegistry.LaunchExternalAppParameters)
                .Take(1)
                .Subscribe(p => ParametersToSend = p)
                .DisposeWith(subscriptions);

            // Same null guard and save-before-read order as the parameters.
            this.WhenValueChanged(vm => vm.ExtrenalAppPath, false)
                .WhereNotNull()
                .ConcatMap(p => settingsService.Save(SettingsRegistry.LaunchExternalAppPath, p))
                .Subscribe()
                .DisposeWith(subscriptions);

            // Reads the stored external app path once per activation.
            settingsService.Get(SettingsRegistry.LaunchExternalAppPath)
                .Take(1)
                .Subscribe(p => ExtrenalAppPath = p)
                .DisposeWith(subscriptions);

            // The stored enum is held as an int index, and the save below casts it back.
            settingsService.Get(SettingsRegistry.NotifyWhenCallStateOption)
                .Take(1)
                .Subscribe(option => CurrentNotifyWhenOption = (int)option)
                .DisposeWith(subscriptions);
            
            // Casts the index back to SelectedNotifyWhenCallStateOptions before saving.
            this.WhenValueChanged(vm => vm.CurrentNotifyWhenOption, false)
                .ConcatMap(show => settingsService.Save(SettingsRegistry.NotifyWhenCallStateOption, (SelectedNotifyWhenCallStateOptions)show))
                .Subscribe()
                .DisposeWith(subscriptions);

            //dev settings
            settingsService.Get(SettingsRegistry.DebugSettingsActivated)
                .Do(activated => {})
                .ToPropertyEx(this, vm => vm.DebugSettingsActivated)
                .DisposeWith(subscriptions);

            // Reads the verbose logging flag once; the save pipeline is subscribed afterwards.
            settingsService.Get(SettingsRegistry.VerboseLogging)
                .Take(1)
                .Subscribe(enabled => VerboseLogging = enabled)
                .DisposeWith(subscriptions);

            // SwitchMap cancels an unfinished save when the flag changes again.
            this.WhenValueChanged(vm => vm.VerboseLogging, false)
                .SwitchMap(enable => settingsService.Save(SettingsRegistry.VerboseLogging, enable))
                .Subscribe()
                .DisposeWith(subscriptions);

            // Each hot key pair saves before it reads, so a loaded value that differs is written
            // back. SwitchMap keeps only the latest HotKeySetting when saves overlap.
            this.WhenValueChanged(vm => vm.AnswerCallHotKey, false)
                .SwitchMap(hotkeys => settingsService.Save(SettingsRegistry.HotKeyAnswerCall, hotkeys))
                .Subscribe()
                .DisposeWith(subscriptions);

            settingsService.Get(SettingsRegistry.HotKeyAnswerCall)
                .Take(1)
                .Subscribe(hotKeys => AnswerCallHotKey = hotKeys)
                .DisposeWith(subscriptions);

            this.WhenValueChanged(vm => vm.BlindTransferHotKey, false)
                .SwitchMap(hotkeys => settingsService.Save(SettingsRegistry.HotKeyBlindTransfer, hotkeys))
                .Subscribe()
                .DisposeWith(subscriptions);

            settingsService.Get(SettingsRegistry.HotKeyBlindTransfer)
                .Take(1)
                .Subscribe(hotKeys => BlindTransferHotKey = hotKeys)
                .DisposeWith(subscriptions);

            this.WhenValueChanged(vm => vm.OpenDialpadHotKey, false)
                .SwitchMap(hotkeys => settingsService.Save(SettingsRegistry.HotKeyOpenDialpad, hotkeys))
                .Subscribe()
                .DisposeWith(subscriptions);

            settingsService.Get(SettingsRegistry.HotKeyOpenDialpad)
                .Take(1)
                .Subscribe(hotKeys => OpenDialpadHotKey = hotKeys)
                .DisposeWith(subscriptions);

            this.WhenValueChanged(vm => vm.AttendedTransferHotKey, false)
                .SwitchMap(hotkeys => settingsService.Save(SettingsRegistry.HotKeyAttendedTransfer, hotkeys))
                .Subscribe()
                .DisposeWith(subscriptions);

            settingsService.Get(SettingsRegistry.HotKeyAttendedTransfer)
                .Take(1)
                .Subscribe(hotKeys => AttendedTransferHotKey = hotKeys)
                .DisposeWith(subscriptions);

            this.WhenValueChanged(vm => vm.HoldResumeHotKey, false)
                .SwitchMap(hotkeys => settingsService.Save(SettingsRegistry.HotKeyHoldResume, hotkeys))
                .Subscribe()
                .DisposeWith(subscriptions);

            settingsService.Get(SettingsRegistry.HotKeyHoldResume)
                .Take(1)
                .Subscribe(hotKeys => HoldResumeHotKey = hotKeys)
                .DisposeWith(subscriptions);

            this.WhenValueChanged(vm => vm.DivertToVMHotKey, false)
                .SwitchMap(hotkeys => settingsService.Save(SettingsRegistry.HotKeyDivertToVm, hotkeys))
                .Subscribe()
                .DisposeWith(subscriptions);

            settingsService.Get(SettingsRegistry.HotKeyDivertToVm)
                .Take(1)
                .Subscribe(hotKeys => DivertToVMHotKey = hotKeys)
                .DisposeWith(subscriptions);

            this.WhenValueChanged(vm => vm.DeclineHotKey, false)
                .SwitchMap(hotkeys => settingsService.Save(SettingsRegistry.HotKeyDecline, hotkeys))
                .Subscribe()
                .DisposeWith(subscriptions);

            settingsService.Get(SettingsRegistry.HotKeyDecline)
                .Take(1)
                .Subscribe(hotKeys => DeclineHotKey = hotKeys)
                .DisposeWith(subscriptions);

            // Saves the global hot key switch, again subscribed before its read.
            this.WhenValueChanged(vm => vm.HotKeyEnabled, false)
                .SwitchMap(enabled => settingsService.Save(SettingsRegistry.HotKeyEnabled, enabled))
                .Subscribe()
                .DisposeWith(subscriptions);

            settingsService.Get(SettingsRegistry.HotKeyEnabled)
                .Take(1)
                .Subscribe(enabled => HotKeyEnabled = enabled)
                .DisposeWith(subscriptions);

            // Reads the stored value once and binds it into the property.
            settingsService.Get(SettingsRegistry.EchoCancellation)
                .Take(1)
                .BindTo(this, vm => vm.EchoCancellationEnabled)
                .DisposeWith(subscriptions);

            // SwitchMap keeps only the latest echo-cancellation save.
            this.WhenValueChanged(vm => vm.EchoCancellationEnabled, false)
                .SwitchMap(echoCancellation => settingsService.Save(SettingsRegistry.EchoCancellation, echoCancellation))
                .Subscribe()
                .DisposeWith(subscriptions);
        });
    }
    
    /// <summary>
    /// Filled by the phone device pipeline only while the view is active.
    /// </summary>
    public ReadOnlyObservableCollection<PhoneDeviceItem> PhoneDevices => _phoneDevices;
    
    private readonly IThemeSelector _themesService;
    private readonly ILanguageSelector _languageSelector;
    private readonly IAutoStartupService _autoStartupService;
    private readonly ILogger _log;
    private readonly ReadOnlyObservableCollection<PhoneDeviceItem> _phoneDevices;
    private readonly ReadOnlyObservableCollection<DeviceItem> _headsets;

    /// <summary>
    /// Set from the device list's IsSelected flag. Changes are forwarded to the phone device
    /// selector.
    /// </summary>
    [Reactive]
    public PhoneDevice SelectedPhoneDeviceValue { get; set; }

    /// <summary>
    /// Generated from the call list stream. Reads false until that stream first emits.
    /// </summary>
    [ObservableAsProperty]
    public bool CanSelectPhoneDevice { get; }
    
    [Reactive]
    public bool AutoStartEnabled { get; set; }
    
    [Reactive]
    public bool ShowUnregisteredExtensions { get; set; }

    /// <summary>
    /// An index into SelectedTheme; changes apply the theme asynchronously.
    /// </summary>
    [Reactive]
    public int CurrentTheme { get; set; }

    /// <summary>
    /// An index into SelectedLanguage. It is compared with the initial language to decide
    /// RequiresRestart.
    /// </summary>
    [Reactive]
    public int Language { get; set; }

    /// <summary>
    /// Rebuilt whenever the call manager publishes a different capture device list.
    /// </summary>
    public ObservableCollection<MediaDevice> CaptureDevices { get; }

    [Reactive]
    public MediaDevice SelectedCaptureDevice { get; set; }

    public ObservableCollection<MediaDevice> PlaybackDevices { get; }

    [Reactive]
    public MediaDevice SelectedPlaybackDevice { get; set; }

    public ObservableCollection<MediaDevice> AudioOutputDevices { get; }

    [Reactive]
    public MediaDevice SelectedAudioOutputDevice { get; set; }

    /// <summary>
    /// True while the chosen language differs from the one the app started with.
    /// </summary>
    [ObservableAsProperty]
    public bool RequiresRestart { get; }

    public ICommand Restart { get; }

    [Reactive]
    public bool TapiIntegrationEnabled { get; set; }

    [ObservableAsProperty]
    public bool TapiIntegrationConnected { get; }

    /// <summary>
    /// A localized string derived from the TAPI enabled flag and the connection state.
    /// </summary>
    [ObservableAsProperty]
    public string TapiIntegrationStatus { get; }

    [Reactive]
    public bool HeadsetIntegrationEnabled { get; set; }

    public ReadOnlyObservableCollection<DeviceItem> Headsets => _headsets;

    /// <summary>
    /// Null when the repository reports no selected headset item.
    /// </summary>
    [Reactive]
    public DeviceItem? SelectedHeadset { get; set; }
    
    
    [Reactive] 
    public bool ShowBlfPanel { get; set; }

    /// <summary>
    /// An int index of SelectedBlfViewOption.
    /// </summary>
    [Reactive] 
    public int CurrentBlfViewOption { get; set; }
    
    
    
    /// <summary>
    /// Saved on every non-null change.
    /// </summary>
    [Reactive] 
    public string ReplacePlusWith { get; set; }

    [Reactive] 
    public bool ReplacePlusEnabled { get; set; }

    [Reactive] 
    public bool AutoAnswer { get; set; }
    
    [Reactive] 
    public bool LaunchExternalApp { get; set; }

    [Reactive] 
    public string ParametersToSend { get; set; }

    /// <summary>
    /// The path saved under LaunchExternalAppPath.
    /// </summary>
    [Reactive] 
    public string ExtrenalAppPath { get; set; }

    /// <summary>
    /// An int index of SelectedNotifyWhenCallStateOptions.
    /// </summary>
    [Reactive] 
    public int CurrentNotifyWhenOption { get; set; }

    [Reactive]
    public bool EchoCancellationEnabled { get; set; }

    /// <summary>
    /// Each hot key property maps to its own HotKey setting and is saved as a whole HotKeySetting.
    /// </summary>
    [Reactive]
    public HotKeySetting OpenDialpadHotKey { get; set; }

    [Reactive]
    public HotKeySetting AnswerCallHotKey { get; set; }

    [Reactive]
    public HotKeySetting BlindTransferHotKey { get; set; }

    [Reactive]
    public HotKeySetting AttendedTransferHotKey { get; set; }

    [Reactive]
    public HotKeySetting HoldResumeHotKey { get; set; }

    [Reactive]
    public HotKeySetting DivertToVMHotKey { get; set; }

    [Reactive]
    public HotKeySetting DeclineHotKey { get; set; }

    /// <summary>
    /// Stored under HotKeyEnabled.
    /// </summary>
    [Reactive]
    public bool HotKeyEnabled { get; set; }

    /// <summary>
    /// Follows the store continuously, since there is no Take(1).
    /// </summary>
    [ObservableAsProperty]
    public bool DebugSettingsActivated { get; }

    [Reactive]
    public bool VerboseLogging { get; set; }

    /// <summary>
    /// Takes the desired bool status. It is disposed with the activation subscriptions on
    /// deactivation.
    /// </summary>
    public readonly ICommand ToggleAutoStart;

    /// <summary>
    /// Takes the current value as its parameter and saves its negation.
    /// </summary>
    public readonly ICommand ToggleShowUnregisteredExtensions;

    /// <summary>
    /// Restores every setting whose key starts with "app.debug".
    /// </summary>
    public ICommand ResetDebugDefaults { get; }

    public ICommand OpenDebugWindow { get; }

    public ICommand CrashTheApp { get; }

    public bool ShowDevSettings { get; }

    /// <summary>
    /// Drives the WhenActivated block registered in the constructor.
    /// </summary>
    public ViewModelActivator Activator { get; }
}
