/*
 * Merges a held message (source) with an incoming update (msg) into one result, with one Merge
 * extension for each message type here. For each scalar field, the result takes msg's value when
 * msg's ShouldSerialize check for that field returns true, and keeps source's value otherwise. A
 * nested message field goes through the Merge overload for its type when both sides hold one; when
 * only one side does, that side is used. Types with an Action field branch on it first: NoUpdates
 * keeps source, FullUpdate takes msg, Updated merges field by field, and any other value keeps
 * source. Repeated fields are either taken from msg alone or, for Conferences, reconciled item by
 * item by Id.
 */
using System.Collections.Generic;

namespace MyPhone.Notifications.Extensions;

public static partial class GenericMessageMergeExtensions
{
    /// <summary>
    /// Msg's Action decides the result. Only Updated builds a new object. Example: source has Name
    /// "A" and Duration 30, and msg is Updated with only Name "B" flagged by its ShouldSerialize
    /// check. The result has Name "B" and Duration 30, and every other field comes from source.
    /// </summary>
    public static WebMeetingState Merge(this WebMeetingState source, WebMeetingState msg)
    {
        switch (msg.Action)
        {
            // Returns the source reference itself rather than a copy, so the caller's held
            // instance stays the result.
            case ActionType.NoUpdates: return source;
            // Returns msg's own instance, so the caller now shares that object with whoever
            // produced msg, and later changes to either are seen by both.
            case ActionType.FullUpdate: return msg;
            case ActionType.Updated:
                var a = new WebMeetingState();
                // Copies msg's Action onto the result, which is Updated on this branch.
                a.Action = msg.Action;
                // Id follows the same set-or-keep rule as the other scalars, so an update that
                // doesn't flag Id keeps the existing meeting's Id.
                if (msg.ShouldSerializeId()) { a.Id = msg.Id; } else { a.Id = source.Id; }
                if (msg.ShouldSerializeStartAtUTC()) { a.StartAtUTC = msg.StartAtUTC; } else { a.StartAtUTC = source.StartAtUTC; }
                if (msg.ShouldSerializeDuration()) { a.Duration = msg.Duration; } else { a.Duration = source.Duration; }
                if (msg.ShouldSerializeName()) { a.Name = msg.Name; } else { a.Name = source.Name; }
                if (msg.ShouldSerializeDescription()) { a.Description = msg.Description; } else { a.Description = source.Description; }
                // Organizer is merged through its own Merge overload only when both sides hold
                // one. A null in msg keeps source's Organizer, and a null in source adopts msg's
                // reference as it is.
                if (msg.Organizer != null) { if (source.Organizer != null) { a.Organizer = Merge(source.Organizer, msg.Organizer); } else { a.Organizer = msg.Organizer; } } else { a.Organizer = source.Organizer; }
                if (msg.ShouldSerializeHideParticipants()) { a.HideParticipants = msg.HideParticipants; } else { a.HideParticipants = source.HideParticipants; }
                if (msg.ShouldSerializeForceModerator()) { a.ForceModerator = msg.ForceModerator; } else { a.ForceModerator = source.ForceModerator; }
                if (msg.ShouldSerializeCanChangeMedia()) { a.CanChangeMedia = msg.CanChangeMedia; } else { a.CanChangeMedia = source.CanChangeMedia; }
                if (msg.ShouldSerializeNeedOrganizer()) { a.NeedOrganizer = msg.NeedOrganizer; } else { a.NeedOrganizer = source.NeedOrganizer; }
                if (msg.ShouldSerializePreferredMCU()) { a.PreferredMCU = msg.PreferredMCU; } else { a.PreferredMCU = source.PreferredMCU; }
                // Participants uses the same three-way null rule as Organizer, so a partial
                // participant update is combined with the held one rather than replacing it.
                if (msg.Participants != null) { if (source.Participants != null) { a.Participants = Merge(source.Participants, msg.Participants); } else { a.Participants = msg.Participants; } } else { a.Participants = source.Participants; }
                if (msg.ShouldSerializeUserRole()) { a.UserRole = msg.UserRole; } else { a.UserRole = source.UserRole; }
                if (msg.ShouldSerializeType()) { a.Type = msg.Type; } else { a.Type = source.Type; }
                if (msg.ShouldSerializePin()) { a.Pin = msg.Pin; } else { a.Pin = source.Pin; }
                if (msg.ShouldSerializeNumberToCall()) { a.NumberToCall = msg.NumberToCall; } else { a.NumberToCall = source.NumberToCall; }
                if (msg.ShouldSerializeDisableUserInteractions()) { a.DisableUserInteractions = msg.DisableUserInteractions; } else { a.DisableUserInteractions = source.DisableUserInteractions; }
                if (msg.ShouldSerializeBitrateData()) { a.BitrateData = msg.BitrateData; } else { a.BitrateData = source.BitrateData; }
                if (msg.ShouldSerializeBitrateVideo()) { a.BitrateVideo = msg.BitrateVideo; } else { a.BitrateVideo = source.BitrateVideo; }
                if (msg.ShouldSerializeVideoFormat()) { a.VideoFormat = msg.VideoFormat; } else { a.VideoFormat = source.VideoFormat; }
                // ParticipantsProperties is taken whole from one side. Unlike Organizer and
                // Participants, it is never merged.
                if (msg.ShouldSerializeParticipantsProperties()) { a.ParticipantsProperties = msg.ParticipantsProperties; } else { a.ParticipantsProperties = source.ParticipantsProperties; }
                if (msg.ShouldSerializeIsPrivateRoom()) { a.IsPrivateRoom = msg.IsPrivateRoom; } else { a.IsPrivateRoom = source.IsPrivateRoom; }
                if (msg.ShouldSerializeEmailBody()) { a.EmailBody = msg.EmailBody; } else { a.EmailBody = source.EmailBody; }
                if (msg.ShouldSerializeMeetingProfile()) { a.MeetingProfile = msg.MeetingProfile; } else { a.MeetingProfile = source.MeetingProfile; }
                if (msg.ShouldSerializeCalendarType()) { a.CalendarType = msg.CalendarType; } else { a.CalendarType = source.CalendarType; }
                if (msg.ShouldSerializeJoinLink()) { a.JoinLink = msg.JoinLink; } else { a.JoinLink = source.JoinLink; }
                return a;
            // Action values not listed above, such as Inserted or Deleted, leave the held state
            // untouched and return source.
            default: return source;
        }
    }

