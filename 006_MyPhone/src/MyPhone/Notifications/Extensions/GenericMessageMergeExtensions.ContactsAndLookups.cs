/*
 * Combines two messages of the same type into one, with the second argument (msg) laid over the
 * first (source) as an update. For each plain field, the value comes from msg when
 * msg.ShouldSerializeX() returns true and from source otherwise. Nested message fields are instead
 * tested for null and, when both sides have one, merged through that type's own Merge overload.
 * Lists other than Conferences.Items are rebuilt from msg's items only. Conferences and Contact
 * first switch on msg.Action, so the update may keep source, replace it with msg, or merge field
 * by field; Conferences also reconciles its Items by Id. Every method throws ArgumentNullException
 * when either argument is null and, apart from the Action shortcuts, returns a new object rather
 * than changing either input.
 */
using System;
using System.Collections.Generic;

namespace MyPhone.Notifications.Extensions;

public static partial class GenericMessageMergeExtensions
{
    /// <summary>
    /// Merges a private web meeting room request field by field. All fourteen fields follow the
    /// same msg-over-source rule, so a field added to the message needs another matching if/else
    /// block here; without one, the result leaves it at whatever a new instance holds.
    /// </summary>
    public static RequestWebMeetingPrivateRoom Merge(this RequestWebMeetingPrivateRoom source, RequestWebMeetingPrivateRoom msg)
    {
        // Both checks run before any field is read. A null on either side therefore fails at once
        // with an ArgumentNullException naming the parameter, rather than a NullReferenceException
        // partway through the copies.
        ArgumentNullException.ThrowIfNull(source, nameof(source));
        ArgumentNullException.ThrowIfNull(msg, nameof(msg));

        // A fresh instance is filled instead of editing source in place, so callers holding source
        // or msg see no change. Values are assigned as they are, so any reference-typed field is
        // shared with the input it came from.
        var result = new RequestWebMeetingPrivateRoom();
        
        // This is the per-field rule used throughout. msg's value wins only when
        // msg.ShouldSerializeMeetingTitle() is true; otherwise source's value is kept. For
        // example, if source has title A and msg's check is false, the result keeps A whatever
        // msg's property holds.
        if (msg.ShouldSerializeMeetingTitle())
        {
            result.MeetingTitle = msg.MeetingTitle;
        }
        else
        {
            result.MeetingTitle = source.MeetingTitle;
        }
        
        // OrganizerProperties and ParticipantsProperties are taken whole under the flag rule.
        // Nothing inside them is combined, so a flagged msg value replaces source's entirely.
        if (msg.ShouldSerializeOrganizerProperties())
        {
            result.OrganizerProperties = msg.OrganizerProperties;
        }
        else
        {
            result.OrganizerProperties = source.OrganizerProperties;
        }
        
        if (msg.ShouldSerializeParticipantsProperties())
        {
            result.ParticipantsProperties = msg.ParticipantsProperties;
        }
        else
        {
            result.ParticipantsProperties = source.ParticipantsProperties;
        }
        
        if (msg.ShouldSerializeHideParticipants())
        {
            result.HideParticipants = msg.HideParticipants;
        }
        else
        {
            result.HideParticipants = source.HideParticipants;
        }
        
        if (msg.ShouldSerializeForceModerator())
        {
            result.ForceModerator = msg.ForceModerator;
        }
        else
        {
            result.ForceModerator = source.ForceModerator;
        }
        
        if (msg.ShouldSerializeCanChangeMedia())
        {
            result.CanChangeMedia = msg.CanChangeMedia;
        }
        else
        {
            result.CanChangeMedia = source.CanChangeMedia;
        }
        
        if (msg.ShouldSerializeBitrateData())
        {
            result.BitrateData = msg.BitrateData;
        }
        else
        {
            result.BitrateData = source.BitrateData;
        }
        
        if (msg.ShouldSerializeBitrateVideo())
        {
            result.BitrateVideo = msg.BitrateVideo;
        }
        else
        {
            result.BitrateVideo = source.BitrateVideo;
        }
        
        if (msg.ShouldSerializeVideoFormat())
        {
            result.VideoFormat = msg.VideoFormat;
        }
        else
        {
            result.VideoFormat = source.VideoFormat;
        }
        
        if (msg.ShouldSerializeParticipantName())
        {
            result.ParticipantName = msg.ParticipantName;
        }
        else
        {
            result.ParticipantName = source.ParticipantName;
        }
        
        if (msg.ShouldSerializeClickToCall())
        {
            result.ClickToCall = msg.ClickToCall;
        }
        else
        {
            result.ClickToCall = source.ClickToCall;
        }
        
        if (msg.ShouldSerializeOrganizerKey())
        {
            result.OrganizerKey = msg.OrganizerKey;
        }
        else
        {
            result.OrganizerKey = source.OrganizerKey;
        }
        
        if (msg.ShouldSerializeOpenLink())
        {
            result.OpenLink = msg.OpenLink;
        }
        else
        {
            result.OpenLink = source.OpenLink;
        }
        
        if (msg.ShouldSerializeMeetingRowId())
        {
            result.MeetingRowId = msg.MeetingRowId;
        }
        else
        {
            result.MeetingRowId = source.MeetingRowId;
        }
        return result;
    }
    
