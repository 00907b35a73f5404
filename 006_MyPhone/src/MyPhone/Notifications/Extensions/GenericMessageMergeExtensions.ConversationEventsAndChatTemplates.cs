/*
 * Combines two copies of the same message into one, treating msg as the newer copy laid over
 * source. Scalar fields follow a presence rule: msg's value wins only when its ShouldSerializeX
 * reports the field set, otherwise source's value is kept, so an explicit 0, false or empty string
 * in msg still overrides. Nested messages are merged through the matching Merge overload when both
 * sides have one, and repeated fields are taken from msg alone when it has items. Types carrying
 * an Action first switch on msg.Action, and keyed row collections apply each incoming row's own
 * Action to a dictionary built from source.
 */
using System;
using System.Collections.Generic;

namespace MyPhone.Notifications.Extensions;

public static partial class GenericMessageMergeExtensions
{

/// <summary>
/// Example: source {IdConversation 7, Offset 20, Count 50} merged with a msg carrying only Offset 0
/// yields {7, 0, 50}. msg's Offset is set even though it is 0, so it replaces 20, while the two
/// unset fields come from source. Both arguments must be non-null, or ThrowIfNull raises
/// ArgumentNullException.
/// </summary>
public static RequestGetQMConversationEvents Merge(this RequestGetQMConversationEvents source, RequestGetQMConversationEvents msg)
{
    ArgumentNullException.ThrowIfNull(source);
    ArgumentNullException.ThrowIfNull(msg);
    // Results are written into a fresh instance; neither argument is assigned to here.
    var ret = new RequestGetQMConversationEvents();

    // IdConversation - public int IdConversation value type
    if (msg.ShouldSerializeIdConversation())
    {
        ret.IdConversation = msg.IdConversation;
    }
    else {
        ret.IdConversation = source.IdConversation;
    }

    // Offset - public int Offset value type
    if (msg.ShouldSerializeOffset())
    {
        ret.Offset = msg.Offset;
    }
    else {
        ret.Offset = source.Offset;
    }

    // Count - public int Count value type
    if (msg.ShouldSerializeCount())
    {
        ret.Count = msg.Count;
    }
    else {
        ret.Count = source.Count;
    }

    return ret;
}

/// <summary>
/// Events are not merged item by item. When msg has any events, the result holds exactly msg's
/// events. When msg's list is empty, the result's list stays empty, because source.Events is never
/// read.
/// </summary>
public static ResponseConversationEvents Merge(this ResponseConversationEvents source, ResponseConversationEvents msg)
{
    ArgumentNullException.ThrowIfNull(source);
    ArgumentNullException.ThrowIfNull(msg);
    var ret = new ResponseConversationEvents();

    // Events - public List<MyPhone.Notifications.ConversationEvent> Events { get; }
    if (msg.Events.Count != 0)
    {
        ret.Events.AddRange(msg.Events);
    }

    return ret;
}

/// <summary>
/// Mixes both rules. IdMessage, MessageType and Message follow the presence check, while TimeSent
/// and Sender are nested messages resolved by null checks instead of presence flags.
/// </summary>
public static ConversationEvent Merge(this ConversationEvent source, ConversationEvent msg)
{
    ArgumentNullException.ThrowIfNull(source);
    ArgumentNullException.ThrowIfNull(msg);
    var ret = new ConversationEvent();

    // IdMessage - public int IdMessage value type
    if (msg.ShouldSerializeIdMessage())
    {
        ret.IdMessage = msg.IdMessage;
    }
    else {
        ret.IdMessage = source.IdMessage;
    }

    // TimeSent - public MyPhone.Notifications.StructTime TimeSent { get; set; }
    if (msg.TimeSent is not null)
    {
        // There are three cases for a nested message. When both sides carry one, the two are
        // combined through the StructTime Merge. When only msg carries one, it is taken as is.
        // When msg's is null, source's is kept, and that may itself be null.
        if (source.TimeSent is not null)
        {
            ret.TimeSent = source.TimeSent.Merge(msg.TimeSent);
        }
        else
        {
            ret.TimeSent = msg.TimeSent;
        }
    }
    else
    {
        ret.TimeSent = source.TimeSent;
    }

    // MessageType - public MyPhone.Notifications.MessageType MessageType value type
    if (msg.ShouldSerializeMessageType())
    {
        ret.MessageType = msg.MessageType;
    }
    else {
        ret.MessageType = source.MessageType;
    }

    // Sender - public MyPhone.Notifications.ConversationParticipant? Sender { get; set; }
    if (msg.Sender is not null)
    {
        // Sender resolves like TimeSent but through the ConversationParticipant Merge, so a msg
        // naming a sender with only some fields set keeps source's remaining sender fields.
        if (source.Sender is not null)
        {
            ret.Sender = source.Sender.Merge(msg.Sender);
        }
        else
        {
            ret.Sender = msg.Sender;
        }
    }
    else
    {
        ret.Sender = source.Sender;
    }

    // Message - public string Message { get; set; }
    if (msg.ShouldSerializeMessage())
    {
        ret.Message = msg.Message;
    }
    else {
        ret.Message = source.Message;
    }

    return ret;
}

/// <summary>
/// The single field IdConversation takes msg's value when set and source's otherwise.
/// </summary>
public static RequestRefreshConversation Merge(this RequestRefreshConversation source, RequestRefreshConversation msg)
{
    ArgumentNullException.ThrowIfNull(source);
    ArgumentNullException.ThrowIfNull(msg);
    var ret = new RequestRefreshConversation();

    // IdConversation - public int IdConversation value type
    if (msg.ShouldSerializeIdConversation())
    {
        ret.IdConversation = msg.IdConversation;
    }
    else {
        ret.IdConversation = source.IdConversation;
    }

    return ret;
}

/// <summary>
/// Name and Value are resolved independently, so a msg carrying only Value keeps source's Name.
/// </summary>
public static Param Merge(this Param source, Param msg)
{
    ArgumentNullException.ThrowIfNull(source);
    ArgumentNullException.ThrowIfNull(msg);
    var ret = new Param();

    // Name - public string Name { get; set; }
    if (msg.ShouldSerializeName())
    {
        ret.Name = msg.Name;
    }
    else {
        ret.Name = source.Name;
    }

    // Value - public string Value { get; set; }
    if (msg.ShouldSerializeValue())
    {
        ret.Value = msg.Value;
    }
    else {
        ret.Value = source.Value;
    }

    return ret;
}

/// <summary>
/// A non-empty msg.Parameters replaces the list as a whole. Param entries with equal Name are not
/// matched or combined, and source's parameters are dropped even when msg has only one entry.
/// </summary>
public static WmBridgeParameters Merge(this WmBridgeParameters source, WmBridgeParameters msg)
{
    ArgumentNullException.ThrowIfNull(source);
    ArgumentNullException.ThrowIfNull(msg);
    var ret = new WmBridgeParameters();

    // Parameters - public List<Param> Parameters { get; }
    if (msg.Parameters.Count != 0)
    {
        ret.Parameters.AddRange(msg.Parameters);
    }

    return ret;
}

/// <summary>
/// msg.Action picks the strategy before any field is read. NoUpdates returns source as is, and
/// FullUpdate returns msg as is. Updated overlays msg's set fields onto source in a new row. Any
/// other action, such as Inserted, Deleted or an unlisted value, returns source unchanged.
/// MeetingRows.Merge calls this for incoming rows whose Action is Updated.
/// </summary>
public static MeetingRow Merge(this MeetingRow source, MeetingRow msg)
{
    ArgumentNullException.ThrowIfNull(source);
    ArgumentNullException.ThrowIfNull(msg);
    switch(msg.Action)
    {
        case MyPhone.Notifications.ActionType.NoUpdates:
        {
            return source;
        }
        case MyPhone.Notifications.ActionType.FullUpdate:
        {
            return msg;
        }
        case MyPhone.Notifications.ActionType.Updated:
            break;
        default:
            return source;
    }
    var ret = new MeetingRow();

    // Action - public MyPhone.Notifications.ActionType Action value type
    if (msg.ShouldSerializeAction())
    {
        ret.Action = msg.Action;
    }
    else {
        ret.Action = source.Action;
    }

    // Id - public int Id value type
    if (msg.ShouldSerializeId())
    {
        ret.Id = msg.Id;
    }
    else {
        ret.Id = source.Id;
    }

    // Name - public string Name { get; set; }
    if (msg.ShouldSerializeName())
    {
        ret.Name = msg.Name;
    }
    else {
        ret.Name = source.Name;
    }

    // Description - public string Description { get; set; }
    if (msg.ShouldSerializeDescription())
    {
        ret.Description = msg.Description;
    }
    else {
        ret.Description = source.Description;
    }

    // Pin - public int Pin value type
    if (msg.ShouldSerializePin())
    {
        ret.Pin = msg.Pin;
    }
    else {
        ret.Pin = source.Pin;
    }

    // Target - public string Target { get; set; }
    if (msg.ShouldSerializeTarget())
    {
        ret.Target = msg.Target;
    }
    else {
        ret.Target = source.Target;
    }

    // StartAt - public MyPhone.Notifications.StructTime StartAt { get; set; }
    if (msg.StartAt is not null)
    {
        // StartAt and EndAt are merged independently, so a msg supplying only EndAt keeps source's
        // StartAt, and a null in msg never clears source's time.
        if (source.StartAt is not null)
        {
            ret.StartAt = source.StartAt.Merge(msg.StartAt);
        }
        else
        {
            ret.StartAt = msg.StartAt;
        }
    }
    else
    {
        ret.StartAt = source.StartAt;
    }

    // EndAt - public MyPhone.Notifications.StructTime EndAt { get; set; }
    if (msg.EndAt is not null)
    {
        if (source.EndAt is not null)
        {
            ret.EndAt = source.EndAt.Merge(msg.EndAt);
        }
        else
        {
            ret.EndAt = msg.EndAt;
        }
    }
    else
    {
        ret.EndAt = source.EndAt;
    }

    // MeetingObject - public string MeetingObject { get; set; }
    if (msg.ShouldSerializeMeetingObject())
    {
        ret.MeetingObject = msg.MeetingObject;
    }
    else {
        ret.MeetingObject = source.MeetingObject;
    }

    // MeetingType - public MyPhone.Notifications.MeetingType MeetingType value type
    if (msg.ShouldSerializeMeetingType())
    {
        ret.MeetingType = msg.MeetingType;
    }
    else {
        ret.MeetingType = source.MeetingType;
    }

    // Documents - public bool Documents value type
    if (msg.ShouldSerializeDocuments())
    {
        ret.Documents = msg.Documents;
    }
    else {
        ret.Documents = source.Documents;
    }

    // UniqueName - public string UniqueName { get; set; }
    if (msg.ShouldSerializeUniqueName())
    {
        ret.UniqueName = msg.UniqueName;
    }
    else {
        ret.UniqueName = source.UniqueName;
    }

    return ret;
}

/// <summary>
/// Id and Documents each take msg's value when set; an explicit Documents false in msg overrides a
/// true in source.
/// </summary>
public static RequestUpdateMeetingDocuments Merge(this RequestUpdateMeetingDocuments source, RequestUpdateMeetingDocuments msg)
{
    ArgumentNullException.ThrowIfNull(source);
    ArgumentNullException.ThrowIfNull(msg);
    var ret = new RequestUpdateMeetingDocuments();

    // Id - public int Id value type
    if (msg.ShouldSerializeId())
    {
        ret.Id = msg.Id;
    }
    else {
        ret.Id = source.Id;
    }

    // Documents - public bool Documents value type
    if (msg.ShouldSerializeDocuments())
    {
        ret.Documents = msg.Documents;
    }
    else {
        ret.Documents = source.Documents;
    }

    return ret;
}

#pragma warning disable CS0618
public static MeetingRows Merge(this MeetingRows source, MeetingRows msg)
{
    ArgumentNullException.ThrowIfNull(source);
    ArgumentNullException.ThrowIfNull(msg);
    MeetingRows ret;
    switch(msg.Action)
    {
        case MyPhone.Notifications.ActionType.NoUpdates:
        {
            return source;
        }
        case MyPhone.Notifications.ActionType.FullUpdate:
        {
            return msg;
        }
        case MyPhone.Notifications.ActionType.Updated:
            // Action - public MyPhone.Notifications.ActionType Action value type
            ret = new MeetingRows();
            if (msg.ShouldSerializeAction())
            {
                ret.Action = msg.Action;
            }
            else {
                ret.Action = source.Action;
            }

            // Rows - public List<MyPhone.Notifications.MeetingRow> Rows { get; }
            if (msg.Rows.Count != 0)
            {
                // Source rows must have distinct Ids, because Dictionary.Add throws
                // ArgumentException on a repeated Id. Example: source Ids {1, 2} with msg rows [2
                // Updated, 3 Inserted, 1 Deleted] leaves row 2 merged through MeetingRow.Merge,
                // row 3 added and row 1 removed, so the result holds rows 2 and 3.
                var dictRows = new Dictionary<int,MyPhone.Notifications.MeetingRow>();
                foreach(var tmpRows in source.Rows)
                {
                    dictRows.Add(tmpRows.Id, tmpRows);
                }
                foreach(var tmpRows in msg.Rows)
                {
                    var key = tmpRows.Id;
                    switch(tmpRows.Action)
                    {
                        // FullUpdate and Inserted both store msg's row whole, replacing any row
                        // with the same Id or adding a new one. Repeated Ids in msg are applied in
                        // order, so the last one decides.
                        case MyPhone.Notifications.ActionType.FullUpdate:
                        case MyPhone.Notifications.ActionType.Inserted:
                            dictRows[key] = tmpRows;
                            break;
                        case MyPhone.Notifications.ActionType.Updated:
                            // An Updated row whose Id is not in the dictionary is dropped rather
                            // than inserted, since there is no stored row to lay it over.
                            if(dictRows.GetValueOrDefault(tmpRows.Id) is MyPhone.Notifications.MeetingRow updatedItemRows)
                            {
                                dictRows[key] = updatedItemRows.Merge(tmpRows);
                            }
                            break;
                        case MyPhone.Notifications.ActionType.Deleted:
                            // Deleting an Id that is absent does nothing, because Remove only
                            // returns false.
                            dictRows.Remove(tmpRows.Id);
                            break;
                        // NoUpdates rows, and any action value not listed in this switch, leave
                        // the dictionary untouched because there is no default branch.
                        case MyPhone.Notifications.ActionType.NoUpdates:
                            break;
                    }
                }
                // The result takes the dictionary's values, so its order follows the dictionary's
                // enumeration rather than the order of msg.Rows.
                ret.Rows.AddRange(dictRows.Values);
            }
            else if(source.Rows.Count > 0)
            {
                // With no incoming rows, the source rows carry over unchanged, so an Updated
                // message that touches only Action keeps the whole list.
                ret.Rows.AddRange(source.Rows);
            }

            return ret;
    }
    return source;
}
#pragma warning restore CS0618

#pragma warning disable CS0618
/// <summary>
/// Performs the same keyed merge as MeetingRows.Merge, but over Pollings, with WmPolling.Merge
/// combining entries whose Action is Updated. It also shares the top-level switch, where NoUpdates
/// returns source, FullUpdate returns msg and unlisted actions return source.
/// </summary>
public static WmPollings Merge(this WmPollings source, WmPollings msg)
{
    ArgumentNullException.ThrowIfNull(source);
    ArgumentNullException.ThrowIfNull(msg);
    WmPollings ret;
    switch(msg.Action)
    {
        case MyPhone.Notifications.ActionType.NoUpdates:
        {
            return source;
        }
        case MyPhone.Notifications.ActionType.FullUpdate:
        {
            return msg;
        }
        case MyPhone.Notifications.ActionType.Updated:
            // Action - public MyPhone.Notifications.ActionType Action value type
            ret = new WmPollings();
            if (msg.ShouldSerializeAction())
            {
                ret.Action = msg.Action;
            }
            else {
                ret.Action = source.Action;
            }

            // Pollings - public List<MyPhone.Notifications.WmPolling> Pollings { get; }
            if (msg.Pollings.Count != 0)
            {
                // Keyed by WmPolling Id; a repeated Id in source.Pollings makes Add throw
                // ArgumentException before any msg entry is applied.
                var dictPollings = new Dictionary<int,MyPhone.Notifications.WmPolling>();
                foreach(var tmpPollings in source.Pollings)
                {
                    dictPollings.Add(tmpPollings.Id, tmpPollings);
                }
                foreach(var tmpPollings in msg.Pollings)
                {
                    var key = tmpPollings.Id;
                    switch(tmpPollings.Action)
                    {
                        case MyPhone.Notifications.ActionType.FullUpdate:
                        case MyPhone.Notifications.ActionType.Inserted:
                            dictPollings[key] = tmpPollings;
                            break;
                        case MyPhone.Notifications.ActionType.Updated:
                            // An Updated polling whose Id is not held from source is ignored.
                            // FullUpdate or Inserted is needed to add it.
                            if(dictPollings.GetValueOrDefault(tmpPollings.Id) is MyPhone.Notifications.WmPolling updatedItemPollings)
                            {
                                dictPollings[key] = updatedItemPollings.Merge(tmpPollings);
                            }
                            break;
                        case MyPhone.Notifications.ActionType.Deleted:
                            dictPollings.Remove(tmpPollings.Id);
                            break;
                        case MyPhone.Notifications.ActionType.NoUpdates:
                            break;
                    }
                }
                ret.Pollings.AddRange(dictPollings.Values);
            }
            else if(source.Pollings.Count > 0)
            {
                // An empty msg.Pollings keeps every source polling, in source's order.
                ret.Pollings.AddRange(source.Pollings);
            }

            return ret;
    }
    return source;
}
#pragma warning restore CS0618

/// <summary>
/// Uses the Action switch described for MeetingRow. On Updated, Id, Name and Owner follow the
/// presence rule. Fields is taken from msg only when msg has fields, and otherwise the result's
/// Fields stays empty because source.Fields is not read.
/// </summary>
public static WmPolling Merge(this WmPolling source, WmPolling msg)
{
    ArgumentNullException.ThrowIfNull(source);
    ArgumentNullException.ThrowIfNull(msg);
    switch(msg.Action)
    {
        case MyPhone.Notifications.ActionType.NoUpdates:
        {
            return source;
        }
        case MyPhone.Notifications.ActionType.FullUpdate:
        {
            return msg;
        }
        case MyPhone.Notifications.ActionType.Updated:
            break;
        default:
            return source;
    }
    var ret = new WmPolling();

    // Action - public MyPhone.Notifications.ActionType Action value type
    if (msg.ShouldSerializeAction())
    {
        ret.Action = msg.Action;
    }
    else {
        ret.Action = source.Action;
    }

    // Id - public int Id value type
    if (msg.ShouldSerializeId())
    {
        ret.Id = msg.Id;
    }
    else {
        ret.Id = source.Id;
    }

    // Name - public string Name { get; set; }
    if (msg.ShouldSerializeName())
    {
        ret.Name = msg.Name;
    }
    else {
        ret.Name = source.Name;
    }

    // Owner - public string Owner { get; set; }
    if (msg.ShouldSerializeOwner())
    {
        ret.Owner = msg.Owner;
    }
    else {
        ret.Owner = source.Owner;
    }

    // Fields - public List<MyPhone.Notifications.Param> Fields { get; }
    if (msg.Fields.Count != 0)
    {
        ret.Fields.AddRange(msg.Fields);
    }

    return ret;
}

/// <summary>
/// Applies the Action switch first, then the presence rule to Id, State and IsQuickMeeting. An
/// explicit false in msg's State still overrides a true in source, because presence, not value,
/// decides.
/// </summary>
public static MeetingStateNotification Merge(this MeetingStateNotification source, MeetingStateNotification msg)
{
    ArgumentNullException.ThrowIfNull(source);
    ArgumentNullException.ThrowIfNull(msg);
    switch(msg.Action)
    {
        case MyPhone.Notifications.ActionType.NoUpdates:
        {
            return source;
        }
        case MyPhone.Notifications.ActionType.FullUpdate:
        {
            return msg;
        }
        case MyPhone.Notifications.ActionType.Updated:
            break;
        default:
            return source;
    }
    var ret = new MeetingStateNotification();

    // Action - public MyPhone.Notifications.ActionType Action value type
    if (msg.ShouldSerializeAction())
    {
        ret.Action = msg.Action;
    }
    else {
        ret.Action = source.Action;
    }

    // Id - public int Id value type
    if (msg.ShouldSerializeId())
    {
        ret.Id = msg.Id;
    }
    else {
        ret.Id = source.Id;
    }

    // State - public bool State value type
    if (msg.ShouldSerializeState())
    {
        ret.State = msg.State;
    }
    else {
        ret.State = source.State;
    }

    // IsQuickMeeting - public bool IsQuickMeeting value type
    if (msg.ShouldSerializeIsQuickMeeting())
    {
        ret.IsQuickMeeting = msg.IsQuickMeeting;
    }
    else {
        ret.IsQuickMeeting = source.IsQuickMeeting;
    }

    return ret;
}

/// <summary>
/// States has no collection-level Action. A non-empty msg list becomes the result list, and entries
/// are not matched by Id, even though each MeetingStateNotification carries its own Action.
/// </summary>
public static MeetingStateNotifications Merge(this MeetingStateNotifications source, MeetingStateNotifications msg)
{
    ArgumentNullException.ThrowIfNull(source);
    ArgumentNullException.ThrowIfNull(msg);
    var ret = new MeetingStateNotifications();

    // States - public List<MyPhone.Notifications.MeetingStateNotification> States { get; }
    if (msg.States.Count != 0)
    {
        ret.States.AddRange(msg.States);
    }

    return ret;
}

public static RequestCloseMeeting Merge(this RequestCloseMeeting source, RequestCloseMeeting msg)
{
    ArgumentNullException.ThrowIfNull(source);
    ArgumentNullException.ThrowIfNull(msg);
    var ret = new RequestCloseMeeting();

    // Id - public int Id value type
    if (msg.ShouldSerializeId())
    {
        // Id is the only field; msg's value wins whenever ShouldSerializeId reports it set,
        // including an explicit 0.
        ret.Id = msg.Id;
    }
    else {
        ret.Id = source.Id;
    }

    return ret;
}

/// <summary>
/// The source message id and the destination conversation id resolve independently, so msg may
/// supply just one of them and keep the other from source.
/// </summary>
public static RequestForwardChatMessage Merge(this RequestForwardChatMessage source, RequestForwardChatMessage msg)
{
    ArgumentNullException.ThrowIfNull(source);
    ArgumentNullException.ThrowIfNull(msg);
    var ret = new RequestForwardChatMessage();

    // SrcIdMessage - public int SrcIdMessage value type
    if (msg.ShouldSerializeSrcIdMessage())
    {
        ret.SrcIdMessage = msg.SrcIdMessage;
    }
    else {
        ret.SrcIdMessage = source.SrcIdMessage;
    }

    // DstIdConversation - public int DstIdConversation value type
    if (msg.ShouldSerializeDstIdConversation())
    {
        ret.DstIdConversation = msg.DstIdConversation;
    }
    else {
        ret.DstIdConversation = source.DstIdConversation;
    }

    return ret;
}

public static RequestCheckIpBlocked Merge(this RequestCheckIpBlocked source, RequestCheckIpBlocked msg)
{
    ArgumentNullException.ThrowIfNull(source);
    ArgumentNullException.ThrowIfNull(msg);
    var ret = new RequestCheckIpBlocked();

    // IpAddress - public string? IpAddress { get; set; }
    if (msg.ShouldSerializeIpAddress())
    {
        // IpAddress comes from msg only when msg's ShouldSerializeIpAddress returns true;
        // otherwise source's address is kept as it is.
        ret.IpAddress = msg.IpAddress;
    }
    else {
        ret.IpAddress = source.IpAddress;
    }

    return ret;
}

/// <summary>
/// IsBlocked is copied from msg whenever msg's ShouldSerializeIsBlocked returns true, whatever its
/// value, so a msg reporting false overrides a source that reported true.
/// </summary>
public static ResponseCheckIpBlocked Merge(this ResponseCheckIpBlocked source, ResponseCheckIpBlocked msg)
{
    ArgumentNullException.ThrowIfNull(source);
    ArgumentNullException.ThrowIfNull(msg);
    var ret = new ResponseCheckIpBlocked();

    // IpAddress - public string? IpAddress { get; set; }
    if (msg.ShouldSerializeIpAddress())
    {
        ret.IpAddress = msg.IpAddress;
    }
    else {
        ret.IpAddress = source.IpAddress;
    }

    // IsBlocked - public bool? IsBlocked value type
    if (msg.ShouldSerializeIsBlocked())
    {
        ret.IsBlocked = msg.IsBlocked;
    }
    else {
        ret.IsBlocked = source.IsBlocked;
    }

    return ret;
}

/// <summary>
/// Has only the nested Contact, which is combined through the ContactData Merge when both sides
/// have one; a null msg.Contact keeps source's.
/// </summary>
public static RequestPreviousInteractions Merge(this RequestPreviousInteractions source, RequestPreviousInteractions msg)
{
    ArgumentNullException.ThrowIfNull(source);
    ArgumentNullException.ThrowIfNull(msg);
    var ret = new RequestPreviousInteractions();

    // Contact - public MyPhone.Notifications.ContactData? Contact { get; set; }
    if (msg.Contact is not null)
    {
        if (source.Contact is not null)
        {
            ret.Contact = source.Contact.Merge(msg.Contact);
        }
        else
        {
            ret.Contact = msg.Contact;
        }
    }
    else
    {
        ret.Contact = source.Contact;
    }

    return ret;
}

/// <summary>
/// Seven scalar fields follow the presence rule, and the two nested ones, LocalExtension and
/// LastActivity, follow the null-check rule. Example: source {Duration 120, IsTaken true} merged
/// with msg {IsTaken false} yields Duration 120 and IsTaken false.
/// </summary>
public static InteractionDetails Merge(this InteractionDetails source, InteractionDetails msg)
{
    ArgumentNullException.ThrowIfNull(source);
    ArgumentNullException.ThrowIfNull(msg);
    var ret = new InteractionDetails();

    // IsChat - public bool IsChat value type
    if (msg.ShouldSerializeIsChat())
    {
        ret.IsChat = msg.IsChat;
    }
    else {
        ret.IsChat = source.IsChat;
    }

    // IdConversation - public int IdConversation value type
    if (msg.ShouldSerializeIdConversation())
    {
        ret.IdConversation = msg.IdConversation;
    }
    else {
        ret.IdConversation = source.IdConversation;
    }

    // LocalExtension - public MyPhone.Notifications.SimpleExtension? LocalExtension { get; set; }
    if (msg.LocalExtension is not null)
    {
        if (source.LocalExtension is not null)
        {
            ret.LocalExtension = source.LocalExtension.Merge(msg.LocalExtension);
        }
        else
        {
            ret.LocalExtension = msg.LocalExtension;
        }
    }
    else
    {
        ret.LocalExtension = source.LocalExtension;
    }

    // LastActivity - public MyPhone.Notifications.StructTime? LastActivity { get; set; }
    if (msg.LastActivity is not null)
    {
        if (source.LastActivity is not null)
        {
            ret.LastActivity = source.LastActivity.Merge(msg.LastActivity);
        }
        else
        {
            ret.LastActivity = msg.LastActivity;
        }
    }
    else
    {
        ret.LastActivity = source.LastActivity;
    }

    // CallType - public MyPhone.Notifications.CallType CallType value type
    if (msg.ShouldSerializeCallType())
    {
        ret.CallType = msg.CallType;
    }
    else {
        ret.CallType = source.CallType;
    }

    // Duration - public int Duration value type
    if (msg.ShouldSerializeDuration())
    {
        ret.Duration = msg.Duration;
    }
    else {
        ret.Duration = source.Duration;
    }

    // QueueNumber - public string? QueueNumber { get; set; }
    if (msg.ShouldSerializeQueueNumber())
    {
        ret.QueueNumber = msg.QueueNumber;
    }
    else {
        ret.QueueNumber = source.QueueNumber;
    }

    // QueueName - public string? QueueName { get; set; }
    if (msg.ShouldSerializeQueueName())
    {
        ret.QueueName = msg.QueueName;
    }
    else {
        ret.QueueName = source.QueueName;
    }

    // IsTaken - public bool IsTaken value type
    if (msg.ShouldSerializeIsTaken())
    {
        ret.IsTaken = msg.IsTaken;
    }
    else {
        ret.IsTaken = source.IsTaken;
    }

    return ret;
}

/// <summary>
/// Interactions are taken from msg wholesale when present and are not matched against source's
/// list, which is never read.
/// </summary>
public static ResponsePreviousInteractions Merge(this ResponsePreviousInteractions source, ResponsePreviousInteractions msg)
{
    ArgumentNullException.ThrowIfNull(source);
    ArgumentNullException.ThrowIfNull(msg);
    var ret = new ResponsePreviousInteractions();

    // Interactions - public List<MyPhone.Notifications.InteractionDetails> Interactions { get; }
    if (msg.Interactions.Count != 0)
    {
        ret.Interactions.AddRange(msg.Interactions);
    }

    return ret;
}

#pragma warning disable CS0618
public static RequestUpdateGroup Merge(this RequestUpdateGroup source, RequestUpdateGroup msg)
{
    ArgumentNullException.ThrowIfNull(source);
    ArgumentNullException.ThrowIfNull(msg);
    var ret = new RequestUpdateGroup();

    // IdGroup - public int IdGroup value type
    if (msg.ShouldSerializeIdGroup())
    {
        ret.IdGroup = msg.IdGroup;
    }
    else {
        ret.IdGroup = source.IdGroup;
    }

    // Name - public string Name { get; set; }
    if (msg.ShouldSerializeName())
    {
        ret.Name = msg.Name;
    }
    else {
        ret.Name = source.Name;
    }

    // Language - public string Language { get; set; }
    if (msg.ShouldSerializeLanguage())
    {
        ret.Language = msg.Language;
    }
    else {
        ret.Language = source.Language;
    }

    // CurrentGroupHours
    if (msg.ShouldSerializeCurrentGroupHours())
    {
        ret.CurrentGroupHours = msg.CurrentGroupHours;
    }
    else {
        ret.CurrentGroupHours = source.CurrentGroupHours;
    }

    // OverrideExpiresAt - public MyPhone.Notifications.StructTime OverrideExpiresAt { get; set; }
    if (msg.OverrideExpiresAt is not null)
    {
        // A null nested field in msg always means keep source's, so Merge alone cannot clear
        // OverrideExpiresAt once source holds a value.
        if (source.OverrideExpiresAt is not null)
        {
            ret.OverrideExpiresAt = source.OverrideExpiresAt.Merge(msg.OverrideExpiresAt);
        }
        else
        {
            ret.OverrideExpiresAt = msg.OverrideExpiresAt;
        }
    }
    else
    {
        ret.OverrideExpiresAt = source.OverrideExpiresAt;
    }

    // OpenedHoursOperator - public MyPhone.Notifications.Operator OpenedHoursOperator { get; set; }
    if (msg.OpenedHoursOperator is not null)
    {
        // Each operator is resolved on its own, so msg can change the break-time route without
        // touching the opened, closed or custom ones.
        if (source.OpenedHoursOperator is not null)
        {
            ret.OpenedHoursOperator = source.OpenedHoursOperator.Merge(msg.OpenedHoursOperator);
        }
        else
        {
            ret.OpenedHoursOperator = msg.OpenedHoursOperator;
        }
    }
    else
    {
        ret.OpenedHoursOperator = source.OpenedHoursOperator;
    }

    // BreakTimeOperator - public MyPhone.Notifications.Operator BreakTimeOperator { get; set; }
    if (msg.BreakTimeOperator is not null)
    {
        if (source.BreakTimeOperator is not null)
        {
            ret.BreakTimeOperator = source.BreakTimeOperator.Merge(msg.BreakTimeOperator);
        }
        else
        {
            ret.BreakTimeOperator = msg.BreakTimeOperator;
        }
    }
    else
    {
        ret.BreakTimeOperator = source.BreakTimeOperator;
    }

    // ClosedHoursOperator - public MyPhone.Notifications.Operator ClosedHoursOperator { get; set; }
    if (msg.ClosedHoursOperator is not null)
    {
        if (source.ClosedHoursOperator is not null)
        {
            ret.ClosedHoursOperator = source.ClosedHoursOperator.Merge(msg.ClosedHoursOperator);
        }
        else
        {
            ret.ClosedHoursOperator = msg.ClosedHoursOperator;
        }
    }
    else
    {
        ret.ClosedHoursOperator = source.ClosedHoursOperator;
    }

    // CustomOperator - public MyPhone.Notifications.Operator CustomOperator { get; set; }
    if (msg.CustomOperator is not null)
    {
        if (source.CustomOperator is not null)
        {
            ret.CustomOperator = source.CustomOperator.Merge(msg.CustomOperator);
        }
        else
        {
            ret.CustomOperator = msg.CustomOperator;
        }
    }
    else
    {
        ret.CustomOperator = source.CustomOperator;
    }

    // OpenedHoursPrompt - public string OpenedHoursPrompt { get; set; }
    if (msg.ShouldSerializeOpenedHoursPrompt())
    {
        // Prompt strings use presence, not emptiness, so an explicitly assigned empty string in
        // msg replaces source's prompt.
        ret.OpenedHoursPrompt = msg.OpenedHoursPrompt;
    }
    else {
        ret.OpenedHoursPrompt = source.OpenedHoursPrompt;
    }

    // ClosedHoursPrompt - public string ClosedHoursPrompt { get; set; }
    if (msg.ShouldSerializeClosedHoursPrompt())
    {
        ret.ClosedHoursPrompt = msg.ClosedHoursPrompt;
    }
    else {
        ret.ClosedHoursPrompt = source.ClosedHoursPrompt;
    }

    // BreakTimePrompt - public string BreakTimePrompt { get; set; }
    if (msg.ShouldSerializeBreakTimePrompt())
    {
        ret.BreakTimePrompt = msg.BreakTimePrompt;
    }
    else {
        ret.BreakTimePrompt = source.BreakTimePrompt;
    }

    // CustomPrompt - public string CustomPrompt { get; set; }
    if (msg.ShouldSerializeCustomPrompt())
    {
        ret.CustomPrompt = msg.CustomPrompt;
    }
    else {
        ret.CustomPrompt = source.CustomPrompt;
    }

    // DisableCustomPrompt - public bool DisableCustomPrompt value type
    if (msg.ShouldSerializeDisableCustomPrompt())
    {
        // Each Disable flag is resolved separately, letting msg switch off one prompt while the
        // others keep source's settings.
        ret.DisableCustomPrompt = msg.DisableCustomPrompt;
    }
    else {
        ret.DisableCustomPrompt = source.DisableCustomPrompt;
    }

    // DisableOpenedHoursPrompt - public bool DisableOpenedHoursPrompt value type
    if (msg.ShouldSerializeDisableOpenedHoursPrompt())
    {
        ret.DisableOpenedHoursPrompt = msg.DisableOpenedHoursPrompt;
    }
    else {
        ret.DisableOpenedHoursPrompt = source.DisableOpenedHoursPrompt;
    }

    // DisableClosedHoursPrompt - public bool DisableClosedHoursPrompt value type
    if (msg.ShouldSerializeDisableClosedHoursPrompt())
    {
        ret.DisableClosedHoursPrompt = msg.DisableClosedHoursPrompt;
    }
    else {
        ret.DisableClosedHoursPrompt = source.DisableClosedHoursPrompt;
    }

    // DisableBreakTimePrompt - public bool DisableBreakTimePrompt value type
    if (msg.ShouldSerializeDisableBreakTimePrompt())
    {
        ret.DisableBreakTimePrompt = msg.DisableBreakTimePrompt;
    }
    else {
        ret.DisableBreakTimePrompt = source.DisableBreakTimePrompt;
    }

    return ret;
}
#pragma warning restore CS0618

public static RequestGetChatTemplateCategories Merge(this RequestGetChatTemplateCategories source, RequestGetChatTemplateCategories msg)
{
    ArgumentNullException.ThrowIfNull(source);
    ArgumentNullException.ThrowIfNull(msg);
    var ret = new RequestGetChatTemplateCategories();

    // OwnerDn - public string OwnerDn { get; set; }
    if (msg.ShouldSerializeOwnerDn())
    {
        // OwnerDn is a string here and follows the presence rule.
        ret.OwnerDn = msg.OwnerDn;
    }
    else {
        ret.OwnerDn = source.OwnerDn;
    }

    return ret;
}

/// <summary>
/// Categories come from msg alone when it lists any; an empty msg list yields an empty result.
/// </summary>
public static ResponseGetChatTemplateCategories Merge(this ResponseGetChatTemplateCategories source, ResponseGetChatTemplateCategories msg)
{
    ArgumentNullException.ThrowIfNull(source);
    ArgumentNullException.ThrowIfNull(msg);
    var ret = new ResponseGetChatTemplateCategories();

    // Categories - public List<MyPhone.Notifications.ChatTemplateCategory> Categories { get; }
    if (msg.Categories.Count != 0)
    {
        ret.Categories.AddRange(msg.Categories);
    }

    return ret;
}

/// <summary>
/// OwnerDn here is an int, unlike the string OwnerDn of the categories request. It and the other
/// three fields follow the presence rule.
/// </summary>
public static ChatTemplateCategory Merge(this ChatTemplateCategory source, ChatTemplateCategory msg)
{
    ArgumentNullException.ThrowIfNull(source);
    ArgumentNullException.ThrowIfNull(msg);
    var ret = new ChatTemplateCategory();

    // Id - public int Id value type
    if (msg.ShouldSerializeId())
    {
        ret.Id = msg.Id;
    }
    else {
        ret.Id = source.Id;
    }

    // Name - public string Name { get; set; }
    if (msg.ShouldSerializeName())
    {
        ret.Name = msg.Name;
    }
    else {
        ret.Name = source.Name;
    }

    // OwnerDn - public int OwnerDn value type
    if (msg.ShouldSerializeOwnerDn())
    {
        ret.OwnerDn = msg.OwnerDn;
    }
    else {
        ret.OwnerDn = source.OwnerDn;
    }

    // OrderIndex - public int OrderIndex value type
    if (msg.ShouldSerializeOrderIndex())
    {
        ret.OrderIndex = msg.OrderIndex;
    }
    else {
        ret.OrderIndex = source.OrderIndex;
    }

    return ret;
}

/// <summary>
/// Applies the Action switch first, so Inserted and Deleted requests return source unchanged. Only
/// Updated lays msg's Category over source's through the ChatTemplateCategory Merge.
/// </summary>
public static RequestUpdateCategory Merge(this RequestUpdateCategory source, RequestUpdateCategory msg)
{
    ArgumentNullException.ThrowIfNull(source);
    ArgumentNullException.ThrowIfNull(msg);
    switch(msg.Action)
    {
        case MyPhone.Notifications.ActionType.NoUpdates:
        {
            return source;
        }
        case MyPhone.Notifications.ActionType.FullUpdate:
        {
            return msg;
        }
        case MyPhone.Notifications.ActionType.Updated:
            break;
        default:
            return source;
    }
    var ret = new RequestUpdateCategory();

    // Action - public MyPhone.Notifications.ActionType Action value type
    if (msg.ShouldSerializeAction())
    {
        ret.Action = msg.Action;
    }
    else {
        ret.Action = source.Action;
    }

    // Category - public MyPhone.Notifications.ChatTemplateCategory? Category { get; set; }
    if (msg.Category is not null)
    {
        if (source.Category is not null)
        {
            ret.Category = source.Category.Merge(msg.Category);
        }
        else
        {
            ret.Category = msg.Category;
        }
    }
    else
    {
        ret.Category = source.Category;
    }

    return ret;
}

/// <summary>
/// Each entry is itself an actioned RequestUpdateCategory, yet the list is taken wholesale from msg
/// without applying those Actions or matching entries against source.
/// </summary>
public static RequestBulkUpdateCategory Merge(this RequestBulkUpdateCategory source, RequestBulkUpdateCategory msg)
{
    ArgumentNullException.ThrowIfNull(source);
    ArgumentNullException.ThrowIfNull(msg);
    var ret = new RequestBulkUpdateCategory();

    // Categories - public List<MyPhone.Notifications.RequestUpdateCategory> Categories { get; }
    if (msg.Categories.Count != 0)
    {
        ret.Categories.AddRange(msg.Categories);
    }

    return ret;
}

/// <summary>
/// Languages follow the list rule: msg's languages when it has any, otherwise an empty list.
/// </summary>
public static ResponseGetChatTemplateLanguages Merge(this ResponseGetChatTemplateLanguages source, ResponseGetChatTemplateLanguages msg)
{
    ArgumentNullException.ThrowIfNull(source);
    ArgumentNullException.ThrowIfNull(msg);
    var ret = new ResponseGetChatTemplateLanguages();

    // Languages - public List<MyPhone.Notifications.ChatTemplateLanguage> Languages { get; }
    if (msg.Languages.Count != 0)
    {
        ret.Languages.AddRange(msg.Languages);
    }

    return ret;
}

/// <summary>
/// Id, Name, Locale and Icon each pick msg's value when set, so a msg changing only Icon keeps
/// source's Name and Locale.
/// </summary>
public static ChatTemplateLanguage Merge(this ChatTemplateLanguage source, ChatTemplateLanguage msg)
{
    ArgumentNullException.ThrowIfNull(source);
    ArgumentNullException.ThrowIfNull(msg);
    var ret = new ChatTemplateLanguage();

    // Id - public int Id value type
    if (msg.ShouldSerializeId())
    {
        ret.Id = msg.Id;
    }
    else {
        ret.Id = source.Id;
    }

    // Name - public string Name { get; set; }
    if (msg.ShouldSerializeName())
    {
        ret.Name = msg.Name;
    }
    else {
        ret.Name = source.Name;
    }

    // Locale - public string Locale { get; set; }
    if (msg.ShouldSerializeLocale())
    {
        ret.Locale = msg.Locale;
    }
    else {
        ret.Locale = source.Locale;
    }

    // Icon - public string Icon { get; set; }
    if (msg.ShouldSerializeIcon())
    {
        ret.Icon = msg.Icon;
    }
    else {
        ret.Icon = source.Icon;
    }

    return ret;
}

/// <summary>
/// Example: source {Id 4, IdCategory 2, Name "Greeting"} merged with msg {Template "Hi"} yields Id
/// 4, IdCategory 2, Name "Greeting" and Template "Hi", with IdLanguage coming from source.
/// </summary>
public static ChatTemplate Merge(this ChatTemplate source, ChatTemplate msg)
{
    ArgumentNullException.ThrowIfNull(source);
    ArgumentNullException.ThrowIfNull(msg);
    var ret = new ChatTemplate();

    // Id - public int Id value type
    if (msg.ShouldSerializeId())
    {
        ret.Id = msg.Id;
    }
    else {
        ret.Id = source.Id;
    }

    // IdCategory - public int IdCategory value type
    if (msg.ShouldSerializeIdCategory())
    {
        ret.IdCategory = msg.IdCategory;
    }
    else {
        ret.IdCategory = source.IdCategory;
    }

    // IdLanguage - public int IdLanguage value type
    if (msg.ShouldSerializeIdLanguage())
    {
        ret.IdLanguage = msg.IdLanguage;
    }
    else {
        ret.IdLanguage = source.IdLanguage;
    }

    // Name - public string Name { get; set; }
    if (msg.ShouldSerializeName())
    {
        ret.Name = msg.Name;
    }
    else {
        ret.Name = source.Name;
    }

    // Template - public string Template { get; set; }
    if (msg.ShouldSerializeTemplate())
    {
        ret.Template = msg.Template;
    }
    else {
        ret.Template = source.Template;
    }

    return ret;
}

/// <summary>
/// IdCategory and IdLanguage resolve independently by presence, so a msg changing only the language
/// keeps source's category filter.
/// </summary>
public static RequestGetChatTemplates Merge(this RequestGetChatTemplates source, RequestGetChatTemplates msg)
{
    ArgumentNullException.ThrowIfNull(source);
    ArgumentNullException.ThrowIfNull(msg);
    var ret = new RequestGetChatTemplates();

    // IdCategory - public int IdCategory value type
    if (msg.ShouldSerializeIdCategory())
    {
        ret.IdCategory = msg.IdCategory;
    }
    else {
        ret.IdCategory = source.IdCategory;
    }

    // IdLanguage - public int IdLanguage value type
    if (msg.ShouldSerializeIdLanguage())
    {
        ret.IdLanguage = msg.IdLanguage;
    }
    else {
        ret.IdLanguage = source.IdLanguage;
    }

    return ret;
}

/// <summary>
/// Mirrors RequestUpdateCategory with a nested ChatTemplate. FullUpdate returns msg itself,
/// replacing source's template as a whole even where msg leaves fields unset, while Updated merges
/// the templates field by field.
/// </summary>
public static RequestUpdateChatTemplate Merge(this RequestUpdateChatTemplate source, RequestUpdateChatTemplate msg)
{
    ArgumentNullException.ThrowIfNull(source);
    ArgumentNullException.ThrowIfNull(msg);
    switch(msg.Action)
    {
        case MyPhone.Notifications.ActionType.NoUpdates:
        {
            return source;
        }
        case MyPhone.Notifications.ActionType.FullUpdate:
        {
            return msg;
        }
        case MyPhone.Notifications.ActionType.Updated:
            break;
        default:
            return source;
    }
    var ret = new RequestUpdateChatTemplate();

    // Action - public MyPhone.Notifications.ActionType Action value type
    if (msg.ShouldSerializeAction())
    {
        ret.Action = msg.Action;
    }
    else {
        ret.Action = source.Action;
    }

    // Template - public MyPhone.Notifications.ChatTemplate? Template { get; set; }
    if (msg.Template is not null)
    {
        if (source.Template is not null)
        {
            ret.Template = source.Template.Merge(msg.Template);
        }
        else
        {
            ret.Template = msg.Template;
        }
    }
    else
    {
        ret.Template = source.Template;
    }

    return ret;
}

}
