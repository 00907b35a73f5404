/*
 * Contract for rebooting a given device asynchronously.
 */
using System.Threading.Tasks;
using Fenlario.NET.Sdk.Core.Types;

namespace Fenlario.NET.Sdk.Maintenance;

public interface IDeviceRebooter
{
    Task Reboot(IDevice device);
}