    /// <summary>
    /// The response has a single field, OpenLink. The result holds msg's link when msg's check is
    /// true and source's link otherwise.
    /// </summary>
    public static ResponseWebMeetingPrivateRoom Merge(this ResponseWebMeetingPrivateRoom source, ResponseWebMeetingPrivateRoom msg)
    {
        ArgumentNullException.ThrowIfNull(source, nameof(source));
        ArgumentNullException.ThrowIfNull(msg, nameof(msg));

        var result = new ResponseWebMeetingPrivateRoom();
        
        if (msg.ShouldSerializeOpenLink())
        {
            result.OpenLink = msg.OpenLink;
        }
        else
        {
            result.OpenLink = source.OpenLink;
        }
        return result;
    }
    
    /// <summary>
    /// Merges an error report. ErrorMessage, ErrorCode, Severity and AttachedData are each chosen
    /// on their own, so a result can pair msg's ErrorCode with source's ErrorMessage when msg flags
    /// only the code.
    /// </summary>
    public static RequestWebMeetingError Merge(this RequestWebMeetingError source, RequestWebMeetingError msg)
    {
        ArgumentNullException.ThrowIfNull(source, nameof(source));
        ArgumentNullException.ThrowIfNull(msg, nameof(msg));

        var result = new RequestWebMeetingError();
        
        if (msg.ShouldSerializeErrorMessage())
        {
            result.ErrorMessage = msg.ErrorMessage;
        }
        else
        {
            result.ErrorMessage = source.ErrorMessage;
        }
        
        if (msg.ShouldSerializeErrorCode())
        {
            result.ErrorCode = msg.ErrorCode;
        }
        else
        {
            result.ErrorCode = source.ErrorCode;
        }
        
        if (msg.ShouldSerializeSeverity())
        {
            result.Severity = msg.Severity;
        }
        else
        {
            result.Severity = source.Severity;
        }
        
        if (msg.ShouldSerializeAttachedData())
        {
            result.AttachedData = msg.AttachedData;
        }
        else
        {
            result.AttachedData = source.AttachedData;
        }
        return result;
    }
    
    /// <summary>
    /// Merges a reports upload. SessionId follows the msg-over-source rule, but the Statistics and
    /// Reports lists are filled from msg alone.
    /// </summary>
    public static RequestPutWebMeetingReports Merge(this RequestPutWebMeetingReports source, RequestPutWebMeetingReports msg)
    {
        ArgumentNullException.ThrowIfNull(source, nameof(source));
        ArgumentNullException.ThrowIfNull(msg, nameof(msg));

        var result = new RequestPutWebMeetingReports();
        // Only msg's items are appended to the new instance's lists, and source.Statistics and
        // source.Reports are not read. When msg's list is empty, the result's list stays empty
        // however many items source had. The Count test just skips an AddRange with nothing to
        // add.
        if (msg.Statistics.Count != 0)
        {
            result.Statistics.AddRange(msg.Statistics);
        }
        // Reports is filled the same way as Statistics, independently of it. msg can therefore
        // bring reports with no statistics, or the reverse.
        if (msg.Reports.Count != 0)
        {
            result.Reports.AddRange(msg.Reports);
        }
        
        if (msg.ShouldSerializeSessionId())
        {
            result.SessionId = msg.SessionId;
        }
        else
        {
            result.SessionId = source.SessionId;
        }
        return result;
    }
    
