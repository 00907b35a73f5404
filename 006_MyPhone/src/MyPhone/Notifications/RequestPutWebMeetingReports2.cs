/*
 * Carries a web meeting report as a protobuf-net message with fields 1 to 20: identifiers,
 * organizer details, counts, bandwidth figures, a flag and two timestamps. String, integer and
 * bool members use nullable backing fields with ShouldSerialize and Reset companions, so
 * protobuf-net writes only what a caller has assigned and the getters return "", 0 or false for
 * the rest. MeetingBegin and SentAt are plain auto-properties with no presence tracking. Unknown
 * wire fields survive a read-and-write cycle through the extension store.
 */
using ProtoBuf;
using System;
using System.ComponentModel;

namespace MyPhone.Notifications;

[ProtoContract]
public class RequestPutWebMeetingReports2 : IExtensible
{
  /// <summary>
  /// Filled with wire fields that have no matching member; GetExtensionObject creates it only when
  /// createIfMissing is true and otherwise hands back whatever is stored.
  /// </summary>
  private IExtension __pbn__extensionData;
  private string __pbn__MeetingId;
  private string __pbn__SessionId;
  private string __pbn__Report;
  private string __pbn__MeetingTitle;
  private string __pbn__OrganizerExtension;
  private string __pbn__OrganizerName;
  private string __pbn__OrganizerEmail;
  /// <summary>
  /// Numeric members stay null until assigned, which lets a report carry a real zero: Participants
  /// set to 0 is written as field 11 with value 0, whereas an unset Participants omits field 11
  /// although the getter also yields 0.
  /// </summary>
  private int? __pbn__Duration;
  private int? __pbn__BandwidthUp;
  private int? __pbn__BandwidthDown;
  private int? __pbn__Participants;
  private int? __pbn__MaxParticipants;
  private int? __pbn__Invites;
  private int? __pbn__OpenLinks;
  private bool? __pbn__Recorded;
  private string __pbn__Mcu;
  private int? __pbn__MeetingRowId;
  private string __pbn__MeetingObjects;

  IExtension IExtensible.GetExtensionObject(bool createIfMissing)
  {
    return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
  }

  [ProtoMember(1)]
  [DefaultValue("")]
  public string MeetingId
  {
    // An unset MeetingId reads as "" and is not written; assigning "" makes
    // ShouldSerializeMeetingId return true and sends an empty string, while assigning null equals
    // ResetMeetingId.
    get => __pbn__MeetingId ?? "";
    set => __pbn__MeetingId = value;
  }

  /// <summary>
  /// protobuf-net finds this method by the ShouldSerialize prefix plus the property name and
  /// consults it before writing field 1, so renaming the property without renaming this method
  /// breaks the pairing.
  /// </summary>
  public bool ShouldSerializeMeetingId() => __pbn__MeetingId != null;

  public void ResetMeetingId() => __pbn__MeetingId = (string) null;

  [ProtoMember(2)]
  [DefaultValue("")]
  public string SessionId
  {
    get => __pbn__SessionId ?? "";
    set => __pbn__SessionId = value;
  }

  public bool ShouldSerializeSessionId() => __pbn__SessionId != null;

  public void ResetSessionId() => __pbn__SessionId = (string) null;

  [ProtoMember(3)]
  [DefaultValue("")]
  public string Report
  {
    get => __pbn__Report ?? "";
    set => __pbn__Report = value;
  }

  public bool ShouldSerializeReport() => __pbn__Report != null;

  public void ResetReport() => __pbn__Report = (string) null;

  [ProtoMember(4)]
  [DefaultValue("")]
  public string MeetingTitle
  {
    get => __pbn__MeetingTitle ?? "";
    set => __pbn__MeetingTitle = value;
  }

  public bool ShouldSerializeMeetingTitle() => __pbn__MeetingTitle != null;

  public void ResetMeetingTitle() => __pbn__MeetingTitle = (string) null;

  [ProtoMember(5)]
  [DefaultValue("")]
  public string OrganizerExtension
  {
    get => __pbn__OrganizerExtension ?? "";
    set => __pbn__OrganizerExtension = value;
  }

  public bool ShouldSerializeOrganizerExtension() => __pbn__OrganizerExtension != null;

  public void ResetOrganizerExtension() => __pbn__OrganizerExtension = (string) null;

  [ProtoMember(6)]
  [DefaultValue("")]
  public string OrganizerName
  {
    get => __pbn__OrganizerName ?? "";
    set => __pbn__OrganizerName = value;
  }

  public bool ShouldSerializeOrganizerName() => __pbn__OrganizerName != null;

  public void ResetOrganizerName() => __pbn__OrganizerName = (string) null;

  [ProtoMember(7)]
  [DefaultValue("")]
  public string OrganizerEmail
  {
    get => __pbn__OrganizerEmail ?? "";
    set => __pbn__OrganizerEmail = value;
  }

