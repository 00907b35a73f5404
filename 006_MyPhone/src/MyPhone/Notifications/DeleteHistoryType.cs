/*
 * Selects which history entries a delete covers, numbered 0 to 3. IdList is the zero default.
 */
using ProtoBuf;
using ProtoBuf.Meta;
namespace MyPhone.Notifications
{
    [global::ProtoBuf.ProtoContract()]
    public enum DeleteHistoryType
    {
        IdList = 0,
        All = 1,
        StartingFrom = 2,
        ConnectionIdList = 3
    }
}
