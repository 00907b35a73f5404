/*
 * Applies incremental update messages to previously held state for connections, calls, conference
 * participants, WebRTC inbound rules and DID rules, and returns the resulting state. Each Merge
 * branches on the incoming message's Action. NoUpdates and unlisted actions keep the source,
 * FullUpdate takes the message whole, and Updated builds a new object field by field. In that
 * field-by-field build, the message's value is used where its ShouldSerialize check reports the
 * field, and the source's value is used otherwise. The collection merges key their items by Id and
 * apply each incoming item's own Action, passing Updated items to the matching single-item Merge.
 * The code here writes only to objects it creates itself; results may share instances with either
 * input.
 */
using System;
using System.Collections.Generic;

namespace MyPhone.Notifications.Extensions;
/// <summary>
/// Extension methods for merging
/// </summary>
public static partial class GenericMessageMergeExtensions
{
    /// <summary>
    /// Merges the specified LocalConnection object with the current instance
    /// </summary>
    /// <param name="source">Source LocalConnection instance</param>
    /// <param name="msg">A LocalConnection object to merge</param>
    /// <returns>The resulting LocalConnection object</returns>
    public static LocalConnection Merge(this LocalConnection source, LocalConnection msg)
    {
		// Both arguments are required; a null for either throws ArgumentNullException before any
		// action is inspected, so a caller with no prior state has to supply a source object
		// rather than null.
		ArgumentNullException.ThrowIfNull(source);
		ArgumentNullException.ThrowIfNull(msg);
		// Only msg.Action selects the path; source.Action is read only as the fallback for the
		// result's own Action in the Updated branch.
		switch (msg.Action)
		{
			// NoUpdates returns the source instance itself, not a copy, so the caller's existing
			// reference and any identity comparison stay valid.
			case ActionType.NoUpdates:
				return source;
			// FullUpdate discards source and returns msg itself; any property msg leaves unset is
			// lost rather than filled in from source.
			case ActionType.FullUpdate:
				return msg;
			// Updated is the partial case: a new LocalConnection is filled one property at a time,
			// taking msg's value when msg.ShouldSerializeX() is true and source's value otherwise.
			// For example, a msg that reports only State yields msg's State with every other value
			// from source.
			case ActionType.Updated:
				LocalConnection result = new LocalConnection();
				// Action follows the same rule as the data properties, so the result's Action
				// comes from msg when reported and from source otherwise.
				if (msg.ShouldSerializeAction())
				    result.Action = msg.Action;
				else
				    result.Action = source.Action;
				// Id is copied like any other property; nothing here checks that msg and source
				// share an Id, so pairing them is up to the caller, as the collection merges below
				// do by key.
				if (msg.ShouldSerializeId())
				    result.Id = msg.Id;
				else
				    result.Id = source.Id;
				if (msg.ShouldSerializeCallId())
				    result.CallId = msg.CallId;
				else
				    result.CallId = source.CallId;
				if (msg.ShouldSerializeLegId())
				    result.LegId = msg.LegId;
				else
				    result.LegId = source.LegId;
				if (msg.ShouldSerializeState())
				    result.State = msg.State;
				else
				    result.State = source.State;
				if (msg.ShouldSerializeOriginatorType())
				    result.OriginatorType = msg.OriginatorType;
				else
				    result.OriginatorType = source.OriginatorType;
				if (msg.ShouldSerializeOriginatorDn())
				    result.OriginatorDn = msg.OriginatorDn;
				else
				    result.OriginatorDn = source.OriginatorDn;
				if (msg.ShouldSerializeOriginatorName())
				    result.OriginatorName = msg.OriginatorName;
				else
				    result.OriginatorName = source.OriginatorName;
				if (msg.ShouldSerializeOtherPartyType())
				    result.OtherPartyType = msg.OtherPartyType;
				else
				    result.OtherPartyType = source.OtherPartyType;
				if (msg.ShouldSerializeOtherPartyDisplayName())
				    result.OtherPartyDisplayName = msg.OtherPartyDisplayName;
				else
				    result.OtherPartyDisplayName = source.OtherPartyDisplayName;
				if (msg.ShouldSerializeOtherPartyCallerId())
				    result.OtherPartyCallerId = msg.OtherPartyCallerId;
				else
				    result.OtherPartyCallerId = source.OtherPartyCallerId;
				if (msg.ShouldSerializeIsIncoming())
				    result.IsIncoming = msg.IsIncoming;
				else
				    result.IsIncoming = source.IsIncoming;
				// StartedAt is a nested object merged recursively rather than by the
				// ShouldSerialize rule. If both sides have one, source's value is merged with
				// msg's through its own Merge. If only msg has one, it is used as is. If msg has
				// none, source's is kept, so a null in msg never clears it.
				if (msg.StartedAt != null)
				{
				    if (source.StartedAt != null)
				        result.StartedAt = source.StartedAt.Merge(msg.StartedAt);
				    else
				        result.StartedAt = msg.StartedAt;
				}
				else
				{
				    result.StartedAt = source.StartedAt;
				}
				// AnsweredAt uses the same three-way rule; e.g. source with AnsweredAt set and msg
				// with AnsweredAt null gives source's AnsweredAt unchanged.
				if (msg.AnsweredAt != null)
				{
				    if (source.AnsweredAt != null)
				        result.AnsweredAt = source.AnsweredAt.Merge(msg.AnsweredAt);
				    else
				        result.AnsweredAt = msg.AnsweredAt;
				}
				else
				{
				    result.AnsweredAt = source.AnsweredAt;
				}
				// The remaining properties return to the ShouldSerialize rule; values are
				// assigned, not copied, so a reference-typed value in the result is the very
				// instance held by msg or source.
				if (msg.ShouldSerializeOwnerType())
				    result.OwnerType = msg.OwnerType;
				else
				    result.OwnerType = source.OwnerType;
				if (msg.ShouldSerializeOwnerDn())
				    result.OwnerDn = msg.OwnerDn;
				else
				    result.OwnerDn = source.OwnerDn;
				if (msg.ShouldSerializeOwnerDisplayName())
				    result.OwnerDisplayName = msg.OwnerDisplayName;
				else
				    result.OwnerDisplayName = source.OwnerDisplayName;
				if (msg.ShouldSerializeLocalID())
				    result.LocalID = msg.LocalID;
				else
				    result.LocalID = source.LocalID;
				if (msg.ShouldSerializeCallCapabilitiesMask())
				    result.CallCapabilitiesMask = msg.CallCapabilitiesMask;
				else
				    result.CallCapabilitiesMask = source.CallCapabilitiesMask;
				if (msg.ShouldSerializeReplacesCall())
				    result.ReplacesCall = msg.ReplacesCall;
				else
				    result.ReplacesCall = source.ReplacesCall;
				if (msg.ShouldSerializeReplacesLeg())
				    result.ReplacesLeg = msg.ReplacesLeg;
				else
				    result.ReplacesLeg = source.ReplacesLeg;
				if (msg.ShouldSerializeOtherPartyDn())
				    result.OtherPartyDn = msg.OtherPartyDn;
				else
				    result.OtherPartyDn = source.OtherPartyDn;
				if (msg.ShouldSerializeOwnerCallerId())
				    result.OwnerCallerId = msg.OwnerCallerId;
				else
				    result.OwnerCallerId = source.OwnerCallerId;
				if (msg.ShouldSerializeSLABreach())
				    result.SLABreach = msg.SLABreach;
				else
				    result.SLABreach = source.SLABreach;
				if (msg.ShouldSerializeDeviceContact())
				    result.DeviceContact = msg.DeviceContact;
				else
				    result.DeviceContact = source.DeviceContact;
				if (msg.ShouldSerializeRecording())
				    result.Recording = msg.Recording;
				else
				    result.Recording = source.Recording;
				if (msg.ShouldSerializeTag3cx())
				    result.Tag3cx = msg.Tag3cx;
				else
				    result.Tag3cx = source.Tag3cx;
				if (msg.ShouldSerializeRecordingPaused())
				    result.RecordingPaused = msg.RecordingPaused;
				else
				    result.RecordingPaused = source.RecordingPaused;
				if (msg.ShouldSerializeDeviceDirectControl())
				    result.DeviceDirectControl = msg.DeviceDirectControl;
				else
				    result.DeviceDirectControl = source.DeviceDirectControl;
				if (msg.ShouldSerializeOtherPartyCompanyContactRefs())
				    result.OtherPartyCompanyContactRefs = msg.OtherPartyCompanyContactRefs;
				else
				    result.OtherPartyCompanyContactRefs = source.OtherPartyCompanyContactRefs;
				if (msg.ShouldSerializeSIPDialogID())
				    result.SIPDialogID = msg.SIPDialogID;
				else
				    result.SIPDialogID = source.SIPDialogID;
				if (msg.ShouldSerializeCrmContactUrl())
				    result.CrmContactUrl = msg.CrmContactUrl;
				else
				    result.CrmContactUrl = source.CrmContactUrl;
				if (msg.ShouldSerializeConferenceStateID())
				    result.ConferenceStateID = msg.ConferenceStateID;
				else
				    result.ConferenceStateID = source.ConferenceStateID;
				if (msg.ShouldSerializeConferenceType())
				    result.ConferenceType = msg.ConferenceType;
				else
				    result.ConferenceType = source.ConferenceType;
				if (msg.ShouldSerializeConferenceName())
				    result.ConferenceName = msg.ConferenceName;
				else
				    result.ConferenceName = source.ConferenceName;
				if (msg.ShouldSerializeConferenceOwner())
				    result.ConferenceOwner = msg.ConferenceOwner;
				else
				    result.ConferenceOwner = source.ConferenceOwner;
				if (msg.ShouldSerializeCallScreening())
				    result.CallScreening = msg.CallScreening;
				else
				    result.CallScreening = source.CallScreening;
				if (msg.ShouldSerializeSIPPickupInfo())
				    result.SIPPickupInfo = msg.SIPPickupInfo;
				else
				    result.SIPPickupInfo = source.SIPPickupInfo;
				if (msg.ShouldSerializeSIPOtherPartyCID())
				    result.SIPOtherPartyCID = msg.SIPOtherPartyCID;
				else
				    result.SIPOtherPartyCID = source.SIPOtherPartyCID;
				if (msg.ShouldSerializeSIPOtherPartyCN())
				    result.SIPOtherPartyCN = msg.SIPOtherPartyCN;
				else
				    result.SIPOtherPartyCN = source.SIPOtherPartyCN;
				// Any LocalConnection property not assigned above keeps the value a new
				// LocalConnection() gives it, so a property added to the type needs its own branch
				// here or Updated results will lose it.
				return result;
			// Any other action on the object itself, such as Inserted or Deleted, returns source
			// unchanged; adding and removing whole items is done by the collection merges, not
			// here.
			default:
				return source;
		}
    }

