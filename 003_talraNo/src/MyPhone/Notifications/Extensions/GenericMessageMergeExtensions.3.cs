/*
 * Combines an object already held with an incoming delta of the same type, producing the state
 * that results from applying the delta. Most Merge overloads switch on msg.Action: NoUpdates
 * returns source, FullUpdate returns msg itself, Updated builds a new object, and any other value
 * returns source. RequestSetLanguage, UserSettings, RequestUpdateUserSettings and
 * RequestUpsertScheduledConference have no switch and build a new object on every call. Scalar
 * fields come from msg when its ShouldSerialize check for that field is true and from source
 * otherwise. Nested message fields recurse into the matching Merge overload when both sides are
 * non-null. Collection wrappers index source items by Id and apply each incoming item's own
 * Action, calling the per-item overload for Updated entries.
 */
using System;
using System.Collections.Generic;

namespace MyPhone.Notifications.Extensions;

public static partial class GenericMessageMergeExtensions
{
    /// <summary>
    /// Applies a collection delta to a WebRtcInboundRules list. msg.Action picks the mode, and only
    /// Updated walks the items. This method writes only to a new target, but the object it returns
    /// may be source or msg itself.
    /// </summary>
    public static WebRtcInboundRules Merge(this WebRtcInboundRules source, WebRtcInboundRules msg)
    {
        switch (msg.Action)
        {
            // No change is announced, so the caller gets back the same source instance.
            case ActionType.NoUpdates:
            return source;
            // msg replaces the whole list. The caller receives msg itself, not a copy, so later
            // changes to msg show up in the result.
            case ActionType.FullUpdate:
            return msg;
            case ActionType.Updated:
                // A fresh object is built so that this method alters neither input. Its Action
                // stays Updated, matching msg.
                var target = new WebRtcInboundRules();
                target.Action = msg.Action;
                // An Updated message with no items leaves the list as it was: the else branch
                // copies the source items into target.
                if (msg.Items.Count > 0)
                {
                    var dictLocalItems = new Dictionary<Int32, WebRtcInboundRule>();
                    // Seeds the working map with the current items, keyed by Id. If source holds
                    // two items with the same Id, Dictionary.Add throws ArgumentException and the
                    // whole merge is aborted.
                    source.Items.ForEach(p => dictLocalItems.Add(p.Id, p));
                    // Incoming items are applied in list order, so a later entry for the same Id
                    // wins. For example, Id 4 Inserted followed by Id 4 Deleted leaves no Id 4.
                    msg.Items.ForEach(p =>
                    {
                        var key = p.Id;
                        switch (p.Action)
                        {
                            // FullUpdate and Inserted both store the incoming item whole. This
                            // adds a new Id or replaces an existing one outright, without keeping
                            // any of the old item's fields.
                            case ActionType.FullUpdate:
                            case ActionType.Inserted:
                                dictLocalItems[key] = p;
                            break;
                            case ActionType.Updated:
                                // An Updated item is merged field by field through the per-item
                                // Merge overload. When its Id is not in the map, GetValueOrDefault
                                // yields null and the update is dropped rather than inserted.
                                var existedItem = dictLocalItems.GetValueOrDefault(p.Id);
                                if (existedItem != null)
                                {
                                    dictLocalItems[key] = existedItem.Merge(p);
                                }
                            break;
                            case ActionType.Deleted:
                                // Removing an Id that is not present makes Dictionary.Remove
                                // return false and change nothing.
                                dictLocalItems.Remove(p.Id);
                            break;
                            // NoUpdates items, and any Action value not listed in this switch,
                            // leave the map unchanged.
                            case ActionType.NoUpdates:
                            break;                            
                        }
                    });
                    // Worked example: source Ids {1, 2, 3} and msg items [2 Deleted, 4 Inserted, 5
                    // Updated, 1 Updated] give Ids {1 merged, 3, 4}. Id 5 is skipped because it
                    // had no earlier item. Items come out in Dictionary enumeration order, which
                    // the type does not promise will match the source order. The item objects are
                    // references shared with source and msg.
                    target.Items.AddRange(dictLocalItems.Values);
                }
                else if (source.Items.Count > 0)
                {
                    // The same item references as source go into the new list, so target and
                    // source share item objects.
                    target.Items.AddRange(source.Items);
                }
            return target;
            // Any other message-level Action, such as Inserted or Deleted, is ignored and source
            // is returned unchanged.
            default:
            return source;
        }
    }

