/*
 * Defines the protocol-buffer messages that carry call state: a detailed per-connection record, a
 * lighter per-call record and a conference-participant record. Each record also has a list wrapper
 * that pairs an Action with repeated Items under tag 2. Every scalar, enum and string member keeps
 * a nullable backing field, so whether a value is present is tracked apart from the value itself.
 * Getters fall back to a default, setters mark the field present, ShouldSerializeX reports
 * presence to protobuf-net and ResetX clears it. Fields read from the wire that a class does not
 * declare are kept in a per-instance extension store, so they can be written back out.
 */
namespace MyPhone.Notifications;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using MyPhone.Notifications;
using ProtoBuf;

/// <summary>
/// Holds the state of one connection: the Id, CallId and LegId identifiers, originator, other-party
/// and owner details, start and answer times, recording flags and conference fields. Tags 1 to 41
/// are declared here, except 31.
/// </summary>
[ProtoContract]
public class LocalConnection : IExtensible
{
    /// <summary>
    /// Store for fields whose tag numbers this class does not declare; it stays null until
    /// GetExtensionObject is asked to create it.
    /// </summary>
    private IExtension __pbn__extensionData;

    /// <summary>
    /// Tag numbers, not member names or declaration order, identify each field in the encoded
    /// bytes, so renumbering a member makes it unreadable to peers that use the old number.
    /// </summary>
    [ProtoMember(1)]
    [DefaultValue(ActionType.NoUpdates)]
    public MyPhone.Notifications.ActionType Action
    {
        // An unset Action reads as NoUpdates, the value the DefaultValue attribute declares.
        // Absent and explicitly NoUpdates look the same through this getter; only
        // ShouldSerializeAction tells them apart.
        get => __pbn__Action ?? ActionType.NoUpdates;
        set => __pbn__Action = value;
    }

    /// <summary>
    /// protobuf-net finds this by naming convention to decide whether to write the field. It is
    /// true whenever the setter has run, even with the default, so assigning Action = NoUpdates
    /// still writes tag 1.
    /// </summary>
    public bool ShouldSerializeAction() => __pbn__Action != null;

    /// <summary>
    /// Returns the field to the absent state: the getter then yields NoUpdates and tag 1 is left
    /// out on write.
    /// </summary>
    public void ResetAction() => __pbn__Action = null;

    /// <summary>
    /// Null means absent; any assigned value, including the default, means present.
    /// </summary>
    private MyPhone.Notifications.ActionType? __pbn__Action;

    [ProtoMember(2)]
    public int Id
    {
        // Reads 0 when absent. Because 0 is also a value that can be set, code that must know
        // whether an Id was received has to check ShouldSerializeId rather than compare with 0.
        get => __pbn__Id ?? default(int);
        set => __pbn__Id = value;
    }

    public bool ShouldSerializeId() => __pbn__Id != null;

    public void ResetId() => __pbn__Id = null;

    private int? __pbn__Id;

    [ProtoMember(3)]
    public int CallId
    {
        // CallId, Id and LegId are each independent optional fields, so a message may carry any
        // subset of the three, and each missing one reads as 0.
        get => __pbn__CallId ?? default(int);
        set => __pbn__CallId = value;
    }

    public bool ShouldSerializeCallId() => __pbn__CallId != null;

    public void ResetCallId() => __pbn__CallId = null;

    private int? __pbn__CallId;

    [ProtoMember(4)]
    public int LegId
    {
        get => __pbn__LegId ?? default(int);
        set => __pbn__LegId = value;
    }

    public bool ShouldSerializeLegId() => __pbn__LegId != null;

    public void ResetLegId() => __pbn__LegId = null;

    private int? __pbn__LegId;

    [ProtoMember(5)]
    [DefaultValue(LocalConnectionState.UnknownState)]
    public MyPhone.Notifications.LocalConnectionState State
    {
        // An absent State reads as UnknownState, the same value named in the DefaultValue
        // attribute; the getter fallback and the attribute have to be changed together to stay in
        // step.
        get => __pbn__State ?? LocalConnectionState.UnknownState;
        set => __pbn__State = value;
    }

    public bool ShouldSerializeState() => __pbn__State != null;

    public void ResetState() => __pbn__State = null;