    /// <summary>
    /// Has no Action switch, so every call builds a new object from the set-or-keep rule, even when
    /// msg flags nothing, in which case the result holds all of source's values.
    /// </summary>
    public static RequestWebMeetingPrivateRoom Merge(this RequestWebMeetingPrivateRoom source, RequestWebMeetingPrivateRoom msg)
    {
        var a = new RequestWebMeetingPrivateRoom();
        if (msg.ShouldSerializeMeetingTitle()) { a.MeetingTitle = msg.MeetingTitle; } else { a.MeetingTitle = source.MeetingTitle; }
        if (msg.ShouldSerializeOrganizerProperties()) { a.OrganizerProperties = msg.OrganizerProperties; } else { a.OrganizerProperties = source.OrganizerProperties; }
        if (msg.ShouldSerializeParticipantsProperties()) { a.ParticipantsProperties = msg.ParticipantsProperties; } else { a.ParticipantsProperties = source.ParticipantsProperties; }
        if (msg.ShouldSerializeHideParticipants()) { a.HideParticipants = msg.HideParticipants; } else { a.HideParticipants = source.HideParticipants; }
        if (msg.ShouldSerializeForceModerator()) { a.ForceModerator = msg.ForceModerator; } else { a.ForceModerator = source.ForceModerator; }
        if (msg.ShouldSerializeCanChangeMedia()) { a.CanChangeMedia = msg.CanChangeMedia; } else { a.CanChangeMedia = source.CanChangeMedia; }
        if (msg.ShouldSerializeBitrateData()) { a.BitrateData = msg.BitrateData; } else { a.BitrateData = source.BitrateData; }
        if (msg.ShouldSerializeBitrateVideo()) { a.BitrateVideo = msg.BitrateVideo; } else { a.BitrateVideo = source.BitrateVideo; }
        if (msg.ShouldSerializeVideoFormat()) { a.VideoFormat = msg.VideoFormat; } else { a.VideoFormat = source.VideoFormat; }
        if (msg.ShouldSerializeParticipantName()) { a.ParticipantName = msg.ParticipantName; } else { a.ParticipantName = source.ParticipantName; }
        if (msg.ShouldSerializeClickToCall()) { a.ClickToCall = msg.ClickToCall; } else { a.ClickToCall = source.ClickToCall; }
        if (msg.ShouldSerializeOrganizerKey()) { a.OrganizerKey = msg.OrganizerKey; } else { a.OrganizerKey = source.OrganizerKey; }
        if (msg.ShouldSerializeOpenLink()) { a.OpenLink = msg.OpenLink; } else { a.OpenLink = source.OpenLink; }
        if (msg.ShouldSerializeMeetingRowId()) { a.MeetingRowId = msg.MeetingRowId; } else { a.MeetingRowId = source.MeetingRowId; }
        return a;
    }

