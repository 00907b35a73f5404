/*
 * Endpoint kinds are numbered 1 to 4, with no member for 0.
 */
using ProtoBuf;
using ProtoBuf.Meta;
namespace MyPhone.Notifications
{
    [global::ProtoBuf.ProtoContract()]
    public enum MSEndpointType
    {
        Local = 1,
        External = 2,
        Stun = 3,
        Tunnel = 4
    }
}
