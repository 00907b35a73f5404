/*
 * Recording commands run 0 to 3, and Start is 0, the C# default.
 */
using ProtoBuf;
using ProtoBuf.Meta;
namespace MyPhone.Notifications
{
    [global::ProtoBuf.ProtoContract()]
    public enum RecordingAction
    {
        Start = 0,
        Stop = 1,
        Pause = 2,
        Resume = 3
    }
}