    /// <summary>
    /// With a single field, the result is msg's OpenLink when msg's check reports it, and source's
    /// otherwise.
    /// </summary>
    public static ResponseWebMeetingPrivateRoom Merge(this ResponseWebMeetingPrivateRoom source, ResponseWebMeetingPrivateRoom msg)
    {
        var a = new ResponseWebMeetingPrivateRoom();
        if (msg.ShouldSerializeOpenLink()) { a.OpenLink = msg.OpenLink; } else { a.OpenLink = source.OpenLink; }
        return a;
    }

    /// <summary>
    /// AttachedData is taken whole from whichever side supplies it and is never combined field by
    /// field.
    /// </summary>
    public static RequestWebMeetingError Merge(this RequestWebMeetingError source, RequestWebMeetingError msg)
    {
        var a = new RequestWebMeetingError();
        if (msg.ShouldSerializeErrorMessage()) { a.ErrorMessage = msg.ErrorMessage; } else { a.ErrorMessage = source.ErrorMessage; }
        if (msg.ShouldSerializeErrorCode()) { a.ErrorCode = msg.ErrorCode; } else { a.ErrorCode = source.ErrorCode; }
        if (msg.ShouldSerializeSeverity()) { a.Severity = msg.Severity; } else { a.Severity = source.Severity; }
        if (msg.ShouldSerializeAttachedData()) { a.AttachedData = msg.AttachedData; } else { a.AttachedData = source.AttachedData; }
        return a;
    }

    /// <summary>
    /// Statistics and Reports come only from msg. Source's lists are not copied, so when msg has no
    /// entries the result's list stays empty. Example: source has 3 reports and msg has 0, so the
    /// result has 0 reports.
    /// </summary>
    public static RequestPutWebMeetingReports Merge(this RequestPutWebMeetingReports source, RequestPutWebMeetingReports msg)
    {
        var a = new RequestPutWebMeetingReports();
        if (msg.Statistics.Count > 0) { a.Statistics.AddRange(msg.Statistics); }
        if (msg.Reports.Count > 0) { a.Reports.AddRange(msg.Reports); }
        // SessionId still follows set-or-keep, so an empty report batch keeps the held SessionId.
        if (msg.ShouldSerializeSessionId()) { a.SessionId = msg.SessionId; } else { a.SessionId = source.SessionId; }
        return a;
    }