    /// <summary>
    /// Merges the specified LocalConnections object with the current instance
    /// </summary>
    /// <param name="source">Source LocalConnections instance</param>
    /// <param name="msg">A LocalConnections object to merge</param>
    /// <returns>The resulting LocalConnections object</returns>
    public static LocalConnections Merge(this LocalConnections source, LocalConnections msg)
    {
		// Besides these checks, msg.Items and source.Items are read without null checks, so a null
		// Items on either side would throw when its Count is read.
		ArgumentNullException.ThrowIfNull(source);
		ArgumentNullException.ThrowIfNull(msg);
		switch (msg.Action)
		{
			case ActionType.NoUpdates:
				return source;
			// FullUpdate returns msg's collection as is, replacing the whole list and dropping any
			// item source had that msg does not list.
			case ActionType.FullUpdate:
				return msg;
			// Updated treats msg.Items as per-item deltas to apply against source.Items.
			case ActionType.Updated:
				LocalConnections result = new LocalConnections();
				if (msg.ShouldSerializeAction())
				    result.Action = msg.Action;
				else
				    result.Action = source.Action;
				// An empty msg.Items means no item changed, so the source items are carried over
				// unchanged; otherwise every source item passes through the keyed dictionary.
				if (msg.Items.Count != 0)
				{
				    // Items are keyed by Id; Dictionary.Add throws ArgumentException if
				    // source.Items holds two items with the same Id, so source lists need unique
				    // Ids.
				    Dictionary<int, LocalConnection> tmpDict = new Dictionary<int, LocalConnection>();
					foreach (var item in source.Items)
						tmpDict.Add(item.Id, item);
					// Incoming items are applied in list order, so a later entry for an Id
					// overrides an earlier one; e.g. Inserted for Id 5 followed by Deleted for Id
					// 5 leaves no Id 5.
					foreach (var item in msg.Items)
					{
						var key = item.Id;
						// Actions with no case in this switch, and there is no default, leave the
						// dictionary untouched.
						switch (item.Action)
						{
							// FullUpdate and Inserted both store the incoming item whole, adding
							// it for a new Id and replacing the existing item otherwise, with no
							// field-level merge.
							case ActionType.FullUpdate:
							case ActionType.Inserted:
								tmpDict[key] = item;
								break;
							// Updated merges into the stored item through the LocalConnection
							// Merge above, which takes its Updated branch because item.Action is
							// Updated.
							case ActionType.Updated:
								var existingItem = tmpDict.GetValueOrDefault(item.Id);
								// An Updated item whose Id is not in source is dropped rather than
								// inserted as a partial item.
								if (existingItem != null)
									tmpDict[key] = existingItem.Merge(item);
								break;
							case ActionType.Deleted:
								// Remove returns false and changes nothing when the Id is absent,
								// so deleting an unknown Id is not an error.
								tmpDict.Remove(item.Id);
								break;
							case ActionType.NoUpdates: // No change to the object
								break;
						}
					}
					// Worked example: source Ids 1, 2, 3 with msg items {2 Deleted}, {3 Updated},
					// {4 Inserted} gives 1, merged 3 and 4. The order follows Dictionary
					// enumeration, which .NET does not specify, so item order in the result should
					// not be relied on.
					result.Items.AddRange(tmpDict.Values);
				}
				else if (source.Items.Count > 0)
				{
					// With no item deltas the source items are added by reference, so the result
					// holds the same item instances as source.
					result.Items.AddRange(source.Items);
				}
				return result;
			default:
				return source;
		}
    }

