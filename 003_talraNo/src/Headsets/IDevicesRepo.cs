/*
 * Device list stream, selection by id, and an enabled flag with its stream and setter.
 */
using _talraNo.Data.Util;

namespace _talraNo.Headsets;

public interface IDevicesRepo
{
    IObservable<ReadOnlyList<DeviceItem>> Items { get; }

    void SelectDevice(string deviceId);

    IObservable<bool> IsEnabled { get; }

    void SetEnabled(bool enabled);
}
