/*
 * Protocol Buffers message contracts for protobuf-net that describe conference and web-meeting
 * state, a request to create, change or delete a scheduled conference, web-meeting participants,
 * two list wrappers and an empty request for web meetings. Each scalar field is kept in a nullable
 * or reference backing field, so a property reads a default while unset but the class still knows
 * whether a value was ever assigned. protobuf-net calls the matching ShouldSerializeX method to
 * decide whether to write that field, and ResetX returns it to unset. Nested messages and lists
 * are plain properties, and every class keeps wire fields it does not declare in an extension
 * object, so they survive a read followed by a write.
 */
using System.ComponentModel;
using ProtoBuf;

namespace MyPhone.Notifications
{
    /// <summary>
    /// Snapshot of one conference as carried on the wire. The ProtoMember numbers, not the property
    /// names, identify fields in the encoded bytes, so renumbering a member breaks compatibility
    /// with any peer that still uses the old numbers.
    /// </summary>
    [ProtoContract]
    public class ConferenceState : IExtensible
    {
        /// <summary>
        /// Starts null and is filled through IExtensible when the serializer meets field numbers
        /// this class does not declare, so unknown data can be written back out unchanged.
        /// </summary>
        private IExtension __pbn__extensionData;
        /// <summary>
        /// Null means the sender never set Action. This is distinct from an explicit NoUpdates,
        /// even though both read the same through the property.
        /// </summary>
        private global::System.Nullable<ActionType> __pbn__Action;
        private global::System.Nullable<int> __pbn__Id;
        private string __pbn__Name;
        private string __pbn__Description;
        private string __pbn__StartAt;
        private string __pbn__EndAt;
        private global::System.Nullable<bool> __pbn__IsActive;
        private global::System.Nullable<bool> __pbn__IsScheduled;
        private string __pbn__PinCode;
        private global::System.Nullable<int> __pbn__ScheduleID;
        private global::System.Nullable<bool> __pbn__Cancelled;
        private global::System.Nullable<bool> __pbn__DisableUserInteractions;
        private global::System.Nullable<MeetingType> __pbn__Type;
        private string __pbn__OwnedBy;

        /// <summary>
        /// Explicit interface implementation, so it is reached only through an IExtensible
        /// reference. With createIfMissing false it can return no object when no unknown fields
        /// have been stored.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        [ProtoMember(1, Name = @"Action", IsRequired = false)]
        [global::System.ComponentModel.DefaultValue(ActionType.NoUpdates)]
        public ActionType Action
        {
            // Falls back to NoUpdates when unset. Example: on a fresh instance Action reads
            // NoUpdates, ShouldSerializeAction returns false and field 1 is left out. After
            // assigning NoUpdates explicitly, it reads the same, but ShouldSerializeAction returns
            // true and the field is written.
            get { return __pbn__Action ?? ActionType.NoUpdates; }
            set { __pbn__Action = value; }
        }

        /// <summary>
        /// protobuf-net finds this method by its ShouldSerialize-plus-property-name pattern.
        /// Renaming the property without renaming this method stops it from being used.
        /// </summary>
        public bool ShouldSerializeAction() => __pbn__Action != null;
        /// <summary>
        /// Makes the field unset again. Assigning the default value is not the same, because that
        /// still leaves the field marked as present.
        /// </summary>
        public void ResetAction() => __pbn__Action = null;

        [ProtoMember(2, Name = @"Id", IsRequired = false)]
        public int Id
        {
            // An unset Id reads 0, the same as an Id explicitly set to 0. Use ShouldSerializeId to
            // tell the two apart.
            get { return __pbn__Id ?? default(int); }
            set { __pbn__Id = value; }
        }

        public bool ShouldSerializeId() => __pbn__Id != null;
        public void ResetId() => __pbn__Id = null;

        /// <summary>
        /// Nested message with no presence flag: a null reference is simply not written, and a
        /// missing field 3 on read leaves it null, so callers must check for null before using it.
        /// </summary>
        [ProtoMember(3, Name = @"Participants", IsRequired = false)]
        public ConferenceParticipants Participants { get; set; }