    /// <summary>
    /// Merges one DID rule delta into its current value. For Updated, each field comes from msg
    /// when msg's ShouldSerialize check reports it set, and from source otherwise.
    /// </summary>
    public static DIDRuleInfo Merge(this DIDRuleInfo source, DIDRuleInfo msg)
    {
        switch (msg.Action)
        {
            case ActionType.NoUpdates:
            return source;
            case ActionType.FullUpdate:
            return msg;
            case ActionType.Updated:
                var target = new DIDRuleInfo();
                target.Action=msg.Action;
                // Id is taken from msg without a presence check. When this is called from the
                // DIDRuleInfos merge below, source was found under msg.Id, so the two Ids agree.
                target.Id=msg.Id;
                // Pattern for every scalar field: if msg's ShouldSerialize check is true, msg's
                // value wins even when it equals a default value; if it is false, source's value
                // is kept. For example, a msg carrying only DIDName changes DIDName and keeps the
                // other five fields from source.
                if (msg.ShouldSerializeActiveHoursType()) target.ActiveHoursType = msg.ActiveHoursType;
                else target.ActiveHoursType = source.ActiveHoursType;
                if (msg.ShouldSerializeDIDName()) target.DIDName = msg.DIDName;
                else target.DIDName = source.DIDName;
                if (msg.ShouldSerializeDIDNumber()) target.DIDNumber = msg.DIDNumber;
                else target.DIDNumber = source.DIDNumber;
                if (msg.ShouldSerializeCalledAtSpecifiedTime()) target.CalledAtSpecifiedTime = msg.CalledAtSpecifiedTime;
                else target.CalledAtSpecifiedTime = source.CalledAtSpecifiedTime;
                if (msg.ShouldSerializeCalledOutOfSpecifiedTime()) target.CalledOutOfSpecifiedTime = msg.CalledOutOfSpecifiedTime;
                else target.CalledOutOfSpecifiedTime = source.CalledOutOfSpecifiedTime;
                if (msg.ShouldSerializeCalledOnHolidays()) target.CalledOnHolidays = msg.CalledOnHolidays;
                else target.CalledOnHolidays = source.CalledOnHolidays;
            return target;
            default:
            return source;
        }
    }

    /// <summary>
    /// Same keyed collection merge as WebRtcInboundRules, for DID rules. Updated entries go through
    /// the DIDRuleInfo overload above, so a partial rule delta changes only the fields it carries.
    /// </summary>
    public static DIDRuleInfos Merge(this DIDRuleInfos source, DIDRuleInfos msg)
    {
        switch (msg.Action)
        {
            case ActionType.NoUpdates:
            return source;
            case ActionType.FullUpdate:
            return msg;
            case ActionType.Updated:
                var target = new DIDRuleInfos();
                target.Action = msg.Action;
                if (msg.Items.Count > 0)
                {
                    var dictLocalItems = new Dictionary<Int32, DIDRuleInfo>();
                    // As in the other keyed merges, a repeated Id among the source rules makes Add
                    // throw.
                    source.Items.ForEach(p => dictLocalItems.Add(p.Id, p));
                    msg.Items.ForEach(p =>
                    {
                        var key = p.Id;
                        switch (p.Action)
                        {
                            case ActionType.FullUpdate:
                            case ActionType.Inserted:
                                // Inserted or FullUpdate replaces any rule with the same Id
                                // outright, discarding source fields that msg did not carry.
                                dictLocalItems[key] = p;
                            break;
                            case ActionType.Updated:
                                var existedItem = dictLocalItems.GetValueOrDefault(p.Id);
                                if (existedItem != null)
                                {
                                    dictLocalItems[key] = existedItem.Merge(p);
                                }
                            break;
                            case ActionType.Deleted:
                                dictLocalItems.Remove(p.Id);
                            break;
                            case ActionType.NoUpdates:
                            break;                            
                        }
                    });
                    // The result holds only the surviving map entries. Deleted Ids and Updated
                    // entries whose Id was unknown leave no trace.
                    target.Items.AddRange(dictLocalItems.Values);
                }
                else if (source.Items.Count > 0)
                {
                    target.Items.AddRange(source.Items);
                }
            return target;
            default:
            return source;
        }
    }

