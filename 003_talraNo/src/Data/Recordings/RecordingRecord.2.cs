using System;
using _talraNo.Data.Util;

namespace _talraNo.Data.Recordings;

/// <summary>
/// Participants may hold zero, one or several entries; only exactly one yields a Number and Contact
/// on the item.
/// </summary>
public sealed record RecordingRecord (
    int Id,
    DateTime StartDate,
    DateTime EndDate,
    string Transcription,
    bool IsArchived,
    bool CanBeDeleted,
    ReadOnlyList<RecordingParticipantRecord> Participants
);