    /// <summary>
    /// Merges the specified Call object with the current instance
    /// </summary>
    /// <param name="source">Source Call instance</param>
    /// <param name="msg">A Call object to merge</param>
    /// <returns>The resulting Call object</returns>
    public static Call Merge(this Call source, Call msg)
    {
		// Same argument checks as the other merges; a null for either throws
		// ArgumentNullException.
		ArgumentNullException.ThrowIfNull(source);
		ArgumentNullException.ThrowIfNull(msg);
		// Same action dispatch as the LocalConnection merge: NoUpdates and unlisted actions return
		// source, FullUpdate returns msg.
		switch (msg.Action)
		{
			case ActionType.NoUpdates:
				return source;
			case ActionType.FullUpdate:
				return msg;
			// Updated takes Action, Id, Owner, TalkingTo and RoutingTo by the ShouldSerialize rule
			// and merges the two nested objects recursively.
			case ActionType.Updated:
				Call result = new Call();
				if (msg.ShouldSerializeAction())
				    result.Action = msg.Action;
				else
				    result.Action = source.Action;
				if (msg.ShouldSerializeId())
				    result.Id = msg.Id;
				else
				    result.Id = source.Id;
				if (msg.ShouldSerializeOwner())
				    result.Owner = msg.Owner;
				else
				    result.Owner = source.Owner;
				if (msg.ShouldSerializeTalkingTo())
				    result.TalkingTo = msg.TalkingTo;
				else
				    result.TalkingTo = source.TalkingTo;
				if (msg.ShouldSerializeRoutingTo())
				    result.RoutingTo = msg.RoutingTo;
				else
				    result.RoutingTo = source.RoutingTo;
				// StartedAt and AnsweredAt use the same null-aware rule as on LocalConnection:
				// both present are merged, only msg present takes msg's, msg null keeps source's.
				if (msg.StartedAt != null)
				{
				    if (source.StartedAt != null)
				        result.StartedAt = source.StartedAt.Merge(msg.StartedAt);
				    else
				        result.StartedAt = msg.StartedAt;
				}
				else
				{
				    result.StartedAt = source.StartedAt;
				}
				if (msg.AnsweredAt != null)
				{
				    if (source.AnsweredAt != null)
				        result.AnsweredAt = source.AnsweredAt.Merge(msg.AnsweredAt);
				    else
				        result.AnsweredAt = msg.AnsweredAt;
				}
				else
				{
				    result.AnsweredAt = source.AnsweredAt;
				}
				// Any Call property not assigned above keeps the default of a new Call in the
				// result.
				return result;
			default:
				// Other actions on a single Call return source; the Calls merge handles Inserted
				// and Deleted.
				return source;
		}
    }