    /// <summary>
    /// Merges the second reports message. Most fields are picked by ShouldSerialize checks.
    /// MeetingBegin and SentAt are nested values handled by null checks and recursive merging.
    /// </summary>
    public static RequestPutWebMeetingReports2 Merge(this RequestPutWebMeetingReports2 source, RequestPutWebMeetingReports2 msg)
    {
        ArgumentNullException.ThrowIfNull(source, nameof(source));
        ArgumentNullException.ThrowIfNull(msg, nameof(msg));

        var result = new RequestPutWebMeetingReports2();
        
        if (msg.ShouldSerializeMeetingId())
        {
            result.MeetingId = msg.MeetingId;
        }
        else
        {
            result.MeetingId = source.MeetingId;
        }
        
        if (msg.ShouldSerializeSessionId())
        {
            result.SessionId = msg.SessionId;
        }
        else
        {
            result.SessionId = source.SessionId;
        }
        
        if (msg.ShouldSerializeReport())
        {
            result.Report = msg.Report;
        }
        else
        {
            result.Report = source.Report;
        }
        
        if (msg.ShouldSerializeMeetingTitle())
        {
            result.MeetingTitle = msg.MeetingTitle;
        }
        else
        {
            result.MeetingTitle = source.MeetingTitle;
        }
        
        if (msg.ShouldSerializeOrganizerExtension())
        {
            result.OrganizerExtension = msg.OrganizerExtension;
        }
        else
        {
            result.OrganizerExtension = source.OrganizerExtension;
        }
        
        if (msg.ShouldSerializeOrganizerName())
        {
            result.OrganizerName = msg.OrganizerName;
        }
        else
        {
            result.OrganizerName = source.OrganizerName;
        }
        
        if (msg.ShouldSerializeOrganizerEmail())
        {
            result.OrganizerEmail = msg.OrganizerEmail;
        }
        else
        {
            result.OrganizerEmail = source.OrganizerEmail;
        }
        
        if (msg.ShouldSerializeDuration())
        {
            result.Duration = msg.Duration;
        }
        else
        {
            result.Duration = source.Duration;
        }
        
        if (msg.ShouldSerializeBandwidthUp())
        {
            result.BandwidthUp = msg.BandwidthUp;
        }
        else
        {
            result.BandwidthUp = source.BandwidthUp;
        }
        
        if (msg.ShouldSerializeBandwidthDown())
        {
            result.BandwidthDown = msg.BandwidthDown;
        }
        else
        {
            result.BandwidthDown = source.BandwidthDown;
        }
        
        if (msg.ShouldSerializeParticipants())
        {
            result.Participants = msg.Participants;
        }
        else
        {
            result.Participants = source.Participants;
        }
        
        if (msg.ShouldSerializeMaxParticipants())
        {
            result.MaxParticipants = msg.MaxParticipants;
        }
        else
        {
            result.MaxParticipants = source.MaxParticipants;
        }
        
        if (msg.ShouldSerializeInvites())
        {
            result.Invites = msg.Invites;
        }
        else
        {
            result.Invites = source.Invites;
        }
        
        if (msg.ShouldSerializeOpenLinks())
        {
            result.OpenLinks = msg.OpenLinks;
        }
        else
        {
            result.OpenLinks = source.OpenLinks;
        }
        
        if (msg.ShouldSerializeRecorded())
        {
            result.Recorded = msg.Recorded;
        }
        else
        {
            result.Recorded = source.Recorded;
        }
        
        if (msg.ShouldSerializeMcu())
        {
            result.Mcu = msg.Mcu;
        }
        else
        {
            result.Mcu = source.Mcu;
        }
        
        // MeetingBegin has three outcomes. If both sides are set, the result is
        // source.MeetingBegin.Merge(msg.MeetingBegin) through that type's overload. If only msg is
        // set, it takes msg's value. If msg is null, it takes source's value, which may itself be
        // null. No ShouldSerialize check is used, so any non-null msg value takes part.
        if (msg.MeetingBegin != null)
        {
            if (source.MeetingBegin != null)
            {
                result.MeetingBegin = source.MeetingBegin.Merge(msg.MeetingBegin);
            }
            else
            {
                result.MeetingBegin = msg.MeetingBegin;
            }
        }
        else
        {
            result.MeetingBegin = source.MeetingBegin;
        }
        
        if (msg.ShouldSerializeMeetingRowId())
        {
            result.MeetingRowId = msg.MeetingRowId;
        }
        else
        {
            result.MeetingRowId = source.MeetingRowId;
        }
        
        if (msg.ShouldSerializeMeetingObjects())
        {
            result.MeetingObjects = msg.MeetingObjects;
        }
        else
        {
            result.MeetingObjects = source.MeetingObjects;
        }
        
        // SentAt uses the same null-driven three-way choice as MeetingBegin. A non-null source
        // value is combined with msg's rather than overwritten.
        if (msg.SentAt != null)
        {
            if (source.SentAt != null)
            {
                result.SentAt = source.SentAt.Merge(msg.SentAt);
            }
            else
            {
                result.SentAt = msg.SentAt;
            }
        }
        else
        {
            result.SentAt = source.SentAt;
        }
        return result;
    }
    
    /// <summary>
    /// Merges a conference schedule query. Id and PinCode are chosen separately, so a msg that
    /// flags only PinCode keeps source's Id.
    /// </summary>
    public static RequestGetConferenceSchedule Merge(this RequestGetConferenceSchedule source, RequestGetConferenceSchedule msg)
    {
        ArgumentNullException.ThrowIfNull(source, nameof(source));
        ArgumentNullException.ThrowIfNull(msg, nameof(msg));

        var result = new RequestGetConferenceSchedule();
        
        if (msg.ShouldSerializeId())
        {
            result.Id = msg.Id;
        }
        else
        {
            result.Id = source.Id;
        }
        
        if (msg.ShouldSerializePinCode())
        {
            result.PinCode = msg.PinCode;
        }
        else
        {
            result.PinCode = source.PinCode;
        }
        return result;
    }
    
