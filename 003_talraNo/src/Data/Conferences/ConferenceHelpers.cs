namespace _talraNo.Data.Conferences;

public class ConferenceHelpers
{
    public static readonly TimeSpan RecommendedDuration = TimeSpan.FromMinutes(30);
    public static readonly TimeSpan MinDuration = TimeSpan.FromMinutes(5);
    public static readonly TimeSpan MaxDuration = TimeSpan.FromMinutes(1440);

    public static bool IsMyPrivateConf(ConferencePin pin, string myNumber)
    {
        // A private conference PIN is "*" followed by exactly the user's number.
        return pin.Value.StartsWith('*') && pin.Value.AsSpan(1).SequenceEqual(myNumber);
    }

    public static bool IsMyAddHocConf(
        ConferencePin pin,
        string myExtNumber,
        ScheduleId scheduleId,
        string ownedBy)
    {
        // Ad-hoc means unscheduled (schedule id 0), owned by this extension, and not the private
        // PIN.
        return scheduleId.Value == 0 && myExtNumber == ownedBy && !IsMyPrivateConf(pin, myExtNumber);
    }

    public static DateTimeOffset GetRecommendedStartTime(DateTimeOffset? templateStartTime = null)
    {
        // Without a template, the rounding starts from the current local time.
        var now = templateStartTime ?? DateTimeOffset.Now;
        // Rounds up to the next half-hour tick boundary; a time already on a boundary moves a full
        // 30 minutes later.
        var ticksAfterNow = RecommendedDuration.Ticks - now.Ticks % RecommendedDuration.Ticks;
        return now.AddTicks(ticksAfterNow);
    }

    public static DateTimeOffset GetRecommendedEndTime(DateTimeOffset recommendedStartTime)
    {
        return recommendedStartTime.Add(RecommendedDuration);
    }
}
