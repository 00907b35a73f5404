/*
 * Three dealing stages run in order from 0 to 2, starting at NotDealt.
 */
using ProtoBuf;
using ProtoBuf.Meta;
namespace MyPhone.Notifications
{
    [global::ProtoBuf.ProtoContract()]
    public enum QueueCallDealStatus
    {
        NotDealt = 0,
        Dealing = 1,
        Dealt = 2
    }
}
