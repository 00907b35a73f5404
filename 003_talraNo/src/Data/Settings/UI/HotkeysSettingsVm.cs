using _BRIVOLIA.Client.Util.Settings;
using _talraNo.Data.Util;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace _talraNo.Data.Settings.UI;

/// <summary>
/// View model for the hotkey settings panel. Each shortcut and the master switch is bound to its
/// stored setting only while the view is active.
/// </summary>
public sealed class HotkeysSettingsVm : SettingsBaseVm
{
    public bool ShowDevSettings { get; }

    [Reactive]
    public HotKeySetting CopyFromClipboard { get; set; }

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

    [Reactive]
    public HotKeySetting ToggleBlacklistingEmulationHotKey { get; set; }

    [Reactive]
    public bool HotKeyEnabled { get; set; }

    public HotkeysSettingsVm(ISchedulerProvider schedulerProvider, ILoggerFactory loggerFactory, IAsserts asserts, ISettingsService settingsService)
        : base(schedulerProvider, loggerFactory, asserts, settingsService)
    {
        // Bindings are made on activation so they are disposed with the subscriptions when the
        // view deactivates and are rebuilt on the next activation.
        this.WhenActivated((subscriptions) =>
        {
            // Each Handle call ties one registry entry to one property. The registry key and the
            // property must match, or a shortcut would read or write another action's setting.
            settingsService.Handle(this, subscriptions, SettingsRegistry.CopyFromClipboard, vm => vm.CopyFromClipboard);
            settingsService.Handle(this, subscriptions, SettingsRegistry.HotKeyOpenDialpad, vm => vm.OpenDialpadHotKey);
            settingsService.Handle(this, subscriptions, SettingsRegistry.HotKeyAnswerCall, vm => vm.AnswerCallHotKey);
            settingsService.Handle(this, subscriptions, SettingsRegistry.HotKeyBlindTransfer, vm => vm.BlindTransferHotKey);
            settingsService.Handle(this, subscriptions, SettingsRegistry.HotKeyAttendedTransfer, vm => vm.AttendedTransferHotKey);
            settingsService.Handle(this, subscriptions, SettingsRegistry.HotKeyHoldResume, vm => vm.HoldResumeHotKey);
            settingsService.Handle(this, subscriptions, SettingsRegistry.HotKeyDivertToVm, vm => vm.DivertToVMHotKey);
            settingsService.Handle(this, subscriptions, SettingsRegistry.HotKeyDecline, vm => vm.DeclineHotKey);
            settingsService.Handle(this, subscriptions, SettingsRegistry.HotKeyToggleBlacklistingEmulation, vm => vm.ToggleBlacklistingEmulationHotKey);
            // The master switch is bound like the shortcuts, so turning it off changes only this
            // setting, not the stored key combinations.
            settingsService.Handle(this, subscriptions, SettingsRegistry.HotKeyEnabled, vm => vm.HotKeyEnabled);
        });
    }
}
