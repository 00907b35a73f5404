using System;
using _talraNo.Data.Util;

namespace _talraNo.Headsets;

/// <summary>
/// Provides a list of devices to select from.
/// One device must always be selected.
/// </summary>
public interface IDevicesRepo
{
    IObservable<ReadOnlyList<DeviceItem>> Items { get; }

    void SelectDevice(string deviceId);
    
    IObservable<bool> IsEnabled { get; }

    /// <summary>
    /// Enabling is separate from selection. IsEnabled reflects the current flag.
    /// </summary>
    void SetEnabled(bool enabled);
}
