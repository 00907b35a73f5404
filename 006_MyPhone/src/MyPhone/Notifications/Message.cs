/*
 * Defines protobuf-net message contracts for chat bot group settings, chat template categories,
 * languages and templates, meeting detail queries, and CRM contact paging and search. Most scalar
 * members follow one pattern: a nullable backing field records whether a value was ever assigned,
 * the getter substitutes zero, false, the enum's zero value or an empty string when it was not,
 * and ShouldSerializeX and ResetX expose and clear that state for the serializer. Collections are
 * get-only lists created with the object, so deserialization adds items to them rather than
 * replacing them. Each class keeps fields it does not declare in an extension store, so they
 * survive a read and rewrite. Several classes nest others: update requests wrap a category or
 * template together with an action, and response types carry lists of the item types.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using System.ComponentModel;

namespace MyPhone.Notifications
{
    #region Chat

    #region Chat_Bots
    /// <summary>
    /// Carries the InteractionDetails items under tag 1; the list is the only declared member.
    /// </summary>
    [ProtoContract]
    public class ResponsePreviousInteractions : IExtensible
    {
        /// <summary>
        /// The list is created with the object and has no setter, so it is never null: a message
        /// with no entries leaves it empty, and protobuf-net fills it by adding each item it reads.
        /// </summary>
        [ProtoMember(1)]
        public System.Collections.Generic.List<InteractionDetails> Interactions { get; } = new System.Collections.Generic.List<InteractionDetails>();
        #region IExtensible
        /// <summary>
        /// Holds fields read from the wire that this class does not declare; it stays null until
        /// the store is first needed.
        /// </summary>
        private ProtoBuf.IExtension __pbn__extensionData;
        /// <summary>
        /// Explicit interface member that protobuf-net calls to reach the store in the field above;
        /// the helper creates the store on demand only when createIfMissing is true.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        #endregion

    }

    /// <summary>
    /// Describes a change to one group, addressed by IdGroup: name, language, current hours mode,
    /// an operator destination and prompt for each of the opened, break, closed and custom modes,
    /// and a flag to switch off each prompt. Tags 1 to 17 are the wire contract, so renumbering a
    /// member breaks exchange with any peer built on the old numbers.
    /// </summary>
    [ProtoContract]
    public class RequestUpdateGroup : IExtensible
    {
        /// <summary>
        /// Null means IdGroup was never assigned. Example: on a new instance IdGroup reads 0 and
        /// ShouldSerializeIdGroup is false; after IdGroup = 0 it still reads 0 but
        /// ShouldSerializeIdGroup is true, which is the only way to tell an explicit zero from an
        /// unset one.
        /// </summary>
        int? __pbn__IdGroup;
        [ProtoMember(1)]
        public int IdGroup
        {
            get { return __pbn__IdGroup ?? default(int); }
            set { __pbn__IdGroup = value; }
        }
        /// <summary>
        /// protobuf-net consults this method to decide whether to write the field, so presence
        /// rather than value decides what goes on the wire.
        /// </summary>
        public bool ShouldSerializeIdGroup() => __pbn__IdGroup != null;
        /// <summary>
        /// Returns the member to its unset state; the getter then reads 0 again and the field is no
        /// longer reported for writing.
        /// </summary>
        public void ResetIdGroup() => __pbn__IdGroup = null;

        string __pbn__Name;
        [DefaultValue("")]
        [ProtoMember(2)]
        public string Name
        {
            // The empty-string fallback means callers never read null. Assigning an empty string
            // marks Name as set, while assigning null through the setter restores the unset state.
            get { return __pbn__Name ?? ""; }
            set { __pbn__Name = value; }
        }
        public bool ShouldSerializeName() => __pbn__Name != null;
        public void ResetName() => __pbn__Name = null;

        string __pbn__Language;
        [DefaultValue("")]
        [ProtoMember(3)]
        public string Language
        {
            get { return __pbn__Language ?? ""; }
            set { __pbn__Language = value; }
        }
        public bool ShouldSerializeLanguage() => __pbn__Language != null;
        public void ResetLanguage() => __pbn__Language = null;

        GroupHoursMode? __pbn__CurrentGroupHours;
        /// <summary>
        /// When unset, the getter returns default(GroupHoursMode), the enum's zero value; the
        /// DefaultValue attribute names GHMDefault separately.
        /// </summary>
        [DefaultValue(GroupHoursMode.GHMDefault)]
        [ProtoMember(4)]
        public GroupHoursMode CurrentGroupHours
        {
            get { return __pbn__CurrentGroupHours ?? default(GroupHoursMode); }
            set { __pbn__CurrentGroupHours = value; }
        }
        public bool ShouldSerializeCurrentGroupHours() => __pbn__CurrentGroupHours != null;
        public void ResetCurrentGroupHours() => __pbn__CurrentGroupHours = null;

        /// <summary>
        /// Plain auto-property with no presence tracking and no ShouldSerialize method; if never
        /// assigned it holds default(DateTime), 0001-01-01 00:00:00.
        /// </summary>
        [ProtoMember(5)]
        public DateTime OverrideExpiresAt { get; set; }

        /// <summary>
        /// Nested message reference, null until assigned; the same holds for the break, closed and
        /// custom destinations below.
        /// </summary>
        [ProtoMember(6)]
        public ForwardDestination OpenedHoursOperator { get; set; }

        [ProtoMember(7)]
        public ForwardDestination BreakTimeOperator { get; set; }

        [ProtoMember(8)]
        public ForwardDestination ClosedHoursOperator { get; set; }

        [ProtoMember(9)]
        public ForwardDestination CustomOperator { get; set; }

        /// <summary>
        /// Each mode has its own prompt text with the same empty-string fallback and presence
        /// tracking as Name.
        /// </summary>
        string __pbn__OpenedHoursPrompt;
        [DefaultValue("")]
        [ProtoMember(10)]
        public string OpenedHoursPrompt
        {
            get { return __pbn__OpenedHoursPrompt ?? ""; }
            set { __pbn__OpenedHoursPrompt = value; }
        }
        public bool ShouldSerializeOpenedHoursPrompt() => __pbn__OpenedHoursPrompt != null;
        public void ResetOpenedHoursPrompt() => __pbn__OpenedHoursPrompt = null;

        string __pbn__ClosedHoursPrompt;
        [DefaultValue("")]
        [ProtoMember(11)]
        public string ClosedHoursPrompt
        {
            get { return __pbn__ClosedHoursPrompt ?? ""; }
            set { __pbn__ClosedHoursPrompt = value; }
        }
        public bool ShouldSerializeClosedHoursPrompt() => __pbn__ClosedHoursPrompt != null;
        public void ResetClosedHoursPrompt() => __pbn__ClosedHoursPrompt = null;

        string __pbn__BreakTimePrompt;
        [DefaultValue("")]
        [ProtoMember(12)]
        public string BreakTimePrompt
        {
            get { return __pbn__BreakTimePrompt ?? ""; }
            set { __pbn__BreakTimePrompt = value; }
        }
        public bool ShouldSerializeBreakTimePrompt() => __pbn__BreakTimePrompt != null;
        public void ResetBreakTimePrompt() => __pbn__BreakTimePrompt = null;

        string __pbn__CustomPrompt;
        [DefaultValue("")]
        [ProtoMember(13)]
        public string CustomPrompt
        {
            get { return __pbn__CustomPrompt ?? ""; }
            set { __pbn__CustomPrompt = value; }
        }
        public bool ShouldSerializeCustomPrompt() => __pbn__CustomPrompt != null;
        public void ResetCustomPrompt() => __pbn__CustomPrompt = null;


        /// <summary>
        /// Unset reads as false, so the getter cannot tell an explicit false from no value;
        /// ShouldSerializeDisableCustomPrompt makes that distinction.
        /// </summary>
        bool? __pbn__DisableCustomPrompt;
        [ProtoMember(14)]
        public bool DisableCustomPrompt
        {
            get { return __pbn__DisableCustomPrompt ?? default(bool); }
            set { __pbn__DisableCustomPrompt = value; }
        }
        public bool ShouldSerializeDisableCustomPrompt() => __pbn__DisableCustomPrompt != null;
        public void ResetDisableCustomPrompt() => __pbn__DisableCustomPrompt = null;

        bool? __pbn__DisableOpenedHoursPrompt;
        [ProtoMember(15)]
        public bool DisableOpenedHoursPrompt
        {
            get { return __pbn__DisableOpenedHoursPrompt ?? default(bool); }
            set { __pbn__DisableOpenedHoursPrompt = value; }
        }
        public bool ShouldSerializeDisableOpenedHoursPrompt() => __pbn__DisableOpenedHoursPrompt != null;
        public void ResetDisableOpenedHoursPrompt() => __pbn__DisableOpenedHoursPrompt = null;

        bool? __pbn__DisableClosedHoursPrompt;
        [ProtoMember(16)]
        public bool DisableClosedHoursPrompt
        {
            get { return __pbn__DisableClosedHoursPrompt ?? default(bool); }
            set { __pbn__DisableClosedHoursPrompt = value; }
        }

        /// <summary>
        /// Same presence pattern as the other flags: true only once a value, including false, has
        /// been assigned.
        /// </summary>
        public bool ShouldSerializeDisableClosedHoursPrompt() => __pbn__DisableClosedHoursPrompt != null;
        public void ResetDisableClosedHoursPrompt() => __pbn__DisableClosedHoursPrompt = null;


        bool? __pbn__DisableBreakTimePrompt;
        [ProtoMember(17)]
        public bool DisableBreakTimePrompt
        {
            get { return __pbn__DisableBreakTimePrompt ?? default(bool); }
            set { __pbn__DisableBreakTimePrompt = value; }
        }
        public bool ShouldSerializeDisableBreakTimePrompt() => __pbn__DisableBreakTimePrompt != null;
        public void ResetDisableBreakTimePrompt() => __pbn__DisableBreakTimePrompt = null;


        
        #region IExtensible
        /// <summary>
        /// Extension store for this message, used the same way as in every other class here.
        /// </summary>
        private ProtoBuf.IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        #endregion
    }
    #endregion

    #region ChatTemplates
    /// <summary>
    /// Asks for template categories, carrying a single OwnerDn string under tag 1.
    /// </summary>
    [ProtoContract]
    public class RequestGetChatTemplateCategories : IExtensible
    {
        /// <summary>
        /// Unset reads as an empty string; ShouldSerializeOwnerDn is true only once a value has
        /// been assigned, even an empty one.
        /// </summary>
        string __pbn__OwnerDn;
        [DefaultValue("")]
        [ProtoMember(1)]
        public string OwnerDn
        {
            get { return __pbn__OwnerDn ?? ""; }
            set { __pbn__OwnerDn = value; }
        }
        public bool ShouldSerializeOwnerDn() => __pbn__OwnerDn != null;
        public void ResetOwnerDn() => __pbn__OwnerDn = null;

        #region IExtensible
        private ProtoBuf.IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        #endregion
    }

    /// <summary>
    /// Returns categories as a list that is never null and is empty when none arrive.
    /// </summary>
    [ProtoContract]
    public class ResponseGetChatTemplateCategories : IExtensible
    {
        [ProtoMember(1)]
        public System.Collections.Generic.List<ChatTemplateCategory> Categories { get; } = new System.Collections.Generic.List<ChatTemplateCategory>();

        #region IExtensible
        private ProtoBuf.IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        #endregion
    }

    /// <summary>
    /// One template category: Id, Name, OwnerDn and OrderIndex, each with presence tracking. It is
    /// the item type of ResponseGetChatTemplateCategories and is nested inside
    /// RequestUpdateCategory.
    /// </summary>
    [ProtoContract]
    public class ChatTemplateCategory : IExtensible
    {
        /// <summary>
        /// Id reads 0 until assigned, so code that must tell an unset Id from a real 0 needs
        /// ShouldSerializeId.
        /// </summary>
        int? __pbn__Id;
        [ProtoMember(1)]
        public int Id
        {
            get { return __pbn__Id ?? default(int); }
            set { __pbn__Id = value; }
        }
        public bool ShouldSerializeId() => __pbn__Id != null;
        public void ResetId() => __pbn__Id = null;

        string __pbn__Name;
        [DefaultValue("")]
        [ProtoMember(2)]
        public string Name
        {
            get { return __pbn__Name ?? ""; }
            set { __pbn__Name = value; }
        }
        public bool ShouldSerializeName() => __pbn__Name != null;
        public void ResetName() => __pbn__Name = null;

        string __pbn__OwnerDn;
        [DefaultValue("")]
        [ProtoMember(3)]
        public string OwnerDn
        {
            get { return __pbn__OwnerDn ?? ""; }
            set { __pbn__OwnerDn = value; }
        }
        public bool ShouldSerializeOwnerDn() => __pbn__OwnerDn != null;
        public void ResetOwnerDn() => __pbn__OwnerDn = null;

        /// <summary>
        /// OrderIndex reads 0 when unset; a category whose index was never assigned therefore reads
        /// the same as one explicitly given index 0.
        /// </summary>
        int? __pbn__OrderIndex;
        [ProtoMember(4)]
        public int OrderIndex
        {
            get { return __pbn__OrderIndex ?? default(int); }
            set { __pbn__OrderIndex = value; }
        }
        public bool ShouldSerializeOrderIndex() => __pbn__OrderIndex != null;
        public void ResetOrderIndex() => __pbn__OrderIndex = null;
        #region IExtensible
        private ProtoBuf.IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        #endregion
    }

    /// <summary>
    /// Pairs an ActionType with the category it applies to; the action and the category each sit
    /// under their own tag.
    /// </summary>
    [ProtoContract]
    public class RequestUpdateCategory : IExtensible
    {
        /// <summary>
        /// When unset, the getter returns default(ActionType), the enum's zero value; the
        /// DefaultValue attribute names NoUpdates separately.
        /// </summary>
        ActionType? __pbn__Action;
        [DefaultValue(ActionType.NoUpdates)]
        [ProtoMember(1)]
        public ActionType Action
        {
            get { return __pbn__Action ?? default(ActionType); }
            set { __pbn__Action = value; }
        }
        public bool ShouldSerializeAction() => __pbn__Action != null;
        public void ResetAction() => __pbn__Action = null;


        /// <summary>
        /// Nested message reference, null until assigned, with no presence methods; its own fields
        /// keep their own presence state.
        /// </summary>
        [ProtoMember(2)]
        public ChatTemplateCategory Category { get; set; }
        #region IExtensible
        private ProtoBuf.IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        #endregion
    }

    /// <summary>
    /// Batches several category updates, each with its own Action, so one message can mix different
    /// actions across categories.
    /// </summary>
    [ProtoContract]
    public class RequestBulkUpdateCategory : IExtensible
    {
        [ProtoMember(1)]
        public System.Collections.Generic.List<RequestUpdateCategory> Categories { get; } = new System.Collections.Generic.List<RequestUpdateCategory>();

        #region IExtensible
        private ProtoBuf.IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        #endregion
    }
    /// <summary>
    /// Declares no fields, so the message type alone makes up the request; anything a peer sends is
    /// kept in the extension store.
    /// </summary>
    [ProtoContract]
    public class RequestGetChatTemplateLanguages : IExtensible
    {
        #region IExtensible
        private ProtoBuf.IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        #endregion
    }

    /// <summary>
    /// Returns the languages as a list that is never null and is empty when none arrive.
    /// </summary>
    [ProtoContract]
    public class ResponseGetChatTemplateLanguages : IExtensible
    {
        [ProtoMember(1)]
        public System.Collections.Generic.List<ChatTemplateLanguage> Languages { get; } = new System.Collections.Generic.List<ChatTemplateLanguage>();

        #region IExtensible
        private ProtoBuf.IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        #endregion
    }

    /// <summary>
    /// One template language: Id, Name, Locale and Icon, each with presence tracking; all three
    /// strings read empty when unset.
    /// </summary>
    [ProtoContract]
    public class ChatTemplateLanguage : IExtensible
    {
        int? __pbn__Id;
        [ProtoMember(1)]
        public int Id
        {
            get { return __pbn__Id ?? default(int); }
            set { __pbn__Id = value; }
        }
        public bool ShouldSerializeId() => __pbn__Id != null;
        public void ResetId() => __pbn__Id = null;

        string __pbn__Name;
        [DefaultValue("")]
        [ProtoMember(2)]
        public string Name
        {
            get { return __pbn__Name ?? ""; }
            set { __pbn__Name = value; }
        }
        public bool ShouldSerializeName() => __pbn__Name != null;
        public void ResetName() => __pbn__Name = null;

        /// <summary>
        /// Locale is stored as a plain string and never parsed or checked here.
        /// </summary>
        string __pbn__Locale;
        [DefaultValue("")]
        [ProtoMember(3)]
        public string Locale
        {
            get { return __pbn__Locale ?? ""; }
            set { __pbn__Locale = value; }
        }
        public bool ShouldSerializeLocale() => __pbn__Locale != null;
        public void ResetLocale() => __pbn__Locale = null;

        string __pbn__Icon;
        [DefaultValue("")]
        [ProtoMember(4)]
        public string Icon
        {
            get { return __pbn__Icon ?? ""; }
            set { __pbn__Icon = value; }
        }
        public bool ShouldSerializeIcon() => __pbn__Icon != null;
        public void ResetIcon() => __pbn__Icon = null;

        #region IExtensible
        private ProtoBuf.IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        #endregion
    }
    /// <summary>
    /// One template: its own Id, the category and language ids as plain ints, a Name and the
    /// Template text itself.
    /// </summary>
    [ProtoContract]
    public class ChatTemplate : IExtensible
    {
        int? __pbn__Id;
        [ProtoMember(1)]
        public int Id
        {
            get { return __pbn__Id ?? default(int); }
            set { __pbn__Id = value; }
        }
        public bool ShouldSerializeId() => __pbn__Id != null;
        public void ResetId() => __pbn__Id = null;

        /// <summary>
        /// IdCategory and IdLanguage read 0 when unset; use the ShouldSerialize methods to tell an
        /// explicit 0 from a missing value.
        /// </summary>
        int? __pbn__IdCategory;
        [ProtoMember(2)]
        public int IdCategory
        {
            get { return __pbn__IdCategory ?? default(int); }
            set { __pbn__IdCategory = value; }
        }
        public bool ShouldSerializeIdCategory() => __pbn__IdCategory != null;
        public void ResetIdCategory() => __pbn__IdCategory = null;

        int? __pbn__IdLanguage;
        [ProtoMember(3)]
        public int IdLanguage
        {
            get { return __pbn__IdLanguage ?? default(int); }
            set { __pbn__IdLanguage = value; }
        }
        public bool ShouldSerializeIdLanguage() => __pbn__IdLanguage != null;
        public void ResetIdLanguage() => __pbn__IdLanguage = null;

        string __pbn__Name;
        [DefaultValue("")]
        [ProtoMember(4)]
        public string Name
        {
            get { return __pbn__Name ?? ""; }
            set { __pbn__Name = value; }
        }
        public bool ShouldSerializeName() => __pbn__Name != null;
        public void ResetName() => __pbn__Name = null;

        /// <summary>
        /// The template body reads as an empty string when unset, so an empty read does not show
        /// whether a value was ever assigned.
        /// </summary>
        string __pbn__Template;
        [DefaultValue("")]
        [ProtoMember(5)]
        public string Template
        {
            get { return __pbn__Template ?? ""; }
            set { __pbn__Template = value; }
        }
        public bool ShouldSerializeTemplate() => __pbn__Template != null;
        public void ResetTemplate() => __pbn__Template = null;

        #region IExtensible
        private ProtoBuf.IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        #endregion
    }

    /// <summary>
    /// Asks for templates by IdCategory and IdLanguage; both read 0 when unset, and only the
    /// ShouldSerialize methods show whether each was given.
    /// </summary>
    [ProtoContract]
    public class RequestGetChatTemplates : IExtensible
    {
        int? __pbn__IdCategory;
        [ProtoMember(1)]
        public int IdCategory
        {
            get { return __pbn__IdCategory ?? default(int); }
            set { __pbn__IdCategory = value; }
        }
        public bool ShouldSerializeIdCategory() => __pbn__IdCategory != null;
        public void ResetIdCategory() => __pbn__IdCategory = null;

        int? __pbn__IdLanguage;
        [ProtoMember(2)]
        public int IdLanguage
        {
            get { return __pbn__IdLanguage ?? default(int); }
            set { __pbn__IdLanguage = value; }
        }
        public bool ShouldSerializeIdLanguage() => __pbn__IdLanguage != null;
        public void ResetIdLanguage() => __pbn__IdLanguage = null;

        #region IExtensible
        private ProtoBuf.IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        #endregion
    }

    /// <summary>
    /// Pairs an ActionType with one ChatTemplate in the same way RequestUpdateCategory does for
    /// categories.
    /// </summary>
    [ProtoContract]
    public class RequestUpdateChatTemplate : IExtensible
    {
        /// <summary>
        /// When unset, the getter returns the enum's zero value; the DefaultValue attribute names
        /// NoUpdates separately.
        /// </summary>
        ActionType? __pbn__Action;
        [DefaultValue(ActionType.NoUpdates)]
        [ProtoMember(1)]
        public ActionType Action
        {
            get { return __pbn__Action ?? default(ActionType); }
            set { __pbn__Action = value; }
        }
        public bool ShouldSerializeAction() => __pbn__Action != null;
        public void ResetAction() => __pbn__Action = null;

        /// <summary>
        /// Nested template, null until assigned.
        /// </summary>
        [ProtoMember(2)]
        public ChatTemplate Template { get; set; }
        #region IExtensible
        private ProtoBuf.IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        #endregion
    }

    /// <summary>
    /// Returns templates as a list that is never null and is empty when none arrive.
    /// </summary>
    [ProtoContract]
    public class ResponseGetChatTemplates : IExtensible
    {
        [ProtoMember(1)]
        public System.Collections.Generic.List<ChatTemplate> Templates { get; } = new System.Collections.Generic.List<ChatTemplate>();

        #region IExtensible
        private ProtoBuf.IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        #endregion
    }
    #endregion
    #endregion

    #region Meetings
    /// <summary>
    /// Asks for meetings by organizer extension within a StartDate to EndDate range.
    /// </summary>
    [ProtoContract]
    public class RequestGetMeetingDetails : IExtensible
    {
        string __pbn__OrganizerExtension;
        [DefaultValue("")]
        [ProtoMember(1)]
        public string OrganizerExtension
        {
            get { return __pbn__OrganizerExtension ?? ""; }
            set { __pbn__OrganizerExtension = value; }
        }
        public bool ShouldSerializeOrganizerExtension() => __pbn__OrganizerExtension != null;
        public void ResetOrganizerExtension() => __pbn__OrganizerExtension = null;

        /// <summary>
        /// Both dates are plain auto-properties with no presence tracking; an unassigned date holds
        /// default(DateTime).
        /// </summary>
        [ProtoMember(2)]
        public DateTime StartDate { get; set; }

        [ProtoMember(3)]
        public DateTime EndDate { get; set; }

        #region IExtensible
        private ProtoBuf.IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        #endregion
    }

    /// <summary>
    /// Returns its items typed as RequestPutWebMeetingReports2 messages, collected in a list that
    /// is never null.
    /// </summary>
    [ProtoContract]
    public class ResponseMeetingDetails : IExtensible
    {
        [ProtoMember(1)]
        public System.Collections.Generic.List<RequestPutWebMeetingReports2> MeetingDetails { get; } = new System.Collections.Generic.List<RequestPutWebMeetingReports2>();

        #region IExtensible
        private ProtoBuf.IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        #endregion
    }
    #endregion

    #region CRMIntegration
    /// <summary>
    /// Asks for one page of CRM contacts; PageNumber and PageSize read 0 when unset, and only the
    /// ShouldSerialize methods show whether each was given.
    /// </summary>
    [ProtoContract]
    public class RequestGetCrmContacts : IExtensible
    {
        int? __pbn__PageNumber;
        [ProtoMember(1)]
        public int PageNumber
        {
            get { return __pbn__PageNumber ?? default(int); }
            set { __pbn__PageNumber = value; }
        }
        public bool ShouldSerializePageNumber() => __pbn__PageNumber != null;
        public void ResetPageNumber() => __pbn__PageNumber = null;

        int? __pbn__PageSize;
        [ProtoMember(2)]
        public int PageSize
        {
            get { return __pbn__PageSize ?? default(int); }
            set { __pbn__PageSize = value; }
        }
        public bool ShouldSerializePageSize() => __pbn__PageSize != null;
        public void ResetPageSize() => __pbn__PageSize = null;

        #region IExtensible
        private ProtoBuf.IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        #endregion
    }

    /// <summary>
    /// Carries PageNumber and PageSize alongside the Contact entries, using the same presence
    /// pattern as the request.
    /// </summary>
    [ProtoContract]
    public class ResponseCrmContacts : IExtensible
    {
        int? __pbn__PageNumber;
        [ProtoMember(1)]
        public int PageNumber
        {
            get { return __pbn__PageNumber ?? default(int); }
            set { __pbn__PageNumber = value; }
        }
        public bool ShouldSerializePageNumber() => __pbn__PageNumber != null;
        public void ResetPageNumber() => __pbn__PageNumber = null;


        int? __pbn__PageSize;
        [ProtoMember(2)]
        public int PageSize
        {
            get { return __pbn__PageSize ?? default(int); }
            set { __pbn__PageSize = value; }
        }
        public bool ShouldSerializePageSize() => __pbn__PageSize != null;
        public void ResetPageSize() => __pbn__PageSize = null;

        /// <summary>
        /// Entries is created with the object and filled by adding each item read, so it is empty
        /// rather than null when no contacts arrive.
        /// </summary>
        [ProtoMember(3)]
        public System.Collections.Generic.List<Contact> Entries { get; } = new System.Collections.Generic.List<Contact>();

        #region IExtensible
        private ProtoBuf.IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        #endregion
    }

    
    /// <summary>
    /// Searches CRM contacts by InputString, with MaxContactCount as a second field.
    /// </summary>
    [ProtoContract]
    public class RequestSearchCrmContacts : IExtensible
    {
        string __pbn__InputString;
        [DefaultValue("")]
        [ProtoMember(1)]
        public string InputString
        {
            get { return __pbn__InputString ?? ""; }
            set { __pbn__InputString = value; }
        }
        public bool ShouldSerializeInputString() => __pbn__InputString != null;
        public void ResetInputString() => __pbn__InputString = null;


        /// <summary>
        /// MaxContactCount reads 0 when unset, the same value as an explicit 0;
        /// ShouldSerializeMaxContactCount tells the two apart.
        /// </summary>
        int? __pbn__MaxContactCount;
        [ProtoMember(2)]
        public int MaxContactCount
        {
            get { return __pbn__MaxContactCount ?? default(int); }
            set { __pbn__MaxContactCount = value; }
        }
        public bool ShouldSerializeMaxContactCount() => __pbn__MaxContactCount != null;
        public void ResetMaxContactCount() => __pbn__MaxContactCount = null;
        #region IExtensible
        private ProtoBuf.IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        #endregion
    }

    /// <summary>
    /// Returns matching contacts in a list that is never null and is empty when none are found.
    /// </summary>
    [ProtoContract]
    public class ResponseSearchCrmContacts : IExtensible
    {
        [ProtoMember(1)]
        public System.Collections.Generic.List<Contact> Entries { get; } = new System.Collections.Generic.List<Contact>();

        #region IExtensible
        private ProtoBuf.IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        #endregion
    }
    #endregion
}