    /// <summary>
    /// Merges an extension-info delta. Scalars follow the ShouldSerialize rule on msg. Nested
    /// objects follow a three-way null rule: if msg's object is null, source's is kept; if both are
    /// present, that type's Merge is called; if source's is null, msg's object is taken as is.
    /// </summary>
    public static MyExtensionInfo Merge(this MyExtensionInfo source, MyExtensionInfo msg)
    {
        switch (msg.Action)
        {
            case ActionType.NoUpdates:
            return source;
            // FullUpdate returns msg itself, so fields that msg lacks are left at msg's values
            // rather than filled from source.
            case ActionType.FullUpdate:
            return msg;
            case ActionType.Updated:
                var target = new MyExtensionInfo();
                target.Action=msg.Action;
                // Id is copied from msg without any presence check.
                target.Id=msg.Id;
                if (msg.ShouldSerializeNumber()) target.Number = msg.Number;
                else target.Number = source.Number;
                if (msg.ShouldSerializeMobileNumber()) target.MobileNumber = msg.MobileNumber;
                else target.MobileNumber = source.MobileNumber;
                if (msg.ShouldSerializeEmail()) target.Email = msg.Email;
                else target.Email = source.Email;
                if (msg.ShouldSerializeQueueStatus()) target.QueueStatus = msg.QueueStatus;
                else target.QueueStatus = source.QueueStatus;
                if (msg.ShouldSerializeFirstName()) target.FirstName = msg.FirstName;
                else target.FirstName = source.FirstName;
                if (msg.ShouldSerializeLastName()) target.LastName = msg.LastName;
                else target.LastName = source.LastName;
                // Example of the nested rule: if source.ActiveDevices is set and msg.ActiveDevices
                // is null, target reuses source's instance; if both are set, target stores the
                // result of their own Merge.
                if (msg.ActiveDevices!=null)
                {
                    if (source.ActiveDevices!=null)
                    {
                        target.ActiveDevices = source.ActiveDevices.Merge(msg.ActiveDevices);
                    }                    
                    else
                    {
                        target.ActiveDevices = msg.ActiveDevices;
                    }
                }
                else
                {
                    target.ActiveDevices = source.ActiveDevices;
                }
                if (msg.ShouldSerializeCurrentProfile()) target.CurrentProfile = msg.CurrentProfile;
                else target.CurrentProfile = source.CurrentProfile;
                if (msg.VoiceMailBox!=null)
                {
                    if (source.VoiceMailBox!=null)
                    {
                        target.VoiceMailBox = source.VoiceMailBox.Merge(msg.VoiceMailBox);
                    }                    
                    else
                    {
                        target.VoiceMailBox = msg.VoiceMailBox;
                    }
                }
                else
                {
                    target.VoiceMailBox = source.VoiceMailBox;
                }
                if (msg.MyGroups!=null)
                {
                    if (source.MyGroups!=null)
                    {
                        target.MyGroups = source.MyGroups.Merge(msg.MyGroups);
                    }                    
                    else
                    {
                        target.MyGroups = msg.MyGroups;
                    }
                }
                else
                {
                    target.MyGroups = source.MyGroups;
                }
                if (msg.MyProfiles!=null)
                {
                    if (source.MyProfiles!=null)
                    {
                        target.MyProfiles = source.MyProfiles.Merge(msg.MyProfiles);
                    }                    
                    else
                    {
                        target.MyProfiles = msg.MyProfiles;
                    }
                }
                else
                {
                    target.MyProfiles = source.MyProfiles;
                }
                if (msg.ShouldSerializeDnd()) target.Dnd = msg.Dnd;
                else target.Dnd = source.Dnd;
                if (msg.MyCalls!=null)
                {
                    if (source.MyCalls!=null)
                    {
                        target.MyCalls = source.MyCalls.Merge(msg.MyCalls);
                    }                    
                    else
                    {
                        target.MyCalls = msg.MyCalls;
                    }
                }
                else
                {
                    target.MyCalls = source.MyCalls;
                }
                if (msg.ShouldSerializeOfficeHours()) target.OfficeHours = msg.OfficeHours;
                else target.OfficeHours = source.OfficeHours;
                if (msg.ShouldSerializeChatStatus()) target.ChatStatus = msg.ChatStatus;
                else target.ChatStatus = source.ChatStatus;
                if (msg.Connections!=null)
                {
                    if (source.Connections!=null)
                    {
                        target.Connections = source.Connections.Merge(msg.Connections);
                    }                    
                    else
                    {
                        target.Connections = msg.Connections;
                    }
                }
                else
                {
                    target.Connections = source.Connections;
                }
                if (msg.OtherConnections!=null)
                {
                    if (source.OtherConnections!=null)
                    {
                        target.OtherConnections = source.OtherConnections.Merge(msg.OtherConnections);
                    }                    
                    else
                    {
                        target.OtherConnections = msg.OtherConnections;
                    }
                }
                else
                {
                    target.OtherConnections = source.OtherConnections;
                }
                if (msg.PrivateConference!=null)
                {
                    if (source.PrivateConference!=null)
                    {
                        target.PrivateConference = source.PrivateConference.Merge(msg.PrivateConference);
                    }                    
                    else
                    {
                        target.PrivateConference = msg.PrivateConference;
                    }
                }
                else
                {
                    target.PrivateConference = source.PrivateConference;
                }
                if (msg.ShouldSerializeAllowEditFwRules()) target.AllowEditFwRules = msg.AllowEditFwRules;
                else target.AllowEditFwRules = source.AllowEditFwRules;
                if (msg.ShouldSerializeDeskphonePassword()) target.DeskphonePassword = msg.DeskphonePassword;
                else target.DeskphonePassword = source.DeskphonePassword;
                if (msg.ShouldSerializeMissedCallsCount()) target.MissedCallsCount = msg.MissedCallsCount;
                else target.MissedCallsCount = source.MissedCallsCount;
                if (msg.ShouldSerializeWebMeetingMD5Password()) target.WebMeetingMD5Password = msg.WebMeetingMD5Password;
                else target.WebMeetingMD5Password = source.WebMeetingMD5Password;
                if (msg.WebRtcInboundRules!=null)
                {
                    if (source.WebRtcInboundRules!=null)
                    {
                        // Recurses into the WebRtcInboundRules collection merge at the top of this
                        // class. The nested object's own Action (NoUpdates, FullUpdate or Updated)
                        // then decides how the inbound rules change, independently of this
                        // object's Action.
                        target.WebRtcInboundRules = source.WebRtcInboundRules.Merge(msg.WebRtcInboundRules);
                    }                    
                    else
                    {
                        target.WebRtcInboundRules = msg.WebRtcInboundRules;
                    }
                }
                else
                {
                    target.WebRtcInboundRules = source.WebRtcInboundRules;
                }
                if (msg.ShouldSerializeHasCurrentProfileOverride()) target.HasCurrentProfileOverride = msg.HasCurrentProfileOverride;
                else target.HasCurrentProfileOverride = source.HasCurrentProfileOverride;
                if (msg.ShouldSerializeCurrentProfileOverride()) target.CurrentProfileOverride = msg.CurrentProfileOverride;
                else target.CurrentProfileOverride = source.CurrentProfileOverride;
                // OverrideExpiresAtUTCTime is handled as a nested message with its own Merge and
                // the null rule, not as a scalar with a presence check.
                if (msg.OverrideExpiresAtUTCTime!=null)
                {
                    if (source.OverrideExpiresAtUTCTime!=null)
                    {
                        target.OverrideExpiresAtUTCTime = source.OverrideExpiresAtUTCTime.Merge(msg.OverrideExpiresAtUTCTime);
                    }                    
                    else
                    {
                        target.OverrideExpiresAtUTCTime = msg.OverrideExpiresAtUTCTime;
                    }
                }
                else
                {
                    target.OverrideExpiresAtUTCTime = source.OverrideExpiresAtUTCTime;
                }
                if (msg.ShouldSerializeOverrideCurrentStatus()) target.OverrideCurrentStatus = msg.OverrideCurrentStatus;
                else target.OverrideCurrentStatus = source.OverrideCurrentStatus;
                if (msg.ShouldSerializeOverrideAttachedData()) target.OverrideAttachedData = msg.OverrideAttachedData;
                else target.OverrideAttachedData = source.OverrideAttachedData;
                if (msg.ShouldSerializeSharedBlfs()) target.SharedBlfs = msg.SharedBlfs;
                else target.SharedBlfs = source.SharedBlfs;
                if (msg.ShouldSerializeQuickMeetingLink()) target.QuickMeetingLink = msg.QuickMeetingLink;
                else target.QuickMeetingLink = source.QuickMeetingLink;
                if (msg.ShouldSerializeWmFriendlyName()) target.WmFriendlyName = msg.WmFriendlyName;
                else target.WmFriendlyName = source.WmFriendlyName;
                if (msg.ShouldSerializeWmPrivateRooms()) target.WmPrivateRooms = msg.WmPrivateRooms;
                else target.WmPrivateRooms = source.WmPrivateRooms;
                if (msg.ShouldSerializeWmModerateParticipants()) target.WmModerateParticipants = msg.WmModerateParticipants;
                else target.WmModerateParticipants = source.WmModerateParticipants;
                if (msg.ShouldSerializeQuickMeetingOpenLink()) target.QuickMeetingOpenLink = msg.QuickMeetingOpenLink;
                else target.QuickMeetingOpenLink = source.QuickMeetingOpenLink;
                if (msg.ShouldSerializeContactImage()) target.ContactImage = msg.ContactImage;
                else target.ContactImage = source.ContactImage;
                if (msg.ShouldSerializeCanSeeRecordings()) target.CanSeeRecordings = msg.CanSeeRecordings;
                else target.CanSeeRecordings = source.CanSeeRecordings;
                if (msg.ShouldSerializeCanDeleteRecordings()) target.CanDeleteRecordings = msg.CanDeleteRecordings;
                else target.CanDeleteRecordings = source.CanDeleteRecordings;
                if (msg.ShouldSerializeProvLink()) target.ProvLink = msg.ProvLink;
                else target.ProvLink = source.ProvLink;
                if (msg.ShouldSerializeAllowControlOwnRecordings()) target.AllowControlOwnRecordings = msg.AllowControlOwnRecordings;
                else target.AllowControlOwnRecordings = source.AllowControlOwnRecordings;
                if (msg.Subscriptions!=null)
                {
                    if (source.Subscriptions!=null)
                    {
                        target.Subscriptions = source.Subscriptions.Merge(msg.Subscriptions);
                    }                    
                    else
                    {
                        target.Subscriptions = msg.Subscriptions;
                    }
                }
                else
                {
                    target.Subscriptions = source.Subscriptions;
                }
                if (msg.ShouldSerializeAllowWebrtcEndpoint()) target.AllowWebrtcEndpoint = msg.AllowWebrtcEndpoint;
                else target.AllowWebrtcEndpoint = source.AllowWebrtcEndpoint;
                if (msg.Settings!=null)
                {
                    if (source.Settings!=null)
                    {
                        target.Settings = source.Settings.Merge(msg.Settings);
                    }                    
                    else
                    {
                        target.Settings = msg.Settings;
                    }
                }
                else
                {
                    target.Settings = source.Settings;
                }
                if (msg.ActiveDids!=null)
                {
                    if (source.ActiveDids!=null)
                    {
                        target.ActiveDids = source.ActiveDids.Merge(msg.ActiveDids);
                    }                    
                    else
                    {
                        target.ActiveDids = msg.ActiveDids;
                    }
                }
                else
                {
                    target.ActiveDids = source.ActiveDids;
                }
                if (msg.ShouldSerializeLanguage()) target.Language = msg.Language;
                else target.Language = source.Language;
                if (msg.ShouldSerializeOffice365Enabled()) target.Office365Enabled = msg.Office365Enabled;
                else target.Office365Enabled = source.Office365Enabled;
                if (msg.ShouldSerializeHasExchangeLicense()) target.HasExchangeLicense = msg.HasExchangeLicense;
                else target.HasExchangeLicense = source.HasExchangeLicense;
                if (msg.MonitorExpiration!=null)
                {
                    if (source.MonitorExpiration!=null)
                    {
                        target.MonitorExpiration = source.MonitorExpiration.Merge(msg.MonitorExpiration);
                    }                    
                    else
                    {
                        target.MonitorExpiration = msg.MonitorExpiration;
                    }
                }
                else
                {
                    target.MonitorExpiration = source.MonitorExpiration;
                }
            // The returned object is new but may share nested instances with source or msg, both
            // for fields copied whole and for nested merges that returned one of their inputs.
            return target;
            default:
            return source;
        }
    }

