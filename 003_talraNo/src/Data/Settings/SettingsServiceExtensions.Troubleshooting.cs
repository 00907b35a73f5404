/*
 * Links boolean properties of TroubleshootingSettingsVm to stored settings. BindProperty makes a
 * property follow the setting's stream one way. Handle seeds the property from the setting once,
 * then saves every later change of the property back.
 */
using _BRIVOLIA.Client.Util.Settings;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using System;
using System.Linq.Expressions;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using _talraNo.Data.Profiles.UI;
using _talraNo.Data.Settings.UI;
using _talraNo.Data.Util;
using DynamicData.Binding;

namespace _talraNo.Data.Settings;

#region TroubleshootingSettingsVm
public static partial class SettingsServiceExtensions {
    public static void BindProperty(this ISettingsService settingsService,
        TroubleshootingSettingsVm source,
        System.Reactive.Disposables.CompositeDisposable subscriptions,
        BoolSettingDescriptor setting,
        Expression<Func<TroubleshootingSettingsVm, bool>> propertyAccessor) {
        // ToPropertyEx backs a ReactiveUI.Fody ObservableAsProperty and follows every new stored
        // value until subscriptions is disposed.
        settingsService.Get(setting).ToPropertyEx(source, propertyAccessor)
            .DisposeWith(subscriptions);
    }
}
#endregion

#region TroubleshootingSettingsVm
public static partial class SettingsServiceExtensions {
    public static void Handle(this ISettingsService settingsService,
        TroubleshootingSettingsVm source,
        System.Reactive.Disposables.CompositeDisposable subscriptions,
        BoolSettingDescriptor setting,
        Expression<Func<TroubleshootingSettingsVm, bool>> propertyAccessor) {
        // Take(1) copies only the first stored value, so later changes to the setting do not
        // overwrite what the user edits.
        settingsService.Get(setting).Take(1).BindTo(source, propertyAccessor)
            .DisposeWith(subscriptions);

        // WhenValueChanged also emits the current value when subscribed, so the seeded value is
        // saved once; SwitchMap abandons a save still running when a newer value comes.
        source
            .WhenValueChanged(propertyAccessor)
            .SwitchMap(value => settingsService.Save(setting, value))
            .Subscribe()
            .DisposeWith(subscriptions);
    }
}
#endregion