    private MyPhone.Notifications.LocalConnectionState? __pbn__State;

    [ProtoMember(6)]
    [DefaultValue(DnType.None)]
    public MyPhone.Notifications.DnType OriginatorType
    {
        // An absent value reads as DnType.None; OtherPartyType and OwnerType use the same
        // fallback.
        get => __pbn__OriginatorType ?? DnType.None;
        set => __pbn__OriginatorType = value;
    }

    public bool ShouldSerializeOriginatorType() => __pbn__OriginatorType != null;

    public void ResetOriginatorType() => __pbn__OriginatorType = null;

    private MyPhone.Notifications.DnType? __pbn__OriginatorType;

    [ProtoMember(7)]
    [DefaultValue("")]
    public string OriginatorDn
    {
        // Strings never read as null: an absent value returns "". Assigning null stores null,
        // which makes ShouldSerializeOriginatorDn false, so it behaves the same as
        // ResetOriginatorDn.
        get => __pbn__OriginatorDn ?? "";
        set => __pbn__OriginatorDn = value;
    }

    public bool ShouldSerializeOriginatorDn() => __pbn__OriginatorDn != null;

    public void ResetOriginatorDn() => __pbn__OriginatorDn = null;

    private string __pbn__OriginatorDn;

    [ProtoMember(8)]
    [DefaultValue("")]
    public string OriginatorName
    {
        // Like every string member here, an empty string that is assigned is still present and is
        // written, unlike a null one.
        get => __pbn__OriginatorName ?? "";
        set => __pbn__OriginatorName = value;
    }

    public bool ShouldSerializeOriginatorName() => __pbn__OriginatorName != null;

    public void ResetOriginatorName() => __pbn__OriginatorName = null;

    private string __pbn__OriginatorName;

    [ProtoMember(9)]
    [DefaultValue(DnType.None)]
    public MyPhone.Notifications.DnType OtherPartyType
    {
        get => __pbn__OtherPartyType ?? DnType.None;
        set => __pbn__OtherPartyType = value;
    }

    public bool ShouldSerializeOtherPartyType() => __pbn__OtherPartyType != null;

    public void ResetOtherPartyType() => __pbn__OtherPartyType = null;

    private MyPhone.Notifications.DnType? __pbn__OtherPartyType;

    [ProtoMember(10)]
    [DefaultValue("")]
    public string OtherPartyDisplayName
    {
        get => __pbn__OtherPartyDisplayName ?? "";
        set => __pbn__OtherPartyDisplayName = value;
    }

    public bool ShouldSerializeOtherPartyDisplayName() => __pbn__OtherPartyDisplayName != null;

    public void ResetOtherPartyDisplayName() => __pbn__OtherPartyDisplayName = null;

    private string __pbn__OtherPartyDisplayName;

    [ProtoMember(11)]
    [DefaultValue("")]
    public string OtherPartyCallerId
    {
        // Kept separate from OtherPartyDisplayName and OtherPartyDn; the class does not derive any
        // of these from another.
        get => __pbn__OtherPartyCallerId ?? "";
        set => __pbn__OtherPartyCallerId = value;
    }

    public bool ShouldSerializeOtherPartyCallerId() => __pbn__OtherPartyCallerId != null;

    public void ResetOtherPartyCallerId() => __pbn__OtherPartyCallerId = null;

    private string __pbn__OtherPartyCallerId;

    [ProtoMember(12)]
    public bool IsIncoming
    {
        // Absent reads as false; the only way to tell it from a received false is
        // ShouldSerializeIsIncoming.
        get => __pbn__IsIncoming ?? default(bool);
        set => __pbn__IsIncoming = value;
    }

    public bool ShouldSerializeIsIncoming() => __pbn__IsIncoming != null;

    public void ResetIsIncoming() => __pbn__IsIncoming = null;

    private bool? __pbn__IsIncoming;

    /// <summary>
    /// StartedAt and AnsweredAt are plain auto-properties with no presence flag and no
    /// ShouldSerialize method. A value that is never set is default(DateTime), and how it is
    /// written is left to the serializer's DateTime handling.
    /// </summary>
    [ProtoMember(13)]
    public DateTime StartedAt { get; set; }

