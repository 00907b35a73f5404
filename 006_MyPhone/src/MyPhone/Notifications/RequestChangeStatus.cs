/*
 * Describes a status-change request as a protobuf-net message with fields 1 to 19. Most members
 * keep a nullable or null-able backing field, so "never set" stays distinct from "set to the
 * default". The getter hides that by returning a fallback, the matching ShouldSerialize method
 * lets protobuf-net write the field only once a value was assigned, and the Reset method returns
 * it to unset. MyGroupSettings and OverrideExpiresAtUTCtime have no such presence check.
 */
using ProtoBuf;
using System;
using System.ComponentModel;

namespace MyPhone.Notifications;

[ProtoContract]
public class RequestChangeStatus : IExtensible
{
  /// <summary>
  /// Holds wire fields with no matching member; Extensible.GetExtensionObject creates it on demand
  /// when createIfMissing is true, so a decoded message can be re-serialized without losing them.
  /// </summary>
  private IExtension __pbn__extensionData;
  /// <summary>
  /// Each nullable backing field stays null until its setter runs: setting ProfileId to 0 makes
  /// ShouldSerializeProfileId return true and field 1 is written with 0, whereas an untouched
  /// instance omits it although the getter also returns 0.
  /// </summary>
  private int? __pbn__ProfileId;
  private string __pbn__CustomMessage;
  private bool? __pbn__QueueStatus;
  private bool? __pbn__Dnd;
  private string __pbn__FirstName;
  private string __pbn__LastName;
  private int? __pbn__OfficeHours;
  private ChatStatusType? __pbn__ChatStatus;
  private string __pbn__CustomName;
  private string __pbn__MobileNumber;
  private FPStatusOverrideAction? __pbn__OverrideProfileAction;
  private int? __pbn__OverrideExpiresSeconds;
  private string __pbn__OverrideAttachedData;
  private bool? __pbn__IsInternal;
  private string __pbn__TargetExtension;
  private string __pbn__InternalProfileName;
  private string __pbn__Email;

  IExtension IExtensible.GetExtensionObject(bool createIfMissing)
  {
    return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
  }

  [ProtoMember(1)]
  public int ProfileId
  {
    get => __pbn__ProfileId.GetValueOrDefault();
    set => __pbn__ProfileId = new int?(value);
  }

  public bool ShouldSerializeProfileId() => __pbn__ProfileId.HasValue;

  public void ResetProfileId() => __pbn__ProfileId = new int?();

  [ProtoMember(2)]
  [DefaultValue("")]
  public string CustomMessage
  {
    // An unset string reads as "" rather than null; assigning null through the setter equals
    // ResetCustomMessage, while assigning "" marks the field present and it is written as an empty
    // string.
    get => __pbn__CustomMessage ?? "";
    set => __pbn__CustomMessage = value;
  }

  public bool ShouldSerializeCustomMessage() => __pbn__CustomMessage != null;

  public void ResetCustomMessage() => __pbn__CustomMessage = (string) null;

  [ProtoMember(3)]
  public bool QueueStatus
  {
    get => __pbn__QueueStatus.GetValueOrDefault();
    set => __pbn__QueueStatus = new bool?(value);
  }

  public bool ShouldSerializeQueueStatus() => __pbn__QueueStatus.HasValue;

  public void ResetQueueStatus() => __pbn__QueueStatus = new bool?();

  /// <summary>
  /// Name only sets the member name used in protobuf-net's metadata and schema; field number 4 is
  /// what identifies it in the encoded bytes.
  /// </summary>
  [ProtoMember(4, Name = "DND")]
  public bool Dnd
  {
    get => __pbn__Dnd.GetValueOrDefault();
    set => __pbn__Dnd = new bool?(value);
  }

  public bool ShouldSerializeDnd() => __pbn__Dnd.HasValue;

  public void ResetDnd() => __pbn__Dnd = new bool?();

  [ProtoMember(5)]
  [DefaultValue("")]
  public string FirstName
  {
    get => __pbn__FirstName ?? "";
    set => __pbn__FirstName = value;
  }

  public bool ShouldSerializeFirstName() => __pbn__FirstName != null;

  public void ResetFirstName() => __pbn__FirstName = (string) null;

  [ProtoMember(6)]
  [DefaultValue("")]
  public string LastName
  {
    get => __pbn__LastName ?? "";
    set => __pbn__LastName = value;
  }

  public bool ShouldSerializeLastName() => __pbn__LastName != null;

  public void ResetLastName() => __pbn__LastName = (string) null;

  [ProtoMember(7)]
  public int OfficeHours
  {
    get => __pbn__OfficeHours.GetValueOrDefault();
    set => __pbn__OfficeHours = new int?(value);
  }

  public bool ShouldSerializeOfficeHours() => __pbn__OfficeHours.HasValue;

  public void ResetOfficeHours() => __pbn__OfficeHours = new int?();

