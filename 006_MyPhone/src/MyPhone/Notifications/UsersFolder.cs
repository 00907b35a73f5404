/*
 * Per-user folder kinds are numbered 0 to 5. VoiceMailFolder is 0, the C# default.
 */
using ProtoBuf;
using ProtoBuf.Meta;
namespace MyPhone.Notifications
{
    [global::ProtoBuf.ProtoContract()]
    public enum UsersFolder
    {
        VoiceMailFolder = 0,
        RecordingFolder = 1,
        ConfigurationFolder = 2,
        GreetingsFolder = 3,
        NotificationsFolder = 4,
        GroupPrompts = 5
    }
}