        [ProtoMember(4, Name = @"Name", IsRequired = false)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Name
        {
            // Never returns null. An unset Name reads as an empty string, and assigning null
            // through the setter clears it back to unset.
            get { return __pbn__Name ?? ""; }
            set { __pbn__Name = value; }
        }

        public bool ShouldSerializeName() => __pbn__Name != null;
        public void ResetName() => __pbn__Name = null;

        [ProtoMember(5, Name = @"Description", IsRequired = false)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Description
        {
            get { return __pbn__Description ?? ""; }
            set { __pbn__Description = value; }
        }

        public bool ShouldSerializeDescription() => __pbn__Description != null;
        public void ResetDescription() => __pbn__Description = null;

        [ProtoMember(6, Name = @"StartAt", IsRequired = false)]
        [global::System.ComponentModel.DefaultValue("")]
        public string StartAt
        {
            get { return __pbn__StartAt ?? ""; }
            set { __pbn__StartAt = value; }
        }

        public bool ShouldSerializeStartAt() => __pbn__StartAt != null;
        public void ResetStartAt() => __pbn__StartAt = null;

        [ProtoMember(7, Name = @"EndAt", IsRequired = false)]
        [global::System.ComponentModel.DefaultValue("")]
        public string EndAt
        {
            get { return __pbn__EndAt ?? ""; }
            set { __pbn__EndAt = value; }
        }

        public bool ShouldSerializeEndAt() => __pbn__EndAt != null;
        public void ResetEndAt() => __pbn__EndAt = null;

        [ProtoMember(8, Name = @"IsActive", IsRequired = false)]
        public bool IsActive
        {
            // Unset reads false, so a missing field 8 and an explicit false look the same unless
            // ShouldSerializeIsActive is checked.
            get { return __pbn__IsActive ?? default(bool); }
            set { __pbn__IsActive = value; }
        }

        public bool ShouldSerializeIsActive() => __pbn__IsActive != null;
        public void ResetIsActive() => __pbn__IsActive = null;

        [ProtoMember(9, Name = @"IsScheduled", IsRequired = false)]
        public bool IsScheduled
        {
            // Same presence rule as IsActive: false is returned both when the flag was sent as
            // false and when it was not sent at all.
            get { return __pbn__IsScheduled ?? default(bool); }
            set { __pbn__IsScheduled = value; }
        }

        public bool ShouldSerializeIsScheduled() => __pbn__IsScheduled != null;
        public void ResetIsScheduled() => __pbn__IsScheduled = null;

        [ProtoMember(10, Name = @"PinCode", IsRequired = false)]
        [global::System.ComponentModel.DefaultValue("")]
        public string PinCode
        {
            get { return __pbn__PinCode ?? ""; }
            set { __pbn__PinCode = value; }
        }

        public bool ShouldSerializePinCode() => __pbn__PinCode != null;
        public void ResetPinCode() => __pbn__PinCode = null;

        [ProtoMember(11, Name = @"ScheduleID", IsRequired = false)]
        public int ScheduleID
        {
            get { return __pbn__ScheduleID ?? default(int); }
            set { __pbn__ScheduleID = value; }
        }

        public bool ShouldSerializeScheduleID() => __pbn__ScheduleID != null;
        public void ResetScheduleID() => __pbn__ScheduleID = null;

        [ProtoMember(12, Name = @"Cancelled", IsRequired = false)]
        public bool Cancelled
        {
            get { return __pbn__Cancelled ?? default(bool); }
            set { __pbn__Cancelled = value; }
        }

        public bool ShouldSerializeCancelled() => __pbn__Cancelled != null;
        public void ResetCancelled() => __pbn__Cancelled = null;

        [ProtoMember(13, Name = @"DisableUserInteractions", IsRequired = false)]
        public bool DisableUserInteractions
        {
            get { return __pbn__DisableUserInteractions ?? default(bool); }
            set { __pbn__DisableUserInteractions = value; }
        }

        public bool ShouldSerializeDisableUserInteractions() => __pbn__DisableUserInteractions != null;
        public void ResetDisableUserInteractions() => __pbn__DisableUserInteractions = null;

        [ProtoMember(14, Name = @"Type", IsRequired = false)]
        [global::System.ComponentModel.DefaultValue(MeetingType.AudioConference)]
        public MeetingType Type
        {
            // The fallback here is AudioConference rather than the enum's zero value. A reader
            // that receives no field 14 therefore sees AudioConference.
            get { return __pbn__Type ?? MeetingType.AudioConference; }
            set { __pbn__Type = value; }
        }

        public bool ShouldSerializeType() => __pbn__Type != null;
        public void ResetType() => __pbn__Type = null;

        /// <summary>
        /// Uses the same ConferenceParticipants type as Participants but sits on field 15. Like
        /// that field, it is null whenever the sender omitted it.
        /// </summary>
        [ProtoMember(15, Name = @"webMeetingParticipants", IsRequired = false)]
        public ConferenceParticipants webMeetingParticipants { get; set; }

        [ProtoMember(16, Name = @"OwnedBy", IsRequired = false)]
        [global::System.ComponentModel.DefaultValue("")]
        public string OwnedBy
        {
            // Reads an empty string when unset, like the other text fields, so an empty OwnedBy
            // does not show whether the owner was sent.
            get { return __pbn__OwnedBy ?? ""; }
            set { __pbn__OwnedBy = value; }
        }

        public bool ShouldSerializeOwnedBy() => __pbn__OwnedBy != null;
        public void ResetOwnedBy() => __pbn__OwnedBy = null;
    }

    /// <summary>
    /// Request message for a scheduled conference. It carries the schedule's times, text,
    /// moderators, PIN, invite e-mail data, participants and calendar type, plus a DeleteSchedule
    /// flag and an optional nested web-meeting state.
    /// </summary>
    [ProtoContract]
    public class RequestUpsertScheduledConference : IExtensible
    {
        private IExtension __pbn__extensionData;
        /// <summary>
        /// Nullable, so a request can carry no Id at all. The property then reads 0, and
        /// ShouldSerializeId returns false, so field 1 is not sent.
        /// </summary>
        private global::System.Nullable<int> __pbn__Id;
        private string __pbn__StartAtUTC;
        private string __pbn__EndAtUTC;
        private string __pbn__Name;
        private string __pbn__Description;
        private string __pbn__Moderators;
        private global::System.Nullable<bool> __pbn__DisableUserInteractions;
        private string __pbn__ConferencePIN;
        private string __pbn__ExternalNumberOfConference;
        private string __pbn__Emails;
        private string __pbn__EmailBody;
        private global::System.Nullable<bool> __pbn__DeleteSchedule;
        private string __pbn__InternalParticipants;
        private string __pbn__CallToExternalNumbers;
        private global::System.Nullable<CalendarServiceType> __pbn__CalendarType;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        [ProtoMember(1, Name = @"Id", IsRequired = false)]
        public int Id
        {
            get { return __pbn__Id ?? default(int); }
            set { __pbn__Id = value; }
        }

        public bool ShouldSerializeId() => __pbn__Id != null;
        public void ResetId() => __pbn__Id = null;

        [ProtoMember(2, Name = @"StartAtUTC", IsRequired = false)]
        [global::System.ComponentModel.DefaultValue("")]
        public string StartAtUTC
        {
            // Times are carried as plain strings. Nothing here checks or parses their format, so
            // any string, including an empty one, is accepted and sent as is.
            get { return __pbn__StartAtUTC ?? ""; }
            set { __pbn__StartAtUTC = value; }
        }

        public bool ShouldSerializeStartAtUTC() => __pbn__StartAtUTC != null;
        public void ResetStartAtUTC() => __pbn__StartAtUTC = null;

        [ProtoMember(3, Name = @"EndAtUTC", IsRequired = false)]
        [global::System.ComponentModel.DefaultValue("")]
        public string EndAtUTC
        {
            get { return __pbn__EndAtUTC ?? ""; }
            set { __pbn__EndAtUTC = value; }
        }

        public bool ShouldSerializeEndAtUTC() => __pbn__EndAtUTC != null;
        public void ResetEndAtUTC() => __pbn__EndAtUTC = null;

        [ProtoMember(4, Name = @"Name", IsRequired = false)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Name
        {
            get { return __pbn__Name ?? ""; }
            set { __pbn__Name = value; }
        }

        public bool ShouldSerializeName() => __pbn__Name != null;
        public void ResetName() => __pbn__Name = null;

        [ProtoMember(5, Name = @"Description", IsRequired = false)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Description
        {
            get { return __pbn__Description ?? ""; }
            set { __pbn__Description = value; }
        }

        public bool ShouldSerializeDescription() => __pbn__Description != null;
        public void ResetDescription() => __pbn__Description = null;

        [ProtoMember(6, Name = @"Moderators", IsRequired = false)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Moderators
        {
            // One string field rather than a repeated field. Any splitting into several moderators
            // would have to happen outside this class.
            get { return __pbn__Moderators ?? ""; }
            set { __pbn__Moderators = value; }
        }

        public bool ShouldSerializeModerators() => __pbn__Moderators != null;
        public void ResetModerators() => __pbn__Moderators = null;

        [ProtoMember(7, Name = @"DisableUserInteractions", IsRequired = false)]
        public bool DisableUserInteractions
        {
            // Unset reads false, and ShouldSerializeDisableUserInteractions returns false, so
            // field 7 is only written after an explicit assignment of either value.
            get { return __pbn__DisableUserInteractions ?? default(bool); }
            set { __pbn__DisableUserInteractions = value; }
        }

        public bool ShouldSerializeDisableUserInteractions() => __pbn__DisableUserInteractions != null;
        public void ResetDisableUserInteractions() => __pbn__DisableUserInteractions = null;

        [ProtoMember(8, Name = @"ConferencePIN", IsRequired = false)]
        [global::System.ComponentModel.DefaultValue("")]
        public string ConferencePIN
        {
            get { return __pbn__ConferencePIN ?? ""; }
            set { __pbn__ConferencePIN = value; }
        }

        public bool ShouldSerializeConferencePIN() => __pbn__ConferencePIN != null;
        public void ResetConferencePIN() => __pbn__ConferencePIN = null;

        [ProtoMember(9, Name = @"ExternalNumberOfConference", IsRequired = false)]
        [global::System.ComponentModel.DefaultValue("")]
        public string ExternalNumberOfConference
        {
            get { return __pbn__ExternalNumberOfConference ?? ""; }
            set { __pbn__ExternalNumberOfConference = value; }
        }

        public bool ShouldSerializeExternalNumberOfConference() => __pbn__ExternalNumberOfConference != null;
        public void ResetExternalNumberOfConference() => __pbn__ExternalNumberOfConference = null;

        [ProtoMember(10, Name = @"Emails", IsRequired = false)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Emails
        {
            get { return __pbn__Emails ?? ""; }
            set { __pbn__Emails = value; }
        }

        public bool ShouldSerializeEmails() => __pbn__Emails != null;
        public void ResetEmails() => __pbn__Emails = null;

        [ProtoMember(11, Name = @"EmailBody", IsRequired = false)]
        [global::System.ComponentModel.DefaultValue("")]
        public string EmailBody
        {
            get { return __pbn__EmailBody ?? ""; }
            set { __pbn__EmailBody = value; }
        }

        public bool ShouldSerializeEmailBody() => __pbn__EmailBody != null;
        public void ResetEmailBody() => __pbn__EmailBody = null;

        [ProtoMember(12, Name = @"DeleteSchedule", IsRequired = false)]
        public bool DeleteSchedule
        {
            // Boolean like the others. An unset DeleteSchedule reads false, and field 12 is left
            // off the wire until a value is assigned.
            get { return __pbn__DeleteSchedule ?? default(bool); }
            set { __pbn__DeleteSchedule = value; }
        }

        public bool ShouldSerializeDeleteSchedule() => __pbn__DeleteSchedule != null;
        public void ResetDeleteSchedule() => __pbn__DeleteSchedule = null;

        [ProtoMember(13, Name = @"InternalParticipants", IsRequired = false)]
        [global::System.ComponentModel.DefaultValue("")]
        public string InternalParticipants
        {
            get { return __pbn__InternalParticipants ?? ""; }
            set { __pbn__InternalParticipants = value; }
        }

        public bool ShouldSerializeInternalParticipants() => __pbn__InternalParticipants != null;
        public void ResetInternalParticipants() => __pbn__InternalParticipants = null;

        [ProtoMember(14, Name = @"CallToExternalNumbers", IsRequired = false)]
        [global::System.ComponentModel.DefaultValue("")]
        public string CallToExternalNumbers
        {
            get { return __pbn__CallToExternalNumbers ?? ""; }
            set { __pbn__CallToExternalNumbers = value; }
        }

        public bool ShouldSerializeCallToExternalNumbers() => __pbn__CallToExternalNumbers != null;
        public void ResetCallToExternalNumbers() => __pbn__CallToExternalNumbers = null;

        [ProtoMember(15, Name = @"CalendarType", IsRequired = false)]
        [global::System.ComponentModel.DefaultValue(CalendarServiceType.NoService)]
        public CalendarServiceType CalendarType
        {
            // Unset reads NoService. Assigning NoService explicitly still makes
            // ShouldSerializeCalendarType true, so field 15 is written with that value.
            get { return __pbn__CalendarType ?? CalendarServiceType.NoService; }
            set { __pbn__CalendarType = value; }
        }

        public bool ShouldSerializeCalendarType() => __pbn__CalendarType != null;
        public void ResetCalendarType() => __pbn__CalendarType = null;

        /// <summary>
        /// Optional nested WebMeetingState on field 16. It stays null unless assigned or received,
        /// and a null value is not serialized.
        /// </summary>
        [ProtoMember(16, Name = @"webMeetingScheduleState", IsRequired = false)]
        public WebMeetingState webMeetingScheduleState { get; set; }
    }

    /// <summary>
    /// One participant entry. Action, moderator flag and text fields each carry their own presence
    /// state through the nullable backing fields.
    /// </summary>
    [ProtoContract]
    public class WebMeetingParticipant : IExtensible
    {
        private IExtension __pbn__extensionData;
        private global::System.Nullable<ActionType> __pbn__Action;
        private string __pbn__Key;
        private string __pbn__Name;
        private string __pbn__Email;
        private global::System.Nullable<bool> __pbn__Moderator;
        private string __pbn__ExtensionNumber;
        private string __pbn__NotificationStatus;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        [ProtoMember(1, Name = @"Action", IsRequired = false)]
        [global::System.ComponentModel.DefaultValue(ActionType.NoUpdates)]
        public ActionType Action
        {
            // An unset Action reads NoUpdates and is not written, the same pattern as in
            // ConferenceState.
            get { return __pbn__Action ?? ActionType.NoUpdates; }
            set { __pbn__Action = value; }
        }

        public bool ShouldSerializeAction() => __pbn__Action != null;
        public void ResetAction() => __pbn__Action = null;

        [ProtoMember(2, Name = @"Key", IsRequired = false)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Key
        {
            // Unset Key reads as an empty string, so an empty Key cannot be told apart from a
            // missing one without calling ShouldSerializeKey.
            get { return __pbn__Key ?? ""; }
            set { __pbn__Key = value; }
        }

        public bool ShouldSerializeKey() => __pbn__Key != null;
        public void ResetKey() => __pbn__Key = null;

        [ProtoMember(3, Name = @"Name", IsRequired = false)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Name
        {
            get { return __pbn__Name ?? ""; }
            set { __pbn__Name = value; }
        }

        public bool ShouldSerializeName() => __pbn__Name != null;
        public void ResetName() => __pbn__Name = null;

        [ProtoMember(4, Name = @"Email", IsRequired = false)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Email
        {
            get { return __pbn__Email ?? ""; }
            set { __pbn__Email = value; }
        }

        public bool ShouldSerializeEmail() => __pbn__Email != null;
        public void ResetEmail() => __pbn__Email = null;

        [ProtoMember(5, Name = @"Moderator", IsRequired = false)]
        public bool Moderator
        {
            // Reads false both when Moderator was never set and when it was set to false.
            // ShouldSerializeModerator is the only way to tell the two apart.
            get { return __pbn__Moderator ?? default(bool); }
            set { __pbn__Moderator = value; }
        }

        public bool ShouldSerializeModerator() => __pbn__Moderator != null;
        public void ResetModerator() => __pbn__Moderator = null;

        [ProtoMember(6, Name = @"ExtensionNumber", IsRequired = false)]
        [global::System.ComponentModel.DefaultValue("")]
        public string ExtensionNumber
        {
            // Kept as a string, so leading zeros or other characters in the value are preserved
            // exactly as assigned.
            get { return __pbn__ExtensionNumber ?? ""; }
            set { __pbn__ExtensionNumber = value; }
        }

        public bool ShouldSerializeExtensionNumber() => __pbn__ExtensionNumber != null;
        public void ResetExtensionNumber() => __pbn__ExtensionNumber = null;

        [ProtoMember(7, Name = @"NotificationStatus", IsRequired = false)]
        [global::System.ComponentModel.DefaultValue("")]
        public string NotificationStatus
        {
            get { return __pbn__NotificationStatus ?? ""; }
            set { __pbn__NotificationStatus = value; }
        }

        public bool ShouldSerializeNotificationStatus() => __pbn__NotificationStatus != null;
        public void ResetNotificationStatus() => __pbn__NotificationStatus = null;
    }

    /// <summary>
    /// Wrapper pairing an Action with a repeated list of WebMeetingState messages under field 2.
    /// </summary>
    [ProtoContract]
    public class WebMeetings : IExtensible
    {
        private IExtension __pbn__extensionData;
        private global::System.Nullable<ActionType> __pbn__Action;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        [ProtoMember(1, Name = @"Action", IsRequired = false)]
        [global::System.ComponentModel.DefaultValue(ActionType.NoUpdates)]
        public ActionType Action
        {
            // Unset Action reads NoUpdates and stays off the wire until assigned.
            get { return __pbn__Action ?? ActionType.NoUpdates; }
            set { __pbn__Action = value; }
        }

        public bool ShouldSerializeAction() => __pbn__Action != null;
        public void ResetAction() => __pbn__Action = null;

        /// <summary>
        /// Get-only and created with the object, so Items is never null. On deserialization
        /// protobuf-net adds elements to this existing list, and an empty list writes no field 2
        /// entries at all.
        /// </summary>
        [ProtoMember(2, Name = @"Items")]
        public global::System.Collections.Generic.List<WebMeetingState> Items { get; } = new global::System.Collections.Generic.List<WebMeetingState>();
    }

    /// <summary>
    /// Same shape as WebMeetings, but its repeated field holds WebMeetingParticipant entries.
    /// </summary>
    [ProtoContract]
    public class WebMeetingParticipants : IExtensible
    {
        private IExtension __pbn__extensionData;
        private global::System.Nullable<ActionType> __pbn__Action;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        [ProtoMember(1, Name = @"Action", IsRequired = false)]
        [global::System.ComponentModel.DefaultValue(ActionType.NoUpdates)]
        public ActionType Action
        {
            get { return __pbn__Action ?? ActionType.NoUpdates; }
            set { __pbn__Action = value; }
        }

        public bool ShouldSerializeAction() => __pbn__Action != null;
        public void ResetAction() => __pbn__Action = null;

        /// <summary>
        /// Never null because it is created up front. Callers fill it with Add, since the property
        /// has no setter.
        /// </summary>
        [ProtoMember(2, Name = @"Items")]
        public global::System.Collections.Generic.List<WebMeetingParticipant> Items { get; } = new global::System.Collections.Generic.List<WebMeetingParticipant>();
    }

    /// <summary>
    /// Request with no declared fields. Unless extension data was stored, it encodes to an empty
    /// message, so sending it carries no information beyond its type.
    /// </summary>
    [ProtoContract]
    public class RequestGetWebMeetings : IExtensible
    {
        /// <summary>
        /// The only state this message holds: storage for any fields it receives that it does not
        /// declare.
        /// </summary>
        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
