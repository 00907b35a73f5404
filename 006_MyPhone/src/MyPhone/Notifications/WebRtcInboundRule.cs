/*
 * Protobuf-net message describing one WebRtcInboundRule. Its five fields each sit behind a
 * nullable backing value, so a field is written only after it has been assigned and reads as
 * NoUpdates, 0, false or an empty string while unset. Reset methods return a field to unset, and
 * unmapped wire fields are kept in the extension object.
 */
namespace MyPhone.Notifications;

[global::ProtoBuf.ProtoContract()]
public class WebRtcInboundRule : global::ProtoBuf.IExtensible
{
  private global::ProtoBuf.IExtension __pbn__extensionData;
  private global::MyPhone.Notifications.ActionType? __pbn__Action;

  [global::ProtoBuf.ProtoMember(1)]
  [global::System.ComponentModel.DefaultValue(global::MyPhone.Notifications.ActionType.NoUpdates)]
  public global::MyPhone.Notifications.ActionType Action
  {
    get => __pbn__Action ?? global::MyPhone.Notifications.ActionType.NoUpdates;
    set => __pbn__Action = value;
  }

  public bool ShouldSerializeAction() => __pbn__Action != null;
  public void ResetAction() => __pbn__Action = null;

  private int? __pbn__Id;
  [global::ProtoBuf.ProtoMember(2)]
  public int Id
  {
    get => __pbn__Id ?? default(int);
    set => __pbn__Id = value;
  }

  public bool ShouldSerializeId() => __pbn__Id != null;
  public void ResetId() => __pbn__Id = null;

  private bool? __pbn__IsEnabled;
  [global::ProtoBuf.ProtoMember(3)]
  public bool IsEnabled
  {
    // Explicitly assigning false makes ShouldSerializeIsEnabled true, so false is then written,
    // while a flag that was never set is left out.
    get => __pbn__IsEnabled ?? default(bool);
    set => __pbn__IsEnabled = value;
  }

  public bool ShouldSerializeIsEnabled() => __pbn__IsEnabled != null;
  public void ResetIsEnabled() => __pbn__IsEnabled = null;

  private string __pbn__Did;
  /// <summary>
  /// Name sets the contract name to DID while the property stays Did; only field number 4 goes on
  /// the wire, so renaming either one leaves the encoding unchanged.
  /// </summary>
  [global::ProtoBuf.ProtoMember(4, Name = @"DID")]
  [global::System.ComponentModel.DefaultValue("")]
  public string Did
  {
    get => __pbn__Did ?? "";
    set => __pbn__Did = value;
  }

  public bool ShouldSerializeDid() => __pbn__Did != null;
  public void ResetDid() => __pbn__Did = null;

  private string __pbn__CallUrl;
  [global::ProtoBuf.ProtoMember(5)]
  [global::System.ComponentModel.DefaultValue("")]
  public string CallUrl
  {
    get => __pbn__CallUrl ?? "";
    set => __pbn__CallUrl = value;
  }

  public bool ShouldSerializeCallUrl() => __pbn__CallUrl != null;
  public void ResetCallUrl() => __pbn__CallUrl = null;
  global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
}