    /// <summary>
    /// Merges the specified Calls object with the current instance
    /// </summary>
    /// <param name="source">Source Calls instance</param>
    /// <param name="msg">A Calls object to merge</param>
    /// <returns>The resulting Calls object</returns>
    public static Calls Merge(this Calls source, Calls msg)
    {
		ArgumentNullException.ThrowIfNull(source);
		ArgumentNullException.ThrowIfNull(msg);
		// Dispatch matches LocalConnections: NoUpdates keeps the source list and FullUpdate
		// replaces it with msg's.
		switch (msg.Action)
		{
			case ActionType.NoUpdates:
				return source;
			case ActionType.FullUpdate:
				return msg;
			case ActionType.Updated:
				Calls result = new Calls();
				if (msg.ShouldSerializeAction())
				    result.Action = msg.Action;
				else
				    result.Action = source.Action;
				// Same keyed per-item delta application as LocalConnections, here over Call items
				// by Id; each Updated call goes through the Call merge, which in turn merges its
				// StartedAt and AnsweredAt.
				if (msg.Items.Count != 0)
				{
				    Dictionary<int, Call> tmpDict = new Dictionary<int, Call>();
					foreach (var item in source.Items)
						tmpDict.Add(item.Id, item);
					foreach (var item in msg.Items)
					{
						var key = item.Id;
						switch (item.Action)
						{
							case ActionType.FullUpdate:
							case ActionType.Inserted:
								tmpDict[key] = item;
								break;
							case ActionType.Updated:
								var existingItem = tmpDict.GetValueOrDefault(item.Id);
								// An Updated call with an unknown Id is dropped, not added.
								if (existingItem != null)
									tmpDict[key] = existingItem.Merge(item);
								break;
							case ActionType.Deleted:
								tmpDict.Remove(item.Id);
								break;
							case ActionType.NoUpdates: // No change to the object
								break;
						}
					}
					// Result order follows Dictionary enumeration, not the order of either input
					// list.
					result.Items.AddRange(tmpDict.Values);
				}
				else if (source.Items.Count > 0)
				{
					// With no item deltas the source calls are carried over by reference.
					result.Items.AddRange(source.Items);
				}
				return result;
			default:
				return source;
		}
    }

