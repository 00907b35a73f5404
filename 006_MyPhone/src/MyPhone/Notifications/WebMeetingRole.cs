/*
 * Meeting roles run 0 to 2, with Organizer at 0, the default.
 */
using ProtoBuf;
using ProtoBuf.Meta;
namespace MyPhone.Notifications
{
    [global::ProtoBuf.ProtoContract()]
    public enum WebMeetingRole
    {
        Organizer = 0,
        Moderator = 1,
        Participant = 2
    }
}