    /// <summary>
    /// Applies a change-set style update to a conference list, driven by msg.Action. In the two
    /// shortcut cases the caller gets back one of its own inputs, not a copy. Only the Updated case
    /// builds a new object and reconciles the items by Id.
    /// </summary>
    public static Conferences Merge(this Conferences source, Conferences msg)
    {
        ArgumentNullException.ThrowIfNull(source, nameof(source));
        ArgumentNullException.ThrowIfNull(msg, nameof(msg));

        switch (msg.Action)
        {
            // Returning source as it is means every other part of msg is ignored, its Items
            // included.
            case ActionType.NoUpdates:
                return source; // keep the original scheme
            // The result is the very same object as msg. Source's items are dropped even when msg
            // carries none.
            case ActionType.FullUpdate:
                return msg; // full replace
            case ActionType.Updated:
            {
                // updating
                var result = new Conferences();

                // Inside this case msg.Action is Updated. The result's Action still goes through
                // the usual ShouldSerializeAction check, so source's Action is kept when that
                // check is false.
                if (msg.ShouldSerializeAction())
                {
                    result.Action = msg.Action;
                }
                else
                {
                    result.Action = source.Action;
                }

                // Items are reconciled only when msg brings at least one. Otherwise source's list
                // is carried across as it is, and an empty source leaves the result's list empty.
                if (msg.Items.Count > 0)
                {
                    // items are coming, update source
                    var dictTmp = new Dictionary<int, ConferenceState>();
                    // copy from source first
                    foreach (var item in source.Items)
                    {
                        // Dictionary.Add throws ArgumentException on a repeated key, so
                        // source.Items must not hold two entries with the same Id. Keying by Id is
                        // what lets later msg items replace, merge into or remove the matching
                        // entry.
                        dictTmp.Add(item.Id, item);
                    }

                    // msg items are applied in list order, so two entries with the same Id act in
                    // sequence. For example, source Ids 1, 2, 3 with msg items {2 Updated, 3
                    // Deleted, 4 Inserted, 5 Updated} gives: 1 unchanged, 2 merged, 3 removed, 4
                    // added, and 5 ignored because no entry exists. That leaves 1, 2 and 4.
                    foreach (var item in msg.Items)
                    {
                        var id = item.Id;

                        switch (item.Action)
                        {
                            case ActionType.FullUpdate:
                            case ActionType.Inserted:
                                // The indexer sets the key whether or not it already exists. An
                                // Inserted item whose Id is present replaces that entry instead of
                                // throwing, and a FullUpdate item for an unknown Id is added.
                                dictTmp[id] = item;
                                break;
                            case ActionType.Updated:
                            {
                                // update if able
                                var existingItem = dictTmp.GetValueOrDefault(item.Id);
                                if (existingItem != null)
                                {
                                    dictTmp[id] = existingItem.Merge(item);
                                }

                                break;
                            }
                            case ActionType.Deleted:
                                // Remove returns false and leaves the dictionary unchanged for an
                                // Id that is not present. Deleting an unknown conference therefore
                                // has no effect.
                                dictTmp.Remove(item.Id);
                                break;
                            // NoUpdates items leave their entry as it was. So does any Action
                            // value that has no case in this switch, since control simply falls
                            // out of it.
                            case ActionType.NoUpdates:
                                break;
                        }
                    }

                    // Dictionary does not specify its enumeration order. result.Items is therefore
                    // not guaranteed to keep source's order once entries have been removed or
                    // added.
                    result.Items.AddRange(dictTmp.Values);
                }  
                else if (source.Items.Count > 0)
                {
                    // copy from source
                    result.Items.AddRange(source.Items!);
                }
                
                return result;
            }
            // Any Action value without a case above, such as Inserted or Deleted, returns source
            // as it is.
            default:
                return source;
        }
    }
    
    /// <summary>
    /// Merges a request whose only field is DontSendVM. It takes msg's value when flagged and
    /// source's otherwise.
    /// </summary>
    public static RequestMyInfo Merge(this RequestMyInfo source, RequestMyInfo msg)
    {
        ArgumentNullException.ThrowIfNull(source, nameof(source));
        ArgumentNullException.ThrowIfNull(msg, nameof(msg));

        var result = new RequestMyInfo();
        
        if (msg.ShouldSerializeDontSendVM())
        {
            result.DontSendVM = msg.DontSendVM;
        }
        else
        {
            result.DontSendVM = source.DontSendVM;
        }
        return result;
    }
    
    /// <summary>
    /// Merges a status change request. Most fields use the msg-over-source rule. MyGroupSettings
    /// and OverrideExpiresAtUTCtime are nested values, so they follow a null-driven choice with
    /// recursive merging instead.
    /// </summary>
    public static RequestChangeStatus Merge(this RequestChangeStatus source, RequestChangeStatus msg)
    {
        ArgumentNullException.ThrowIfNull(source, nameof(source));
        ArgumentNullException.ThrowIfNull(msg, nameof(msg));

        var result = new RequestChangeStatus();
        
        if (msg.ShouldSerializeProfileId())
        {
            result.ProfileId = msg.ProfileId;
        }
        else
        {
            result.ProfileId = source.ProfileId;
        }
        
        if (msg.ShouldSerializeCustomMessage())
        {
            result.CustomMessage = msg.CustomMessage;
        }
        else
        {
            result.CustomMessage = source.CustomMessage;
        }
        
        if (msg.ShouldSerializeQueueStatus())
        {
            result.QueueStatus = msg.QueueStatus;
        }
        else
        {
            result.QueueStatus = source.QueueStatus;
        }
        
        if (msg.ShouldSerializeDnd())
        {
            result.Dnd = msg.Dnd;
        }
        else
        {
            result.Dnd = source.Dnd;
        }
        
        if (msg.ShouldSerializeFirstName())
        {
            result.FirstName = msg.FirstName;
        }
        else
        {
            result.FirstName = source.FirstName;
        }
        
        if (msg.ShouldSerializeLastName())
        {
            result.LastName = msg.LastName;
        }
        else
        {
            result.LastName = source.LastName;
        }
        
        if (msg.ShouldSerializeOfficeHours())
        {
            result.OfficeHours = msg.OfficeHours;
        }
        else
        {
            result.OfficeHours = source.OfficeHours;
        }
        
        if (msg.ShouldSerializeChatStatus())
        {
            result.ChatStatus = msg.ChatStatus;
        }
        else
        {
            result.ChatStatus = source.ChatStatus;
        }
        
        if (msg.ShouldSerializeCustomName())
        {
            result.CustomName = msg.CustomName;
        }
        else
        {
            result.CustomName = source.CustomName;
        }
        
        // When both sides carry MyGroupSettings, the two are merged through that type's Merge, so
        // fields msg leaves out keep source's values. A null msg value keeps source's, and a null
        // source value takes msg's as it is.
        if (msg.MyGroupSettings != null)
        {
            if (source.MyGroupSettings != null)
            {
                result.MyGroupSettings = source.MyGroupSettings.Merge(msg.MyGroupSettings);
            }
            else
            {
                result.MyGroupSettings = msg.MyGroupSettings;
            }
        }
        else
        {
            result.MyGroupSettings = source.MyGroupSettings;
        }
        
        if (msg.ShouldSerializeMobileNumber())
        {
            result.MobileNumber = msg.MobileNumber;
        }
        else
        {
            result.MobileNumber = source.MobileNumber;
        }
        
        if (msg.ShouldSerializeOverrideProfileAction())
        {
            result.OverrideProfileAction = msg.OverrideProfileAction;
        }
        else
        {
            result.OverrideProfileAction = source.OverrideProfileAction;
        }
        
        // The expiry time uses the same three-way null choice. OverrideExpiresSeconds below is a
        // separate flagged field, so the result can hold msg's seconds next to source's time, or
        // the reverse.
        if (msg.OverrideExpiresAtUTCtime != null)
        {
            if (source.OverrideExpiresAtUTCtime != null)
            {
                result.OverrideExpiresAtUTCtime = source.OverrideExpiresAtUTCtime.Merge(msg.OverrideExpiresAtUTCtime);
            }
            else
            {
                result.OverrideExpiresAtUTCtime = msg.OverrideExpiresAtUTCtime;
            }
        }
        else
        {
            result.OverrideExpiresAtUTCtime = source.OverrideExpiresAtUTCtime;
        }
        
        if (msg.ShouldSerializeOverrideExpiresSeconds())
        {
            result.OverrideExpiresSeconds = msg.OverrideExpiresSeconds;
        }
        else
        {
            result.OverrideExpiresSeconds = source.OverrideExpiresSeconds;
        }
        
        if (msg.ShouldSerializeOverrideAttachedData())
        {
            result.OverrideAttachedData = msg.OverrideAttachedData;
        }
        else
        {
            result.OverrideAttachedData = source.OverrideAttachedData;
        }
        
        if (msg.ShouldSerializeIsInternal())
        {
            result.IsInternal = msg.IsInternal;
        }
        else
        {
            result.IsInternal = source.IsInternal;
        }
        
        if (msg.ShouldSerializeTargetExtension())
        {
            result.TargetExtension = msg.TargetExtension;
        }
        else
        {
            result.TargetExtension = source.TargetExtension;
        }
        
        if (msg.ShouldSerializeInternalProfileName())
        {
            result.InternalProfileName = msg.InternalProfileName;
        }
        else
        {
            result.InternalProfileName = source.InternalProfileName;
        }
        
        if (msg.ShouldSerializeEmail())
        {
            result.Email = msg.Email;
        }
        else
        {
            result.Email = source.Email;
        }
        return result;
    }
    
