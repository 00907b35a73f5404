using Fenlario.NET.Sdk.Core.Types;

namespace Fenlario.NET.Sdk.Comm.Hid;

/// <summary>
/// A connection's HID channel as one of its communication channels.
/// </summary>
internal class HidChannel : ICommunicationChannel
{
    public HidChannel(IHidChannel channel)
    {
        Channel = channel;
    }

    public IHidChannel Channel { get; }

    public string Description => "HID";
}