    /// <summary>
    /// Merges the specified ConferenceParticipant object with the current instance
    /// </summary>
    /// <param name="source">Source ConferenceParticipant instance</param>
    /// <param name="msg">A ConferenceParticipant object to merge</param>
    /// <returns>The resulting ConferenceParticipant object</returns>
    public static ConferenceParticipant Merge(this ConferenceParticipant source, ConferenceParticipant msg)
    {
		ArgumentNullException.ThrowIfNull(source);
		ArgumentNullException.ThrowIfNull(msg);
		// Same dispatch as the other single-item merges; only msg.Action decides the path.
		switch (msg.Action)
		{
			case ActionType.NoUpdates:
				return source;
			case ActionType.FullUpdate:
				return msg;
			// Updated takes Action, Id, Number, DisplayName and Status from msg when reported and
			// from source otherwise; e.g. a msg reporting only Status keeps source's Number and
			// DisplayName.
			case ActionType.Updated:
				ConferenceParticipant result = new ConferenceParticipant();
				if (msg.ShouldSerializeAction())
				    result.Action = msg.Action;
				else
				    result.Action = source.Action;
				if (msg.ShouldSerializeId())
				    result.Id = msg.Id;
				else
				    result.Id = source.Id;
				if (msg.ShouldSerializeNumber())
				    result.Number = msg.Number;
				else
				    result.Number = source.Number;
				if (msg.ShouldSerializeDisplayName())
				    result.DisplayName = msg.DisplayName;
				else
				    result.DisplayName = source.DisplayName;
				if (msg.ShouldSerializeStatus())
				    result.Status = msg.Status;
				else
				    result.Status = source.Status;
				// Any other ConferenceParticipant property keeps a new instance's default.
				return result;
			default:
				return source;
		}
    }