    /// <summary>
    /// MeetingId and SessionId are copied from msg unconditionally. The remaining scalars use
    /// set-or-keep, and MeetingBegin and SentAt are merged as nested messages.
    /// </summary>
    public static RequestPutWebMeetingReports2 Merge(this RequestPutWebMeetingReports2 source, RequestPutWebMeetingReports2 msg)
    {
        var a = new RequestPutWebMeetingReports2();
        // No ShouldSerialize check guards these two fields, so the result carries msg's MeetingId
        // and SessionId whatever they hold, even when source had others.
        a.MeetingId = msg.MeetingId;
        a.SessionId = msg.SessionId;
        if (msg.ShouldSerializeReport()) { a.Report = msg.Report; } else { a.Report = source.Report; }
        if (msg.ShouldSerializeMeetingTitle()) { a.MeetingTitle = msg.MeetingTitle; } else { a.MeetingTitle = source.MeetingTitle; }
        if (msg.ShouldSerializeOrganizerExtension()) { a.OrganizerExtension = msg.OrganizerExtension; } else { a.OrganizerExtension = source.OrganizerExtension; }
        if (msg.ShouldSerializeOrganizerName()) { a.OrganizerName = msg.OrganizerName; } else { a.OrganizerName = source.OrganizerName; }
        if (msg.ShouldSerializeOrganizerEmail()) { a.OrganizerEmail = msg.OrganizerEmail; } else { a.OrganizerEmail = source.OrganizerEmail; }
        if (msg.ShouldSerializeDuration()) { a.Duration = msg.Duration; } else { a.Duration = source.Duration; }
        if (msg.ShouldSerializeBandwidthUp()) { a.BandwidthUp = msg.BandwidthUp; } else { a.BandwidthUp = source.BandwidthUp; }
        if (msg.ShouldSerializeBandwidthDown()) { a.BandwidthDown = msg.BandwidthDown; } else { a.BandwidthDown = source.BandwidthDown; }
        if (msg.ShouldSerializeParticipants()) { a.Participants = msg.Participants; } else { a.Participants = source.Participants; }
        if (msg.ShouldSerializeMaxParticipants()) { a.MaxParticipants = msg.MaxParticipants; } else { a.MaxParticipants = source.MaxParticipants; }
        if (msg.ShouldSerializeInvites()) { a.Invites = msg.Invites; } else { a.Invites = source.Invites; }
        if (msg.ShouldSerializeOpenLinks()) { a.OpenLinks = msg.OpenLinks; } else { a.OpenLinks = source.OpenLinks; }
        if (msg.ShouldSerializeRecorded()) { a.Recorded = msg.Recorded; } else { a.Recorded = source.Recorded; }
        if (msg.ShouldSerializeMcu()) { a.Mcu = msg.Mcu; } else { a.Mcu = source.Mcu; }
        // MeetingBegin goes through the Merge overload for its type when both sides hold a value;
        // otherwise the non-null side is kept.
        if (msg.MeetingBegin != null) { if (source.MeetingBegin != null) { a.MeetingBegin = Merge(source.MeetingBegin, msg.MeetingBegin); } else { a.MeetingBegin = msg.MeetingBegin; } } else { a.MeetingBegin = source.MeetingBegin; }
        if (msg.ShouldSerializeMeetingRowId()) { a.MeetingRowId = msg.MeetingRowId; } else { a.MeetingRowId = source.MeetingRowId; }
        if (msg.ShouldSerializeMeetingObjects()) { a.MeetingObjects = msg.MeetingObjects; } else { a.MeetingObjects = source.MeetingObjects; }
        // SentAt follows the same null rule as MeetingBegin.
        if (msg.SentAt != null) { if (source.SentAt != null) { a.SentAt = Merge(source.SentAt, msg.SentAt); } else { a.SentAt = msg.SentAt; } } else { a.SentAt = source.SentAt; }
        return a;
    }

    /// <summary>
    /// Reconciles a list of ConferenceState items keyed by Id. Each msg item carries its own Action
    /// that says whether to insert, replace, merge or remove the item with that Id.
    /// </summary>
    public static Conferences Merge(this Conferences source, Conferences msg)
    {
        Conferences a;
        switch (msg.Action)
        {
            case ActionType.NoUpdates: return source;
            case ActionType.FullUpdate: return msg;
            case ActionType.Updated:
                a = new Conferences();
                a.Action = msg.Action;
                // Item changes are applied only when msg carries items; with none, the result
                // falls back to a copy of source's list.
                if (msg.Items.Count > 0)
                {
                    // Source items are indexed by Id. Two source items with the same Id make
                    // Dictionary.Add throw ArgumentException, so source must hold unique Ids.
                    Dictionary<int, ConferenceState> objsDictionary = new Dictionary<int, ConferenceState>();
                    foreach (var sourceItem in source.Items)
                    {
                        objsDictionary.Add(sourceItem.Id, sourceItem);
                    }
                    // Msg items are applied in order, so a later entry for an Id sees the effect
                    // of an earlier one. Example: source has Ids 1, 2 and 3, and msg holds 2
                    // Updated, 3 Deleted and 4 Inserted. The result holds 1, a merged 2 and 4.
                    foreach (var obj in msg.Items)
                    {
                        var id = obj.Id;
                        switch (obj.Action)
                        {
                            case ActionType.FullUpdate:
                            case ActionType.Inserted:
                                // FullUpdate and Inserted both store msg's item as it is,
                                // replacing any held item with that Id or adding a new one.
                                objsDictionary[id] = obj;
                                break;
                            case ActionType.Updated:
                                // An Updated item whose Id isn't held yields null here and is
                                // dropped. It is never added as a new item.
                                var oldObj = objsDictionary.GetValueOrDefault(obj.Id);
                                if (oldObj != null) { objsDictionary[id] = oldObj.Merge(obj); }
                                break;
                            case ActionType.Deleted:
                                // Removing an Id that isn't held leaves the dictionary unchanged,
                                // and no exception is raised.
                                objsDictionary.Remove(obj.Id);
                                break;
                            // Actions not listed in this switch also fall through without changing
                            // the dictionary.
                            case ActionType.NoUpdates: break;
                        }
                    }
                    // Items are written in the dictionary's enumeration order, which the
                    // Dictionary contract doesn't tie to source's original order.
                    a.Items.AddRange(objsDictionary.Values);
                }
                else if (source.Items.Count > 0)
                {
                    // An Updated conference message without item changes carries source's items
                    // forward unchanged.
                    a.Items.AddRange(source.Items);
                }
                // When both msg and source have no items, the result's Items list is empty.
                return a;
            default: return source;
        }
    }

