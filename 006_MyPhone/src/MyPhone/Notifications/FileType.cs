/*
 * Defines file kinds numbered 0 to 3. FTUknown is 0 and is therefore also the value of anything
 * left unset.
 */
using ProtoBuf;
using ProtoBuf.Meta;
namespace MyPhone.Notifications
{
    [global::ProtoBuf.ProtoContract()]
    public enum FileType
    {
        [global::ProtoBuf.ProtoEnum(Name = @"FT_Uknown")]
        FTUknown = 0,
        [global::ProtoBuf.ProtoEnum(Name = @"FT_Image")]
        FTImage = 1,
        [global::ProtoBuf.ProtoEnum(Name = @"FT_Audio")]
        FTAudio = 2,
        [global::ProtoBuf.ProtoEnum(Name = @"FT_Video")]
        FTVideo = 3
    }
}
