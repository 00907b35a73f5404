/*
 * Holds an immutable snapshot of one call connection: its ids, direction, status, the parties on
 * each side, the allowed actions, recording state, conference details, timing and SIP dialog. The
 * nested types give the status, party, conference, capability and recording values.
 */
using _talraNo.Data.Conferences;
using _talraNo.Data.Contacts;

namespace _talraNo.Telephony;

/// <summary>
/// Every parameter has a default, so a bare instance starts in Dialing with no capabilities and
/// recording Off; changes are made by copying with a with-expression.
/// </summary>
public sealed record LocConnection(
    int Id = 0,
    int CallId = 0,
    int LegId = 0,
    bool? IsIncoming = null,
    bool IsBreached = false,
    LocConnection.Status ConnectionStatus = LocConnection.Status.Dialing,
    LocConnection.Party? Owner = null,
    LocConnection.Party? Other = null,
    LocConnection.Party? Originator = null,
    LocConnection.Capabilities CapabilitiesSet = LocConnection.Capabilities.None,
    LocConnection.RecordingStatus RecStatus = LocConnection.RecordingStatus.Off,
    LocConnection.Conference? Conf = null,
    Uri? CrmUrl = null,
    string Screening = "",
    DateTime StartedAt = default,
    DateTime? AnsweredAt = null,
    SipDialog? SipDialog = null
)
{
    public enum Status
    {
        Unknown,
        Ringing,
        Dialing,
        Connected,
        WaitingForNewParty,
        TryingToTransfer,
    }

    public record Party(string DisplayName, string? Number, NumberType Type, string? Dn)
    {
        /// <summary>
        /// When the display name equals the number, such as "100" and "100", Name is empty.
        /// </summary>
        public string Name => DisplayName == Number ? string.Empty : DisplayName;
    }

    public record Conference(string? ConfName, string? OwnerExtension, ConferenceCategory Category, ConferenceId ConferenceStateId);

    /// <summary>
    /// Each member has its own bit, so members combine; for example, Drop | Transfer is 5.
    /// </summary>
    [Flags]
    public enum Capabilities
    {
        None = 0,
        Drop = 1 << 0,
        Divert = 1 << 1,
        Transfer = 1 << 2,
        PickUp = 1 << 3,
        BargeIn = 1 << 4,
        Quality = 1 << 5,
    };

    public enum RecordingStatus
    {
        Off,
        On,
        Paused,
    };
}