    /// <summary>
    /// Scalar fields use set-or-keep. MyGroupSettings and OverrideExpiresAtUTCtime are nested and
    /// merged through their own overloads when both sides hold a value.
    /// </summary>
    public static RequestChangeStatus Merge(this RequestChangeStatus source, RequestChangeStatus msg)
    {
        var a = new RequestChangeStatus();
        if (msg.ShouldSerializeProfileId()) { a.ProfileId = msg.ProfileId; } else { a.ProfileId = source.ProfileId; }
        if (msg.ShouldSerializeCustomMessage()) { a.CustomMessage = msg.CustomMessage; } else { a.CustomMessage = source.CustomMessage; }
        if (msg.ShouldSerializeQueueStatus()) { a.QueueStatus = msg.QueueStatus; } else { a.QueueStatus = source.QueueStatus; }
        if (msg.ShouldSerializeDnd()) { a.Dnd = msg.Dnd; } else { a.Dnd = source.Dnd; }
        if (msg.ShouldSerializeFirstName()) { a.FirstName = msg.FirstName; } else { a.FirstName = source.FirstName; }
        if (msg.ShouldSerializeLastName()) { a.LastName = msg.LastName; } else { a.LastName = source.LastName; }
        if (msg.ShouldSerializeOfficeHours()) { a.OfficeHours = msg.OfficeHours; } else { a.OfficeHours = source.OfficeHours; }
        if (msg.ShouldSerializeChatStatus()) { a.ChatStatus = msg.ChatStatus; } else { a.ChatStatus = source.ChatStatus; }
        if (msg.ShouldSerializeCustomName()) { a.CustomName = msg.CustomName; } else { a.CustomName = source.CustomName; }
        // A null in msg keeps source's MyGroupSettings, and a null in source takes msg's reference
        // without merging.
        if (msg.MyGroupSettings != null) { if (source.MyGroupSettings != null) { a.MyGroupSettings = Merge(source.MyGroupSettings, msg.MyGroupSettings); } else { a.MyGroupSettings = msg.MyGroupSettings; } } else { a.MyGroupSettings = source.MyGroupSettings; }
        if (msg.ShouldSerializeMobileNumber()) { a.MobileNumber = msg.MobileNumber; } else { a.MobileNumber = source.MobileNumber; }
        if (msg.ShouldSerializeOverrideProfileAction()) { a.OverrideProfileAction = msg.OverrideProfileAction; } else { a.OverrideProfileAction = source.OverrideProfileAction; }
        // OverrideExpiresAtUTCtime is merged only when both sides hold it, independently of
        // OverrideExpiresSeconds, which follows the plain set-or-keep rule on the next line.
        if (msg.OverrideExpiresAtUTCtime != null) { if (source.OverrideExpiresAtUTCtime != null) { a.OverrideExpiresAtUTCtime = Merge(source.OverrideExpiresAtUTCtime, msg.OverrideExpiresAtUTCtime); } else { a.OverrideExpiresAtUTCtime = msg.OverrideExpiresAtUTCtime; } } else { a.OverrideExpiresAtUTCtime = source.OverrideExpiresAtUTCtime; }
        if (msg.ShouldSerializeOverrideExpiresSeconds()) { a.OverrideExpiresSeconds = msg.OverrideExpiresSeconds; } else { a.OverrideExpiresSeconds = source.OverrideExpiresSeconds; }
        if (msg.ShouldSerializeOverrideAttachedData()) { a.OverrideAttachedData = msg.OverrideAttachedData; } else { a.OverrideAttachedData = source.OverrideAttachedData; }
        if (msg.ShouldSerializeIsInternal()) { a.IsInternal = msg.IsInternal; } else { a.IsInternal = source.IsInternal; }
        if (msg.ShouldSerializeTargetExtension()) { a.TargetExtension = msg.TargetExtension; } else { a.TargetExtension = source.TargetExtension; }
        if (msg.ShouldSerializeInternalProfileName()) { a.InternalProfileName = msg.InternalProfileName; } else { a.InternalProfileName = source.InternalProfileName; }
        if (msg.ShouldSerializeEmail()) { a.Email = msg.Email; } else { a.Email = source.Email; }
        return a;
    }

