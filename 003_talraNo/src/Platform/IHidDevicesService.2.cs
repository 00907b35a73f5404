using System.Collections.Immutable;
using System.Threading.Tasks;

namespace _talraNo.Platform
{
    /// <summary>
    /// Lists devices for a vendor id, narrowed by device type.
    /// </summary>
    public interface IHidDevicesService
    {
        Task<ImmutableArray<HidDeviceInfo>> GetHidDevicesAsync(int vendorId, HidDeviceType deviceType);
    }
}
