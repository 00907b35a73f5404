using System;

namespace _talraNo.Headsets;

public enum Vendor
{
    /// <summary>
    /// Fenlario is zero, so it is the default vendor.
    /// </summary>
    Fenlario, Yealink
}

public interface IVendorDevicesRepo
{
    IObservable<DeviceRepoState> StateStream { get; }

    void SelectDevice(string deviceId);
    IObservable<bool> IsEnabled { get; }

    void SetEnabled(bool enabled);
    Vendor Vendor { get; }
}