    /// <summary>
    /// Uses the same Action switch as WebMeetingState. On Updated, each flagged field in msg
    /// overrides the held contact's field.
    /// </summary>
    public static Contact Merge(this Contact source, Contact msg)
    {
        switch (msg.Action)
        {
            case ActionType.NoUpdates: return source;
            case ActionType.FullUpdate: return msg;
            case ActionType.Updated:
                var a = new Contact();
                // Id is copied from msg without a ShouldSerialize check, so the merged contact
                // carries msg's Id even if it differs from source's.
                a.Id = msg.Id;
                if (msg.ShouldSerializeFirstName()) { a.FirstName = msg.FirstName; } else { a.FirstName = source.FirstName; }
                if (msg.ShouldSerializeLastName()) { a.LastName = msg.LastName; } else { a.LastName = source.LastName; }
                if (msg.ShouldSerializeNumber()) { a.Number = msg.Number; } else { a.Number = source.Number; }
                if (msg.ShouldSerializeExtensionNumber()) { a.ExtensionNumber = msg.ExtensionNumber; } else { a.ExtensionNumber = source.ExtensionNumber; }
                if (msg.ShouldSerializeContactType()) { a.ContactType = msg.ContactType; } else { a.ContactType = source.ContactType; }
                if (msg.ShouldSerializeCompany()) { a.Company = msg.Company; } else { a.Company = source.Company; }
                // The ten AddressNumberOrData fields are each decided on their own, so msg can
                // replace any subset of them while the rest keep source's values.
                if (msg.ShouldSerializeAddressNumberOrData0()) { a.AddressNumberOrData0 = msg.AddressNumberOrData0; } else { a.AddressNumberOrData0 = source.AddressNumberOrData0; }
                if (msg.ShouldSerializeAddressNumberOrData1()) { a.AddressNumberOrData1 = msg.AddressNumberOrData1; } else { a.AddressNumberOrData1 = source.AddressNumberOrData1; }
                if (msg.ShouldSerializeAddressNumberOrData2()) { a.AddressNumberOrData2 = msg.AddressNumberOrData2; } else { a.AddressNumberOrData2 = source.AddressNumberOrData2; }
                if (msg.ShouldSerializeAddressNumberOrData3()) { a.AddressNumberOrData3 = msg.AddressNumberOrData3; } else { a.AddressNumberOrData3 = source.AddressNumberOrData3; }
                if (msg.ShouldSerializeAddressNumberOrData4()) { a.AddressNumberOrData4 = msg.AddressNumberOrData4; } else { a.AddressNumberOrData4 = source.AddressNumberOrData4; }
                if (msg.ShouldSerializeAddressNumberOrData5()) { a.AddressNumberOrData5 = msg.AddressNumberOrData5; } else { a.AddressNumberOrData5 = source.AddressNumberOrData5; }
                if (msg.ShouldSerializeAddressNumberOrData6()) { a.AddressNumberOrData6 = msg.AddressNumberOrData6; } else { a.AddressNumberOrData6 = source.AddressNumberOrData6; }
                if (msg.ShouldSerializeAddressNumberOrData7()) { a.AddressNumberOrData7 = msg.AddressNumberOrData7; } else { a.AddressNumberOrData7 = source.AddressNumberOrData7; }
                if (msg.ShouldSerializeAddressNumberOrData8()) { a.AddressNumberOrData8 = msg.AddressNumberOrData8; } else { a.AddressNumberOrData8 = source.AddressNumberOrData8; }
                if (msg.ShouldSerializeAddressNumberOrData9()) { a.AddressNumberOrData9 = msg.AddressNumberOrData9; } else { a.AddressNumberOrData9 = source.AddressNumberOrData9; }
                // Where Action is set among the field copies doesn't matter, because no later line
                // reads it. On this branch its value is Updated.
                a.Action = msg.Action;
                if (msg.ShouldSerializeContactImage()) { a.ContactImage = msg.ContactImage; } else { a.ContactImage = source.ContactImage; }
                if (msg.ShouldSerializeIsEditable()) { a.IsEditable = msg.IsEditable; } else { a.IsEditable = source.IsEditable; }
                if (msg.ShouldSerializeCrmContactData()) { a.CrmContactData = msg.CrmContactData; } else { a.CrmContactData = source.CrmContactData; }
                if (msg.ShouldSerializeAddedBy()) { a.AddedBy = msg.AddedBy; } else { a.AddedBy = source.AddedBy; }
                if (msg.ShouldSerializeDnType()) { a.DnType = msg.DnType; } else { a.DnType = source.DnType; }
                if (msg.ShouldSerializeOpenLink()) { a.OpenLink = msg.OpenLink; } else { a.OpenLink = source.OpenLink; }
                if (msg.ShouldSerializeAvailableForTransfer()) { a.AvailableForTransfer = msg.AvailableForTransfer; } else { a.AvailableForTransfer = source.AvailableForTransfer; }
                return a;
            default: return source;
        }
    }

