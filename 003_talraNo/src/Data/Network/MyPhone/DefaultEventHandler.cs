/*
 * Forwards the parser's start and message callbacks to the given action as channel events; ADDP
 * and NOT AUTH use the interface's empty defaults.
 */
using MyPhone.Notifications;

namespace _talraNo.Data.Network.MyPhone;

// Default event handler
internal class DefaultEventHandler(Action<IChannelEvent> action) : MyPhoneProtocolParser.IEventHandler
{
    public void OnStart()
    {
        action(new IChannelEvent.Start());
    }

    public void OnMessage(GenericMessage gm)
    {
        action(new IChannelEvent.Message(gm));
    }
}
