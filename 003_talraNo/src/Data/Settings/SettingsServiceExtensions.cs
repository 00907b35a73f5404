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

public static partial class SettingsServiceExtensions {
    /// <summary>
    /// Streams the primary setting while it has a stored value. Otherwise it streams the fallback
    /// setting, and if neither is stored it emits the primary descriptor's default, not the
    /// fallback's.
    /// </summary>
    public static IObservable<bool> GetWithFallback(
        this ISettingsService settingsService,
        BoolSettingDescriptor descriptor,
        BoolSettingDescriptor fallbackDescriptor) {
        // SwitchMap drops the inner stream whenever presence changes, so a value saved later under
        // the primary key takes over from the fallback.
        return settingsService.HasValue(descriptor).SwitchMap(hasValue => {
            if (hasValue) {
                return settingsService.Get<bool>(descriptor);
            }

            return settingsService.HasValue(fallbackDescriptor).SwitchMap(hasFallbackValue => hasFallbackValue
                ? settingsService.Get<bool>(fallbackDescriptor)
                : Observable.Return(descriptor.DefaultValue));
        });
    }

    /// <summary>
    /// Moves a value from a deprecated string setting into its serialized replacement the first
    /// time it is read, then streams the new setting.
    /// </summary>
    public static IObservable<T> MigrateAndGet<T>(
        this ISettingsService settingsService,
        SerializedSettingDescriptor<T> setting,
        StringSettingDescriptor deprecatedSetting,
        Func<string, T> migrationFunc) {
        // Zip pairs the first presence result of each key. Switch then follows the stream chosen
        // for that pair and drops the previous choice when a new pair arrives.
        return Observable
            .Zip(
                settingsService.HasValue(setting),
                settingsService.HasValue(deprecatedSetting),
                (hasNew, hasDeprecated) => {
                    // An existing new value always wins over the deprecated one. When neither key
                    // is stored this also reads the new setting, so its default comes through and
                    // migrationFunc is never called.
                    if (hasNew || hasDeprecated == false) {
                        return settingsService.Get<T>(setting);
                    }

                    // Take(1) runs the migration once, on the current deprecated value. Without
                    // it, each later change to the old key would overwrite the new setting again.
                    return settingsService
                        .Get<string>(deprecatedSetting)
                        .Take(1)
                        .SwitchMap(guid => {
                            // migrationFunc receives the raw stored string. Any exception it
                            // throws ends the returned stream with an error.
                            var migratedValue = migrationFunc(guid);
                            // Reading only after Save completes keeps subscribers from first
                            // seeing the default of the new setting.
                            return settingsService
                                .Save(setting, migratedValue)
                                .SwitchMap(_ => { return settingsService.Get<T>(setting); });
                        });
                })
            .Switch();
    }
}

#region SettingsMenuVm
public static partial class SettingsServiceExtensions {
    /// <summary>
    /// Exposes a bool setting as a read-only property that keeps following every stored change
    /// until subscriptions is disposed.
    /// </summary>
    public static void BindProperty(this ISettingsService settingsService,
        SettingsMenuVm source,
        System.Reactive.Disposables.CompositeDisposable subscriptions,
        BoolSettingDescriptor setting,
        Expression<Func<SettingsMenuVm, bool>> propertyAccessor) {
        settingsService.Get(setting).ToPropertyEx(source, propertyAccessor)
            .DisposeWith(subscriptions);
    }
}
#endregion

#region GeneralOptionsSettingsVm
public static partial class SettingsServiceExtensions {
    /// <summary>
    /// Pushes each stored value into the property one way; edits to the property are never saved
    /// from here.
    /// </summary>
    public static void BindValue(this ISettingsService settingsService,
        GeneralOptionsSettingsVm source,
        System.Reactive.Disposables.CompositeDisposable subscriptions,
        BoolSettingDescriptor setting,
        Expression<Func<GeneralOptionsSettingsVm, bool>> propertyAccessor) {
        settingsService.Get(setting)
            .BindTo(source, propertyAccessor)
            .DisposeWith(subscriptions);
    }
}
#endregion

#region AudioOptionsSettingsVm
public static partial class SettingsServiceExtensions {
    /// <summary>
    /// Two-way binding: only the stored value at load time is copied in, after which property
    /// changes are written back.
    /// </summary>
    public static void Handle(this ISettingsService settingsService,
        AudioOptionsSettingsVm source,
        System.Reactive.Disposables.CompositeDisposable subscriptions,
        BoolSettingDescriptor setting,
        Expression<Func<AudioOptionsSettingsVm, bool>> propertyAccessor) {
        // Take(1) keeps later store updates from reaching the screen, so a save cannot echo back
        // into the property it came from.
        settingsService.Get(setting).Take(1).BindTo(source, propertyAccessor)
            .DisposeWith(subscriptions);

        // WhenValueChanged also emits the current value when it subscribes, so the loaded value is
        // saved back once. SwitchMap drops an unfinished save when a newer value arrives.
        source
            .WhenValueChanged(propertyAccessor)
            .SwitchMap(value => settingsService.Save(setting, value))
            .Subscribe()
            .DisposeWith(subscriptions);
    }
}
#endregion

#region GeneralOptionsSettingsVm
public static partial class SettingsServiceExtensions {
    public static void Handle(this ISettingsService settingsService,
        GeneralOptionsSettingsVm source,
        System.Reactive.Disposables.CompositeDisposable subscriptions,
        BoolSettingDescriptor setting,
        Expression<Func<GeneralOptionsSettingsVm, bool>> propertyAccessor) {
        settingsService.Get(setting).Take(1).BindTo(source, propertyAccessor)
            .DisposeWith(subscriptions);

        source
            .WhenValueChanged(propertyAccessor)
            .SwitchMap(value => settingsService.Save(setting, value))
            .Subscribe()
            .DisposeWith(subscriptions);
    }
}
#endregion