    /// <summary>
    /// Every search option is decided on its own, so msg can change, for example, only Offset to
    /// move to another page while Input, Count and the filters stay as they were.
    /// </summary>
    public static RequestLookupContact Merge(this RequestLookupContact source, RequestLookupContact msg)
    {
        var a = new RequestLookupContact();
        if (msg.ShouldSerializeInput()) { a.Input = msg.Input; } else { a.Input = source.Input; }
        if (msg.ShouldSerializeOffset()) { a.Offset = msg.Offset; } else { a.Offset = source.Offset; }
        if (msg.ShouldSerializeCount()) { a.Count = msg.Count; } else { a.Count = source.Count; }
        if (msg.ShouldSerializeExtIncluded()) { a.ExtIncluded = msg.ExtIncluded; } else { a.ExtIncluded = source.ExtIncluded; }
        if (msg.ShouldSerializeSortBy()) { a.SortBy = msg.SortBy; } else { a.SortBy = source.SortBy; }
        if (msg.ShouldSerializeMustHaveEmail()) { a.MustHaveEmail = msg.MustHaveEmail; } else { a.MustHaveEmail = source.MustHaveEmail; }
        if (msg.ShouldSerializeSearchBy()) { a.SearchBy = msg.SearchBy; } else { a.SearchBy = source.SearchBy; }
        if (msg.ShouldSerializeSearchBridge()) { a.SearchBridge = msg.SearchBridge; } else { a.SearchBridge = source.SearchBridge; }
        if (msg.ShouldSerializeSearchCompany()) { a.SearchCompany = msg.SearchCompany; } else { a.SearchCompany = source.SearchCompany; }
        if (msg.ShouldSerializeSearchPersonal()) { a.SearchPersonal = msg.SearchPersonal; } else { a.SearchPersonal = source.SearchPersonal; }
        if (msg.ShouldSerializeSysExtsMask()) { a.SysExtsMask = msg.SysExtsMask; } else { a.SysExtsMask = source.SysExtsMask; }
        if (msg.ShouldSerializeMustHaveMobile()) { a.MustHaveMobile = msg.MustHaveMobile; } else { a.MustHaveMobile = source.MustHaveMobile; }
        if (msg.ShouldSerializeIncludeCompanyOptions()) { a.IncludeCompanyOptions = msg.IncludeCompanyOptions; } else { a.IncludeCompanyOptions = source.IncludeCompanyOptions; }
        if (msg.ShouldSerializeIncludePersonalOptions()) { a.IncludePersonalOptions = msg.IncludePersonalOptions; } else { a.IncludePersonalOptions = source.IncludePersonalOptions; }
        return a;
    }

    /// <summary>
    /// Builds a new request in which each of the five fields takes msg's value when msg flags it
    /// and source's otherwise.
    /// </summary>
    public static RequestExactMatch Merge(this RequestExactMatch source, RequestExactMatch msg)
    {
        var a = new RequestExactMatch();
        if (msg.ShouldSerializeNumber()) { a.Number = msg.Number; } else { a.Number = source.Number; }
        if (msg.ShouldSerializeDnType()) { a.DnType = msg.DnType; } else { a.DnType = source.DnType; }
        if (msg.ShouldSerializeSearchCompany()) { a.SearchCompany = msg.SearchCompany; } else { a.SearchCompany = source.SearchCompany; }
        if (msg.ShouldSerializeSearchPersonal()) { a.SearchPersonal = msg.SearchPersonal; } else { a.SearchPersonal = source.SearchPersonal; }
        if (msg.ShouldSerializeSearchBridge()) { a.SearchBridge = msg.SearchBridge; } else { a.SearchBridge = source.SearchBridge; }
        return a;
    }

