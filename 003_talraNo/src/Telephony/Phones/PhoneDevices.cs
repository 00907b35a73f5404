/*
 * Publishes the phone devices of the active profile, with one marked as selected, and also
 * publishes that selected device. Each change of the active profile GUID restarts the pipeline.
 * For that profile, the saved device user agent is loaded once, then followed by user choices from
 * SelectDevice, and each choice is saved before it is used. The requested user agent is combined
 * with the profile's live phone list to flag the matching device. The item list is cached and
 * replayed to later subscribers.
 */
using System;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using _talraNo.Data.Dialer;
using _talraNo.Data.Profiles;
using _talraNo.Data.Settings;
using _talraNo.Data.Util;

namespace _talraNo.Telephony.Phones;

public record PhoneDevice(
    string ProfileGuid,
    int Id,
    string UserAgent,
    string Contact,
    bool UaCSTA,
    bool IsSelf,
    string Name,
    PhoneDeviceType Type
);

public record CorrelationId(string Dn, string CallerId);

/// <summary>
/// Equality and hashing use only LcId and DeviceContact, so two instances with different
/// CorrelationId values still count as equal.
/// </summary>
public class LcDevice : IEquatable<LcDevice>
{
    private int lcId;
    private CorrelationId correlationId;
    private string deviceContact;

    public LcDevice(int lcId, CorrelationId correlationId, string deviceContact)
    {
        this.lcId = lcId;
        this.correlationId = correlationId;
        this.deviceContact = deviceContact;
    }

    public int LcId => lcId;
    public CorrelationId CorrelationId => correlationId;
    public string DeviceContact => deviceContact;

    public override bool Equals(object obj)
    {
        return obj is LcDevice device &&
               LcId == device.LcId &&
               DeviceContact == device.DeviceContact;
    }

    public bool Equals(LcDevice other)
    {
        return other != null &&
               LcId == other.LcId &&
               DeviceContact == other.DeviceContact;
    }

    public override int GetHashCode()
    {
        return HashCode.Combine(LcId, DeviceContact);
    }
}

public class PhoneDeviceSelectorImpl : IPhoneDeviceSelector
{
    private readonly Serilog.ILogger _logger;
    /// <summary>
    /// Carries choices from SelectDevice into the profile pipeline. It keeps no past values, so a
    /// choice is lost if the pipeline is not subscribed to it when the choice is made.
    /// </summary>
    private readonly Subject<PhoneDevice> _selectSubj = new();

    public IObservable<ReadOnlyList<PhoneDeviceItem>> ItemsStream { get; }
    public IObservable<PhoneDevice> SelectedDeviceStream { get; }

    public PhoneDeviceSelectorImpl(
        IProfileRegistry profileRegistry,
        IPhoneControlService phoneControlService,
        IProfileSettingsService settingsService,
        ILoggerFactory loggerFactory)
    {
        _logger = loggerFactory.Get<PhoneDeviceSelectorImpl>();
        
        var itemsStream = profileRegistry.GetActiveProfileStreamGuid()
            .SwitchMap(profileGuid =>
            {
                // With no active profile an empty list is emitted, so SelectedDeviceStream then
                // yields null.
                if (profileGuid == null)
                {
                    return Observable.Return(ReadOnlyList<PhoneDeviceItem>.Empty);
                }

                var savedPhoneDeviceSetting = settingsService
                    .Load(profileGuid, ProfileSettingsRegistry.PhoneDevice)
                    .Do(loaded => { _logger.Debug("Loaded - {DeviceUserAgent}", loaded); })
                    // Completing the observable is necessary to pass
                    // the rest control to the user selected phone device.
                    .Take(1);
                
                // SwitchMap means a newer choice drops a save that is still pending, so only the
                // latest choice is emitted once its save completes.
                var userSetDevice = _selectSubj
                    .Select(phone => phone.UserAgent)
                    .Do(userAgent =>
                    {
                        _logger.Debug("Requested by user - {DeviceUserAgent}", userAgent);
                    })
                    .SwitchMap(userAgent =>
                        settingsService.Save(profileGuid, ProfileSettingsRegistry.PhoneDevice, userAgent)
                            .Select(_ => userAgent)
                    );

                // Concat subscribes to user choices only after the saved setting completes, which
                // is why Take(1) is needed above. Choices made before that are ignored.
                var requestedDeviceProfileStream = Observable.Concat(savedPhoneDeviceSetting, userSetDevice);
                
                // Nothing is emitted until both the phone list and a requested user agent exist.
                // After that, a change in either one rebuilds the whole list.
                var itemsViewStream =
                    phoneControlService.CreatePhonesStream(profileGuid)
                        .CombineLatest(
                            requestedDeviceProfileStream,
                            (devs, requestedDev) =>
                            {
                                var result = ReadOnlyList.ToReadOnlyList(devs.Select(d =>
                                {
                                    // If the request is empty, the device with IsSelf is flagged.
                                    // If the request is "X", every device whose UserAgent is "X"
                                    // is flagged, and no device is flagged when none matches.
                                    var setAsSelected = requestedDev.IsEmpty()
                                        ? d.IsSelf
                                        : d.UserAgent == requestedDev;
                                    return new PhoneDeviceItem(d, setAsSelected);
                                }));
                                // The check keeps the search and the log formatting off the path
                                // unless verbose logging is on.
                                if (_logger.IsEnabled(Serilog.Events.LogEventLevel.Verbose))
                                {
                                    var selectedUa = result.FirstOrDefault(d => d.IsSelected)?.Device?.UserAgent;
                                    _logger.Verbose("Requested: {RequestedPhoneDevice}, selected: {SelectedPhoneDevice}, all items: {PhoneDeviceItems}", requestedDev, selectedUa, result);
                                }
                                return result;
                            }
                        );

                return itemsViewStream;
            })
            .DistinctUntilChanged()
            .Replay(1);

        // Connect starts the pipeline at once and caches the latest list before anyone subscribes.
        itemsStream.Connect();
        ItemsStream = itemsStream;

        // Takes the first flagged item, or null when none is flagged. RefCount shares one upstream
        // subscription among the current subscribers.
        SelectedDeviceStream = ItemsStream
            .Select(items => items.FirstOrDefault(d => d.IsSelected)?.Device)
            .DistinctUntilChanged()
            .Replay(1)
            .RefCount();
    }

    public void SelectDevice(PhoneDevice device)
    {
        _selectSubj.OnNext(device);
    }
}
