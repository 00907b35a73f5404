/*
 * Hours selections are numbered 1 to 9. There is no 0, so the C# default names no member.
 */
using ProtoBuf;
using ProtoBuf.Meta;
namespace MyPhone.Notifications
{
    [global::ProtoBuf.ProtoContract()]
    public enum HoursType
    {
        AllHours = 1,
        OfficeHours = 2,
        OutOfOfficeHours = 3,
        SpecificHours = 4,
        SpecificHoursExcludingHolidays = 5,
        OutOfSpecificHours = 6,
        OutOfSpecificHoursIncludingHolidays = 7,
        Never = 8,
        BreakTime = 9
    }
}
