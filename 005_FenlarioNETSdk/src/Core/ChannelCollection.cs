using System.Collections.Generic;
using System.Linq;
using Fenlario.NET.Sdk.Core.Types;

namespace Fenlario.NET.Sdk.Core;

/// <summary>
/// A connection's channels, looked up by the channel type asked for; the first match wins.
/// </summary>
internal class ChannelCollection
{
    private readonly IReadOnlyList<ICommunicationChannel> channels;

    public ChannelCollection(IReadOnlyList<ICommunicationChannel> channels)
    {
        this.channels = channels;
    }

    public bool TryGet<T>(out T channel) where T : class, ICommunicationChannel
    {
        channel = channels.OfType<T>().FirstOrDefault();
        return channel != null;
    }
}