    /// <summary>
    /// Because there is no separate presence flag, whether a time was received can only be judged
    /// from the value itself.
    /// </summary>
    [ProtoMember(14)]
    public DateTime AnsweredAt { get; set; }

    [ProtoMember(15)]
    [DefaultValue(DnType.None)]
    public MyPhone.Notifications.DnType OwnerType
    {
        get => __pbn__OwnerType ?? DnType.None;
        set => __pbn__OwnerType = value;
    }

    public bool ShouldSerializeOwnerType() => __pbn__OwnerType != null;

    public void ResetOwnerType() => __pbn__OwnerType = null;

    private MyPhone.Notifications.DnType? __pbn__OwnerType;

    [ProtoMember(16)]
    [DefaultValue("")]
    public string OwnerDn
    {
        get => __pbn__OwnerDn ?? "";
        set => __pbn__OwnerDn = value;
    }

    public bool ShouldSerializeOwnerDn() => __pbn__OwnerDn != null;

    public void ResetOwnerDn() => __pbn__OwnerDn = null;

    private string __pbn__OwnerDn;

    [ProtoMember(17)]
    [DefaultValue("")]
    public string OwnerDisplayName
    {
        get => __pbn__OwnerDisplayName ?? "";
        set => __pbn__OwnerDisplayName = value;
    }

    public bool ShouldSerializeOwnerDisplayName() => __pbn__OwnerDisplayName != null;

    public void ResetOwnerDisplayName() => __pbn__OwnerDisplayName = null;

    private string __pbn__OwnerDisplayName;

    [ProtoMember(18)]
    [DefaultValue("")]
    public string LocalID
    {
        get => __pbn__LocalID ?? "";
        set => __pbn__LocalID = value;
    }

    public bool ShouldSerializeLocalID() => __pbn__LocalID != null;

    public void ResetLocalID() => __pbn__LocalID = null;

    private string __pbn__LocalID;

    [ProtoMember(19)]
    public int CallCapabilitiesMask
    {
        // Kept as a raw int that this class does not interpret bit by bit; absent reads as 0.
        get => __pbn__CallCapabilitiesMask ?? default(int);
        set => __pbn__CallCapabilitiesMask = value;
    }

    public bool ShouldSerializeCallCapabilitiesMask() => __pbn__CallCapabilitiesMask != null;

    public void ResetCallCapabilitiesMask() => __pbn__CallCapabilitiesMask = null;

    private int? __pbn__CallCapabilitiesMask;

    [ProtoMember(20)]
    public int ReplacesCall
    {
        // ReplacesCall and ReplacesLeg each have their own presence flag, so one can be set
        // without the other; each reads 0 when absent.
        get => __pbn__ReplacesCall ?? default(int);
        set => __pbn__ReplacesCall = value;
    }

    public bool ShouldSerializeReplacesCall() => __pbn__ReplacesCall != null;

    public void ResetReplacesCall() => __pbn__ReplacesCall = null;

    private int? __pbn__ReplacesCall;

    [ProtoMember(21)]
    public int ReplacesLeg
    {
        get => __pbn__ReplacesLeg ?? default(int);
        set => __pbn__ReplacesLeg = value;
    }

    public bool ShouldSerializeReplacesLeg() => __pbn__ReplacesLeg != null;

    public void ResetReplacesLeg() => __pbn__ReplacesLeg = null;

    private int? __pbn__ReplacesLeg;

    [ProtoMember(22)]
    [DefaultValue("")]
    public string OtherPartyDn
    {
        get => __pbn__OtherPartyDn ?? "";
        set => __pbn__OtherPartyDn = value;
    }

    public bool ShouldSerializeOtherPartyDn() => __pbn__OtherPartyDn != null;

    public void ResetOtherPartyDn() => __pbn__OtherPartyDn = null;

    private string __pbn__OtherPartyDn;

    [ProtoMember(23)]
    [DefaultValue("")]
    public string OwnerCallerId
    {
        get => __pbn__OwnerCallerId ?? "";
        set => __pbn__OwnerCallerId = value;
    }

    public bool ShouldSerializeOwnerCallerId() => __pbn__OwnerCallerId != null;

    public void ResetOwnerCallerId() => __pbn__OwnerCallerId = null;

    private string __pbn__OwnerCallerId;