    /// <summary>
    /// Merges a contact according to msg.Action, with the same shortcuts as the conference list.
    /// Only the Updated case builds a new contact; the others hand back one of the inputs
    /// unchanged.
    /// </summary>
    public static Contact Merge(this Contact source, Contact msg)
    {
        ArgumentNullException.ThrowIfNull(source, nameof(source));
        ArgumentNullException.ThrowIfNull(msg, nameof(msg));

        switch (msg.Action)
        {
            // With NoUpdates, no field of msg is looked at. The caller receives the source
            // instance itself.
            case ActionType.NoUpdates:
                return source; // keep the original scheme
            // With FullUpdate, msg is returned as the same instance. Any source fields that msg
            // does not set are lost, not filled in.
            case ActionType.FullUpdate:
                return msg; // full replace
            case ActionType.Updated:
            {
                // updating
                var result = new Contact();

                // Id itself goes through the flag check, so an Updated contact can change the
                // result's Id. Nothing here compares source's Id with msg's before merging.
                if (msg.ShouldSerializeId())
                {
                    result.Id = msg.Id;
                }
                else
                {
                    result.Id = source.Id;
                }
                
                if (msg.ShouldSerializeFirstName())
                {
                    result.FirstName = msg.FirstName;
                }
                else
                {
                    result.FirstName = source.FirstName;
                }
                
                if (msg.ShouldSerializeLastName())
                {
                    result.LastName = msg.LastName;
                }
                else
                {
                    result.LastName = source.LastName;
                }
                
                if (msg.ShouldSerializeNumber())
                {
                    result.Number = msg.Number;
                }
                else
                {
                    result.Number = source.Number;
                }
                
                if (msg.ShouldSerializeExtensionNumber())
                {
                    result.ExtensionNumber = msg.ExtensionNumber;
                }
                else
                {
                    result.ExtensionNumber = source.ExtensionNumber;
                }
                
                if (msg.ShouldSerializeContactType())
                {
                    result.ContactType = msg.ContactType;
                }
                else
                {
                    result.ContactType = source.ContactType;
                }
                
                if (msg.ShouldSerializeCompany())
                {
                    result.Company = msg.Company;
                }
                else
                {
                    result.Company = source.Company;
                }
                
                // The ten AddressNumberOrData0 to AddressNumberOrData9 fields are merged slot by
                // slot. msg can replace slot 3 while slots 0 to 2 and 4 to 9 keep source's values.
                if (msg.ShouldSerializeAddressNumberOrData0())
                {
                    result.AddressNumberOrData0 = msg.AddressNumberOrData0;
                }
                else
                {
                    result.AddressNumberOrData0 = source.AddressNumberOrData0;
                }
                
                if (msg.ShouldSerializeAddressNumberOrData1())
                {
                    result.AddressNumberOrData1 = msg.AddressNumberOrData1;
                }
                else
                {
                    result.AddressNumberOrData1 = source.AddressNumberOrData1;
                }
                
                if (msg.ShouldSerializeAddressNumberOrData2())
                {
                    result.AddressNumberOrData2 = msg.AddressNumberOrData2;
                }
                else
                {
                    result.AddressNumberOrData2 = source.AddressNumberOrData2;
                }
                
                if (msg.ShouldSerializeAddressNumberOrData3())
                {
                    result.AddressNumberOrData3 = msg.AddressNumberOrData3;
                }
                else
                {
                    result.AddressNumberOrData3 = source.AddressNumberOrData3;
                }
                
                if (msg.ShouldSerializeAddressNumberOrData4())
                {
                    result.AddressNumberOrData4 = msg.AddressNumberOrData4;
                }
                else
                {
                    result.AddressNumberOrData4 = source.AddressNumberOrData4;
                }
                
                if (msg.ShouldSerializeAddressNumberOrData5())
                {
                    result.AddressNumberOrData5 = msg.AddressNumberOrData5;
                }
                else
                {
                    result.AddressNumberOrData5 = source.AddressNumberOrData5;
                }
                
                if (msg.ShouldSerializeAddressNumberOrData6())
                {
                    result.AddressNumberOrData6 = msg.AddressNumberOrData6;
                }
                else
                {
                    result.AddressNumberOrData6 = source.AddressNumberOrData6;
                }
                
                if (msg.ShouldSerializeAddressNumberOrData7())
                {
                    result.AddressNumberOrData7 = msg.AddressNumberOrData7;
                }
                else
                {
                    result.AddressNumberOrData7 = source.AddressNumberOrData7;
                }
                
                if (msg.ShouldSerializeAddressNumberOrData8())
                {
                    result.AddressNumberOrData8 = msg.AddressNumberOrData8;
                }
                else
                {
                    result.AddressNumberOrData8 = source.AddressNumberOrData8;
                }
                
                if (msg.ShouldSerializeAddressNumberOrData9())
                {
                    result.AddressNumberOrData9 = msg.AddressNumberOrData9;
                }
                else
                {
                    result.AddressNumberOrData9 = source.AddressNumberOrData9;
                }
                
                // The result's Action is taken from msg only when flagged. If msg's check is
                // false, the merged contact carries source's Action even though this case was
                // chosen by msg's Updated.
                if (msg.ShouldSerializeAction())
                {
                    result.Action = msg.Action;
                }
                else
                {
                    result.Action = source.Action;
                }
                
                if (msg.ShouldSerializeContactImage())
                {
                    result.ContactImage = msg.ContactImage;
                }
                else
                {
                    result.ContactImage = source.ContactImage;
                }
                
                if (msg.ShouldSerializeIsEditable())
                {
                    result.IsEditable = msg.IsEditable;
                }
                else
                {
                    result.IsEditable = source.IsEditable;
                }
                
                if (msg.ShouldSerializeCrmContactData())
                {
                    result.CrmContactData = msg.CrmContactData;
                }
                else
                {
                    result.CrmContactData = source.CrmContactData;
                }
                
                if (msg.ShouldSerializeAddedBy())
                {
                    result.AddedBy = msg.AddedBy;
                }
                else
                {
                    result.AddedBy = source.AddedBy;
                }
                
                if (msg.ShouldSerializeDnType())
                {
                    result.DnType = msg.DnType;
                }
                else
                {
                    result.DnType = source.DnType;
                }
                
                if (msg.ShouldSerializeOpenLink())
                {
                    result.OpenLink = msg.OpenLink;
                }
                else
                {
                    result.OpenLink = source.OpenLink;
                }
                
                if (msg.ShouldSerializeAvailableForTransfer())
                {
                    result.AvailableForTransfer = msg.AvailableForTransfer;
                }
                else
                {
                    result.AvailableForTransfer = source.AvailableForTransfer;
                }
                
                if (msg.ShouldSerializeGroupId())
                {
                    result.GroupId = msg.GroupId;
                }
                else
                {
                    result.GroupId = source.GroupId;
                }
                
                if (msg.ShouldSerializeVmailEnabled())
                {
                    result.VmailEnabled = msg.VmailEnabled;
                }
                else
                {
                    result.VmailEnabled = source.VmailEnabled;
                }
                return result;
            }
            default:
                // Any other Action value, including Inserted and Deleted, returns source
                // unchanged. A contact passed here with one of those actions has no effect.
                return source;
        }
    }
    
