/*
 * Meeting kinds run 0 to 2. Mixed is its own value, not AudioConference|WebMeeting.
 */
using ProtoBuf;
using ProtoBuf.Meta;
namespace MyPhone.Notifications
{
    [global::ProtoBuf.ProtoContract()]
    public enum MeetingType
    {
        AudioConference = 0,
        WebMeeting = 1,
        Mixed = 2
    }
}
