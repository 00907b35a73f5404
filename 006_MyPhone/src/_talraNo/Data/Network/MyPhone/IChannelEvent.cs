/*
 * Events a channel stream yields: a Start marker, or a Message wrapping a GenericMessage.
 */
using MyPhone.Notifications;

namespace _talraNo.Data.Network.MyPhone;

public interface IChannelEvent
{
    public record Start : IChannelEvent;

    public record Message(GenericMessage gm) : IChannelEvent;
}
