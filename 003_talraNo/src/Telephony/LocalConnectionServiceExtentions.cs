/*
 * Converts local BargeInMode and RejectAction values to the matching MyPhone.Notifications enum
 * values through switch expressions.
 */
namespace _talraNo.Telephony;

public static class LocalConnectionServiceExtentions
{
	public static MyPhone.Notifications.BargeInMode ToMyPhoneEnum(this BargeInMode mode)
	{
		return mode switch
		{
			BargeInMode.BargeIn => MyPhone.Notifications.BargeInMode.BargeIn,
			BargeInMode.Listen => MyPhone.Notifications.BargeInMode.Listen,
			BargeInMode.Whisper => MyPhone.Notifications.BargeInMode.Whisper,
			_ => throw new ArgumentOutOfRangeException(nameof(mode), $"Unknown BargeIn mode `{mode}`")
		};
	}

	public static MyPhone.Notifications.RejectAction ToMyPhoneEnum(this RejectAction action)
	{
		return action switch
		{
			RejectAction.Terminate => MyPhone.Notifications.RejectAction.RATerminate,
			RejectAction.Busy => MyPhone.Notifications.RejectAction.RABusy,
			RejectAction.NoAnswer => MyPhone.Notifications.RejectAction.RANoAnswer,
			_ => throw new ArgumentOutOfRangeException(nameof(action), $"Unknown RejectAction `{action}`")
		};
	}
}
