/*
 * Holds one conference's identity, schedule, PIN, participants and status flags together as a
 * single positional record.
 */
using System;
using _talraNo.Data.Util;

namespace _talraNo.Data.Conferences;

/// <summary>
/// StartTime and EndTime are nullable, so consumers must handle conferences lacking either time.
/// </summary>
public record Conference(
    string ProfileGuid,
    ConferenceId Id,
    string Name,
    string Description,
    int ActiveParticipantsNumber,
    ReadOnlyList<ConfParticipant> Participants,
    DateTimeOffset? StartTime,
    DateTimeOffset? EndTime,
    ConferencePin Pin,
    ScheduleId ScheduleId,
    bool IsActive,
    bool Cancelled,
    bool IsReadOnly,
    ConfType ConfType,
    string Owner,
    bool IsMyPrivate
);
