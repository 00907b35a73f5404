/*
 * Builds a hot, replayed list of the active profile's phone devices, each flagged as selected or
 * not. The list comes from combining the profile's device stream with a requested selection. That
 * selection is first the saved setting, then each SelectDevice request, which is persisted before
 * it takes effect. Switching profile restarts the whole chain. SelectedDeviceStream is derived
 * from the list and yields only the selected device.
 */
using _talraNo.Data.Dialer;
using _talraNo.Data.Profiles;
using _talraNo.Data.Settings;
using _talraNo.Data.Util;
using Serilog;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Unit = System.Reactive.Unit;

namespace _talraNo.Telephony.Phones
{
    public sealed class PhoneDeviceSelectorImpl : IPhoneDeviceSelector
    {
        private readonly ILogger _logger;
        /// <summary>
        /// A plain subject keeps nothing, so a SelectDevice call made before the saved setting has
        /// loaded for the current profile is lost.
        /// </summary>
        private readonly Subject<PhoneDevice> _selectSubj = new();

        public PhoneDeviceSelectorImpl(
            IProfileRegistry profileRegistry,
            IPhoneControlService phoneControlService,
            IProfileSettingsService settingsService,
            ILoggerFactory loggerFactory)
        {
            _logger = loggerFactory.Get<PhoneDeviceSelectorImpl>();

            // Takes one value of the saved selection. If it equals Default, it falls back to the
            // PhoneDevice setting with an empty Ip. Take(1) makes both branches complete, which
            // Concat needs before it moves on to user requests.
            Func<string, IObservable<SelectedPhoneDeviceSetting>> loadLastSaved = profileGuid =>
            {
                return settingsService.Load(profileGuid, ProfileSettingsRegistry.SelectedPhoneDevice)
                    .Do(loaded =>
                    {
                        _logger.Debug("Loaded - {DeviceUserAgent}", loaded);
                    })
                    .Take(1)
                    .SwitchMap(loaded =>
                    {
                        if (loaded != SelectedPhoneDeviceSetting.Default)
                        {
                            return Observable.Return(loaded);
                        }
                        return settingsService
                            .Load(profileGuid, ProfileSettingsRegistry.PhoneDevice)
                            .Take(1)
                            .Select(deviceUserAgent => new SelectedPhoneDeviceSetting(deviceUserAgent, string.Empty));
                    });
            };

            // A new pipeline is built on each call, so each profile switch starts a fresh
            // DistinctUntilChanged that ignores repeated requests for the same UserAgent and Ip
            // pair.
            Func<IObservable<SelectedPhoneDeviceSetting>> selectedStream = () => _selectSubj
                .Select(phone => new SelectedPhoneDeviceSetting(phone.UserAgent, phone.Ip))
                .DistinctUntilChanged()
                .Do(userAgent =>
                {
                    _logger.Debug("Requested by user - {DeviceUserAgent}", userAgent);
                });

            // The request is passed on only after Save emits, so the shown selection changes once
            // persistence reports back.
            Func<SelectedPhoneDeviceSetting, string, IObservable<SelectedPhoneDeviceSetting>> saveUserAgent =
                (userAgent, profileGuid) =>
                    settingsService.Save(profileGuid, ProfileSettingsRegistry.SelectedPhoneDevice, userAgent)
                        .Select(_ => userAgent);

            var selectedDeviceStream = profileRegistry.GetActiveProfileGuidStream()
                .SwitchMap(profileGuid =>
                {
                    // With no active profile, the list is empty, so SelectedDeviceStream yields
                    // null.
                    if (profileGuid is null)
                    {
                        return Observable.Return(ReadOnlyList<PhoneDeviceItem>.Empty);
                    }

                    // CombineLatest emits nothing until both a device list and a request exist.
                    // After that, a new device list is matched against the latest request.
                    return phoneControlService.CreatePhonesStream(profileGuid)
                        .CombineLatest(
                            Observable.Concat(
                                loadLastSaved(profileGuid),
                                selectedStream().SwitchMap(userAgent => saveUserAgent(userAgent, profileGuid))),
                            (devs, requestedDev) =>
                            {
                                PhoneDevice? selected =
                                    devs.FirstOrDefault(dev => dev.UserAgent == requestedDev.UserAgent &&
                                                               dev.Ip == requestedDev.Ip) ??
                                    devs.FirstOrDefault(dev => dev.UserAgent == requestedDev.UserAgent) ??
                                    devs.FirstOrDefault(dev => dev.IsSelf);

                                var items = devs
                                    .Select(d =>
                                    {
                                        // Reference comparison ensures that at most one item is
                                        // marked, even when two device records are value-equal.
                                        bool isSelected = ReferenceEquals(selected, d);
                                        return new PhoneDeviceItem(d, isSelected);
                                    })
                                    .ToReadOnlyList();

                                // The guard skips the item scan when verbose logging is off.
                                if (_logger.IsEnabled(Serilog.Events.LogEventLevel.Verbose))
                                {
                                    string? activeDevUserAgent = items.FirstOrDefault(d => d.IsSelected)?.Device?.UserAgent;
                                    _logger.Verbose("Requested: {RequestedPhoneDevice}, selected: {SelectedPhoneDevice}, all items: {PhoneDeviceItems}",
                                        requestedDev, activeDevUserAgent, items);
                                }

                                return items;
                            });
                })
                .DistinctUntilChanged();

            // Connecting here subscribes at once and for the object's lifetime, and Replay(1)
            // hands the latest list to each late subscriber.
            IConnectableObservable<ReadOnlyList<PhoneDeviceItem>> connected = selectedDeviceStream.Replay(1);
            connected.Connect();
            ItemsStream = connected;

            // Record equality suppresses repeats when a new list keeps the same selected device.
            // RefCount shares one subscription among the current subscribers.
            SelectedDeviceStream = ItemsStream
                .Select(items => items.FirstOrDefault(d => d.IsSelected)?.Device)
                .DistinctUntilChanged()
                .Replay(1)
                .RefCount();
        }

        public IObservable<ReadOnlyList<PhoneDeviceItem>> ItemsStream { get; }

        public IObservable<PhoneDevice?> SelectedDeviceStream { get; }

        public void SelectDevice(PhoneDevice device)
        {
            _selectSubj.OnNext(device);
        }
    }
}
