/*
 * Per-vendor device repo: state stream, selection by id, enabled flag, and its Vendor.
 */
namespace _talraNo.Headsets;

public interface IVendorDevicesRepo
{
    IObservable<DeviceRepoState> StateStream { get; }

    void SelectDevice(string deviceId);

    IObservable<bool> IsEnabled { get; }

    void SetEnabled(bool enabled);

    Vendor Vendor { get; }
}