    /// <summary>
    /// Has no Action switch: every call builds a new request whose Language comes from msg when msg
    /// reports it set, and from source otherwise.
    /// </summary>
    public static RequestSetLanguage Merge(this RequestSetLanguage source, RequestSetLanguage msg)
    {
                var target = new RequestSetLanguage();
                if (msg.ShouldSerializeLanguage()) target.Language = msg.Language;
                else target.Language = source.Language;
            return target;
    }

    /// <summary>
    /// Builds a new settings object whose ChatBlockedUsers holds only msg's entries. source is
    /// never read, so when msg's list is empty the result's list is empty too. For example, source
    /// [a, b] and msg [c] give [c].
    /// </summary>
    public static UserSettings Merge(this UserSettings source, UserSettings msg)
    {
                var target = new UserSettings();
                if (msg.ChatBlockedUsers.Count > 0)
                {
                    target.ChatBlockedUsers.AddRange(msg.ChatBlockedUsers);
                }
            return target;
    }

    /// <summary>
    /// Has no Action switch and always builds a new request. Settings is its only field and follows
    /// the nested null rule.
    /// </summary>
    public static RequestUpdateUserSettings Merge(this RequestUpdateUserSettings source, RequestUpdateUserSettings msg)
    {
                var target = new RequestUpdateUserSettings();
                // If msg has no Settings, source's Settings is kept. If source has none, msg's
                // instance is taken directly. If both are present, the matching Merge overload
                // combines them.
                if (msg.Settings!=null)
                {
                    if (source.Settings!=null)
                    {
                        target.Settings = source.Settings.Merge(msg.Settings);
                    }                    
                    else
                    {
                        target.Settings = msg.Settings;
                    }
                }
                else
                {
                    target.Settings = source.Settings;
                }
            return target;
    }