    [ProtoMember(24)]
    public bool SLABreach
    {
        // Absent reads as false, the same as a received false, unless ShouldSerializeSLABreach is
        // checked.
        get => __pbn__SLABreach ?? default(bool);
        set => __pbn__SLABreach = value;
    }

    public bool ShouldSerializeSLABreach() => __pbn__SLABreach != null;

    public void ResetSLABreach() => __pbn__SLABreach = null;

    private bool? __pbn__SLABreach;

    [ProtoMember(25)]
    [DefaultValue("")]
    public string DeviceContact
    {
        get => __pbn__DeviceContact ?? "";
        set => __pbn__DeviceContact = value;
    }

    public bool ShouldSerializeDeviceContact() => __pbn__DeviceContact != null;

    public void ResetDeviceContact() => __pbn__DeviceContact = null;

    private string __pbn__DeviceContact;

    [ProtoMember(26)]
    public bool Recording
    {
        // Recording and RecordingPaused are separate optional flags. This class does not link
        // them, so RecordingPaused can read true while Recording reads false.
        get => __pbn__Recording ?? default(bool);
        set => __pbn__Recording = value;
    }

    public bool ShouldSerializeRecording() => __pbn__Recording != null;

    public void ResetRecording() => __pbn__Recording = null;

    private bool? __pbn__Recording;

    /// <summary>
    /// The Name argument sets the field name protobuf-net uses for this member; encoding and
    /// decoding still match on tag 27 alone.
    /// </summary>
    [ProtoMember(27, Name=@"tag3cx")]
    [DefaultValue("")]
    public string Tag3cx
    {
        get => __pbn__Tag3cx ?? "";
        set => __pbn__Tag3cx = value;
    }

    public bool ShouldSerializeTag3cx() => __pbn__Tag3cx != null;

    public void ResetTag3cx() => __pbn__Tag3cx = null;

    private string __pbn__Tag3cx;

    [ProtoMember(28)]
    public bool RecordingPaused
    {
        get => __pbn__RecordingPaused ?? default(bool);
        set => __pbn__RecordingPaused = value;
    }

    public bool ShouldSerializeRecordingPaused() => __pbn__RecordingPaused != null;

    public void ResetRecordingPaused() => __pbn__RecordingPaused = null;

    private bool? __pbn__RecordingPaused;

    [ProtoMember(29)]
    public bool DeviceDirectControl
    {
        get => __pbn__DeviceDirectControl ?? default(bool);
        set => __pbn__DeviceDirectControl = value;
    }

    public bool ShouldSerializeDeviceDirectControl() => __pbn__DeviceDirectControl != null;

    public void ResetDeviceDirectControl() => __pbn__DeviceDirectControl = null;

    private bool? __pbn__DeviceDirectControl;

    [ProtoMember(30)]
    [DefaultValue("")]
    public string OtherPartyCompanyContactRefs
    {
        // Held as a single string; this class does not split or parse it.
        get => __pbn__OtherPartyCompanyContactRefs ?? "";
        set => __pbn__OtherPartyCompanyContactRefs = value;
    }

    public bool ShouldSerializeOtherPartyCompanyContactRefs() => __pbn__OtherPartyCompanyContactRefs != null;

    public void ResetOtherPartyCompanyContactRefs() => __pbn__OtherPartyCompanyContactRefs = null;

    private string __pbn__OtherPartyCompanyContactRefs;

    /// <summary>
    /// Tag 31 is not declared by this class, so a value sent under it goes to the extension store
    /// instead of to a property.
    /// </summary>
    [ProtoMember(32)]
    [DefaultValue("")]
    public string SIPDialogID
    {
        get => __pbn__SIPDialogID ?? "";
        set => __pbn__SIPDialogID = value;
    }

    public bool ShouldSerializeSIPDialogID() => __pbn__SIPDialogID != null;

    public void ResetSIPDialogID() => __pbn__SIPDialogID = null;

    private string __pbn__SIPDialogID;

    [ProtoMember(33)]
    [DefaultValue("")]
    public string CrmContactUrl
    {
        get => __pbn__CrmContactUrl ?? "";
        set => __pbn__CrmContactUrl = value;
    }

    public bool ShouldSerializeCrmContactUrl() => __pbn__CrmContactUrl != null;

