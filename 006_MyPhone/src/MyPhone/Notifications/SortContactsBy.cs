/*
 * Contact sort orders are numbered 1 to 5. The C# default 0 names none of them.
 */
using ProtoBuf;
using ProtoBuf.Meta;
namespace MyPhone.Notifications
{
    [global::ProtoBuf.ProtoContract()]
    public enum SortContactsBy
    {
        FirstName = 1,
        LastName = 2,
        Number = 3,
        ExtNumberThenFirst = 4,
        ExtNumberThenLast = 5
    }
}