    /// <summary>
    /// Merges a contact lookup request. Offset, Count and each search and filter flag are chosen
    /// independently, so msg can change only Offset while Input and every other setting stay as in
    /// source.
    /// </summary>
    public static RequestLookupContact Merge(this RequestLookupContact source, RequestLookupContact msg)
    {
        ArgumentNullException.ThrowIfNull(source, nameof(source));
        ArgumentNullException.ThrowIfNull(msg, nameof(msg));

        var result = new RequestLookupContact();
        
        if (msg.ShouldSerializeInput())
        {
            result.Input = msg.Input;
        }
        else
        {
            result.Input = source.Input;
        }
        
        if (msg.ShouldSerializeOffset())
        {
            result.Offset = msg.Offset;
        }
        else
        {
            result.Offset = source.Offset;
        }
        
        // Count here is this request's own property, not a collection size. It follows the same
        // flag rule as the other scalars.
        if (msg.ShouldSerializeCount())
        {
            result.Count = msg.Count;
        }
        else
        {
            result.Count = source.Count;
        }
        
        if (msg.ShouldSerializeExtIncluded())
        {
            result.ExtIncluded = msg.ExtIncluded;
        }
        else
        {
            result.ExtIncluded = source.ExtIncluded;
        }
        
        if (msg.ShouldSerializeSortBy())
        {
            result.SortBy = msg.SortBy;
        }
        else
        {
            result.SortBy = source.SortBy;
        }
        
        if (msg.ShouldSerializeMustHaveEmail())
        {
            result.MustHaveEmail = msg.MustHaveEmail;
        }
        else
        {
            result.MustHaveEmail = source.MustHaveEmail;
        }
        
        if (msg.ShouldSerializeSearchBy())
        {
            result.SearchBy = msg.SearchBy;
        }
        else
        {
            result.SearchBy = source.SearchBy;
        }
        
        if (msg.ShouldSerializeSearchBridge())
        {
            result.SearchBridge = msg.SearchBridge;
        }
        else
        {
            result.SearchBridge = source.SearchBridge;
        }
        
        if (msg.ShouldSerializeSearchCompany())
        {
            result.SearchCompany = msg.SearchCompany;
        }
        else
        {
            result.SearchCompany = source.SearchCompany;
        }
        
        if (msg.ShouldSerializeSearchPersonal())
        {
            result.SearchPersonal = msg.SearchPersonal;
        }
        else
        {
            result.SearchPersonal = source.SearchPersonal;
        }
        
        if (msg.ShouldSerializeSysExtsMask())
        {
            result.SysExtsMask = msg.SysExtsMask;
        }
        else
        {
            result.SysExtsMask = source.SysExtsMask;
        }
        
        if (msg.ShouldSerializeMustHaveMobile())
        {
            result.MustHaveMobile = msg.MustHaveMobile;
        }
        else
        {
            result.MustHaveMobile = source.MustHaveMobile;
        }
        
        if (msg.ShouldSerializeIncludeCompanyOptions())
        {
            result.IncludeCompanyOptions = msg.IncludeCompanyOptions;
        }
        else
        {
            result.IncludeCompanyOptions = source.IncludeCompanyOptions;
        }
        
        if (msg.ShouldSerializeIncludePersonalOptions())
        {
            result.IncludePersonalOptions = msg.IncludePersonalOptions;
        }
        else
        {
            result.IncludePersonalOptions = source.IncludePersonalOptions;
        }
        
        if (msg.ShouldSerializeSearchGroup())
        {
            result.SearchGroup = msg.SearchGroup;
        }
        else
        {
            result.SearchGroup = source.SearchGroup;
        }
        return result;
    }
    