    public void ResetCrmContactUrl() => __pbn__CrmContactUrl = null;

    private string __pbn__CrmContactUrl;

    [ProtoMember(34)]
    public int ConferenceStateID
    {
        get => __pbn__ConferenceStateID ?? default(int);
        set => __pbn__ConferenceStateID = value;
    }

    public bool ShouldSerializeConferenceStateID() => __pbn__ConferenceStateID != null;

    public void ResetConferenceStateID() => __pbn__ConferenceStateID = null;

    private int? __pbn__ConferenceStateID;

    [ProtoMember(35)]
    [DefaultValue(LocalConnectionConferenceType.LCCTNotAConference)]
    public MyPhone.Notifications.LocalConnectionConferenceType ConferenceType
    {
        // Absent reads as LCCTNotAConference, so a connection with no conference data looks like a
        // non-conference one. ConferenceStateID, ConferenceName and ConferenceOwner are separate
        // optional fields with their own fallbacks of 0 and "".
        get => __pbn__ConferenceType ?? LocalConnectionConferenceType.LCCTNotAConference;
        set => __pbn__ConferenceType = value;
    }

    public bool ShouldSerializeConferenceType() => __pbn__ConferenceType != null;

    public void ResetConferenceType() => __pbn__ConferenceType = null;

    private MyPhone.Notifications.LocalConnectionConferenceType? __pbn__ConferenceType;

    [ProtoMember(36)]
    [DefaultValue("")]
    public string ConferenceName
    {
        get => __pbn__ConferenceName ?? "";
        set => __pbn__ConferenceName = value;
    }

    public bool ShouldSerializeConferenceName() => __pbn__ConferenceName != null;

    public void ResetConferenceName() => __pbn__ConferenceName = null;

    private string __pbn__ConferenceName;

    [ProtoMember(37)]
    [DefaultValue("")]
    public string ConferenceOwner
    {
        get => __pbn__ConferenceOwner ?? "";
        set => __pbn__ConferenceOwner = value;
    }

    public bool ShouldSerializeConferenceOwner() => __pbn__ConferenceOwner != null;

    public void ResetConferenceOwner() => __pbn__ConferenceOwner = null;

    private string __pbn__ConferenceOwner;

    [ProtoMember(38)]
    [DefaultValue("")]
    public string CallScreening
    {
        get => __pbn__CallScreening ?? "";
        set => __pbn__CallScreening = value;
    }

    public bool ShouldSerializeCallScreening() => __pbn__CallScreening != null;

    public void ResetCallScreening() => __pbn__CallScreening = null;

    private string __pbn__CallScreening;

    [ProtoMember(39)]
    [DefaultValue("")]
    public string SIPPickupInfo
    {
        // Like the other SIP-prefixed strings, it is passed through as text, with "" meaning
        // absent or empty.
        get => __pbn__SIPPickupInfo ?? "";
        set => __pbn__SIPPickupInfo = value;
    }

    public bool ShouldSerializeSIPPickupInfo() => __pbn__SIPPickupInfo != null;

    public void ResetSIPPickupInfo() => __pbn__SIPPickupInfo = null;

    private string __pbn__SIPPickupInfo;

    [ProtoMember(40)]
    [DefaultValue("")]
    public string SIPOtherPartyCID
    {
        get => __pbn__SIPOtherPartyCID ?? "";
        set => __pbn__SIPOtherPartyCID = value;
    }

    public bool ShouldSerializeSIPOtherPartyCID() => __pbn__SIPOtherPartyCID != null;

    public void ResetSIPOtherPartyCID() => __pbn__SIPOtherPartyCID = null;

    private string __pbn__SIPOtherPartyCID;

    [ProtoMember(41)]
    [DefaultValue("")]
    public string SIPOtherPartyCN
    {
        get => __pbn__SIPOtherPartyCN ?? "";
        set => __pbn__SIPOtherPartyCN = value;
    }

    public bool ShouldSerializeSIPOtherPartyCN() => __pbn__SIPOtherPartyCN != null;

    public void ResetSIPOtherPartyCN() => __pbn__SIPOtherPartyCN = null;