#region GeneralOptionsSettingsVm
public static partial class SettingsServiceExtensions {
    public static void Handle(this ISettingsService settingsService,
        GeneralOptionsSettingsVm source,
        System.Reactive.Disposables.CompositeDisposable subscriptions,
        StringSettingDescriptor setting,
        Expression<Func<GeneralOptionsSettingsVm, string>> propertyAccessor) {
        settingsService.Get(setting).Take(1).BindTo(source, propertyAccessor)
            .DisposeWith(subscriptions);

        source
            .WhenValueChanged(propertyAccessor)
            .SwitchMap(value => settingsService.Save(setting, value))
            .Subscribe()
            .DisposeWith(subscriptions);
    }
}
#endregion

#region GeneralOptionsSettingsVm
public static partial class SettingsServiceExtensions {
    /// <summary>
    /// Unlike Handle, this keeps following every stored change. Each value pushed in is then also
    /// saved back by the second subscription.
    /// </summary>
    public static void TrackAndHandle<T>(this ISettingsService settingsService,
        GeneralOptionsSettingsVm source,
        System.Reactive.Disposables.CompositeDisposable subscriptions,
        EnumSettingDescriptor<T> setting,
        Expression<Func<GeneralOptionsSettingsVm, T>> propertyAccessor)
        where T : struct, Enum {
        settingsService.Get(setting).BindTo(source, propertyAccessor)
            .DisposeWith(subscriptions);

        source
            .WhenValueChanged(propertyAccessor)
            .SwitchMap(value => settingsService.Save(setting, value))
            .Subscribe()
            .DisposeWith(subscriptions);
    }
}
#endregion

#region LoginPageVm
public static partial class SettingsServiceExtensions {
    public static void Handle(this ISettingsService settingsService,
        LoginPageVm source,
        System.Reactive.Disposables.CompositeDisposable subscriptions,
        StringSettingDescriptor setting,
        Expression<Func<LoginPageVm, string>> propertyAccessor) {
        settingsService.Get(setting).Take(1).BindTo(source, propertyAccessor)
            .DisposeWith(subscriptions);

        source
            .WhenValueChanged(propertyAccessor)
            .SwitchMap(value => settingsService.Save(setting, value))
            .Subscribe()
            .DisposeWith(subscriptions);
    }
}
#endregion

#region IntegrationsSettingsVm
public static partial class SettingsServiceExtensions {
    public static void Handle(this ISettingsService settingsService,
        IntegrationsSettingsVm source,
        System.Reactive.Disposables.CompositeDisposable subscriptions,
        StringSettingDescriptor setting,
        Expression<Func<IntegrationsSettingsVm, string>> propertyAccessor) {
        settingsService.Get(setting).Take(1).BindTo(source, propertyAccessor)
            .DisposeWith(subscriptions);

        source
            .WhenValueChanged(propertyAccessor)
            .SwitchMap(value => settingsService.Save(setting, value))
            .Subscribe()
            .DisposeWith(subscriptions);
    }
}
#endregion

#region HotkeysSettingsVm
public static partial class SettingsServiceExtensions {
    /// <summary>
    /// Works for any serialized type T. Save must accept whatever value the property holds,
    /// including null for reference types.
    /// </summary>
    public static void Handle<T>(this ISettingsService settingsService,
        HotkeysSettingsVm source,
        System.Reactive.Disposables.CompositeDisposable subscriptions,
        SerializedSettingDescriptor<T> setting,
        Expression<Func<HotkeysSettingsVm, T>> propertyAccessor) {
        settingsService.Get(setting).Take(1).BindTo(source, propertyAccessor)
            .DisposeWith(subscriptions);

        source
            .WhenValueChanged(propertyAccessor)
            .SwitchMap(value => settingsService.Save(setting, value))
            .Subscribe()
            .DisposeWith(subscriptions);
    }

}

public static partial class SettingsServiceExtensions {
    public static void Handle(this ISettingsService settingsService,
        HotkeysSettingsVm source,
        System.Reactive.Disposables.CompositeDisposable subscriptions,
        BoolSettingDescriptor setting,
        Expression<Func<HotkeysSettingsVm, bool>> propertyAccessor) {
        settingsService.Get(setting).Take(1).BindTo(source, propertyAccessor)
            .DisposeWith(subscriptions);

        source
            .WhenValueChanged(propertyAccessor)
            .SwitchMap(value => settingsService.Save(setting, value))
            .Subscribe()
            .DisposeWith(subscriptions);
    }
}
#endregion

#region BehaviorOptionsSettingsVm
public static partial class SettingsServiceExtensions {
    public static void Handle(this ISettingsService settingsService,
        BehaviorOptionsSettingsVm source,
        System.Reactive.Disposables.CompositeDisposable subscriptions,
        BoolSettingDescriptor setting,
        Expression<Func<BehaviorOptionsSettingsVm, bool>> propertyAccessor) {
        settingsService.Get(setting).Take(1).BindTo(source, propertyAccessor)
            .DisposeWith(subscriptions);

        source
            .WhenValueChanged(propertyAccessor)
            .SwitchMap(value => settingsService.Save(setting, value))
            .Subscribe()
            .DisposeWith(subscriptions);
    }
}
#endregion
