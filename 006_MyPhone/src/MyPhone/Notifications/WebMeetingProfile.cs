/*
 * Two meeting profiles are defined, and Webmeeting is 0, the default for unset values.
 */
using ProtoBuf;
using ProtoBuf.Meta;
namespace MyPhone.Notifications
{
    [global::ProtoBuf.ProtoContract()]
    public enum WebMeetingProfile
    {
        Webmeeting = 0,
        Webinar = 1
    }
}