    /// <summary>
    /// Merges an exact-match request. Number, DnType and the four search flags each follow the
    /// msg-over-source rule on their own.
    /// </summary>
    public static RequestExactMatch Merge(this RequestExactMatch source, RequestExactMatch msg)
    {
        ArgumentNullException.ThrowIfNull(source, nameof(source));
        ArgumentNullException.ThrowIfNull(msg, nameof(msg));

        var result = new RequestExactMatch();
        
        if (msg.ShouldSerializeNumber())
        {
            result.Number = msg.Number;
        }
        else
        {
            result.Number = source.Number;
        }
        
        if (msg.ShouldSerializeDnType())
        {
            result.DnType = msg.DnType;
        }
        else
        {
            result.DnType = source.DnType;
        }
        
        if (msg.ShouldSerializeSearchCompany())
        {
            result.SearchCompany = msg.SearchCompany;
        }
        else
        {
            result.SearchCompany = source.SearchCompany;
        }
        
        if (msg.ShouldSerializeSearchPersonal())
        {
            result.SearchPersonal = msg.SearchPersonal;
        }
        else
        {
            result.SearchPersonal = source.SearchPersonal;
        }
        
        if (msg.ShouldSerializeSearchBridge())
        {
            result.SearchBridge = msg.SearchBridge;
        }
        else
        {
            result.SearchBridge = source.SearchBridge;
        }
        
        if (msg.ShouldSerializeSearchGroup())
        {
            result.SearchGroup = msg.SearchGroup;
        }
        else
        {
            result.SearchGroup = source.SearchGroup;
        }
        return result;
    }
    
    /// <summary>
    /// The response holds one nested Contact, chosen by null checks rather than a flag. When both
    /// are present they are merged with the Contact overload above, which branches on
    /// msg.Contact.Action. A NoUpdates contact in msg therefore leaves source.Contact in the
    /// result.
    /// </summary>
    public static ResponseExactMatch Merge(this ResponseExactMatch source, ResponseExactMatch msg)
    {
        ArgumentNullException.ThrowIfNull(source, nameof(source));
        ArgumentNullException.ThrowIfNull(msg, nameof(msg));

        var result = new ResponseExactMatch();
        
        if (msg.Contact != null)
        {
            if (source.Contact != null)
            {
                result.Contact = source.Contact.Merge(msg.Contact);
            }
            else
            {
                result.Contact = msg.Contact;
            }
        }
        else
        {
            result.Contact = source.Contact;
        }
        return result;
    }
    
    /// <summary>
    /// Builds a batch request holding msg's ToSearchs items and no others.
    /// </summary>
    public static RequestBatchExactMatch Merge(this RequestBatchExactMatch source, RequestBatchExactMatch msg)
    {
        ArgumentNullException.ThrowIfNull(source, nameof(source));
        ArgumentNullException.ThrowIfNull(msg, nameof(msg));

        var result = new RequestBatchExactMatch();
        // If msg's list is empty, the returned request's list is empty as well.
        if (msg.ToSearchs.Count != 0)
        {
            result.ToSearchs.AddRange(msg.ToSearchs);
        }
        return result;
    }
    