    /// <summary>
    /// Merges a conference-state delta with the same Action switch as the other stateful types. Id
    /// comes from msg, scalars follow the ShouldSerialize rule, and the two participant collections
    /// follow the nested null rule.
    /// </summary>
    public static ConferenceState Merge(this ConferenceState source, ConferenceState msg)
    {
        switch (msg.Action)
        {
            case ActionType.NoUpdates:
            return source;
            case ActionType.FullUpdate:
            return msg;
            case ActionType.Updated:
                var target = new ConferenceState();
                target.Action=msg.Action;
                // Id is taken from msg without a presence check, so a direct caller passing
                // objects with different Ids gets msg's Id.
                target.Id=msg.Id;
                // If msg has no Participants, source's set is kept. If source has none, msg's set
                // is taken as is. Otherwise the matching Merge overload combines them under the
                // nested object's own Action.
                if (msg.Participants!=null)
                {
                    if (source.Participants!=null)
                    {
                        target.Participants = source.Participants.Merge(msg.Participants);
                    }                    
                    else
                    {
                        target.Participants = msg.Participants;
                    }
                }
                else
                {
                    target.Participants = source.Participants;
                }
                if (msg.ShouldSerializeName()) target.Name = msg.Name;
                else target.Name = source.Name;
                if (msg.ShouldSerializeDescription()) target.Description = msg.Description;
                else target.Description = source.Description;
                if (msg.ShouldSerializeStartAt()) target.StartAt = msg.StartAt;
                else target.StartAt = source.StartAt;
                if (msg.ShouldSerializeEndAt()) target.EndAt = msg.EndAt;
                else target.EndAt = source.EndAt;
                if (msg.ShouldSerializeIsActive()) target.IsActive = msg.IsActive;
                else target.IsActive = source.IsActive;
                if (msg.ShouldSerializeIsScheduled()) target.IsScheduled = msg.IsScheduled;
                else target.IsScheduled = source.IsScheduled;
                if (msg.ShouldSerializePinCode()) target.PinCode = msg.PinCode;
                else target.PinCode = source.PinCode;
                if (msg.ShouldSerializeScheduleID()) target.ScheduleID = msg.ScheduleID;
                else target.ScheduleID = source.ScheduleID;
                if (msg.ShouldSerializeCancelled()) target.Cancelled = msg.Cancelled;
                else target.Cancelled = source.Cancelled;
                if (msg.ShouldSerializeDisableUserInteractions()) target.DisableUserInteractions = msg.DisableUserInteractions;
                else target.DisableUserInteractions = source.DisableUserInteractions;
                if (msg.ShouldSerializeType()) target.Type = msg.Type;
                else target.Type = source.Type;
                // webMeetingParticipants uses the same null rule. When both sides are present, the
                // matching Merge overload decides the result.
                if (msg.webMeetingParticipants!=null)
                {
                    if (source.webMeetingParticipants!=null)
                    {
                        target.webMeetingParticipants = source.webMeetingParticipants.Merge(msg.webMeetingParticipants);
                    }                    
                    else
                    {
                        target.webMeetingParticipants = msg.webMeetingParticipants;
                    }
                }
                else
                {
                    target.webMeetingParticipants = source.webMeetingParticipants;
                }
                if (msg.ShouldSerializeOwnedBy()) target.OwnedBy = msg.OwnedBy;
                else target.OwnedBy = source.OwnedBy;
            return target;
            default:
            return source;
        }
    }