    /// <summary>
    /// Merges the specified ConferenceParticipants object with the current instance
    /// </summary>
    /// <param name="source">Source ConferenceParticipants instance</param>
    /// <param name="msg">A ConferenceParticipants object to merge</param>
    /// <returns>The resulting ConferenceParticipants object</returns>
    public static ConferenceParticipants Merge(this ConferenceParticipants source, ConferenceParticipants msg)
    {
		ArgumentNullException.ThrowIfNull(source);
		ArgumentNullException.ThrowIfNull(msg);
		// FullUpdate replaces the whole participant list with msg's; NoUpdates and unlisted
		// actions keep source's.
		switch (msg.Action)
		{
			case ActionType.NoUpdates:
				return source;
			case ActionType.FullUpdate:
				return msg;
			case ActionType.Updated:
				ConferenceParticipants result = new ConferenceParticipants();
				if (msg.ShouldSerializeAction())
				    result.Action = msg.Action;
				else
				    result.Action = source.Action;
				// Participants are matched by Id: Inserted or FullUpdate store the item, Updated
				// merges into an existing one or is ignored if none exists, and Deleted removes
				// it.
				if (msg.Items.Count != 0)
				{
				    Dictionary<int, ConferenceParticipant> tmpDict = new Dictionary<int, ConferenceParticipant>();
					// Two source participants sharing an Id make Add throw ArgumentException.
					foreach (var item in source.Items)
						tmpDict.Add(item.Id, item);
					foreach (var item in msg.Items)
					{
						var key = item.Id;
						switch (item.Action)
						{
							case ActionType.FullUpdate:
							case ActionType.Inserted:
								tmpDict[key] = item;
								break;
							case ActionType.Updated:
								var existingItem = tmpDict.GetValueOrDefault(item.Id);
								if (existingItem != null)
									tmpDict[key] = existingItem.Merge(item);
								break;
							case ActionType.Deleted:
								tmpDict.Remove(item.Id);
								break;
							case ActionType.NoUpdates: // No change to the object
								break;
						}
					}
					// The merged participants are added in Dictionary enumeration order.
					result.Items.AddRange(tmpDict.Values);
				}
				else if (source.Items.Count > 0)
				{
					// With no incoming participant deltas the source participants are reused as
					// is.
					result.Items.AddRange(source.Items);
				}
				return result;
			default:
				return source;
		}
    }

    /// <summary>
    /// Merges the specified WebRtcInboundRule object with the current instance
    /// </summary>
    /// <param name="source">Source WebRtcInboundRule instance</param>
    /// <param name="msg">A WebRtcInboundRule object to merge</param>
    /// <returns>The resulting WebRtcInboundRule object</returns>
    public static WebRtcInboundRule Merge(this WebRtcInboundRule source, WebRtcInboundRule msg)
    {
		ArgumentNullException.ThrowIfNull(source);
		ArgumentNullException.ThrowIfNull(msg);
		// Same dispatch as the other single-item merges.
		switch (msg.Action)
		{
			case ActionType.NoUpdates:
				return source;
			case ActionType.FullUpdate:
				return msg;
			// Updated takes Action, Id, IsEnabled, Did and CallUrl from msg when reported and from
			// source otherwise; e.g. a msg reporting only IsEnabled keeps source's Did and
			// CallUrl.
			case ActionType.Updated:
				WebRtcInboundRule result = new WebRtcInboundRule();
				if (msg.ShouldSerializeAction())
				    result.Action = msg.Action;
				else
				    result.Action = source.Action;
				if (msg.ShouldSerializeId())
				    result.Id = msg.Id;
				else
				    result.Id = source.Id;
				if (msg.ShouldSerializeIsEnabled())
				    result.IsEnabled = msg.IsEnabled;
				else
				    result.IsEnabled = source.IsEnabled;
				if (msg.ShouldSerializeDid())
				    result.Did = msg.Did;
				else
				    result.Did = source.Did;
				if (msg.ShouldSerializeCallUrl())
				    result.CallUrl = msg.CallUrl;
				else
				    result.CallUrl = source.CallUrl;
				// Any other WebRtcInboundRule property keeps a new instance's default.
				return result;
			default:
				return source;
		}
    }

