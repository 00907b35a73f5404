namespace _talraNo.Data.Conferences;

/// <summary>
/// ExistingConference tells whether participants are being added to a conference that already
/// exists.
/// </summary>
public record AddConfParticipantsVmArgs(
    bool ExistingConference);