  [ProtoMember(8)]
  [DefaultValue(ChatStatusType.Online)]
  public ChatStatusType ChatStatus
  {
    // When unset this returns default(ChatStatusType), the enum's zero value.
    get => __pbn__ChatStatus.GetValueOrDefault();
    set => __pbn__ChatStatus = new ChatStatusType?(value);
  }

  public bool ShouldSerializeChatStatus() => __pbn__ChatStatus.HasValue;

  public void ResetChatStatus() => __pbn__ChatStatus = new ChatStatusType?();

  [ProtoMember(9)]
  [DefaultValue("")]
  public string CustomName
  {
    get => __pbn__CustomName ?? "";
    set => __pbn__CustomName = value;
  }

  public bool ShouldSerializeCustomName() => __pbn__CustomName != null;

  public void ResetCustomName() => __pbn__CustomName = (string) null;

  /// <summary>
  /// Reference-typed member with no backing flag: null means absent and protobuf-net skips a null
  /// member, so it has no ShouldSerialize or Reset pair.
  /// </summary>
  [ProtoMember(10)]
  public GroupIds MyGroupSettings { get; set; }

  [ProtoMember(11)]
  [DefaultValue("")]
  public string MobileNumber
  {
    get => __pbn__MobileNumber ?? "";
    set => __pbn__MobileNumber = value;
  }

  public bool ShouldSerializeMobileNumber() => __pbn__MobileNumber != null;

  public void ResetMobileNumber() => __pbn__MobileNumber = (string) null;

  [ProtoMember(12)]
  [DefaultValue(FPStatusOverrideAction.FPOverrideResetOverrideProfile)]
  public FPStatusOverrideAction OverrideProfileAction
  {
    // The unset fallback is given explicitly and equals the DefaultValue attribute, so an
    // untouched instance reads FPOverrideResetOverrideProfile while
    // ShouldSerializeOverrideProfileAction still returns false.
    get => __pbn__OverrideProfileAction.GetValueOrDefault(FPStatusOverrideAction.FPOverrideResetOverrideProfile);
    set => __pbn__OverrideProfileAction = new FPStatusOverrideAction?(value);
  }

  public bool ShouldSerializeOverrideProfileAction() => __pbn__OverrideProfileAction.HasValue;

  public void ResetOverrideProfileAction() => __pbn__OverrideProfileAction = new FPStatusOverrideAction?();

  /// <summary>
  /// Plain auto-property without presence tracking: an unassigned value reads as DateTime.MinValue
  /// and cannot be told apart from one set to that value.
  /// </summary>
  [ProtoMember(13)]
  public DateTime OverrideExpiresAtUTCtime { get; set; }

  [ProtoMember(14)]
  public int OverrideExpiresSeconds
  {
    get => __pbn__OverrideExpiresSeconds.GetValueOrDefault();
    set => __pbn__OverrideExpiresSeconds = new int?(value);
  }

  public bool ShouldSerializeOverrideExpiresSeconds() => __pbn__OverrideExpiresSeconds.HasValue;

  public void ResetOverrideExpiresSeconds() => __pbn__OverrideExpiresSeconds = new int?();

  [ProtoMember(15)]
  [DefaultValue("")]
  public string OverrideAttachedData
  {
    get => __pbn__OverrideAttachedData ?? "";
    set => __pbn__OverrideAttachedData = value;
  }

  public bool ShouldSerializeOverrideAttachedData() => __pbn__OverrideAttachedData != null;

  public void ResetOverrideAttachedData() => __pbn__OverrideAttachedData = (string) null;

  [ProtoMember(16)]
  public bool IsInternal
  {
    get => __pbn__IsInternal.GetValueOrDefault();
    set => __pbn__IsInternal = new bool?(value);
  }

  public bool ShouldSerializeIsInternal() => __pbn__IsInternal.HasValue;

  public void ResetIsInternal() => __pbn__IsInternal = new bool?();

  [ProtoMember(17)]
  [DefaultValue("")]
  public string TargetExtension
  {
    get => __pbn__TargetExtension ?? "";
    set => __pbn__TargetExtension = value;
  }

  public bool ShouldSerializeTargetExtension() => __pbn__TargetExtension != null;

  public void ResetTargetExtension() => __pbn__TargetExtension = (string) null;

  [ProtoMember(18)]
  [DefaultValue("")]
  public string InternalProfileName
  {
    get => __pbn__InternalProfileName ?? "";
    set => __pbn__InternalProfileName = value;
  }

  public bool ShouldSerializeInternalProfileName() => __pbn__InternalProfileName != null;

  public void ResetInternalProfileName() => __pbn__InternalProfileName = (string) null;

  [ProtoMember(19)]
  [DefaultValue("")]
  public string Email
  {
    get => __pbn__Email ?? "";
    set => __pbn__Email = value;
  }

  public bool ShouldSerializeEmail() => __pbn__Email != null;

  public void ResetEmail() => __pbn__Email = (string) null;
}
