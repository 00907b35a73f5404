using System;
using _talraNo.Data.Statuses.UI.Enums;

namespace _talraNo.Data.Statuses.Extensions;
public static class TemporaryStatusDurationTypeExtensions
{
	/// <summary>
	/// Values not listed here, including unnamed casts to the enum, throw
	/// ArgumentOutOfRangeException rather than mapping to a default duration.
	/// </summary>
	public static int ToMinutes(this TemporaryStatusDurationType durationType) => durationType switch
	{
		TemporaryStatusDurationType.FifteenMinutes => 15,
		TemporaryStatusDurationType.ThirtyMinutes => 30,
		TemporaryStatusDurationType.OneHour => 60,
		TemporaryStatusDurationType.TwoHours => 120,
		TemporaryStatusDurationType.TwelveHours => 720,
		TemporaryStatusDurationType.OneDay => 1440,
		TemporaryStatusDurationType.TwoDays => 2880,
		TemporaryStatusDurationType.OneWeek => 10080,
		_ => throw new ArgumentOutOfRangeException(nameof(durationType)),
	};

	/// <summary>
	/// Derived from minutes; for example OneWeek gives 10080 * 60 = 604800 seconds, well within int
	/// range.
	/// </summary>
	public static int ToSeconds(this TemporaryStatusDurationType durationType) => durationType.ToMinutes() * 60;
}
