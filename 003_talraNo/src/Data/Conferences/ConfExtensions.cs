using System;
using _talraNo.Data.Util.ReactiveUI;
using MyPhone.Notifications;
using System.Reactive.Linq;

namespace _talraNo.Data.Conferences;

public static class ConfExtensions
{
    public static CalendarType? Convert(this CalendarServiceType type)
    {
        // CalendarServiceType.None maps to null because the app side has no "none" calendar; any
        // value added to either enum throws until it is mapped here.
        return type switch
        {
            CalendarServiceType.None => null,
            CalendarServiceType.Google => CalendarType.Google,
            CalendarServiceType.M365 => CalendarType.M365,
            CalendarServiceType.Outlook => CalendarType.Outlook,
            CalendarServiceType.Ics => CalendarType.Ics,
            CalendarServiceType.Email => CalendarType.Email,
            _ => throw new ArgumentOutOfRangeException(nameof(type), type, "Unknown calendar type")
        };
    }

    /// <summary>
    /// There is no case for a missing calendar, so a null from the reverse conversion must be
    /// handled before calling this.
    /// </summary>
    public static CalendarServiceType Convert(this CalendarType type)
    {
        return type switch
        {
            CalendarType.Google => CalendarServiceType.Google,
            CalendarType.M365 => CalendarServiceType.M365,
            CalendarType.Outlook => CalendarServiceType.Outlook,
            CalendarType.Ics => CalendarServiceType.Ics,
            CalendarType.Email => CalendarServiceType.Email,
            _ => throw new ArgumentOutOfRangeException(nameof(type), type, "Unknown calendar type")
        };
    }

    public static ConfType Convert(this MeetingType type)
    {
        return type switch
        {
            MeetingType.AudioConference => ConfType.Audio,
            MeetingType.WebMeeting => ConfType.WebMeeting,
            MeetingType.Mixed => ConfType.Mixed,
            _ => throw new ArgumentOutOfRangeException(nameof(type), type, "Unknown conference type")
        };
    }

    public static ConfParticipantStatus Convert(this ConferenceParticipantStatus status)
    {
        // Silent and Held both become HeldByConference, so converting back cannot tell them apart.
        return status switch
        {
            ConferenceParticipantStatus.Connected => ConfParticipantStatus.Connected,
            ConferenceParticipantStatus.Muted => ConfParticipantStatus.Muted,
            ConferenceParticipantStatus.Silent => ConfParticipantStatus.HeldByConference,
            ConferenceParticipantStatus.Held => ConfParticipantStatus.HeldByConference,
            ConferenceParticipantStatus.Joining => ConfParticipantStatus.Joining,
            ConferenceParticipantStatus.FailedToReach => ConfParticipantStatus.FailedToReach,
            ConferenceParticipantStatus.Disconnected => ConfParticipantStatus.Disconnected,
            _ => throw new ArgumentOutOfRangeException(nameof(status), status, "Unknown conference participant status")
        };
    }

    /// <summary>
    /// Server-side rule: only FailedToReach and Disconnected count as inactive, so new or unknown
    /// server values are treated as active rather than throwing.
    /// </summary>
    public static bool IsActive(this ConferenceParticipantStatus status) => status switch
    {
        ConferenceParticipantStatus.FailedToReach => false,
        ConferenceParticipantStatus.Disconnected => false,
        _ => true
    };

    /// <summary>
    /// Unlike the server overload, a value not listed here falls to the default arm and throws
    /// instead of returning false.
    /// </summary>
    public static bool IsActive(this ConfParticipantStatus status) => status switch
    {
        ConfParticipantStatus.Disconnected => false,
        ConfParticipantStatus.FailedToReach => false,
        ConfParticipantStatus.Joining => true,
        ConfParticipantStatus.HeldByParticipant => true,
        ConfParticipantStatus.HeldByConference => true,
        ConfParticipantStatus.Muted => true,
        ConfParticipantStatus.Connected => true,
        _ => throw new ArgumentOutOfRangeException(nameof(status), status, "Unknown participant status")
    };

    /// <summary>
    /// Differs from IsActive only for Joining: a joining participant is active but not yet joined.
    /// </summary>
    public static bool IsJoined(this ConfParticipantStatus status) => status switch
    {
        ConfParticipantStatus.Disconnected => false,
        ConfParticipantStatus.FailedToReach => false,
        ConfParticipantStatus.Joining => false,
        ConfParticipantStatus.HeldByParticipant => true,
        ConfParticipantStatus.HeldByConference => true,
        ConfParticipantStatus.Muted => true,
        ConfParticipantStatus.Connected => true,
        _ => throw new ArgumentOutOfRangeException(nameof(status), status, "Unknown participant status")
    };

    /// <summary>
    /// Both WebMeeting and Mixed count as video; only Audio does not.
    /// </summary>
    public static bool IsVideo(this ConfType confType) => confType switch
    {
        ConfType.Audio => false,
        ConfType.WebMeeting => true,
        ConfType.Mixed => true,
        _ => throw new ArgumentOutOfRangeException(nameof(confType), confType, "Unknown conference type")
    };

    public static bool IsVideo(this Conference conf) => conf.ConfType.IsVideo();
}
