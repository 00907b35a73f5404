/*
 * View model for behavior settings: three toggles are linked to stored settings while the page is
 * active, and auto-start is read from and changed through the auto-start service.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows.Input;
using _BRIVOLIA.Client.Util.Settings;
using _talraNo.Data.Util;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace _talraNo.Data.Settings.UI;

public sealed class BehaviorOptionsSettingsVm : SettingsBaseVm
{
    [Reactive]
    public bool AutoStartEnabled { get; set; }

    [Reactive]
    public bool StopMedia { get; set; }

    [Reactive]
    public bool FocusOnIncomingCall { get; set; }

    [Reactive]
    public bool AutoAnswer { get; set; }

    public ICommand ToggleAutoStart { get; }

    public BehaviorOptionsSettingsVm(ISchedulerProvider schedulerProvider, ILoggerFactory loggerFactory, IAsserts asserts, ISettingsService settingsService, IAutoStartupService autoStartupService) : base(schedulerProvider, loggerFactory, asserts, settingsService)
    {
        // Shows true until the status stream reports after activation.
        AutoStartEnabled = true;

        // The command passes its bool straight to SetStatusAsync and can run only while
        // CanChangeStatusStream last reported true.
        ToggleAutoStart = ReactiveCommand.CreateFromTask<bool>(autoStartupService.SetStatusAsync, autoStartupService.CanChangeStatusStream);

        this.WhenActivated(subscriptions =>
        {
            // Status updates go to the main scheduler and stop on deactivation.
            autoStartupService.CurrentStatusStream.ObserveOn(schedulerProvider.Main).Subscribe(isAutoStartEnabled =>
            {
                AutoStartEnabled = isAutoStartEnabled;
            }).DisposeWith(subscriptions);

            // Each call links one registry entry to a property, with cleanup tied to this
            // activation.
            settingsService.Handle(this, subscriptions, SettingsRegistry.StopMedia, vm => vm.StopMedia);
            settingsService.Handle(this, subscriptions, SettingsRegistry.FocusOnIncomingCall, vm => vm.FocusOnIncomingCall);
            settingsService.Handle(this, subscriptions, SettingsRegistry.AutoAnswer, vm => vm.AutoAnswer);
        });
    }
}