    /// <summary>
    /// Merges the specified WebRtcInboundRules object with the current instance
    /// </summary>
    /// <param name="source">Source WebRtcInboundRules instance</param>
    /// <param name="msg">A WebRtcInboundRules object to merge</param>
    /// <returns>The resulting WebRtcInboundRules object</returns>
    public static WebRtcInboundRules Merge(this WebRtcInboundRules source, WebRtcInboundRules msg)
    {
		ArgumentNullException.ThrowIfNull(source);
		ArgumentNullException.ThrowIfNull(msg);
		// FullUpdate replaces the whole rule list; NoUpdates and unlisted actions keep the source
		// list.
		switch (msg.Action)
		{
			case ActionType.NoUpdates:
				return source;
			case ActionType.FullUpdate:
				return msg;
			case ActionType.Updated:
				WebRtcInboundRules result = new WebRtcInboundRules();
				if (msg.ShouldSerializeAction())
				    result.Action = msg.Action;
				else
				    result.Action = source.Action;
				// Rules are applied as keyed deltas by Id, with the same per-item rules as the
				// other collection merges.
				if (msg.Items.Count != 0)
				{
				    Dictionary<int, WebRtcInboundRule> tmpDict = new Dictionary<int, WebRtcInboundRule>();
					foreach (var item in source.Items)
						tmpDict.Add(item.Id, item);
					foreach (var item in msg.Items)
					{
						var key = item.Id;
						switch (item.Action)
						{
							case ActionType.FullUpdate:
							case ActionType.Inserted:
								tmpDict[key] = item;
								break;
							case ActionType.Updated:
								var existingItem = tmpDict.GetValueOrDefault(item.Id);
								// An Updated rule is merged only when a rule with that Id already
								// exists in source.
								if (existingItem != null)
									tmpDict[key] = existingItem.Merge(item);
								break;
							case ActionType.Deleted:
								tmpDict.Remove(item.Id);
								break;
							case ActionType.NoUpdates: // No change to the object
								break;
						}
					}
					// Result order follows Dictionary enumeration.
					result.Items.AddRange(tmpDict.Values);
				}
				else if (source.Items.Count > 0)
				{
					// With no incoming rule deltas the source rules are carried over by reference.
					result.Items.AddRange(source.Items);
				}
				return result;
			default:
				return source;
		}
    }

