/*
 * An immutable snapshot of the known devices, the active device, the desired device id and whether
 * the first search has finished.
 */
using System.Linq;
using _talraNo.Data.Util;
using Device  = _talraNo.Data.Util.Device;

namespace _talraNo.Headsets;

public record DeviceRepoState(
    ReadOnlyList<Device> Devices,
    Device               ActiveDevice,
    string               DesiredDeviceId,
    bool                 InitialSearchCompleted)
{
    public static readonly DeviceRepoState Initial = new (
        ReadOnlyList<Device>.Empty,
        null,
        string.Empty,
        InitialSearchCompleted : false);

    public static readonly DeviceRepoState Empty = new (
        ReadOnlyList<Device>.Empty,
        null,
        string.Empty,
        true);

    /// <summary>
    /// Looks up the desired id in the current list, and is null when that id is absent or Devices
    /// is null.
    /// </summary>
    public Device? DesiredDevice => Devices?.FirstOrDefault(dev => dev.Id == DesiredDeviceId);
}
