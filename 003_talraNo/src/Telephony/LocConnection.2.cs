/*
 * Describes one connection of a call as an immutable record compared by value, holding its ids,
 * direction, status, owner, other and originating parties, allowed actions, recording and
 * conference details, and start and answer times.
 */
using System.Reactive.Linq;
using _talraNo.Data.Contacts;
using ReactiveUI;

namespace _talraNo.Telephony;

/// <summary>
/// IsIncoming and AnsweredAt are nullable, so a connection can carry no direction and no answer
/// time.
/// </summary>
public sealed record LocConnection(int Id, int CallId, int LegId, bool? IsIncoming, bool IsBreached, 
                          LocConnection.Status ConnectionStatus, LocConnection.Party Owner, LocConnection.Party Other, 
                          LocConnection.Party Originator, LocConnection.Capabilities CapabilitiesSet,
                          LocConnection.RecordingStatus RecStatus, LocConnection.Conference Conf, Uri CrmUrl, 
                          DateTime StartedAt, DateTime? AnsweredAt)
{
    public enum Status
    {
        Unknown,
        Ringing,
        Dialing,
        Connected,
        WaitingForNewParty,
        TryingToTransfer
    }

    public record Party(string? Name, string? Number, NumberType Type, string? Dn);
    
    public record Conference(string? ConfName, string? OwnerExtension, ConferenceCategory Category, int ConferenceStateId);

    /// <summary>
    /// Values combine bitwise, e.g. Drop | Transfer is 0x5, and None (0) sets no flag.
    /// </summary>
    [Flags]
    public enum Capabilities
    {
        None = 0,
        Drop = 0x00000001,
        Divert = 0x00000002,
        Transfer = 0x00000004,
        PickUp = 0x00000008,
        BargeIn = 0x00000010,
        Quality = 0x00000020,
    }

    public enum RecordingStatus
    {
        Off,
        On,
        Paused
    }
}