    /// <summary>
    /// Has no Action switch and builds a new request on every call. Even Id is subject to the
    /// presence check, so a msg without Id keeps source's Id.
    /// </summary>
    public static RequestUpsertScheduledConference Merge(this RequestUpsertScheduledConference source, RequestUpsertScheduledConference msg)
    {
                var target = new RequestUpsertScheduledConference();
                if (msg.ShouldSerializeId()) target.Id = msg.Id;
                else target.Id = source.Id;
                if (msg.ShouldSerializeStartAtUTC()) target.StartAtUTC = msg.StartAtUTC;
                else target.StartAtUTC = source.StartAtUTC;
                if (msg.ShouldSerializeEndAtUTC()) target.EndAtUTC = msg.EndAtUTC;
                else target.EndAtUTC = source.EndAtUTC;
                if (msg.ShouldSerializeName()) target.Name = msg.Name;
                else target.Name = source.Name;
                if (msg.ShouldSerializeDescription()) target.Description = msg.Description;
                else target.Description = source.Description;
                // Each field here is assigned whole from one side and never combined, so a
                // supplied Moderators value replaces source's value entirely.
                if (msg.ShouldSerializeModerators()) target.Moderators = msg.Moderators;
                else target.Moderators = source.Moderators;
                if (msg.ShouldSerializeDisableUserInteractions()) target.DisableUserInteractions = msg.DisableUserInteractions;
                else target.DisableUserInteractions = source.DisableUserInteractions;
                if (msg.ShouldSerializeConferencePIN()) target.ConferencePIN = msg.ConferencePIN;
                else target.ConferencePIN = source.ConferencePIN;
                if (msg.ShouldSerializeExternalNumberOfConference()) target.ExternalNumberOfConference = msg.ExternalNumberOfConference;
                else target.ExternalNumberOfConference = source.ExternalNumberOfConference;
                if (msg.ShouldSerializeEmails()) target.Emails = msg.Emails;
                else target.Emails = source.Emails;
                if (msg.ShouldSerializeEmailBody()) target.EmailBody = msg.EmailBody;
                else target.EmailBody = source.EmailBody;
                if (msg.ShouldSerializeDeleteSchedule()) target.DeleteSchedule = msg.DeleteSchedule;
                else target.DeleteSchedule = source.DeleteSchedule;
                if (msg.ShouldSerializeInternalParticipants()) target.InternalParticipants = msg.InternalParticipants;
                else target.InternalParticipants = source.InternalParticipants;
                if (msg.ShouldSerializeCallToExternalNumbers()) target.CallToExternalNumbers = msg.CallToExternalNumbers;
                else target.CallToExternalNumbers = source.CallToExternalNumbers;
                if (msg.ShouldSerializeCalendarType()) target.CalendarType = msg.CalendarType;
                else target.CalendarType = source.CalendarType;
                // The nested schedule state follows the null rule used throughout: source's is
                // kept when msg has none, the two are merged when both exist, and otherwise msg's
                // is taken.
                if (msg.webMeetingScheduleState!=null)
                {
                    if (source.webMeetingScheduleState!=null)
                    {
                        target.webMeetingScheduleState = source.webMeetingScheduleState.Merge(msg.webMeetingScheduleState);
                    }                    
                    else
                    {
                        target.webMeetingScheduleState = msg.webMeetingScheduleState;
                    }
                }
                else
                {
                    target.webMeetingScheduleState = source.webMeetingScheduleState;
                }
            return target;
    }