    private string __pbn__SIPOtherPartyCN;
    /// <summary>
    /// Gives protobuf-net access to the unknown-field store. With createIfMissing set to false it
    /// may return null when nothing has been stored; with true it creates the store in
    /// __pbn__extensionData.
    /// </summary>
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
}

/// <summary>
/// Batch of LocalConnection records under one Action, with the records as repeated field 2.
/// </summary>
[ProtoContract]
public class LocalConnections : IExtensible
{
    private IExtension __pbn__extensionData;

    [ProtoMember(1)]
    [DefaultValue(ActionType.NoUpdates)]
    public MyPhone.Notifications.ActionType Action
    {
        get => __pbn__Action ?? ActionType.NoUpdates;
        set => __pbn__Action = value;
    }

    public bool ShouldSerializeAction() => __pbn__Action != null;

    public void ResetAction() => __pbn__Action = null;

    private MyPhone.Notifications.ActionType? __pbn__Action;

    /// <summary>
    /// Get-only and created along with the instance, so Items is never null. An empty list writes
    /// nothing for tag 2.
    /// </summary>
    [ProtoMember(2)]
    public List<MyPhone.Notifications.LocalConnection> Items { get; } = new List<MyPhone.Notifications.LocalConnection>();
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
}

/// <summary>
/// Per-call record with Id, three party strings and start and answer times. Tags 2 and 4 to 8 are
/// declared; a value under tag 3 goes to the extension store.
/// </summary>
[ProtoContract]
public class Call : IExtensible
{
    private IExtension __pbn__extensionData;

    [ProtoMember(1)]
    [DefaultValue(ActionType.NoUpdates)]
    public MyPhone.Notifications.ActionType Action
    {
        get => __pbn__Action ?? ActionType.NoUpdates;
        set => __pbn__Action = value;
    }

    public bool ShouldSerializeAction() => __pbn__Action != null;

    public void ResetAction() => __pbn__Action = null;

    private MyPhone.Notifications.ActionType? __pbn__Action;

    [ProtoMember(2)]
    public int Id
    {
        // Reads 0 when absent; ShouldSerializeId separates that case from a real 0.
        get => __pbn__Id ?? default(int);
        set => __pbn__Id = value;
    }

    public bool ShouldSerializeId() => __pbn__Id != null;

    public void ResetId() => __pbn__Id = null;

    private int? __pbn__Id;

    [ProtoMember(4)]
    [DefaultValue("")]
    public string Owner
    {
        // Owner, TalkingTo and RoutingTo are plain strings; each reads "" when absent and can be
        // cleared with its Reset method or by assigning null.
        get => __pbn__Owner ?? "";
        set => __pbn__Owner = value;
    }

    public bool ShouldSerializeOwner() => __pbn__Owner != null;

    public void ResetOwner() => __pbn__Owner = null;

    private string __pbn__Owner;

    [ProtoMember(5)]
    [DefaultValue("")]
    public string TalkingTo
    {
        get => __pbn__TalkingTo ?? "";
        set => __pbn__TalkingTo = value;
    }

    public bool ShouldSerializeTalkingTo() => __pbn__TalkingTo != null;

    public void ResetTalkingTo() => __pbn__TalkingTo = null;

    private string __pbn__TalkingTo;

    [ProtoMember(6)]
    [DefaultValue("")]
    public string RoutingTo
    {
        get => __pbn__RoutingTo ?? "";
        set => __pbn__RoutingTo = value;
    }

    public bool ShouldSerializeRoutingTo() => __pbn__RoutingTo != null;

    public void ResetRoutingTo() => __pbn__RoutingTo = null;

    private string __pbn__RoutingTo;

    /// <summary>
    /// As in LocalConnection, these times have no presence tracking, and an unset value reads as
    /// default(DateTime).
    /// </summary>
    [ProtoMember(7)]
    public DateTime StartedAt { get; set; }

    [ProtoMember(8)]
    public DateTime AnsweredAt { get; set; }
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
}

/// <summary>
/// Pairs an Action with a list of Call records under tag 2, the same shape as LocalConnections.
/// </summary>
[ProtoContract]
public class Calls : IExtensible
{
    private IExtension __pbn__extensionData;

    [ProtoMember(1)]
    [DefaultValue(ActionType.NoUpdates)]
    public MyPhone.Notifications.ActionType Action
    {
        get => __pbn__Action ?? ActionType.NoUpdates;
        set => __pbn__Action = value;
    }

