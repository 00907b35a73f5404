/*
 * Connection states run 0 to 5, and UnknownState holds 0, the value when none is set.
 */
using ProtoBuf;
using ProtoBuf.Meta;
namespace MyPhone.Notifications
{
    [global::ProtoBuf.ProtoContract()]
    public enum LocalConnectionState
    {
        UnknownState = 0,
        Ringing = 1,
        Dialing = 2,
        Connected = 3,
        WaitingForNewParty = 4,
        TryingToTransfer = 5
    }
}
