/*
 * Merges an incoming partial message into a previously held copy of the same type and returns the
 * combined result. A scalar field comes from msg when msg.ShouldSerializeX() returns true and from
 * source otherwise. A nested message field is merged recursively when both sides have it, taken
 * from whichever side is non-null when only one does, and left as source's value when msg's is
 * null. Types with an Action switch on it first, and lists keyed by Id are rebuilt by applying
 * msg's per-item actions in order. Repeated fields without ids (exceptions, days, favourite
 * numbers) are replaced by msg's list instead of combined.
 */
using System.Collections.Generic;
namespace MyPhone.Notifications.Extensions;
public static partial class GenericMessageMergeExtensions {
    /// <summary>
    /// User is always taken from msg, with no ShouldSerialize check, so a merge with a msg whose
    /// User is unset overwrites the stored user. Every other field falls back to source when msg
    /// does not report it.
    /// </summary>
    public static Login Merge(this Login source, Login msg){
        return new Login{
            User=msg.User,
            Password=msg.ShouldSerializePassword() ? msg.Password : source.Password,
            ClientVersion=msg.ShouldSerializeClientVersion() ? msg.ClientVersion : source.ClientVersion,
            ClientInfo=msg.ShouldSerializeClientInfo() ? msg.ClientInfo : source.ClientInfo,
            ProtocolVersion=msg.ShouldSerializeProtocolVersion() ? msg.ProtocolVersion : source.ProtocolVersion,
        };
    }
    /// <summary>
    /// Only LicenseExpiredAt is a nested message here. When both sides have it, the DateTime merge
    /// below combines them component by component. When only msg has it, msg's instance is used
    /// directly. When msg's is null, source's is kept even if source's is also null.
    /// </summary>
    public static LoginInfo Merge(this LoginInfo source, LoginInfo msg){
        return new LoginInfo{
            ExtensionId=msg.ShouldSerializeExtensionId() ? msg.ExtensionId : source.ExtensionId,
            IsAuthenticated=msg.ShouldSerializeIsAuthenticated() ? msg.IsAuthenticated : source.IsAuthenticated,
            ValidationMessage=msg.ShouldSerializeValidationMessage() ? msg.ValidationMessage : source.ValidationMessage,
            Nonce=msg.ShouldSerializeNonce() ? msg.Nonce : source.Nonce,
            SessionId=msg.ShouldSerializeSessionId() ? msg.SessionId : source.SessionId,
            AddpTimeout=msg.ShouldSerializeAddpTimeout() ? msg.AddpTimeout : source.AddpTimeout,
            ServerVersion=msg.ShouldSerializeServerVersion() ? msg.ServerVersion : source.ServerVersion,
            UpdateAvailable=msg.ShouldSerializeUpdateAvailable() ? msg.UpdateAvailable : source.UpdateAvailable,
            LicenseType=msg.ShouldSerializeLicenseType() ? msg.LicenseType : source.LicenseType,
            LicenseProduct=msg.ShouldSerializeLicenseProduct() ? msg.LicenseProduct : source.LicenseProduct,
            PbxVersion=msg.ShouldSerializePbxVersion() ? msg.PbxVersion : source.PbxVersion,
            LicenseExpiredAt=msg.LicenseExpiredAt is not null ? source.LicenseExpiredAt is not null ? source.LicenseExpiredAt.Merge(msg.LicenseExpiredAt) : msg.LicenseExpiredAt : source.LicenseExpiredAt,
        };
    }
    /// <summary>
    /// Each of the six components is chosen on its own. For example, if source holds 10:30:00 on
    /// some day and msg reports only Minute=45, the result keeps source's year, month, day, hour
    /// and second and yields 10:45:00.
    /// </summary>
    public static DateTime Merge(this DateTime source, DateTime msg){
        return new DateTime{
            Year=msg.ShouldSerializeYear() ? msg.Year : source.Year,
            Month=msg.ShouldSerializeMonth() ? msg.Month : source.Month,
            Day=msg.ShouldSerializeDay() ? msg.Day : source.Day,
            Hour=msg.ShouldSerializeHour() ? msg.Hour : source.Hour,
            Minute=msg.ShouldSerializeMinute() ? msg.Minute : source.Minute,
            Second=msg.ShouldSerializeSecond() ? msg.Second : source.Second,
        };
    }
    /// <summary>
    /// FwdType is always copied from msg, while Number falls back to source. A msg that sets only
    /// Number therefore still replaces the stored FwdType with msg's value.
    /// </summary>
    public static ForwardDestination Merge(this ForwardDestination source, ForwardDestination msg){
        return new ForwardDestination{
            FwdType=msg.FwdType,
            Number=msg.ShouldSerializeNumber() ? msg.Number : source.Number,
        };
    }
    /// <summary>
    /// The three *AllCalls flags and the scalar settings follow the ShouldSerialize rule. The six
    /// Internal/External destinations are nested ForwardDestination messages, so each one goes
    /// through the ForwardDestination merge above when both sides carry it.
    /// </summary>
    public static AvailableFPType Merge(this AvailableFPType source, AvailableFPType msg){
        return new AvailableFPType{
            NoAnswerTimeout=msg.ShouldSerializeNoAnswerTimeout() ? msg.NoAnswerTimeout : source.NoAnswerTimeout,
            RingMyMobile=msg.ShouldSerializeRingMyMobile() ? msg.RingMyMobile : source.RingMyMobile,
            UsePhoneBusyStatus=msg.ShouldSerializeUsePhoneBusyStatus() ? msg.UsePhoneBusyStatus : source.UsePhoneBusyStatus,
            NoAnswerAllCalls=msg.ShouldSerializeNoAnswerAllCalls() ? msg.NoAnswerAllCalls : source.NoAnswerAllCalls,
            NoAnswerExternal=msg.NoAnswerExternal is not null ? source.NoAnswerExternal is not null ? source.NoAnswerExternal.Merge(msg.NoAnswerExternal) : msg.NoAnswerExternal : source.NoAnswerExternal,
            NoAnswerInternal=msg.NoAnswerInternal is not null ? source.NoAnswerInternal is not null ? source.NoAnswerInternal.Merge(msg.NoAnswerInternal) : msg.NoAnswerInternal : source.NoAnswerInternal,
            BusyAllCalls=msg.ShouldSerializeBusyAllCalls() ? msg.BusyAllCalls : source.BusyAllCalls,
            BusyExternal=msg.BusyExternal is not null ? source.BusyExternal is not null ? source.BusyExternal.Merge(msg.BusyExternal) : msg.BusyExternal : source.BusyExternal,
            BusyInternal=msg.BusyInternal is not null ? source.BusyInternal is not null ? source.BusyInternal.Merge(msg.BusyInternal) : msg.BusyInternal : source.BusyInternal,
            NotRegisteredAllCalls=msg.ShouldSerializeNotRegisteredAllCalls() ? msg.NotRegisteredAllCalls : source.NotRegisteredAllCalls,
            NotRegisteredExternal=msg.NotRegisteredExternal is not null ? source.NotRegisteredExternal is not null ? source.NotRegisteredExternal.Merge(msg.NotRegisteredExternal) : msg.NotRegisteredExternal : source.NotRegisteredExternal,
            NotRegisteredInternal=msg.NotRegisteredInternal is not null ? source.NotRegisteredInternal is not null ? source.NotRegisteredInternal.Merge(msg.NotRegisteredInternal) : msg.NotRegisteredInternal : source.NotRegisteredInternal,
        };
    }
    /// <summary>
    /// InternalRule and ExternalRule recurse into the OfficeHoursRule merge, which replaces the day
    /// list rather than combining it.
    /// </summary>
    public static AwayFPType Merge(this AwayFPType source, AwayFPType msg){
        return new AwayFPType{
            AllHoursInternal=msg.ShouldSerializeAllHoursInternal() ? msg.AllHoursInternal : source.AllHoursInternal,
            AllHoursExternal=msg.ShouldSerializeAllHoursExternal() ? msg.AllHoursExternal : source.AllHoursExternal,
            InternalRule=msg.InternalRule is not null ? source.InternalRule is not null ? source.InternalRule.Merge(msg.InternalRule) : msg.InternalRule : source.InternalRule,
            ExternalRule=msg.ExternalRule is not null ? source.ExternalRule is not null ? source.ExternalRule.Merge(msg.ExternalRule) : msg.ExternalRule : source.ExternalRule,
        };
    }
    /// <summary>
    /// Source is never read. The result holds exactly msg's exceptions, so an incoming
    /// ExceptionFPType with an empty list produces an empty list, not source's list.
    /// </summary>
    public static ExceptionFPType Merge(this ExceptionFPType source, ExceptionFPType msg){
        ExceptionFPType result=new ExceptionFPType();
        // The guard only avoids an AddRange of nothing; the result list starts empty in both
        // branches.
        if(msg.Exceptions.Count>0) {
            result.Exceptions.AddRange(msg.Exceptions);
        }
        return result;
    }
    /// <summary>
    /// Hours goes to the OfficeHoursFPType merge and Destination to the ForwardDestination merge.
    /// CallerId uses the plain ShouldSerialize fallback.
    /// </summary>
    public static ExceptionRule Merge(this ExceptionRule source, ExceptionRule msg){
        return new ExceptionRule{
            CallerId=msg.ShouldSerializeCallerId() ? msg.CallerId : source.CallerId,
            Hours=msg.Hours is not null ? source.Hours is not null ? source.Hours.Merge(msg.Hours) : msg.Hours : source.Hours,
            Destination=msg.Destination is not null ? source.Destination is not null ? source.Destination.Merge(msg.Destination) : msg.Destination : source.Destination,
        };
    }
    /// <summary>
    /// The msg.Action value decides how much of source survives. This same four-way pattern is used
    /// by every Action-bearing type in this class.
    /// </summary>
    public static ForwardingProfile Merge(this ForwardingProfile source, ForwardingProfile msg){
        // NoUpdates and any unlisted Action (for example Inserted or Deleted reaching this method
        // directly) return source unchanged. FullUpdate returns msg itself, so fields msg left
        // unset are not filled from source.
        switch(msg.Action){
        case ActionType.NoUpdates:
            return source;
        // Returning msg by reference means the caller's state and the incoming message become the
        // same object from here on.
        case ActionType.FullUpdate:
            return msg;
        // Action and Id are always copied from msg. The stored Action becomes Updated after this
        // merge, and the Id is not checked against source.Id; the list merge below only calls this
        // for a matching key.
        case ActionType.Updated:
            return new ForwardingProfile{
            Action=msg.Action,
            Id=msg.Id,
            Name=msg.ShouldSerializeName() ? msg.Name : source.Name,
            CustomMessage=msg.ShouldSerializeCustomMessage() ? msg.CustomMessage : source.CustomMessage,
            CustomName=msg.ShouldSerializeCustomName() ? msg.CustomName : source.CustomName,
            Available=msg.Available is not null ? source.Available is not null ? source.Available.Merge(msg.Available) : msg.Available : source.Available,
            Away=msg.Away is not null ? source.Away is not null ? source.Away.Merge(msg.Away) : msg.Away : source.Away,
            DefaultHours=msg.DefaultHours is not null ? source.DefaultHours is not null ? source.DefaultHours.Merge(msg.DefaultHours) : msg.DefaultHours : source.DefaultHours,
            Exceptions=msg.Exceptions is not null ? source.Exceptions is not null ? source.Exceptions.Merge(msg.Exceptions) : msg.Exceptions : source.Exceptions,
            BlockPush=msg.ShouldSerializeBlockPush() ? msg.BlockPush : source.BlockPush
            };
        // Unknown actions are treated like NoUpdates.
        default:
            return source;
        }
    }
    /// <summary>
    /// The list-level Action is handled like a single profile's Action. Only Updated looks inside
    /// the items, where each item's own Action says whether to insert, replace, merge or delete it.
    /// </summary>
    public static ForwardingProfiles Merge(this ForwardingProfiles source, ForwardingProfiles msg){
        switch(msg.Action){
        case ActionType.NoUpdates:
            return source;
        case ActionType.FullUpdate:
            return msg;
        case ActionType.Updated:
            // The result starts with an empty Items list, which is filled either from the rebuilt
            // dictionary or from source.
            ForwardingProfiles result=new ForwardingProfiles{
                Action=msg.Action,
            };
            // An Updated list message with no items means no item changed, so source's items are
            // copied unchanged in the else branch.
            if(msg.Items.Count>0) {
                Dictionary<int, ForwardingProfile> byId=new Dictionary<int, ForwardingProfile>();
                // Source items are indexed by Id. Dictionary.Add throws ArgumentException if
                // source.Items holds two entries with the same Id, so stored lists must have
                // unique ids.
                foreach(ForwardingProfile item in source.Items) {
                    byId.Add(item.Id, item);
                }
                // Changes are applied in message order, so later entries for the same Id see the
                // effect of earlier ones. For example, with source Ids 1, 2, 3 and msg items {2
                // Updated, 3 Deleted, 4 Inserted}, the result holds 1, a merged 2, and 4.
                foreach(ForwardingProfile change in msg.Items) {
                    switch(change.Action){
                    case ActionType.FullUpdate:
                    case ActionType.Inserted:
                        // Indexer assignment adds or overwrites, so an Inserted for an existing Id
                        // replaces it and a FullUpdate for an unknown Id adds it.
                        byId[change.Id]=change;
                        break;
                    case ActionType.Updated:
                        // An Updated change for an Id that is not held is dropped, because a
                        // partial item cannot stand alone. A null stored entry is also skipped,
                        // because Merge would need a non-null source.
                        if(byId.TryGetValue(change.Id, out ForwardingProfile existing) && existing is not null) {
                            byId[change.Id]=existing.Merge(change);
                        }
                        break;
                    case ActionType.Deleted:
                        // Removing an Id that is not present has no effect. Item actions not
                        // listed in this switch, such as NoUpdates, leave the entry as it was.
                        byId.Remove(change.Id);
                        break;
                    }
                }
                // The surviving entries are copied out of the dictionary. Items changed by
                // FullUpdate, Inserted or Updated take their new values; others are the same
                // instances as in source.
                result.Items.AddRange(byId.Values);
            } else if(source.Items.Count>0) {
                // With an empty change list and an empty source, the result simply stays empty.
                result.Items.AddRange(source.Items);
            }
            return result;
        default:
            return source;
        }
    }
    /// <summary>
    /// Both rule slots recurse into the OfficeHoursRule merge, so a msg that carries only AwayHours
    /// leaves ExtSpecHours from source intact.
    /// </summary>
    public static OfficeHoursFPType Merge(this OfficeHoursFPType source, OfficeHoursFPType msg){
        return new OfficeHoursFPType{
            ExtSpecHours=msg.ExtSpecHours is not null ? source.ExtSpecHours is not null ? source.ExtSpecHours.Merge(msg.ExtSpecHours) : msg.ExtSpecHours : source.ExtSpecHours,
            AwayHours=msg.AwayHours is not null ? source.AwayHours is not null ? source.AwayHours.Merge(msg.AwayHours) : msg.AwayHours : source.AwayHours,
        };
    }
    /// <summary>
    /// RuleHoursType falls back to source, but Days does not. The result's Days list is filled only
    /// from msg.
    /// </summary>
    public static OfficeHoursRule Merge(this OfficeHoursRule source, OfficeHoursRule msg){
        OfficeHoursRule result=new OfficeHoursRule{
            RuleHoursType=msg.ShouldSerializeRuleHoursType() ? msg.RuleHoursType : source.RuleHoursType,
        };
        // When msg has no days the result's list stays empty, and source's days are not carried
        // over.
        if(msg.Days.Count>0) {
            result.Days.AddRange(msg.Days);
        }
        return result;
    }
    /// <summary>
    /// From and To are nested DateTime messages, so a msg that moves only the end hour keeps the
    /// stored start and the rest of the stored end time.
    /// </summary>
    public static TimeRange Merge(this TimeRange source, TimeRange msg){
        return new TimeRange{
            Day=msg.ShouldSerializeDay() ? msg.Day : source.Day,
            From=msg.From is not null ? source.From is not null ? source.From.Merge(msg.From) : msg.From : source.From,
            To=msg.To is not null ? source.To is not null ? source.To.Merge(msg.To) : msg.To : source.To,
        };
    }
    /// <summary>
    /// The wrapper only forwards to the ForwardingProfile merge, so the Update's own Action
    /// (NoUpdates, FullUpdate, Updated) decides the outcome.
    /// </summary>
    public static RequestUpdateFwdProfile Merge(this RequestUpdateFwdProfile source, RequestUpdateFwdProfile msg){
        return new RequestUpdateFwdProfile{
            Update=msg.Update is not null ? source.Update is not null ? source.Update.Merge(msg.Update) : msg.Update : source.Update,
        };
    }
    /// <summary>
    /// Under Updated the favourites list is replaced, not combined. The result holds msg's
    /// ExtensionNumbers only, and an empty list in msg yields an empty result.
    /// </summary>
    public static RequestUpdateFavorites Merge(this RequestUpdateFavorites source, RequestUpdateFavorites msg){
        switch(msg.Action){
        case ActionType.NoUpdates:
            return source;
        case ActionType.FullUpdate:
            return msg;
        case ActionType.Updated:
            RequestUpdateFavorites result=new RequestUpdateFavorites{
                Action=msg.Action,
            };
            // Source's numbers are never copied in this branch, so an Updated msg must carry the
            // complete list.
            if(msg.ExtensionNumbers.Count>0) {
                result.ExtensionNumbers.AddRange(msg.ExtensionNumbers);
            }
            return result;
        default:
            return source;
        }
    }
    /// <summary>
    /// Same Action handling as ForwardingProfile. Under Updated only ExpiresAt is a nested message;
    /// the string-like fields use the ShouldSerialize fallback.
    /// </summary>
    public static Registration Merge(this Registration source, Registration msg){
        switch(msg.Action){
        case ActionType.NoUpdates:
            return source;
        case ActionType.FullUpdate:
            return msg;
        case ActionType.Updated:
            // Action and Id come from msg, as in the other Updated branches.
            return new Registration{
            Action=msg.Action,
            Id=msg.Id,
            Contact=msg.ShouldSerializeContact() ? msg.Contact : source.Contact,
            SourceAddress=msg.ShouldSerializeSourceAddress() ? msg.SourceAddress : source.SourceAddress,
            UserAgent=msg.ShouldSerializeUserAgent() ? msg.UserAgent : source.UserAgent,
            ExpiresAt=msg.ExpiresAt is not null ? source.ExpiresAt is not null ? source.ExpiresAt.Merge(msg.ExpiresAt) : msg.ExpiresAt : source.ExpiresAt
            };
        default:
            return source;
        }
    }
    /// <summary>
    /// Registrations are rebuilt by Id with the same insert, replace, merge and delete rules as
    /// ForwardingProfiles, including the ArgumentException on duplicate source ids.
    /// </summary>
    public static Registrations Merge(this Registrations source, Registrations msg){
        switch(msg.Action){
        case ActionType.NoUpdates:
            return source;
        case ActionType.FullUpdate:
            return msg;
        case ActionType.Updated:
            Registrations result=new Registrations{
                Action=msg.Action,
            };
            // An empty change list copies source's registrations as they are.
            if(msg.Items.Count>0) {
                Dictionary<int, Registration> byId=new Dictionary<int, Registration>();
                foreach(Registration item in source.Items) {
                    byId.Add(item.Id, item);
                }
                foreach(Registration change in msg.Items) {
                    switch(change.Action){
                    case ActionType.FullUpdate:
                    case ActionType.Inserted:
                        byId[change.Id]=change;
                        break;
                    case ActionType.Updated:
                        if(byId.TryGetValue(change.Id, out Registration existing) && existing is not null) {
                            byId[change.Id]=existing.Merge(change);
                        }
                        break;
                    case ActionType.Deleted:
                        byId.Remove(change.Id);
                        break;
                    }
                }
                result.Items.AddRange(byId.Values);
            } else if(source.Items.Count>0) {
                result.Items.AddRange(source.Items);
            }
            return result;
        default:
            return source;
        }
    }
    /// <summary>
    /// Voice mail entries follow the shared Action pattern. Under Updated, ReceivedAt recurses into
    /// the DateTime merge and CallerContact into that type's own Merge, while flags such as IsNew
    /// and IsArchived fall back to source when msg does not report them.
    /// </summary>
    public static VoiceMail Merge(this VoiceMail source, VoiceMail msg){
        switch(msg.Action){
        case ActionType.NoUpdates:
            return source;
        case ActionType.FullUpdate:
            return msg;
        case ActionType.Updated:
            return new VoiceMail{
            Action=msg.Action,
            Id=msg.Id,
            Folder=msg.ShouldSerializeFolder() ? msg.Folder : source.Folder,
            Filename=msg.ShouldSerializeFilename() ? msg.Filename : source.Filename,
            CallerId=msg.ShouldSerializeCallerId() ? msg.CallerId : source.CallerId,
            CallerName=msg.ShouldSerializeCallerName() ? msg.CallerName : source.CallerName,
            ReceivedAt=msg.ReceivedAt is not null ? source.ReceivedAt is not null ? source.ReceivedAt.Merge(msg.ReceivedAt) : msg.ReceivedAt : source.ReceivedAt,
            Duration=msg.ShouldSerializeDuration() ? msg.Duration : source.Duration,
            IsNew=msg.ShouldSerializeIsNew() ? msg.IsNew : source.IsNew,
            Transcription=msg.ShouldSerializeTranscription() ? msg.Transcription : source.Transcription,
            CallerContact=msg.CallerContact is not null ? source.CallerContact is not null ? source.CallerContact.Merge(msg.CallerContact) : msg.CallerContact : source.CallerContact,
            IsArchived=msg.ShouldSerializeIsArchived() ? msg.IsArchived : source.IsArchived
            };
        default:
            return source;
        }
    }
    /// <summary>
    /// The list merge uses Id as the key, with the same per-item rules as the other keyed lists. An
    /// Updated item whose Id is unknown is ignored rather than added.
    /// </summary>
    public static VoiceMails Merge(this VoiceMails source, VoiceMails msg){
        switch(msg.Action){
        case ActionType.NoUpdates:
            return source;
        case ActionType.FullUpdate:
            return msg;
        case ActionType.Updated:
            VoiceMails result=new VoiceMails{
                Action=msg.Action,
            };
            if(msg.Items.Count>0) {
                Dictionary<int, VoiceMail> byId=new Dictionary<int, VoiceMail>();
                foreach(VoiceMail item in source.Items) {
                    byId.Add(item.Id, item);
                }
                foreach(VoiceMail change in msg.Items) {
                    switch(change.Action){
                    case ActionType.FullUpdate:
                    case ActionType.Inserted:
                        byId[change.Id]=change;
                        break;
                    case ActionType.Updated:
                        if(byId.TryGetValue(change.Id, out VoiceMail existing) && existing is not null) {
                            byId[change.Id]=existing.Merge(change);
                        }
                        break;
                    case ActionType.Deleted:
                        byId.Remove(change.Id);
                        break;
                    }
                }
                result.Items.AddRange(byId.Values);
            } else if(source.Items.Count>0) {
                result.Items.AddRange(source.Items);
            }
            return result;
        default:
            return source;
        }
    }
    /// <summary>
    /// Group members follow the shared Action pattern. Under Updated every scalar uses the
    /// ShouldSerialize fallback. For example, a status-only change that reports just CurrentStatus
    /// and IsBusy leaves names, numbers and ContactImage from source.
    /// </summary>
    public static GroupMember Merge(this GroupMember source, GroupMember msg){
        switch(msg.Action){
        case ActionType.NoUpdates:
            return source;
        case ActionType.FullUpdate:
            return msg;
        case ActionType.Updated:
            // The three nested fields (Connections, OverrideExpiresAtUTCTime, MonitorExpiration)
            // recurse into their own Merge methods. Any override field msg does not report keeps
            // source's value, so overrides are only cleared when msg sends them explicitly.
            return new GroupMember{
            Action=msg.Action,
            Id=msg.Id,
            ExtensionNumber=msg.ShouldSerializeExtensionNumber() ? msg.ExtensionNumber : source.ExtensionNumber,
            FirstName=msg.ShouldSerializeFirstName() ? msg.FirstName : source.FirstName,
            LastName=msg.ShouldSerializeLastName() ? msg.LastName : source.LastName,
            IsRegistered=msg.ShouldSerializeIsRegistered() ? msg.IsRegistered : source.IsRegistered,
            IsDnd=msg.ShouldSerializeIsDnd() ? msg.IsDnd : source.IsDnd,
            CurrentProfile=msg.ShouldSerializeCurrentProfile() ? msg.CurrentProfile : source.CurrentProfile,
            CurrentStatus=msg.ShouldSerializeCurrentStatus() ? msg.CurrentStatus : source.CurrentStatus,
            QueueStatus=msg.ShouldSerializeQueueStatus() ? msg.QueueStatus : source.QueueStatus,
            IsBusy=msg.ShouldSerializeIsBusy() ? msg.IsBusy : source.IsBusy,
            ChatStatus=msg.ShouldSerializeChatStatus() ? msg.ChatStatus : source.ChatStatus,
            MobileNumber=msg.ShouldSerializeMobileNumber() ? msg.MobileNumber : source.MobileNumber,
            CurrentProfileInternalName=msg.ShouldSerializeCurrentProfileInternalName() ? msg.CurrentProfileInternalName : source.CurrentProfileInternalName,
            Connections=msg.Connections is not null ? source.Connections is not null ? source.Connections.Merge(msg.Connections) : msg.Connections : source.Connections,
            AwayFwdType=msg.ShouldSerializeAwayFwdType() ? msg.AwayFwdType : source.AwayFwdType,
            AwayNumber=msg.ShouldSerializeAwayNumber() ? msg.AwayNumber : source.AwayNumber,
            EmailAddress=msg.ShouldSerializeEmailAddress() ? msg.EmailAddress : source.EmailAddress,
            StatusTemporarilyChanged=msg.ShouldSerializeStatusTemporarilyChanged() ? msg.StatusTemporarilyChanged : source.StatusTemporarilyChanged,
            OverrideCurrentProfile=msg.ShouldSerializeOverrideCurrentProfile() ? msg.OverrideCurrentProfile : source.OverrideCurrentProfile,
            OverrideCurrentStatus=msg.ShouldSerializeOverrideCurrentStatus() ? msg.OverrideCurrentStatus : source.OverrideCurrentStatus,
            OverrideExpiresAtUTCTime=msg.OverrideExpiresAtUTCTime is not null ? source.OverrideExpiresAtUTCTime is not null ? source.OverrideExpiresAtUTCTime.Merge(msg.OverrideExpiresAtUTCTime) : msg.OverrideExpiresAtUTCTime : source.OverrideExpiresAtUTCTime,
            OverrideCurrentProfileInternalName=msg.ShouldSerializeOverrideCurrentProfileInternalName() ? msg.OverrideCurrentProfileInternalName : source.OverrideCurrentProfileInternalName,
            OverrideAttachedData=msg.ShouldSerializeOverrideAttachedData() ? msg.OverrideAttachedData : source.OverrideAttachedData,
            OverrideFwdType=msg.ShouldSerializeOverrideFwdType() ? msg.OverrideFwdType : source.OverrideFwdType,
            OverrideNumber=msg.ShouldSerializeOverrideNumber() ? msg.OverrideNumber : source.OverrideNumber,
            IsRinging=msg.ShouldSerializeIsRinging() ? msg.IsRinging : source.IsRinging,
            ContactImage=msg.ShouldSerializeContactImage() ? msg.ContactImage : source.ContactImage,
            IsInternal=msg.ShouldSerializeIsInternal() ? msg.IsInternal : source.IsInternal,
            IsQueueAgent=msg.ShouldSerializeIsQueueAgent() ? msg.IsQueueAgent : source.IsQueueAgent,
            MonitorExpiration=msg.MonitorExpiration is not null ? source.MonitorExpiration is not null ? source.MonitorExpiration.Merge(msg.MonitorExpiration) : msg.MonitorExpiration : source.MonitorExpiration
            };
        default:
            return source;
        }
    }
}
