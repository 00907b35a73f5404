/*
 * Defines protobuf-net message contracts for groups, group ids and call participants, each pairing
 * an ActionType with its payload. Every optional scalar sits in a nullable or reference backing
 * field, so an unset field can be told apart from one set to its default value. The public getter
 * returns a fallback value when the field is unset. The matching ShouldSerialize method tells
 * protobuf-net whether to write the field, and the Reset method returns it to unset. Fields read
 * from the wire with undeclared tags are kept in a per-object extension store, so they are carried
 * along when the object is serialized again.
 */
using ProtoBuf;
using System.Collections.Generic;
using System.ComponentModel;

namespace MyPhone.Notifications;

[ProtoContract]
public class Groups : IExtensible
{
    /// <summary>
    /// Holds fields whose tags this contract does not declare; protobuf-net fills and reads it
    /// through GetExtensionObject.
    /// </summary>
    private IExtension __pbn__extensionData;

    [ProtoMember(1), DefaultValue(ActionType.NoUpdates)]
    public ActionType Action
    {
        // An unset action reads as default(ActionType), the enum's zero value, while
        // ShouldSerializeAction still reports false so nothing is written.
        get => __pbn__Action.GetValueOrDefault();
        set => __pbn__Action = value;
    }

    /// <summary>
    /// protobuf-net finds this method by naming convention; assigning any value, even the default,
    /// makes the field be written.
    /// </summary>
    public bool ShouldSerializeAction() => __pbn__Action != null;

    public void ResetAction() => __pbn__Action = null;

    private ActionType? __pbn__Action;

    /// <summary>
    /// Gets the items.
    /// </summary>
    [ProtoMember(2)]
    public List<Group> Items { get; } = [];

    [ProtoMember(3)]
    public bool FromLocalPbx
    {
        // Reads false when unset; only ShouldSerializeFromLocalPbx separates an explicit false,
        // which is written, from no value.
        get => __pbn__FromLocalPbx.GetValueOrDefault();
        set => __pbn__FromLocalPbx = value;
    }

    public bool ShouldSerializeFromLocalPbx() => __pbn__FromLocalPbx != null;

    public void ResetFromLocalPbx() => __pbn__FromLocalPbx = null;

    private bool? __pbn__FromLocalPbx;

    [ProtoMember(4), DefaultValue("")]
    public string RemotePbx
    {
        // A null backing field, never set or cleared by ResetRemotePbx, reads as an empty string;
        // assigning null also leaves the field unset.
        get => __pbn__RemotePbx ?? "";
        set => __pbn__RemotePbx = value;
    }

    public bool ShouldSerializeRemotePbx() => __pbn__RemotePbx != null;

    public void ResetRemotePbx() => __pbn__RemotePbx = null;

    private string __pbn__RemotePbx;

    [ProtoMember(5), DefaultValue("")]
    public string BridgeNumber
    {
        get => __pbn__BridgeNumber ?? "";
        set => __pbn__BridgeNumber = value;
    }

    public bool ShouldSerializeBridgeNumber() => __pbn__BridgeNumber != null;

    public void ResetBridgeNumber() => __pbn__BridgeNumber = null;

    private string __pbn__BridgeNumber;

    [ProtoMember(6)]
    public bool IsConnected
    {
        get => __pbn__IsConnected.GetValueOrDefault();
        set => __pbn__IsConnected = value;
    }

    public bool ShouldSerializeIsConnected() => __pbn__IsConnected != null;

    public void ResetIsConnected() => __pbn__IsConnected = null;
    private bool? __pbn__IsConnected;

    [ProtoMember(7)]
    public bool IsAllowed
    {
        get => __pbn__IsAllowed.GetValueOrDefault();
        set => __pbn__IsAllowed = value;
    }

    public bool ShouldSerializeIsAllowed() => __pbn__IsAllowed != null;

    public void ResetIsAllowed() => __pbn__IsAllowed = null;
    private bool? __pbn__IsAllowed;

    [ProtoMember(8), DefaultValue("")]
    public string Prefix
    {
        get => __pbn__Prefix ?? "";
        set => __pbn__Prefix = value;
    }

    public bool ShouldSerializePrefix() => __pbn__Prefix != null;

    public void ResetPrefix() => __pbn__Prefix = null;

    private string __pbn__Prefix;

    /// <summary>
    /// Explicit interface implementation, so the extension store is reachable only through
    /// IExtensible; with createIfMissing false it can come back null when no unknown fields were
    /// seen.
    /// </summary>
    IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

}

[ProtoContract]
public class GroupIds : IExtensible
{
    private IExtension __pbn__extensionData;

    [ProtoMember(1), DefaultValue(ActionType.NoUpdates)]
    public ActionType Action
    {
        get => __pbn__Action.GetValueOrDefault();
        set => __pbn__Action = value;
    }

    public bool ShouldSerializeAction() => __pbn__Action != null;

    public void ResetAction() => __pbn__Action = null;

    private ActionType? __pbn__Action;

    /// <summary>
    /// Gets the items.
    /// </summary>
    [ProtoMember(2)]
    public List<GroupId> Items { get; } = [];

    /// <summary>
    /// Same extension hookup as in Groups, keeping unknown fields of a group id list message.
    /// </summary>
    IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
}

[ProtoContract]
public class CallParticipant : IExtensible
{
    private IExtension __pbn__extensionData;

    [ProtoMember(1), DefaultValue(ActionType.NoUpdates)]
    public ActionType Action
    {
        get => __pbn__Action.GetValueOrDefault();
        set => __pbn__Action = value;
    }

    public bool ShouldSerializeAction() => __pbn__Action != null;

    public void ResetAction() => __pbn__Action = null;

    private ActionType? __pbn__Action;

    [ProtoMember(2)]
    public int Id
    {
        // An unset Id reads as 0, which looks the same as an explicit 0 except through
        // ShouldSerializeId.
        get => __pbn__Id.GetValueOrDefault();
        set => __pbn__Id = value;
    }

    public bool ShouldSerializeId() => __pbn__Id != null;

    public void ResetId() => __pbn__Id = null;

    private int? __pbn__Id;

    [ProtoMember(3), DefaultValue("")]
    public string CallerName
    {
        get => __pbn__CallerName ?? "";
        set => __pbn__CallerName = value;
    }

    public bool ShouldSerializeCallerName() => __pbn__CallerName != null;

    public void ResetCallerName() => __pbn__CallerName = null;

    private string __pbn__CallerName;

    [ProtoMember(4), DefaultValue("")]
    public string CallerID
    {
        get => __pbn__CallerID ?? "";
        set => __pbn__CallerID = value;
    }

    public bool ShouldSerializeCallerID() => __pbn__CallerID != null;

    public void ResetCallerID() => __pbn__CallerID = null;

    private string __pbn__CallerID;

    IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
}

[ProtoContract]
public class CallParticipants : IExtensible
{
    private IExtension __pbn__extensionData;

    [ProtoMember(1), DefaultValue(ActionType.NoUpdates)]
    public ActionType Action
    {
        get => __pbn__Action.GetValueOrDefault();
        set => __pbn__Action = value;
    }

    public bool ShouldSerializeAction() => __pbn__Action != null;

    public void ResetAction() => __pbn__Action = null;

    private ActionType? __pbn__Action;

    /// <summary>
    /// Get-only and created empty, so deserialization appends received participants to this list,
    /// and it is never null.
    /// </summary>
    [ProtoMember(2)]
    public List<CallParticipant> Items { get; } = [];

    IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
}