    /// <summary>
    /// A Contact held on both sides is merged with the Contact overload in this class, so msg's
    /// Contact Action decides whether it is kept, replaced or merged field by field.
    /// </summary>
    public static ResponseExactMatch Merge(this ResponseExactMatch source, ResponseExactMatch msg)
    {
        var a = new ResponseExactMatch();
        if (msg.Contact != null) { if (source.Contact != null) { a.Contact = Merge(source.Contact, msg.Contact); } else { a.Contact = msg.Contact; } } else { a.Contact = source.Contact; }
        return a;
    }

    public static RequestBatchExactMatch Merge(this RequestBatchExactMatch source, RequestBatchExactMatch msg)
    {
        var a = new RequestBatchExactMatch();
        // ToSearchs comes only from msg; source's entries are not carried over, so an empty msg
        // list gives an empty result list.
        if (msg.ToSearchs.Count > 0) { a.ToSearchs.AddRange(msg.ToSearchs); }
        return a;
    }

    public static ResponseBatchExactMatch Merge(this ResponseBatchExactMatch source, ResponseBatchExactMatch msg)
    {
        var a = new ResponseBatchExactMatch();
        // Results come only from msg, as with ToSearchs, and a new list is built from them.
        if (msg.Results.Count > 0) { a.Results.AddRange(msg.Results); }
        return a;
    }

    public static RequestGetContactById Merge(this RequestGetContactById source, RequestGetContactById msg)
    {
        var a = new RequestGetContactById();
        // Id comes from msg unconditionally, while ContactType keeps source's value unless msg
        // flags it.
        a.Id = msg.Id;
        if (msg.ShouldSerializeContactType()) { a.ContactType = msg.ContactType; } else { a.ContactType = source.ContactType; }
        return a;
    }

    public static ResponseLookup Merge(this ResponseLookup source, ResponseLookup msg)
    {
        var a = new ResponseLookup();
        // Entries come only from msg, but TotalCount can fall back to source's value, so the
        // result may pair msg's entries with source's count when msg doesn't flag TotalCount.
        if (msg.Entries.Count > 0) { a.Entries.AddRange(msg.Entries); }
        if (msg.ShouldSerializeTotalCount()) { a.TotalCount = msg.TotalCount; } else { a.TotalCount = source.TotalCount; }
        return a;
    }

    public static RequestGetFile Merge(this RequestGetFile source, RequestGetFile msg)
    {
        var a = new RequestGetFile();
        // Folder is copied from msg unconditionally. FileName, Extension and ItemId use
        // set-or-keep.
        a.Folder = msg.Folder;
        if (msg.ShouldSerializeFileName()) { a.FileName = msg.FileName; } else { a.FileName = source.FileName; }
        if (msg.ShouldSerializeExtension()) { a.Extension = msg.Extension; } else { a.Extension = source.Extension; }
        if (msg.ShouldSerializeItemId()) { a.ItemId = msg.ItemId; } else { a.ItemId = source.ItemId; }
        return a;
    }

    public static RequestPutFile Merge(this RequestPutFile source, RequestPutFile msg)
    {
        var a = new RequestPutFile();
        // Folder is copied from msg unconditionally, as in RequestGetFile. Content is taken whole
        // from whichever side supplies it.
        a.Folder = msg.Folder;
        if (msg.ShouldSerializeFileName()) { a.FileName = msg.FileName; } else { a.FileName = source.FileName; }
        if (msg.ShouldSerializeContent()) { a.Content = msg.Content; } else { a.Content = source.Content; }
        if (msg.ShouldSerializeExtension()) { a.Extension = msg.Extension; } else { a.Extension = source.Extension; }
        return a;
    }

    public static ResponseFile Merge(this ResponseFile source, ResponseFile msg)
    {
        var a = new ResponseFile();
        // Content is replaced whole by msg's value when msg flags it, and source's Content is kept
        // otherwise.
        if (msg.ShouldSerializeContent()) { a.Content = msg.Content; } else { a.Content = source.Content; }
        return a;
    }
}