    /// <summary>
    /// Merges the specified DIDRuleInfo object with the current instance
    /// </summary>
    /// <param name="source">Source DIDRuleInfo instance</param>
    /// <param name="msg">A DIDRuleInfo object to merge</param>
    /// <returns>The resulting DIDRuleInfo object</returns>
    public static DIDRuleInfo Merge(this DIDRuleInfo source, DIDRuleInfo msg)
    {
		ArgumentNullException.ThrowIfNull(source);
		ArgumentNullException.ThrowIfNull(msg);
		// Same dispatch as the other single-item merges.
		switch (msg.Action)
		{
			case ActionType.NoUpdates:
				return source;
			case ActionType.FullUpdate:
				return msg;
			// Updated takes each listed property, from Action to CalledOnHolidays, from msg when
			// reported and from source otherwise. For example, a msg reporting only DIDName keeps
			// source's DIDNumber and the three Called values.
			case ActionType.Updated:
				DIDRuleInfo result = new DIDRuleInfo();
				if (msg.ShouldSerializeAction())
				    result.Action = msg.Action;
				else
				    result.Action = source.Action;
				if (msg.ShouldSerializeId())
				    result.Id = msg.Id;
				else
				    result.Id = source.Id;
				if (msg.ShouldSerializeActiveHoursType())
				    result.ActiveHoursType = msg.ActiveHoursType;
				else
				    result.ActiveHoursType = source.ActiveHoursType;
				if (msg.ShouldSerializeDIDName())
				    result.DIDName = msg.DIDName;
				else
				    result.DIDName = source.DIDName;
				if (msg.ShouldSerializeDIDNumber())
				    result.DIDNumber = msg.DIDNumber;
				else
				    result.DIDNumber = source.DIDNumber;
				if (msg.ShouldSerializeCalledAtSpecifiedTime())
				    result.CalledAtSpecifiedTime = msg.CalledAtSpecifiedTime;
				else
				    result.CalledAtSpecifiedTime = source.CalledAtSpecifiedTime;
				if (msg.ShouldSerializeCalledOutOfSpecifiedTime())
				    result.CalledOutOfSpecifiedTime = msg.CalledOutOfSpecifiedTime;
				else
				    result.CalledOutOfSpecifiedTime = source.CalledOutOfSpecifiedTime;
				if (msg.ShouldSerializeCalledOnHolidays())
				    result.CalledOnHolidays = msg.CalledOnHolidays;
				else
				    result.CalledOnHolidays = source.CalledOnHolidays;
				// Any other DIDRuleInfo property keeps a new instance's default.
				return result;
			default:
				return source;
		}
    }

    /// <summary>
    /// Merges the specified DIDRuleInfos object with the current instance
    /// </summary>
    /// <param name="source">Source DIDRuleInfos instance</param>
    /// <param name="msg">A DIDRuleInfos object to merge</param>
    /// <returns>The resulting DIDRuleInfos object</returns>
    public static DIDRuleInfos Merge(this DIDRuleInfos source, DIDRuleInfos msg)
    {
		ArgumentNullException.ThrowIfNull(source);
		ArgumentNullException.ThrowIfNull(msg);
		// FullUpdate replaces the whole DID rule list with msg's; NoUpdates and unlisted actions
		// return the source list.
		switch (msg.Action)
		{
			case ActionType.NoUpdates:
				return source;
			case ActionType.FullUpdate:
				return msg;
			case ActionType.Updated:
				DIDRuleInfos result = new DIDRuleInfos();
				if (msg.ShouldSerializeAction())
				    result.Action = msg.Action;
				else
				    result.Action = source.Action;
				// DID rules are applied as keyed deltas by Id; Inserted or FullUpdate store the
				// item, Updated merges into an existing rule or is dropped, and Deleted removes
				// it.
				if (msg.Items.Count != 0)
				{
				    Dictionary<int, DIDRuleInfo> tmpDict = new Dictionary<int, DIDRuleInfo>();
					// A duplicate Id among the source rules makes Add throw ArgumentException.
					foreach (var item in source.Items)
						tmpDict.Add(item.Id, item);
					foreach (var item in msg.Items)
					{
						var key = item.Id;
						switch (item.Action)
						{
							case ActionType.FullUpdate:
							case ActionType.Inserted:
								tmpDict[key] = item;
								break;
							case ActionType.Updated:
								var existingItem = tmpDict.GetValueOrDefault(item.Id);
								if (existingItem != null)
									tmpDict[key] = existingItem.Merge(item);
								break;
							case ActionType.Deleted:
								tmpDict.Remove(item.Id);
								break;
							case ActionType.NoUpdates: // No change to the object
								break;
						}
					}
					// The merged DID rules are added in Dictionary enumeration order.
					result.Items.AddRange(tmpDict.Values);
				}
				else if (source.Items.Count > 0)
				{
					// With no incoming DID rule deltas the source rules are carried over by
					// reference.
					result.Items.AddRange(source.Items);
				}
				return result;
			default:
				// Other collection-level actions return the source list unchanged.
				return source;
		}
    }

}
