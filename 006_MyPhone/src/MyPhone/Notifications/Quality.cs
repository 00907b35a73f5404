/*
 * Call quality reports are numbered 0 to 10 as single values, not bits. UnknownQuality is 0, the
 * reading for an unset field.
 */
using ProtoBuf;
using ProtoBuf.Meta;
namespace MyPhone.Notifications
{
    [global::ProtoBuf.ProtoContract()]
    public enum Quality
    {
        UnknownQuality = 0,
        AllGood = 1,
        NetworkToYou = 2,
        NetworkFromYou = 3,
        NetworkYouAndPbx = 4,
        NetworkToParty = 5,
        NetworkFromParty = 6,
        NetworkPartyAndPbx = 7,
        ToPBx = 8,
        FromPbx = 9,
        FromToPbx = 10
    }
}