  public bool ShouldSerializeOrganizerEmail() => __pbn__OrganizerEmail != null;

  public void ResetOrganizerEmail() => __pbn__OrganizerEmail = (string) null;

  [ProtoMember(8)]
  public int Duration
  {
    get => __pbn__Duration.GetValueOrDefault();
    set => __pbn__Duration = new int?(value);
  }

  public bool ShouldSerializeDuration() => __pbn__Duration.HasValue;

  /// <summary>
  /// Restores the unset state, after which Duration reads 0 and field 8 is left out of the next
  /// serialization; every Reset method here works the same way.
  /// </summary>
  public void ResetDuration() => __pbn__Duration = new int?();

  [ProtoMember(9)]
  public int BandwidthUp
  {
    get => __pbn__BandwidthUp.GetValueOrDefault();
    set => __pbn__BandwidthUp = new int?(value);
  }

  public bool ShouldSerializeBandwidthUp() => __pbn__BandwidthUp.HasValue;

  public void ResetBandwidthUp() => __pbn__BandwidthUp = new int?();

  [ProtoMember(10)]
  public int BandwidthDown
  {
    get => __pbn__BandwidthDown.GetValueOrDefault();
    set => __pbn__BandwidthDown = new int?(value);
  }

  public bool ShouldSerializeBandwidthDown() => __pbn__BandwidthDown.HasValue;

  public void ResetBandwidthDown() => __pbn__BandwidthDown = new int?();

  [ProtoMember(11)]
  public int Participants
  {
    get => __pbn__Participants.GetValueOrDefault();
    set => __pbn__Participants = new int?(value);
  }

  public bool ShouldSerializeParticipants() => __pbn__Participants.HasValue;

  public void ResetParticipants() => __pbn__Participants = new int?();

  [ProtoMember(12)]
  public int MaxParticipants
  {
    get => __pbn__MaxParticipants.GetValueOrDefault();
    set => __pbn__MaxParticipants = new int?(value);
  }

  public bool ShouldSerializeMaxParticipants() => __pbn__MaxParticipants.HasValue;

  public void ResetMaxParticipants() => __pbn__MaxParticipants = new int?();

  [ProtoMember(13)]
  public int Invites
  {
    get => __pbn__Invites.GetValueOrDefault();
    set => __pbn__Invites = new int?(value);
  }

  public bool ShouldSerializeInvites() => __pbn__Invites.HasValue;

  public void ResetInvites() => __pbn__Invites = new int?();

  [ProtoMember(14)]
  public int OpenLinks
  {
    get => __pbn__OpenLinks.GetValueOrDefault();
    set => __pbn__OpenLinks = new int?(value);
  }

  public bool ShouldSerializeOpenLinks() => __pbn__OpenLinks.HasValue;

  public void ResetOpenLinks() => __pbn__OpenLinks = new int?();

  [ProtoMember(15)]
  public bool Recorded
  {
    // Same presence rule for a bool: an assigned false is sent, a never-set false is not.
    get => __pbn__Recorded.GetValueOrDefault();
    set => __pbn__Recorded = new bool?(value);
  }

  public bool ShouldSerializeRecorded() => __pbn__Recorded.HasValue;

  public void ResetRecorded() => __pbn__Recorded = new bool?();

  [ProtoMember(16)]
  [DefaultValue("")]
  public string Mcu
  {
    get => __pbn__Mcu ?? "";
    set => __pbn__Mcu = value;
  }

  public bool ShouldSerializeMcu() => __pbn__Mcu != null;

  public void ResetMcu() => __pbn__Mcu = (string) null;

  /// <summary>
  /// No backing flag or ShouldSerialize method: an unassigned MeetingBegin reads as
  /// DateTime.MinValue and cannot be told apart from one set to that value.
  /// </summary>
  [ProtoMember(17)]
  public DateTime MeetingBegin { get; set; }

  [ProtoMember(18)]
  public int MeetingRowId
  {
    get => __pbn__MeetingRowId.GetValueOrDefault();
    set => __pbn__MeetingRowId = new int?(value);
  }

  public bool ShouldSerializeMeetingRowId() => __pbn__MeetingRowId.HasValue;

  public void ResetMeetingRowId() => __pbn__MeetingRowId = new int?();

  [ProtoMember(19)]
  [DefaultValue("")]
  public string MeetingObjects
  {
    get => __pbn__MeetingObjects ?? "";
    set => __pbn__MeetingObjects = value;
  }

  public bool ShouldSerializeMeetingObjects() => __pbn__MeetingObjects != null;

  public void ResetMeetingObjects() => __pbn__MeetingObjects = (string) null;

  /// <summary>
  /// Like MeetingBegin, SentAt has no presence tracking, so a fresh instance holds
  /// DateTime.MinValue.
  /// </summary>
  [ProtoMember(20)]
  public DateTime SentAt { get; set; }
}