    /// <summary>
    /// Merges a single web-meeting participant. Unlike the types that carry an Id, no Id is copied.
    /// Key is itself subject to the presence check, so a msg without Key keeps source's Key.
    /// </summary>
    public static WebMeetingParticipant Merge(this WebMeetingParticipant source, WebMeetingParticipant msg)
    {
        switch (msg.Action)
        {
            case ActionType.NoUpdates:
            return source;
            case ActionType.FullUpdate:
            return msg;
            case ActionType.Updated:
                var target = new WebMeetingParticipant();
                target.Action=msg.Action;
                if (msg.ShouldSerializeKey()) target.Key = msg.Key;
                else target.Key = source.Key;
                if (msg.ShouldSerializeName()) target.Name = msg.Name;
                else target.Name = source.Name;
                if (msg.ShouldSerializeEmail()) target.Email = msg.Email;
                else target.Email = source.Email;
                if (msg.ShouldSerializeModerator()) target.Moderator = msg.Moderator;
                else target.Moderator = source.Moderator;
                if (msg.ShouldSerializeExtensionNumber()) target.ExtensionNumber = msg.ExtensionNumber;
                else target.ExtensionNumber = source.ExtensionNumber;
                if (msg.ShouldSerializeNotificationStatus()) target.NotificationStatus = msg.NotificationStatus;
                else target.NotificationStatus = source.NotificationStatus;
            return target;
            default:
            return source;
        }
    }

