using MyPhone.Notifications;
using System.Collections.Generic;

namespace MyPhone.Notifications.Extensions
{
    public static partial class GenericMessageMergeExtensions
    {
        /// <summary>
        /// Performs a merge operation with two messages into a new message.
        /// Same level properties are simply overwritten.
        /// If a property is missing on the incoming message it takes the source message value.
        /// Collection objects are entirely removed if found as missing from the incoming message. In this case the collection value from the source message is returned directly.
        /// For collection of objects the same logic applies for the collection property.
        /// But for each object in the collection an Action determines the merge operation.
        /// </summary>
        /// <param name="source">Source message</param>
        /// <param name="msg">Message to merge with the source.</param>
        /// <returns>A new message with the merged information.</returns>
        public static GroupMembers Merge(this GroupMembers source, GroupMembers msg)
        {
            // Dispatches on the message's own Action. NoUpdates and unknown values hand back the
            // source instance, FullUpdate hands back the incoming instance, and only Updated
            // builds a new object.
            switch (msg.Action)
            {
                case ActionType.NoUpdates:
                    // The caller gets the same reference it passed in, so a reference-equality
                    // check can tell that nothing changed.
                    return source;
                case ActionType.FullUpdate:
                    // The incoming message replaces the whole member list, including removing
                    // members it does not list. The returned object is msg itself, not a copy.
                    return msg;
                case ActionType.Updated:
                    GroupMembers result = new GroupMembers();
                    // The result is always tagged Updated, so merging the result again runs the
                    // same per-item path.
                    result.Action = msg.Action;
                    // An empty Items list means the list is unchanged. An Updated message can
                    // never clear the list this way; that takes FullUpdate or explicit Deleted
                    // items.
                    if (msg.Items.Count > 0)
                    {
                        //Copy existing items into the new collection and merge with the one being received
                        Dictionary<int, GroupMember> collection = new Dictionary<int, GroupMember> { };
                        // Items are keyed by Id. Dictionary.Add throws ArgumentException if the
                        // source holds two members with the same Id.
                        foreach (GroupMember si in source.Items)
                            collection.Add(si.Id, si);
                        // Items apply in message order, so a later entry for the same Id sees the
                        // effect of an earlier one. For example, Inserted then Deleted for Id 7
                        // leaves no Id 7.
                        foreach (GroupMember si in msg.Items)
                        {
                            int groupMemberId = si.Id;
                            switch (si.Action)
                            {
                                // FullUpdate and Inserted both store the incoming item whole,
                                // replacing any stored member with that Id.
                                case ActionType.FullUpdate:
                                case ActionType.Inserted:
                                    collection[groupMemberId] = si;
                                    break;
                                case ActionType.Updated:
                                    // An Updated item for an Id that is not stored is dropped. It
                                    // is not inserted, because a partial item has no base to fill
                                    // its missing fields from.
                                    GroupMember existing = collection.GetValueOrDefault(si.Id);
                                    if (existing != null)
                                        collection[groupMemberId] = Merge(existing, si);
                                    break;
                                case ActionType.Deleted:
                                    // Removing an Id that is not present is a no-op.
                                    collection.Remove(si.Id);
                                    break;
                                default:
                                    break; //silently discard invalid states
                            }
                        }
                        // Items not mentioned in msg keep their source instances, so source and
                        // result share those objects. Worked example: source Ids {1,2,3} and msg
                        // [2 Deleted, 3 Updated, 4 Inserted] give {1, merged 3, 4}. Dictionary
                        // enumeration order is not guaranteed to follow the source order.
                        result.Items.AddRange(collection.Values);
                    }
                    else if (source.Items.Count > 0)
                    {
                        //If no items are sent with the message it means nothing changed in the collection
                        result.Items.AddRange(source.Items);
                    }
                    return result;
                default:
                    return source; //silently discard any invalid input and return original instance
            }
        }
        /// <summary>
        /// Performs a merge operation with two messages into a new message.
        /// Same level properties are simply overwritten.
        /// If a property is missing on the incoming message it takes the source message value.
        /// Collection objects are entirely removed if found as missing from the incoming message. In this case the collection value from the source message is returned directly.
        /// For collection of objects the same logic applies for the collection property.
        /// But for each object in the collection an Action determines the merge operation.
        /// </summary>
        /// <param name="source">Source message</param>
        /// <param name="msg">Message to merge with the source.</param>
        /// <returns>A new message with the merged information.</returns>
        public static Group Merge(this Group source, Group msg)
        {
            // Same action dispatch as the list merges. NoUpdates and unknown values keep source,
            // FullUpdate takes msg whole, and Updated merges field by field.
            switch (msg.Action)
            {
                case ActionType.NoUpdates:
                    return source;
                case ActionType.FullUpdate:
                    return msg;
                case ActionType.Updated:
                    Group result = new Group();
                    result.Action = msg.Action;
                    // The Id always comes from msg and is never tested for presence. A caller
                    // merging a collection item has already matched it by Id.
                    result.Id = msg.Id;
                    // ShouldSerializeX reports whether the incoming message carried that field. An
                    // absent field keeps the source value, so a partial update cannot clear a
                    // field by leaving it out.
                    if (msg.ShouldSerializeName())
                        result.Name = msg.Name;
                    else
                        result.Name = source.Name;
                    // Nested messages are tested for null instead of ShouldSerialize. Null means
                    // "not sent" and keeps the source value. When only msg has one, it is taken as
                    // is, since there is nothing to merge into.
                    if (msg.Members != null)
                    {
                        // Nested member lists go through the GroupMembers merge, so their own
                        // Action decides whether they replace, patch or keep the stored list.
                        if (source.Members != null)
                            result.Members = source.Members.Merge(msg.Members);
                        else
                            result.Members = msg.Members;
                    }
                    else
                        result.Members = source.Members;
                    if (msg.ShouldSerializeLanguage())
                        result.Language = msg.Language;
                    else
                        result.Language = source.Language;
                    if (msg.ShouldSerializeCurrentGroupHours())
                        result.CurrentGroupHours = msg.CurrentGroupHours;
                    else
                        result.CurrentGroupHours = source.CurrentGroupHours;
                    // The expiry timestamp is merged through its own Merge when both sides have
                    // one, so a partial timestamp message only changes the parts it carries.
                    if (msg.OverrideExpiresAt != null)
                    {
                        if (source.OverrideExpiresAt != null)
                            result.OverrideExpiresAt = source.OverrideExpiresAt.Merge(msg.OverrideExpiresAt);
                        else
                            result.OverrideExpiresAt = msg.OverrideExpiresAt;
                    }
                    else
                        result.OverrideExpiresAt = source.OverrideExpiresAt;
                    // Each operator slot follows the same three-way rule. If both exist, they are
                    // merged. If only msg has one, msg's is used. If msg has none, source's is
                    // kept.
                    if (msg.OpenedHoursOperator != null)
                    {
                        if (source.OpenedHoursOperator != null)
                            result.OpenedHoursOperator = source.OpenedHoursOperator.Merge(msg.OpenedHoursOperator);
                        else
                            result.OpenedHoursOperator = msg.OpenedHoursOperator;
                    }
                    else
                        result.OpenedHoursOperator = source.OpenedHoursOperator;
                    if (msg.BreakTimeOperator != null)
                    {
                        if (source.BreakTimeOperator != null)
                            result.BreakTimeOperator = source.BreakTimeOperator.Merge(msg.BreakTimeOperator);
                        else
                            result.BreakTimeOperator = msg.BreakTimeOperator;
                    }
                    else
                        result.BreakTimeOperator = source.BreakTimeOperator;
                    if (msg.ClosedHoursOperator != null)
                    {
                        if (source.ClosedHoursOperator != null)
                            result.ClosedHoursOperator = source.ClosedHoursOperator.Merge(msg.ClosedHoursOperator);
                        else
                            result.ClosedHoursOperator = msg.ClosedHoursOperator;
                    }
                    else
                        result.ClosedHoursOperator = source.ClosedHoursOperator;
                    if (msg.CustomOperator != null)
                    {
                        if (source.CustomOperator != null)
                            result.CustomOperator = source.CustomOperator.Merge(msg.CustomOperator);
                        else
                            result.CustomOperator = msg.CustomOperator;
                    }
                    else
                        result.CustomOperator = source.CustomOperator;
                    if (msg.ShouldSerializeOpenedHoursPrompt())
                        result.OpenedHoursPrompt = msg.OpenedHoursPrompt;
                    else
                        result.OpenedHoursPrompt = source.OpenedHoursPrompt;
                    if (msg.ShouldSerializeClosedHoursPrompt())
                        result.ClosedHoursPrompt = msg.ClosedHoursPrompt;
                    else
                        result.ClosedHoursPrompt = source.ClosedHoursPrompt;
                    if (msg.ShouldSerializeBreakTimePrompt())
                        result.BreakTimePrompt = msg.BreakTimePrompt;
                    else
                        result.BreakTimePrompt = source.BreakTimePrompt;
                    if (msg.ShouldSerializeCustomPrompt())
                        result.CustomPrompt = msg.CustomPrompt;
                    else
                        result.CustomPrompt = source.CustomPrompt;
                    if (msg.ShouldSerializeDisableCustomPrompt())
                        result.DisableCustomPrompt = msg.DisableCustomPrompt;
                    else
                        result.DisableCustomPrompt = source.DisableCustomPrompt;
                    if (msg.ShouldSerializeDisableOpenedHoursPrompt())
                        result.DisableOpenedHoursPrompt = msg.DisableOpenedHoursPrompt;
                    else
                        result.DisableOpenedHoursPrompt = source.DisableOpenedHoursPrompt;
                    if (msg.ShouldSerializeDisableClosedHoursPrompt())
                        result.DisableClosedHoursPrompt = msg.DisableClosedHoursPrompt;
                    else
                        result.DisableClosedHoursPrompt = source.DisableClosedHoursPrompt;
                    if (msg.ShouldSerializeDisableBreakTimePrompt())
                        result.DisableBreakTimePrompt = msg.DisableBreakTimePrompt;
                    else
                        result.DisableBreakTimePrompt = source.DisableBreakTimePrompt;
                    if (msg.ShouldSerializeAllowCallService())
                        result.AllowCallService = msg.AllowCallService;
                    else
                        result.AllowCallService = source.AllowCallService;
                    // Fields not listed above are not copied and are left at the new object's
                    // defaults.
                    return result;
                default:
                    return source; //silently discard any invalid input and return original instance
            }
        }
        /// <summary>
        /// Performs a merge operation with two messages into a new message.
        /// Same level properties are simply overwritten.
        /// If a property is missing on the incoming message it takes the source message value.
        /// Collection objects are entirely removed if found as missing from the incoming message. In this case the collection value from the source message is returned directly.
        /// For collection of objects the same logic applies for the collection property.
        /// But for each object in the collection an Action determines the merge operation.
        /// </summary>
        /// <param name="source">Source message</param>
        /// <param name="msg">Message to merge with the source.</param>
        /// <returns>A new message with the merged information.</returns>
        public static Groups Merge(this Groups source, Groups msg)
        {
            // Top-level dispatch for the group list. The list-level fields below are handled only
            // on the Updated path.
            switch (msg.Action)
            {
                case ActionType.NoUpdates:
                    return source;
                case ActionType.FullUpdate:
                    return msg;
                case ActionType.Updated:
                    Groups result = new Groups();
                    result.Action = msg.Action;
                    // An empty Items list keeps the source groups as they are. The scalar fields
                    // after the list are still merged in either case.
                    if (msg.Items.Count > 0)
                    {
                        //Copy existing items into the new collection and merge with the one being received
                        Dictionary<int, Group> collection = new Dictionary<int, Group> { };
                        // Dictionary.Add throws if two source groups share an Id.
                        foreach (Group si in source.Items)
                            collection.Add(si.Id, si);
                        foreach (Group si in msg.Items)
                        {
                            int groupId = si.Id;
                            switch (si.Action)
                            {
                                case ActionType.FullUpdate:
                                case ActionType.Inserted:
                                    collection[groupId] = si;
                                    break;
                                case ActionType.Updated:
                                    // An Updated entry merges into the stored group, which in turn
                                    // merges that group's member list. A group that is not stored
                                    // is ignored.
                                    Group existing = collection.GetValueOrDefault(si.Id);
                                    if (existing != null)
                                        collection[groupId] = Merge(existing, si);
                                    break;
                                case ActionType.Deleted:
                                    collection.Remove(si.Id);
                                    break;
                                default:
                                    break; //silently discard invalid states
                            }
                        }
                        // Groups not named in msg are carried over as the same instances.
                        result.Items.AddRange(collection.Values);
                    }
                    else if (source.Items.Count > 0)
                    {
                        //If no items are sent with the message it means nothing changed in the collection
                        result.Items.AddRange(source.Items);
                    }
                    // FromLocalPbx has no presence check here, so it always takes msg's value.
                    // When msg does not carry it, that is the type's default.
                    result.FromLocalPbx = msg.FromLocalPbx;
                    // The remaining list-level fields keep their source value unless msg carried
                    // them.
                    if (msg.ShouldSerializeRemotePbx())
                        result.RemotePbx = msg.RemotePbx;
                    else
                        result.RemotePbx = source.RemotePbx;
                    if (msg.ShouldSerializeBridgeNumber())
                        result.BridgeNumber = msg.BridgeNumber;
                    else
                        result.BridgeNumber = source.BridgeNumber;
                    if (msg.ShouldSerializeIsConnected())
                        result.IsConnected = msg.IsConnected;
                    else
                        result.IsConnected = source.IsConnected;
                    if (msg.ShouldSerializeIsAllowed())
                        result.IsAllowed = msg.IsAllowed;
                    else
                        result.IsAllowed = source.IsAllowed;
                    if (msg.ShouldSerializePrefix())
                        result.Prefix = msg.Prefix;
                    else
                        result.Prefix = source.Prefix;
                    return result;
                default:
                    return source; //silently discard any invalid input and return original instance
            }
        }
        /// <summary>
        /// Performs a merge operation with two messages into a new message.
        /// Same level properties are simply overwritten.
        /// If a property is missing on the incoming message it takes the source message value.
        /// Collection objects are entirely removed if found as missing from the incoming message. In this case the collection value from the source message is returned directly.
        /// For collection of objects the same logic applies for the collection property.
        /// But for each object in the collection an Action determines the merge operation.
        /// </summary>
        /// <param name="source">Source message</param>
        /// <param name="msg">Message to merge with the source.</param>
        /// <returns>A new message with the merged information.</returns>
        public static GroupId Merge(this GroupId source, GroupId msg)
        {
            // Per-group permission entry. Only Updated builds a new object. Other actions return
            // source or msg unchanged.
            switch (msg.Action)
            {
                case ActionType.NoUpdates:
                    return source;
                case ActionType.FullUpdate:
                    return msg;
                case ActionType.Updated:
                    GroupId result = new GroupId();
                    result.Action = msg.Action;
                    // The Id is taken from msg unconditionally. Within the GroupIds merge it
                    // equals the key that selected the stored entry.
                    result.Id = msg.Id;
                    // Each permission flag is taken from msg only when carried. A false value that
                    // is carried overrides a stored true, while an absent flag keeps the stored
                    // value.
                    if (msg.ShouldSerializeName())
                        result.Name = msg.Name;
                    else
                        result.Name = source.Name;
                    if (msg.ShouldSerializeAllowChangePresence())
                        result.AllowChangePresence = msg.AllowChangePresence;
                    else
                        result.AllowChangePresence = source.AllowChangePresence;
                    if (msg.ShouldSerializeShowGroupMembers())
                        result.ShowGroupMembers = msg.ShowGroupMembers;
                    else
                        result.ShowGroupMembers = source.ShowGroupMembers;
                    if (msg.ShouldSerializeShowGroupCalls())
                        result.ShowGroupCalls = msg.ShowGroupCalls;
                    else
                        result.ShowGroupCalls = source.ShowGroupCalls;
                    if (msg.ShouldSerializeShowMyPresence())
                        result.ShowMyPresence = msg.ShowMyPresence;
                    else
                        result.ShowMyPresence = source.ShowMyPresence;
                    if (msg.ShouldSerializeShowMyCalls())
                        result.ShowMyCalls = msg.ShowMyCalls;
                    else
                        result.ShowMyCalls = source.ShowMyCalls;
                    if (msg.ShouldSerializePerformOperations())
                        result.PerformOperations = msg.PerformOperations;
                    else
                        result.PerformOperations = source.PerformOperations;
                    if (msg.ShouldSerializeAssignClearOperations())
                        result.AssignClearOperations = msg.AssignClearOperations;
                    else
                        result.AssignClearOperations = source.AssignClearOperations;
                    if (msg.ShouldSerializeAllowToManageCompanyBook())
                        result.AllowToManageCompanyBook = msg.AllowToManageCompanyBook;
                    else
                        result.AllowToManageCompanyBook = source.AllowToManageCompanyBook;
                    if (msg.ShouldSerializeRoleName())
                        result.RoleName = msg.RoleName;
                    else
                        result.RoleName = source.RoleName;
                    if (msg.ShouldSerializeNumber())
                        result.Number = msg.Number;
                    else
                        result.Number = source.Number;
                    if (msg.ShouldSerializeIsPrimaryGroup())
                        result.IsPrimaryGroup = msg.IsPrimaryGroup;
                    else
                        result.IsPrimaryGroup = source.IsPrimaryGroup;
                    if (msg.ShouldSerializeCanSeeGroupRecordings())
                        result.CanSeeGroupRecordings = msg.CanSeeGroupRecordings;
                    else
                        result.CanSeeGroupRecordings = source.CanSeeGroupRecordings;
                    return result;
                default:
                    return source; //silently discard any invalid input and return original instance
            }
        }
        /// <summary>
        /// Performs a merge operation with two messages into a new message.
        /// Same level properties are simply overwritten.
        /// If a property is missing on the incoming message it takes the source message value.
        /// Collection objects are entirely removed if found as missing from the incoming message. In this case the collection value from the source message is returned directly.
        /// For collection of objects the same logic applies for the collection property.
        /// But for each object in the collection an Action determines the merge operation.
        /// </summary>
        /// <param name="source">Source message</param>
        /// <param name="msg">Message to merge with the source.</param>
        /// <returns>A new message with the merged information.</returns>
        public static GroupIds Merge(this GroupIds source, GroupIds msg)
        {
            // Permission-entry list, using the same keyed merge as the other lists: replace on
            // FullUpdate or Inserted, patch on Updated, remove on Deleted.
            switch (msg.Action)
            {
                case ActionType.NoUpdates:
                    return source;
                case ActionType.FullUpdate:
                    return msg;
                case ActionType.Updated:
                    GroupIds result = new GroupIds();
                    result.Action = msg.Action;
                    // No items in an Updated message means no change to the entries.
                    if (msg.Items.Count > 0)
                    {
                        //Copy existing items into the new collection and merge with the one being received
                        Dictionary<int, GroupId> collection = new Dictionary<int, GroupId> { };
                        // Dictionary.Add throws if the source repeats an Id.
                        foreach (GroupId si in source.Items)
                            collection.Add(si.Id, si);
                        foreach (GroupId si in msg.Items)
                        {
                            int groupId = si.Id;
                            switch (si.Action)
                            {
                                case ActionType.FullUpdate:
                                case ActionType.Inserted:
                                    collection[groupId] = si;
                                    break;
                                case ActionType.Updated:
                                    // Updates to unknown Ids are dropped instead of added as
                                    // partial entries.
                                    GroupId existing = collection.GetValueOrDefault(si.Id);
                                    if (existing != null)
                                        collection[groupId] = Merge(existing, si);
                                    break;
                                case ActionType.Deleted:
                                    collection.Remove(si.Id);
                                    break;
                                default:
                                    break; //silently discard invalid states
                            }
                        }
                        // Unmentioned entries are shared with the source, not copied.
                        result.Items.AddRange(collection.Values);
                    }
                    else if (source.Items.Count > 0)
                    {
                        //If no items are sent with the message it means nothing changed in the collection
                        result.Items.AddRange(source.Items);
                    }
                    return result;
                default:
                    return source; //silently discard any invalid input and return original instance
            }
        }
        /// <summary>
        /// Performs a merge operation with two messages into a new message.
        /// Same level properties are simply overwritten.
        /// If a property is missing on the incoming message it takes the source message value.
        /// Collection objects are entirely removed if found as missing from the incoming message. In this case the collection value from the source message is returned directly.
        /// For collection of objects the same logic applies for the collection property.
        /// But for each object in the collection an Action determines the merge operation.
        /// </summary>
        /// <param name="source">Source message</param>
        /// <param name="msg">Message to merge with the source.</param>
        /// <returns>A new message with the merged information.</returns>
        public static CallParticipant Merge(this CallParticipant source, CallParticipant msg)
        {
            // Call participant merge. Only CallerName and CallerID are patchable. Id comes from
            // msg.
            switch (msg.Action)
            {
                case ActionType.NoUpdates:
                    return source;
                case ActionType.FullUpdate:
                    return msg;
                case ActionType.Updated:
                    CallParticipant result = new CallParticipant();
                    result.Action = msg.Action;
                    result.Id = msg.Id;
                    // An absent CallerName keeps the stored one. A carried value replaces it, even
                    // if that value is empty.
                    if (msg.ShouldSerializeCallerName())
                        result.CallerName = msg.CallerName;
                    else
                        result.CallerName = source.CallerName;
                    if (msg.ShouldSerializeCallerID())
                        result.CallerID = msg.CallerID;
                    else
                        result.CallerID = source.CallerID;
                    return result;
                default:
                    return source; //silently discard any invalid input and return original instance
            }
        }
        /// <summary>
        /// Performs a merge operation with two messages into a new message.
        /// Same level properties are simply overwritten.
        /// If a property is missing on the incoming message it takes the source message value.
        /// Collection objects are entirely removed if found as missing from the incoming message. In this case the collection value from the source message is returned directly.
        /// For collection of objects the same logic applies for the collection property.
        /// But for each object in the collection an Action determines the merge operation.
        /// </summary>
        /// <param name="source">Source message</param>
        /// <param name="msg">Message to merge with the source.</param>
        /// <returns>A new message with the merged information.</returns>
        public static CallParticipants Merge(this CallParticipants source, CallParticipants msg)
        {
            // Participant list merge keyed by Id, with the same rules as the other lists.
            switch (msg.Action)
            {
                case ActionType.NoUpdates:
                    return source;
                case ActionType.FullUpdate:
                    return msg;
                case ActionType.Updated:
                    CallParticipants result = new CallParticipants();
                    result.Action = msg.Action;
                    // Empty Items on an Updated message leaves the participant list as it was.
                    if (msg.Items.Count > 0)
                    {
                        //Copy existing items into the new collection and merge with the one being received
                        Dictionary<int, CallParticipant> collection = new Dictionary<int, CallParticipant> { };
                        // Dictionary.Add throws on a repeated Id in the source list.
                        foreach (CallParticipant si in source.Items)
                            collection.Add(si.Id, si);
                        foreach (CallParticipant si in msg.Items)
                        {
                            int id = si.Id;
                            switch (si.Action)
                            {
                                case ActionType.FullUpdate:
                                case ActionType.Inserted:
                                    collection[id] = si;
                                    break;
                                case ActionType.Updated:
                                    // A participant update for an Id not yet stored is dropped.
                                    CallParticipant existing = collection.GetValueOrDefault(si.Id);
                                    if (existing != null)
                                        collection[id] = Merge(existing, si);
                                    break;
                                case ActionType.Deleted:
                                    collection.Remove(si.Id);
                                    break;
                                default:
                                    break; //silently discard invalid states
                            }
                        }
                        // The result holds reused source instances for participants not mentioned
                        // in msg.
                        result.Items.AddRange(collection.Values);
                    }
                    else if (source.Items.Count > 0)
                    {
                        //If no items are sent with the message it means nothing changed in the collection
                        result.Items.AddRange(source.Items);
                    }
                    return result;
                default:
                    return source; //silently discard any invalid input and return original instance
            }
        }
        /// <summary>
        /// Performs a merge operation with two messages into a new message.
        /// Same level properties are simply overwritten.
        /// If a property is missing on the incoming message it takes the source message value.
        /// Collection objects are entirely removed if found as missing from the incoming message. In this case the collection value from the source message is returned directly.
        /// For collection of objects the same logic applies for the collection property.
        /// But for each object in the collection an Action determines the merge operation.
        /// </summary>
        /// <param name="source">Source message</param>
        /// <param name="msg">Message to merge with the source.</param>
        /// <returns>A new message with the merged information.</returns>
        public static LocalConnection Merge(this LocalConnection source, LocalConnection msg)
        {
            // Connection merge. Most fields are scalars patched by presence. StartedAt and
            // AnsweredAt are nested timestamps merged recursively.
            switch (msg.Action)
            {
                case ActionType.NoUpdates:
                    return source;
                case ActionType.FullUpdate:
                    return msg;
                case ActionType.Updated:
                    LocalConnection result = new LocalConnection();
                    result.Action = msg.Action;
                    // The Id comes from msg. The list merge guarantees it matches the stored
                    // connection's Id.
                    result.Id = msg.Id;
                    if (msg.ShouldSerializeCallId())
                        result.CallId = msg.CallId;
                    else
                        result.CallId = source.CallId;
                    if (msg.ShouldSerializeLegId())
                        result.LegId = msg.LegId;
                    else
                        result.LegId = source.LegId;
                    // State is replaced only when carried, so a message that changes other fields
                    // leaves the call state as stored.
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
                    // A null StartedAt in msg means not sent, and the stored timestamp is kept. If
                    // only msg has one, msg's timestamp is used whole.
                    if (msg.StartedAt != null)
                    {
                        if (source.StartedAt != null)
                            result.StartedAt = source.StartedAt.Merge(msg.StartedAt);
                        else
                            result.StartedAt = msg.StartedAt;
                    }
                    else
                        result.StartedAt = source.StartedAt;
                    // Same rule as StartedAt. A connection that was not answered before gets msg's
                    // AnsweredAt as sent.
                    if (msg.AnsweredAt != null)
                    {
                        if (source.AnsweredAt != null)
                            result.AnsweredAt = source.AnsweredAt.Merge(msg.AnsweredAt);
                        else
                            result.AnsweredAt = msg.AnsweredAt;
                    }
                    else
                        result.AnsweredAt = source.AnsweredAt;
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
                    // The capabilities mask is replaced as a whole value, not combined bit by bit
                    // with the stored mask.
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
                    // This field is replaced whole when carried. Its contents are not merged with
                    // the stored value.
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
                    // Fields of LocalConnection not assigned above end up at their defaults on the
                    // new object.
                    return result;
                default:
                    return source; //silently discard any invalid input and return original instance
            }
        }
        /// <summary>
        /// Performs a merge operation with two messages into a new message.
        /// Same level properties are simply overwritten.
        /// If a property is missing on the incoming message it takes the source message value.
        /// Collection objects are entirely removed if found as missing from the incoming message. In this case the collection value from the source message is returned directly.
        /// For collection of objects the same logic applies for the collection property.
        /// But for each object in the collection an Action determines the merge operation.
        /// </summary>
        /// <param name="source">Source message</param>
        /// <param name="msg">Message to merge with the source.</param>
        /// <returns>A new message with the merged information.</returns>
        public static LocalConnections Merge(this LocalConnections source, LocalConnections msg)
        {
            // Connection list merge keyed by connection Id.
            switch (msg.Action)
            {
                case ActionType.NoUpdates:
                    return source;
                case ActionType.FullUpdate:
                    return msg;
                case ActionType.Updated:
                    LocalConnections result = new LocalConnections();
                    result.Action = msg.Action;
                    // No items means the stored connections carry over unchanged.
                    if (msg.Items.Count > 0)
                    {
                        //Copy existing items into the new collection and merge with the one being received
                        Dictionary<int, LocalConnection> collection = new Dictionary<int, LocalConnection> { };
                        // Dictionary.Add throws if two stored connections share an Id.
                        foreach (LocalConnection si in source.Items)
                            collection.Add(si.Id, si);
                        foreach (LocalConnection si in msg.Items)
                        {
                            int id = si.Id;
                            switch (si.Action)
                            {
                                case ActionType.FullUpdate:
                                case ActionType.Inserted:
                                    collection[id] = si;
                                    break;
                                case ActionType.Updated:
                                    // An Updated connection that is not stored is ignored. A new
                                    // connection must arrive as Inserted or FullUpdate to be
                                    // added.
                                    LocalConnection existing = collection.GetValueOrDefault(si.Id);
                                    if (existing != null)
                                        collection[id] = Merge(existing, si);
                                    break;
                                case ActionType.Deleted:
                                    // Deleting an Id that is absent does nothing.
                                    collection.Remove(si.Id);
                                    break;
                                default:
                                    break; //silently discard invalid states
                            }
                        }
                        // Result order follows the dictionary's enumeration and is not promised to
                        // match the source order.
                        result.Items.AddRange(collection.Values);
                    }
                    else if (source.Items.Count > 0)
                    {
                        //If no items are sent with the message it means nothing changed in the collection
                        result.Items.AddRange(source.Items);
                    }
                    return result;
                default:
                    return source; //silently discard any invalid input and return original instance
            }
        }
        /// <summary>
        /// Performs a merge operation with two messages into a new message.
        /// Same level properties are simply overwritten.
        /// If a property is missing on the incoming message it takes the source message value.
        /// Collection objects are entirely removed if found as missing from the incoming message. In this case the collection value from the source message is returned directly.
        /// For collection of objects the same logic applies for the collection property.
        /// But for each object in the collection an Action determines the merge operation.
        /// </summary>
        /// <param name="source">Source message</param>
        /// <param name="msg">Message to merge with the source.</param>
        /// <returns>A new message with the merged information.</returns>
        public static Call Merge(this Call source, Call msg)
        {
            // Call merge. Owner, TalkingTo and RoutingTo are patched by presence. The timestamps
            // are merged recursively.
            switch (msg.Action)
            {
                case ActionType.NoUpdates:
                    return source;
                case ActionType.FullUpdate:
                    return msg;
                case ActionType.Updated:
                    Call result = new Call();
                    result.Action = msg.Action;
                    result.Id = msg.Id;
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
                    // If both sides hold a StartedAt, the timestamp's own Merge and its Action
                    // decide the result. A null in msg keeps the stored one.
                    if (msg.StartedAt != null)
                    {
                        if (source.StartedAt != null)
                            result.StartedAt = source.StartedAt.Merge(msg.StartedAt);
                        else
                            result.StartedAt = msg.StartedAt;
                    }
                    else
                        result.StartedAt = source.StartedAt;
                    // AnsweredAt follows the same null-means-unsent rule as StartedAt.
                    if (msg.AnsweredAt != null)
                    {
                        if (source.AnsweredAt != null)
                            result.AnsweredAt = source.AnsweredAt.Merge(msg.AnsweredAt);
                        else
                            result.AnsweredAt = msg.AnsweredAt;
                    }
                    else
                        result.AnsweredAt = source.AnsweredAt;
                    return result;
                default:
                    return source; //silently discard any invalid input and return original instance
            }
        }
        /// <summary>
        /// Performs a merge operation with two messages into a new message.
        /// Same level properties are simply overwritten.
        /// If a property is missing on the incoming message it takes the source message value.
        /// Collection objects are entirely removed if found as missing from the incoming message. In this case the collection value from the source message is returned directly.
        /// For collection of objects the same logic applies for the collection property.
        /// But for each object in the collection an Action determines the merge operation.
        /// </summary>
        /// <param name="source">Source message</param>
        /// <param name="msg">Message to merge with the source.</param>
        /// <returns>A new message with the merged information.</returns>
        public static Calls Merge(this Calls source, Calls msg)
        {
            // Call list merge keyed by call Id.
            switch (msg.Action)
            {
                case ActionType.NoUpdates:
                    return source;
                case ActionType.FullUpdate:
                    return msg;
                case ActionType.Updated:
                    Calls result = new Calls();
                    result.Action = msg.Action;
                    // An Updated message with no items keeps every stored call.
                    if (msg.Items.Count > 0)
                    {
                        //Copy existing items into the new collection and merge with the one being received
                        Dictionary<int, Call> collection = new Dictionary<int, Call> { };
                        // Dictionary.Add throws if the source lists the same call Id twice.
                        foreach (Call si in source.Items)
                            collection.Add(si.Id, si);
                        foreach (Call si in msg.Items)
                        {
                            int id = si.Id;
                            switch (si.Action)
                            {
                                case ActionType.FullUpdate:
                                case ActionType.Inserted:
                                    collection[id] = si;
                                    break;
                                case ActionType.Updated:
                                    // An update for a call that is not stored is dropped.
                                    Call existing = collection.GetValueOrDefault(si.Id);
                                    if (existing != null)
                                        collection[id] = Merge(existing, si);
                                    break;
                                case ActionType.Deleted:
                                    collection.Remove(si.Id);
                                    break;
                                default:
                                    break; //silently discard invalid states
                            }
                        }
                        // Calls not mentioned in msg are the same objects as in the source.
                        result.Items.AddRange(collection.Values);
                    }
                    else if (source.Items.Count > 0)
                    {
                        //If no items are sent with the message it means nothing changed in the collection
                        result.Items.AddRange(source.Items);
                    }
                    return result;
                default:
                    return source; //silently discard any invalid input and return original instance
            }
        }
        /// <summary>
        /// Performs a merge operation with two messages into a new message.
        /// Same level properties are simply overwritten.
        /// If a property is missing on the incoming message it takes the source message value.
        /// Collection objects are entirely removed if found as missing from the incoming message. In this case the collection value from the source message is returned directly.
        /// For collection of objects the same logic applies for the collection property.
        /// But for each object in the collection an Action determines the merge operation.
        /// </summary>
        /// <param name="source">Source message</param>
        /// <param name="msg">Message to merge with the source.</param>
        /// <returns>A new message with the merged information.</returns>
        public static ConferenceParticipant Merge(this ConferenceParticipant source, ConferenceParticipant msg)
        {
            // Conference participant merge. Number, DisplayName and Status are each patched only
            // when carried.
            switch (msg.Action)
            {
                case ActionType.NoUpdates:
                    return source;
                case ActionType.FullUpdate:
                    return msg;
                case ActionType.Updated:
                    ConferenceParticipant result = new ConferenceParticipant();
                    result.Action = msg.Action;
                    result.Id = msg.Id;
                    if (msg.ShouldSerializeNumber())
                        result.Number = msg.Number;
                    else
                        result.Number = source.Number;
                    if (msg.ShouldSerializeDisplayName())
                        result.DisplayName = msg.DisplayName;
                    else
                        result.DisplayName = source.DisplayName;
                    // Status keeps the stored value unless msg carried it, so a name-only update
                    // does not reset it.
                    if (msg.ShouldSerializeStatus())
                        result.Status = msg.Status;
                    else
                        result.Status = source.Status;
                    return result;
                default:
                    return source; //silently discard any invalid input and return original instance
            }
        }
        /// <summary>
        /// Performs a merge operation with two messages into a new message.
        /// Same level properties are simply overwritten.
        /// If a property is missing on the incoming message it takes the source message value.
        /// Collection objects are entirely removed if found as missing from the incoming message. In this case the collection value from the source message is returned directly.
        /// For collection of objects the same logic applies for the collection property.
        /// But for each object in the collection an Action determines the merge operation.
        /// </summary>
        /// <param name="source">Source message</param>
        /// <param name="msg">Message to merge with the source.</param>
        /// <returns>A new message with the merged information.</returns>
        public static ConferenceParticipants Merge(this ConferenceParticipants source, ConferenceParticipants msg)
        {
            // Conference participant list merge keyed by participant Id.
            switch (msg.Action)
            {
                case ActionType.NoUpdates:
                    return source;
                case ActionType.FullUpdate:
                    return msg;
                case ActionType.Updated:
                    ConferenceParticipants result = new ConferenceParticipants();
                    result.Action = msg.Action;
                    // Empty Items keeps the stored participants.
                    if (msg.Items.Count > 0)
                    {
                        //Copy existing items into the new collection and merge with the one being received
                        Dictionary<int, ConferenceParticipant> collection = new Dictionary<int, ConferenceParticipant> { };
                        // Dictionary.Add throws if two stored participants share an Id.
                        foreach (ConferenceParticipant si in source.Items)
                            collection.Add(si.Id, si);
                        foreach (ConferenceParticipant si in msg.Items)
                        {
                            int id = si.Id;
                            switch (si.Action)
                            {
                                case ActionType.FullUpdate:
                                case ActionType.Inserted:
                                    collection[id] = si;
                                    break;
                                case ActionType.Updated:
                                    // Updates for participants that are not stored are dropped.
                                    ConferenceParticipant existing = collection.GetValueOrDefault(si.Id);
                                    if (existing != null)
                                        collection[id] = Merge(existing, si);
                                    break;
                                case ActionType.Deleted:
                                    collection.Remove(si.Id);
                                    break;
                                default:
                                    break; //silently discard invalid states
                            }
                        }
                        // The merged list reuses source instances for participants that were not
                        // touched.
                        result.Items.AddRange(collection.Values);
                    }
                    else if (source.Items.Count > 0)
                    {
                        //If no items are sent with the message it means nothing changed in the collection
                        result.Items.AddRange(source.Items);
                    }
                    return result;
                default:
                    return source; //silently discard any invalid input and return original instance
            }
        }
        /// <summary>
        /// Performs a merge operation with two messages into a new message.
        /// Same level properties are simply overwritten.
        /// If a property is missing on the incoming message it takes the source message value.
        /// Collection objects are entirely removed if found as missing from the incoming message. In this case the collection value from the source message is returned directly.
        /// For collection of objects the same logic applies for the collection property.
        /// But for each object in the collection an Action determines the merge operation.
        /// </summary>
        /// <param name="source">Source message</param>
        /// <param name="msg">Message to merge with the source.</param>
        /// <returns>A new message with the merged information.</returns>
        public static WebRtcInboundRule Merge(this WebRtcInboundRule source, WebRtcInboundRule msg)
        {
            // Web call rule merge. IsEnabled, Did and CallUrl are each patched only when carried.
            switch (msg.Action)
            {
                case ActionType.NoUpdates:
                    return source;
                case ActionType.FullUpdate:
                    return msg;
                case ActionType.Updated:
                    WebRtcInboundRule result = new WebRtcInboundRule();
                    result.Action = msg.Action;
                    result.Id = msg.Id;
                    // A carried false disables the rule. An absent flag leaves the stored setting.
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
                    return result;
                default:
                    return source; //silently discard any invalid input and return original instance
            }
        }
    }
}
