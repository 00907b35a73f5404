/*
 * Immutable data for one call recording: its time range, summary, archive, delete and
 * transcription flags, and participants.
 */
using _talraNo.Data.Util;

namespace _talraNo.Data.Recordings;

public sealed record RecordingRecord(
    int Id,
    DateTime StartDate,
    DateTime EndDate,
    string? Summary,
    bool IsArchived,
    bool CanBeDeleted,
    bool HasTranscription,
    ReadOnlyList<RecordingParticipantRecord> Participants
);