    /// <summary>
    /// Keyed collection merge for web meetings, indexing WebMeetingState items by their Int32 Id.
    /// Updated entries go through the per-item Merge overload, and Updated entries for unknown Ids
    /// are dropped.
    /// </summary>
    public static WebMeetings Merge(this WebMeetings source, WebMeetings msg)
    {
        switch (msg.Action)
        {
            case ActionType.NoUpdates:
            return source;
            case ActionType.FullUpdate:
            return msg;
            case ActionType.Updated:
                var target = new WebMeetings();
                target.Action = msg.Action;
                if (msg.Items.Count > 0)
                {
                    var dictLocalItems = new Dictionary<Int32, WebMeetingState>();
                    // A duplicate Id among source meetings makes Add throw before any incoming
                    // item is applied.
                    source.Items.ForEach(p => dictLocalItems.Add(p.Id, p));
                    msg.Items.ForEach(p =>
                    {
                        var key = p.Id;
                        switch (p.Action)
                        {
                            case ActionType.FullUpdate:
                            case ActionType.Inserted:
                                // An inserted or fully updated meeting replaces any stored meeting
                                // with the same Id as a whole.
                                dictLocalItems[key] = p;
                            break;
                            case ActionType.Updated:
                                var existedItem = dictLocalItems.GetValueOrDefault(p.Id);
                                if (existedItem != null)
                                {
                                    dictLocalItems[key] = existedItem.Merge(p);
                                }
                            break;
                            case ActionType.Deleted:
                                dictLocalItems.Remove(p.Id);
                            break;
                            case ActionType.NoUpdates:
                            break;                            
                        }
                    });
                    target.Items.AddRange(dictLocalItems.Values);
                }
                else if (source.Items.Count > 0)
                {
                    target.Items.AddRange(source.Items);
                }
            return target;
            default:
            return source;
        }
    }

    /// <summary>
    /// Participant lists are not keyed. For Updated, target receives msg's items as they are and
    /// none from source, and the Action of each item is not examined.
    /// </summary>
    public static WebMeetingParticipants Merge(this WebMeetingParticipants source, WebMeetingParticipants msg)
    {
        switch (msg.Action)
        {
            case ActionType.NoUpdates:
            return source;
            case ActionType.FullUpdate:
            return msg;
            case ActionType.Updated:
                var target = new WebMeetingParticipants();
                target.Action = msg.Action;
                // With an empty msg list there is no fallback to source, so the result is empty.
                // For example, source [p1, p2] with msg Updated [p3] gives [p3], and source [p1]
                // with msg Updated [] gives [].
                if (msg.Items.Count > 0)
                {
                    target.Items.AddRange(msg.Items);
                }
            return target;
            // Other message-level Actions return source unchanged, as in the keyed collections.
            default:
            return source;
        }
    }
}
