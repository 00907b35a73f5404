/*
 * Override durations numbered 1 (FifteenMinutes) to 11 (OneMonth); 0 matches no member.
 */
namespace _talraNo.Data.OverrideOfficeHours.UI;

public enum OverridingDurationType
{
    FifteenMinutes = 1,
    ThirtyMinutes,
    OneHour,
    TwoHours,
    TwelveHours,
    OneDay,
    TwoDays,
    OneWeek,
    TwoWeeks,
    ThreeWeeks,
    OneMonth
}
