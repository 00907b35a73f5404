/*
 * Status durations numbered 1 to 8; 0 matches no member.
 */
namespace _talraNo.Data.Statuses.UI.Enums;

public enum TemporaryStatusDurationType
{
    FifteenMinutes = 1,
    ThirtyMinutes,
    OneHour,
    TwoHours,
    TwelveHours,
    OneDay,
    TwoDays,
    OneWeek
}
