using System;
using System.Collections.Immutable;
using _talraNo.Data.Util;

namespace _talraNo.Data.Conferences;

/// <summary>
/// Wraps the int so it cannot be confused with other integer identifiers.
/// </summary>
public record struct WebMeetingId(int Value);

/// <summary>
/// Record equality compares the ImmutableArray fields by reference, not by contents, so two
/// schedules with equal participant lists built separately are not equal.
/// </summary>
public record ConfSchedule(
	string ProfileGuid,
	ScheduleId Id,
	ConferencePin Pin,
	WebMeetingId? WmId,
	DateTimeOffset StartTime,
	DateTimeOffset EndTime,
	string? Name,
	string? Description,
	string? ExternalNumber,
	ImmutableArray<string> Moderators,
	ImmutableArray<string> InternalParticipants,
	ImmutableArray<string> ExternalParticipants,
	ImmutableArray<string> Emails,
	bool DisableUserInteractions,
	CalendarType CalendarType,
	string? EmailBody,
	Uri? JoinUrl);

public record ResolvedConfSchedule(
	ConfSchedule Schedule,
	ReadOnlyList<SelectedParticipant> AllParticipants
);