    /// <summary>
    /// Builds a batch response holding msg's Results items and no others.
    /// </summary>
    public static ResponseBatchExactMatch Merge(this ResponseBatchExactMatch source, ResponseBatchExactMatch msg)
    {
        ArgumentNullException.ThrowIfNull(source, nameof(source));
        ArgumentNullException.ThrowIfNull(msg, nameof(msg));

        var result = new ResponseBatchExactMatch();
        // As with the request, an empty msg list gives an empty result list.
        if (msg.Results.Count != 0)
        {
            result.Results.AddRange(msg.Results);
        }
        return result;
    }
    
    /// <summary>
    /// Merges a get-contact-by-id request. Id and ContactType are chosen separately, so a msg that
    /// flags only Id keeps source's ContactType.
    /// </summary>
    public static RequestGetContactById Merge(this RequestGetContactById source, RequestGetContactById msg)
    {
        ArgumentNullException.ThrowIfNull(source, nameof(source));
        ArgumentNullException.ThrowIfNull(msg, nameof(msg));

        var result = new RequestGetContactById();
        
        if (msg.ShouldSerializeId())
        {
            result.Id = msg.Id;
        }
        else
        {
            result.Id = source.Id;
        }
        
        if (msg.ShouldSerializeContactType())
        {
            result.ContactType = msg.ContactType;
        }
        else
        {
            result.ContactType = source.ContactType;
        }
        return result;
    }
    
    /// <summary>
    /// Merges a lookup response. Entries come only from msg, while TotalCount follows the flag
    /// rule.
    /// </summary>
    public static ResponseLookup Merge(this ResponseLookup source, ResponseLookup msg)
    {
        ArgumentNullException.ThrowIfNull(source, nameof(source));
        ArgumentNullException.ThrowIfNull(msg, nameof(msg));

        var result = new ResponseLookup();
        // Source's Entries are not carried over. A msg with no entries but a flagged TotalCount
        // gives an empty list alongside msg's count, and the count need not match the list length.
        if (msg.Entries.Count != 0)
        {
            result.Entries.AddRange(msg.Entries);
        }
        
        if (msg.ShouldSerializeTotalCount())
        {
            result.TotalCount = msg.TotalCount;
        }
        else
        {
            result.TotalCount = source.TotalCount;
        }
        return result;
    }
    
    /// <summary>
    /// Merges a file download request. Folder, FileName, Extension and ItemId are each picked on
    /// their own, so the result can pair msg's FileName with source's Folder.
    /// </summary>
    public static RequestGetFile Merge(this RequestGetFile source, RequestGetFile msg)
    {
        ArgumentNullException.ThrowIfNull(source, nameof(source));
        ArgumentNullException.ThrowIfNull(msg, nameof(msg));

        var result = new RequestGetFile();
        
        if (msg.ShouldSerializeFolder())
        {
            result.Folder = msg.Folder;
        }
        else
        {
            result.Folder = source.Folder;
        }
        
        if (msg.ShouldSerializeFileName())
        {
            result.FileName = msg.FileName;
        }
        else
        {
            result.FileName = source.FileName;
        }
        
        if (msg.ShouldSerializeExtension())
        {
            result.Extension = msg.Extension;
        }
        else
        {
            result.Extension = source.Extension;
        }
        
        if (msg.ShouldSerializeItemId())
        {
            result.ItemId = msg.ItemId;
        }
        else
        {
            result.ItemId = source.ItemId;
        }
        return result;
    }

    /// <summary>
    /// Merges a file upload request under the same per-field rule. Content is assigned, not copied,
    /// so if it is a reference type such as an array, the result shares it with whichever input
    /// supplied it.
    /// </summary>
    public static RequestPutFile Merge(this RequestPutFile source, RequestPutFile msg)
    {
        ArgumentNullException.ThrowIfNull(source, nameof(source));
        ArgumentNullException.ThrowIfNull(msg, nameof(msg));

        var result = new RequestPutFile();
        
        if (msg.ShouldSerializeFolder())
        {
            result.Folder = msg.Folder;
        }
        else
        {
            result.Folder = source.Folder;
        }
        
        if (msg.ShouldSerializeFileName())
        {
            result.FileName = msg.FileName;
        }
        else
        {
            result.FileName = source.FileName;
        }
        
        if (msg.ShouldSerializeContent())
        {
            result.Content = msg.Content;
        }
        else
        {
            result.Content = source.Content;
        }
        
        if (msg.ShouldSerializeExtension())
        {
            result.Extension = msg.Extension;
        }
        else
        {
            result.Extension = source.Extension;
        }
        return result;
    }
    
    /// <summary>
    /// Merges a file response that holds only Content. It is taken from msg when flagged and from
    /// source otherwise.
    /// </summary>
    public static ResponseFile Merge(this ResponseFile source, ResponseFile msg)
    {
        ArgumentNullException.ThrowIfNull(source, nameof(source));
        ArgumentNullException.ThrowIfNull(msg, nameof(msg));

        var result = new ResponseFile();
        
        if (msg.ShouldSerializeContent())
        {
            result.Content = msg.Content;
        }
        else
        {
            result.Content = source.Content;
        }
        return result;
    }
}