    public bool ShouldSerializeAction() => __pbn__Action != null;

    public void ResetAction() => __pbn__Action = null;

    private MyPhone.Notifications.ActionType? __pbn__Action;

    /// <summary>
    /// The list cannot be replaced, only edited. Merging new data into an existing instance adds to
    /// the elements already there unless the list is cleared first.
    /// </summary>
    [ProtoMember(2)]
    public List<MyPhone.Notifications.Call> Items { get; } = new List<MyPhone.Notifications.Call>();
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
}

/// <summary>
/// One conference participant, with Id, Number, DisplayName and Status, each as an optional field.
/// </summary>
[ProtoContract]
public class ConferenceParticipant : IExtensible
{
    private IExtension __pbn__extensionData;

    [ProtoMember(1)]
    [DefaultValue(ActionType.NoUpdates)]
    public MyPhone.Notifications.ActionType Action
    {
        get => __pbn__Action ?? ActionType.NoUpdates;
        set => __pbn__Action = value;
    }

    public bool ShouldSerializeAction() => __pbn__Action != null;

    public void ResetAction() => __pbn__Action = null;

    private MyPhone.Notifications.ActionType? __pbn__Action;

    [ProtoMember(2)]
    public int Id
    {
        get => __pbn__Id ?? default(int);
        set => __pbn__Id = value;
    }

    public bool ShouldSerializeId() => __pbn__Id != null;

    public void ResetId() => __pbn__Id = null;

    private int? __pbn__Id;

    [ProtoMember(3)]
    [DefaultValue("")]
    public string Number
    {
        // Reads "" when absent; Number and DisplayName are independent, so either may arrive
        // without the other.
        get => __pbn__Number ?? "";
        set => __pbn__Number = value;
    }

    public bool ShouldSerializeNumber() => __pbn__Number != null;

    public void ResetNumber() => __pbn__Number = null;

    private string __pbn__Number;

    [ProtoMember(4)]
    [DefaultValue("")]
    public string DisplayName
    {
        get => __pbn__DisplayName ?? "";
        set => __pbn__DisplayName = value;
    }

    public bool ShouldSerializeDisplayName() => __pbn__DisplayName != null;

    public void ResetDisplayName() => __pbn__DisplayName = null;

    private string __pbn__DisplayName;

    [ProtoMember(5)]
    [DefaultValue(ConferenceParticipantStatus.Connected)]
    public MyPhone.Notifications.ConferenceParticipantStatus Status
    {
        // An absent Status reads as Connected, so a participant with no status on the wire appears
        // connected. ShouldSerializeStatus is the only way to tell that from an explicit
        // Connected.
        get => __pbn__Status ?? ConferenceParticipantStatus.Connected;
        set => __pbn__Status = value;
    }

    public bool ShouldSerializeStatus() => __pbn__Status != null;

    public void ResetStatus() => __pbn__Status = null;

    private MyPhone.Notifications.ConferenceParticipantStatus? __pbn__Status;
    /// <summary>
    /// Same unknown-field hook as the other classes; each instance has its own store.
    /// </summary>
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
}

/// <summary>
/// Wrapper holding an Action and the repeated ConferenceParticipant list under tag 2.
/// </summary>
[ProtoContract]
public class ConferenceParticipants : IExtensible
{
    private IExtension __pbn__extensionData;

    [ProtoMember(1)]
    [DefaultValue(ActionType.NoUpdates)]
    public MyPhone.Notifications.ActionType Action
    {
        get => __pbn__Action ?? ActionType.NoUpdates;
        set => __pbn__Action = value;
    }

    public bool ShouldSerializeAction() => __pbn__Action != null;

    public void ResetAction() => __pbn__Action = null;

    private MyPhone.Notifications.ActionType? __pbn__Action;

    /// <summary>
    /// Never null and never reassigned; an empty list writes nothing for tag 2, and decoding adds
    /// participants in the order they are read.
    /// </summary>
    [ProtoMember(2)]
    public List<MyPhone.Notifications.ConferenceParticipant> Items { get; } = new List<MyPhone.Notifications.ConferenceParticipant>();
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
}
