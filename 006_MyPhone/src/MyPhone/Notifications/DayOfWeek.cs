/*
 * Numbers the days Sunday = 0 to Saturday = 6, the same as System.DayOfWeek, so a cast between the
 * two maps one to one.
 */
using System;
using ProtoBuf;
using ProtoBuf.Meta;
namespace MyPhone.Notifications
{
    [global::ProtoBuf.ProtoContract()]
    public enum DayOfWeek
    {
        Sunday = 0,
        Monday = 1,
        Tuesday = 2,
        Wednesday = 3,
        Thursday = 4,
        Friday = 5,
        Saturday = 6
    }
}
