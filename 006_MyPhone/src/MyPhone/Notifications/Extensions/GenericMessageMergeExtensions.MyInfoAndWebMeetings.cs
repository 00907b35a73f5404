/*
 * Folds an incoming notification message into the state object already held for it and returns the
 * state as it stands after that message. Each Merge overload takes the current state as source and
 * the incoming message as msg. For types that carry an Action, msg.Action decides the result:
 * NoUpdates keeps source, FullUpdate takes msg whole, Updated builds a new object field by field,
 * and any other value keeps source. In a field-by-field build, a plain field comes from msg when
 * msg reports it as set and otherwise from source, while a nested message field calls the Merge
 * overload for its own type. The WebMeetings overload merges its Items list by Id and applies each
 * item's own Action, so one message can insert, update and delete meetings at once.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;


namespace MyPhone.Notifications.Extensions
{
	public static partial class GenericMessageMergeExtensions
	{
		/// <summary>
		/// Merges an extension-info delta into the held extension state. The result depends only on
		/// msg.Action, never on source.Action. For example, if msg.Action is Updated and msg sets
		/// only Dnd and MissedCallsCount, the result takes those two values from msg and every
		/// other field from source. The switch has no case for Inserted or Deleted, so those values
		/// keep source.
		/// </summary>
		public static global::MyPhone.Notifications.MyExtensionInfo Merge(this global::MyPhone.Notifications.MyExtensionInfo source, global::MyPhone.Notifications.MyExtensionInfo msg)
		{
			// Both checks run before the switch, so a null argument throws ArgumentNullException
			// even when msg.Action is NoUpdates and source would have been returned unchanged.
			ArgumentNullException.ThrowIfNull(source, nameof(source));
			ArgumentNullException.ThrowIfNull(msg, nameof(msg));

			switch(msg.Action)
			{
				case global::MyPhone.Notifications.ActionType.NoUpdates:
				{
					// Returns the caller's own source instance rather than a copy, so callers can
					// detect a no-op update by reference equality.
					return source;
				}
				case global::MyPhone.Notifications.ActionType.FullUpdate:
				{
					// A full update replaces the whole state with msg itself. Fields that msg
					// leaves unset do not fall back to source; they keep whatever msg holds.
					return msg;
				}
				case global::MyPhone.Notifications.ActionType.Updated:
				{
					// Fills a fresh instance so that neither source nor msg has its top-level
					// fields reassigned by this merge.
					var __r = new global::MyPhone.Notifications.MyExtensionInfo();
					// ShouldSerializeX reports whether msg carries field X. If it does, msg's
					// value wins. If it does not, source's value is kept. Every plain field below
					// follows this rule. The Action copied here is msg's when set, so the merged
					// result can itself be marked Updated instead of keeping source's Action.
					if (msg.ShouldSerializeAction()) __r.Action = msg.Action; else __r.Action = source.Action;
					if (msg.ShouldSerializeId()) __r.Id = msg.Id; else __r.Id = source.Id;
					if (msg.ShouldSerializeNumber()) __r.Number = msg.Number; else __r.Number = source.Number;
					if (msg.ShouldSerializeMobileNumber()) __r.MobileNumber = msg.MobileNumber; else __r.MobileNumber = source.MobileNumber;
					if (msg.ShouldSerializeEmail()) __r.Email = msg.Email; else __r.Email = source.Email;
					if (msg.ShouldSerializeQueueStatus()) __r.QueueStatus = msg.QueueStatus; else __r.QueueStatus = source.QueueStatus;
					if (msg.ShouldSerializeFirstName()) __r.FirstName = msg.FirstName; else __r.FirstName = source.FirstName;
					if (msg.ShouldSerializeLastName()) __r.LastName = msg.LastName; else __r.LastName = source.LastName;
					// Nested message fields use a three-way rule. A null on msg's side keeps
					// source's value. A null on source's side takes msg's value whole. When both
					// sides are present, the overload for the field's type is called, and that
					// overload may in turn switch on the nested message's own Action.
					if (msg.ActiveDevices is not null) { if (source.ActiveDevices is not null) __r.ActiveDevices = Merge(source.ActiveDevices, msg.ActiveDevices);else __r.ActiveDevices = msg.ActiveDevices; } else __r.ActiveDevices = source.ActiveDevices;
					if (msg.ShouldSerializeCurrentProfile()) __r.CurrentProfile = msg.CurrentProfile; else __r.CurrentProfile = source.CurrentProfile;
					if (msg.VoiceMailBox is not null) { if (source.VoiceMailBox is not null) __r.VoiceMailBox = Merge(source.VoiceMailBox, msg.VoiceMailBox);else __r.VoiceMailBox = msg.VoiceMailBox; } else __r.VoiceMailBox = source.VoiceMailBox;
					if (msg.MyGroups is not null) { if (source.MyGroups is not null) __r.MyGroups = Merge(source.MyGroups, msg.MyGroups);else __r.MyGroups = msg.MyGroups; } else __r.MyGroups = source.MyGroups;
					if (msg.MyProfiles is not null) { if (source.MyProfiles is not null) __r.MyProfiles = Merge(source.MyProfiles, msg.MyProfiles);else __r.MyProfiles = msg.MyProfiles; } else __r.MyProfiles = source.MyProfiles;
					if (msg.ShouldSerializeDnd()) __r.Dnd = msg.Dnd; else __r.Dnd = source.Dnd;
					if (msg.MyCalls is not null) { if (source.MyCalls is not null) __r.MyCalls = Merge(source.MyCalls, msg.MyCalls);else __r.MyCalls = msg.MyCalls; } else __r.MyCalls = source.MyCalls;
					if (msg.ShouldSerializeOfficeHours()) __r.OfficeHours = msg.OfficeHours; else __r.OfficeHours = source.OfficeHours;
					if (msg.ShouldSerializeChatStatus()) __r.ChatStatus = msg.ChatStatus; else __r.ChatStatus = source.ChatStatus;
					if (msg.Connections is not null) { if (source.Connections is not null) __r.Connections = Merge(source.Connections, msg.Connections);else __r.Connections = msg.Connections; } else __r.Connections = source.Connections;
					if (msg.OtherConnections is not null) { if (source.OtherConnections is not null) __r.OtherConnections = Merge(source.OtherConnections, msg.OtherConnections);else __r.OtherConnections = msg.OtherConnections; } else __r.OtherConnections = source.OtherConnections;
					if (msg.PrivateConference is not null) { if (source.PrivateConference is not null) __r.PrivateConference = Merge(source.PrivateConference, msg.PrivateConference);else __r.PrivateConference = msg.PrivateConference; } else __r.PrivateConference = source.PrivateConference;
					if (msg.ShouldSerializeAllowEditFwRules()) __r.AllowEditFwRules = msg.AllowEditFwRules; else __r.AllowEditFwRules = source.AllowEditFwRules;
					if (msg.ShouldSerializeDeskphonePassword()) __r.DeskphonePassword = msg.DeskphonePassword; else __r.DeskphonePassword = source.DeskphonePassword;
					if (msg.ShouldSerializeMissedCallsCount()) __r.MissedCallsCount = msg.MissedCallsCount; else __r.MissedCallsCount = source.MissedCallsCount;
					if (msg.ShouldSerializeWebMeetingMD5Password()) __r.WebMeetingMD5Password = msg.WebMeetingMD5Password; else __r.WebMeetingMD5Password = source.WebMeetingMD5Password;
					if (msg.WebRtcInboundRules is not null) { if (source.WebRtcInboundRules is not null) __r.WebRtcInboundRules = Merge(source.WebRtcInboundRules, msg.WebRtcInboundRules);else __r.WebRtcInboundRules = msg.WebRtcInboundRules; } else __r.WebRtcInboundRules = source.WebRtcInboundRules;
					if (msg.ShouldSerializeHasCurrentProfileOverride()) __r.HasCurrentProfileOverride = msg.HasCurrentProfileOverride; else __r.HasCurrentProfileOverride = source.HasCurrentProfileOverride;
					if (msg.ShouldSerializeCurrentProfileOverride()) __r.CurrentProfileOverride = msg.CurrentProfileOverride; else __r.CurrentProfileOverride = source.CurrentProfileOverride;
					if (msg.OverrideExpiresAtUTCTime is not null) { if (source.OverrideExpiresAtUTCTime is not null) __r.OverrideExpiresAtUTCTime = Merge(source.OverrideExpiresAtUTCTime, msg.OverrideExpiresAtUTCTime);else __r.OverrideExpiresAtUTCTime = msg.OverrideExpiresAtUTCTime; } else __r.OverrideExpiresAtUTCTime = source.OverrideExpiresAtUTCTime;
					if (msg.ShouldSerializeOverrideCurrentStatus()) __r.OverrideCurrentStatus = msg.OverrideCurrentStatus; else __r.OverrideCurrentStatus = source.OverrideCurrentStatus;
					if (msg.ShouldSerializeOverrideAttachedData()) __r.OverrideAttachedData = msg.OverrideAttachedData; else __r.OverrideAttachedData = source.OverrideAttachedData;
					if (msg.ShouldSerializeSharedBlfs()) __r.SharedBlfs = msg.SharedBlfs; else __r.SharedBlfs = source.SharedBlfs;
					if (msg.ShouldSerializeQuickMeetingLink()) __r.QuickMeetingLink = msg.QuickMeetingLink; else __r.QuickMeetingLink = source.QuickMeetingLink;
					if (msg.ShouldSerializeWmFriendlyName()) __r.WmFriendlyName = msg.WmFriendlyName; else __r.WmFriendlyName = source.WmFriendlyName;
					if (msg.ShouldSerializeWmPrivateRooms()) __r.WmPrivateRooms = msg.WmPrivateRooms; else __r.WmPrivateRooms = source.WmPrivateRooms;
					if (msg.ShouldSerializeWmModerateParticipants()) __r.WmModerateParticipants = msg.WmModerateParticipants; else __r.WmModerateParticipants = source.WmModerateParticipants;
					if (msg.ShouldSerializeQuickMeetingOpenLink()) __r.QuickMeetingOpenLink = msg.QuickMeetingOpenLink; else __r.QuickMeetingOpenLink = source.QuickMeetingOpenLink;
					if (msg.ShouldSerializeContactImage()) __r.ContactImage = msg.ContactImage; else __r.ContactImage = source.ContactImage;
					if (msg.ShouldSerializeCanSeeRecordings()) __r.CanSeeRecordings = msg.CanSeeRecordings; else __r.CanSeeRecordings = source.CanSeeRecordings;
					if (msg.ShouldSerializeCanDeleteRecordings()) __r.CanDeleteRecordings = msg.CanDeleteRecordings; else __r.CanDeleteRecordings = source.CanDeleteRecordings;
					if (msg.ShouldSerializeProvLink()) __r.ProvLink = msg.ProvLink; else __r.ProvLink = source.ProvLink;
					if (msg.ShouldSerializeAllowControlOwnRecordings()) __r.AllowControlOwnRecordings = msg.AllowControlOwnRecordings; else __r.AllowControlOwnRecordings = source.AllowControlOwnRecordings;
					if (msg.Subscriptions is not null) { if (source.Subscriptions is not null) __r.Subscriptions = Merge(source.Subscriptions, msg.Subscriptions);else __r.Subscriptions = msg.Subscriptions; } else __r.Subscriptions = source.Subscriptions;
					if (msg.ShouldSerializeAllowWebrtcEndpoint()) __r.AllowWebrtcEndpoint = msg.AllowWebrtcEndpoint; else __r.AllowWebrtcEndpoint = source.AllowWebrtcEndpoint;
					if (msg.Settings is not null) { if (source.Settings is not null) __r.Settings = Merge(source.Settings, msg.Settings);else __r.Settings = msg.Settings; } else __r.Settings = source.Settings;
					if (msg.ActiveDids is not null) { if (source.ActiveDids is not null) __r.ActiveDids = Merge(source.ActiveDids, msg.ActiveDids);else __r.ActiveDids = msg.ActiveDids; } else __r.ActiveDids = source.ActiveDids;
					if (msg.ShouldSerializeLanguage()) __r.Language = msg.Language; else __r.Language = source.Language;
					if (msg.ShouldSerializeOffice365Enabled()) __r.Office365Enabled = msg.Office365Enabled; else __r.Office365Enabled = source.Office365Enabled;
					if (msg.ShouldSerializeHasExchangeLicense()) __r.HasExchangeLicense = msg.HasExchangeLicense; else __r.HasExchangeLicense = source.HasExchangeLicense;
					if (msg.MonitorExpiration is not null) { if (source.MonitorExpiration is not null) __r.MonitorExpiration = Merge(source.MonitorExpiration, msg.MonitorExpiration);else __r.MonitorExpiration = msg.MonitorExpiration; } else __r.MonitorExpiration = source.MonitorExpiration;
					if (msg.ShouldSerializeAgentSettings()) __r.AgentSettings = msg.AgentSettings; else __r.AgentSettings = source.AgentSettings;
					if (msg.ShouldSerializeTotalVmails()) __r.TotalVmails = msg.TotalVmails; else __r.TotalVmails = source.TotalVmails;
					if (msg.ShouldSerializeNewVmails()) __r.NewVmails = msg.NewVmails; else __r.NewVmails = source.NewVmails;
					if (msg.ShouldSerializeVmailEnabled()) __r.VmailEnabled = msg.VmailEnabled; else __r.VmailEnabled = source.VmailEnabled;
					// The returned object is new. Its nested fields can still be the same
					// instances as those in source or msg when one side was null or a nested merge
					// returned an input.
					return __r;
				}
				default:
					break;
			}

			// Reached for any Action the switch does not list, including Inserted and Deleted. The
			// held state then stays as it was.
			return source;
		}

		/// <summary>
		/// Requests carry no Action, so this merge always runs field by field. If msg does not set
		/// Language, source's Language is kept.
		/// </summary>
		public static global::MyPhone.Notifications.RequestSetLanguage Merge(this global::MyPhone.Notifications.RequestSetLanguage source, global::MyPhone.Notifications.RequestSetLanguage msg)
		{
			ArgumentNullException.ThrowIfNull(source, nameof(source));
			ArgumentNullException.ThrowIfNull(msg, nameof(msg));

			var __r = new global::MyPhone.Notifications.RequestSetLanguage();
			if (msg.ShouldSerializeLanguage()) __r.Language = msg.Language; else __r.Language = source.Language;
			return __r;
		}

		/// <summary>
		/// UserSettings also has no Action switch. The result's ChatBlockedUsers is built from
		/// msg's list alone, and source is only null-checked. For example, if source blocks two
		/// users and msg lists one, the result lists just that one. If msg lists none, the result's
		/// list stays as a new UserSettings creates it.
		/// </summary>
		public static global::MyPhone.Notifications.UserSettings Merge(this global::MyPhone.Notifications.UserSettings source, global::MyPhone.Notifications.UserSettings msg)
		{
			ArgumentNullException.ThrowIfNull(source, nameof(source));
			ArgumentNullException.ThrowIfNull(msg, nameof(msg));

			var __r = new global::MyPhone.Notifications.UserSettings();
			// The Count guard skips AddRange when msg has no entries, so the result keeps the list
			// it was constructed with.
			if (msg.ChatBlockedUsers.Count > 0)__r.ChatBlockedUsers.AddRange(msg.ChatBlockedUsers);
			return __r;
		}

		/// <summary>
		/// Merges the nested Settings through the UserSettings overload above whenever both sides
		/// carry Settings. If only one side has Settings, that side's instance is taken unchanged.
		/// </summary>
		public static global::MyPhone.Notifications.RequestUpdateUserSettings Merge(this global::MyPhone.Notifications.RequestUpdateUserSettings source, global::MyPhone.Notifications.RequestUpdateUserSettings msg)
		{
			ArgumentNullException.ThrowIfNull(source, nameof(source));
			ArgumentNullException.ThrowIfNull(msg, nameof(msg));

			var __r = new global::MyPhone.Notifications.RequestUpdateUserSettings();
			if (msg.Settings is not null) { if (source.Settings is not null) __r.Settings = Merge(source.Settings, msg.Settings);else __r.Settings = msg.Settings; } else __r.Settings = source.Settings;
			return __r;
		}

		/// <summary>
		/// Conference state follows the same Action dispatch as extension info: NoUpdates returns
		/// source, FullUpdate returns msg, and Updated merges field by field. Any other Action
		/// returns source.
		/// </summary>
		public static global::MyPhone.Notifications.ConferenceState Merge(this global::MyPhone.Notifications.ConferenceState source, global::MyPhone.Notifications.ConferenceState msg)
		{
			ArgumentNullException.ThrowIfNull(source, nameof(source));
			ArgumentNullException.ThrowIfNull(msg, nameof(msg));

			switch(msg.Action)
			{
				case global::MyPhone.Notifications.ActionType.NoUpdates:
				{
					return source;
				}
				case global::MyPhone.Notifications.ActionType.FullUpdate:
				{
					return msg;
				}
				case global::MyPhone.Notifications.ActionType.Updated:
				{
					var __r = new global::MyPhone.Notifications.ConferenceState();
					if (msg.ShouldSerializeAction()) __r.Action = msg.Action; else __r.Action = source.Action;
					if (msg.ShouldSerializeId()) __r.Id = msg.Id; else __r.Id = source.Id;
					// Participants is merged through the overload for its own type when both sides
					// hold it. If only one side holds it, that instance is kept unchanged.
					if (msg.Participants is not null) { if (source.Participants is not null) __r.Participants = Merge(source.Participants, msg.Participants);else __r.Participants = msg.Participants; } else __r.Participants = source.Participants;
					if (msg.ShouldSerializeName()) __r.Name = msg.Name; else __r.Name = source.Name;
					if (msg.ShouldSerializeDescription()) __r.Description = msg.Description; else __r.Description = source.Description;
					if (msg.ShouldSerializeStartAt()) __r.StartAt = msg.StartAt; else __r.StartAt = source.StartAt;
					if (msg.ShouldSerializeEndAt()) __r.EndAt = msg.EndAt; else __r.EndAt = source.EndAt;
					if (msg.ShouldSerializeIsActive()) __r.IsActive = msg.IsActive; else __r.IsActive = source.IsActive;
					if (msg.ShouldSerializeIsScheduled()) __r.IsScheduled = msg.IsScheduled; else __r.IsScheduled = source.IsScheduled;
					if (msg.ShouldSerializePinCode()) __r.PinCode = msg.PinCode; else __r.PinCode = source.PinCode;
					if (msg.ShouldSerializeScheduleID()) __r.ScheduleID = msg.ScheduleID; else __r.ScheduleID = source.ScheduleID;
					// Each flag here, such as Cancelled or IsActive, is taken from msg only when
					// msg marks it as set. Leaving a flag unset on msg therefore keeps the
					// previous value rather than resetting it to its default.
					if (msg.ShouldSerializeCancelled()) __r.Cancelled = msg.Cancelled; else __r.Cancelled = source.Cancelled;
					if (msg.ShouldSerializeDisableUserInteractions()) __r.DisableUserInteractions = msg.DisableUserInteractions; else __r.DisableUserInteractions = source.DisableUserInteractions;
					if (msg.ShouldSerializeType()) __r.Type = msg.Type; else __r.Type = source.Type;
					// The nested participant collection uses the same null-aware rule as
					// Participants above: keep source's when msg has none, take msg's when source
					// has none, otherwise merge the two.
					if (msg.webMeetingParticipants is not null) { if (source.webMeetingParticipants is not null) __r.webMeetingParticipants = Merge(source.webMeetingParticipants, msg.webMeetingParticipants);else __r.webMeetingParticipants = msg.webMeetingParticipants; } else __r.webMeetingParticipants = source.webMeetingParticipants;
					if (msg.ShouldSerializeOwnedBy()) __r.OwnedBy = msg.OwnedBy; else __r.OwnedBy = source.OwnedBy;
					return __r;
				}
				default:
					break;
			}

			return source;
		}

		/// <summary>
		/// This request type has no Action, so every call builds a new object. Each field comes
		/// from msg when msg sets it and from source otherwise. Moderators and Emails are taken as
		/// whole values from one side or the other and are not combined element by element.
		/// </summary>
		public static global::MyPhone.Notifications.RequestUpsertScheduledConference Merge(this global::MyPhone.Notifications.RequestUpsertScheduledConference source, global::MyPhone.Notifications.RequestUpsertScheduledConference msg)
		{
			ArgumentNullException.ThrowIfNull(source, nameof(source));
			ArgumentNullException.ThrowIfNull(msg, nameof(msg));

			var __r = new global::MyPhone.Notifications.RequestUpsertScheduledConference();
			if (msg.ShouldSerializeId()) __r.Id = msg.Id; else __r.Id = source.Id;
			if (msg.ShouldSerializeStartAtUTC()) __r.StartAtUTC = msg.StartAtUTC; else __r.StartAtUTC = source.StartAtUTC;
			if (msg.ShouldSerializeEndAtUTC()) __r.EndAtUTC = msg.EndAtUTC; else __r.EndAtUTC = source.EndAtUTC;
			if (msg.ShouldSerializeName()) __r.Name = msg.Name; else __r.Name = source.Name;
			if (msg.ShouldSerializeDescription()) __r.Description = msg.Description; else __r.Description = source.Description;
			if (msg.ShouldSerializeModerators()) __r.Moderators = msg.Moderators; else __r.Moderators = source.Moderators;
			if (msg.ShouldSerializeDisableUserInteractions()) __r.DisableUserInteractions = msg.DisableUserInteractions; else __r.DisableUserInteractions = source.DisableUserInteractions;
			if (msg.ShouldSerializeConferencePIN()) __r.ConferencePIN = msg.ConferencePIN; else __r.ConferencePIN = source.ConferencePIN;
			if (msg.ShouldSerializeExternalNumberOfConference()) __r.ExternalNumberOfConference = msg.ExternalNumberOfConference; else __r.ExternalNumberOfConference = source.ExternalNumberOfConference;
			if (msg.ShouldSerializeEmails()) __r.Emails = msg.Emails; else __r.Emails = source.Emails;
			if (msg.ShouldSerializeEmailBody()) __r.EmailBody = msg.EmailBody; else __r.EmailBody = source.EmailBody;
			// If msg does not set DeleteSchedule, source's value carries forward unchanged into
			// the merged request.
			if (msg.ShouldSerializeDeleteSchedule()) __r.DeleteSchedule = msg.DeleteSchedule; else __r.DeleteSchedule = source.DeleteSchedule;
			if (msg.ShouldSerializeInternalParticipants()) __r.InternalParticipants = msg.InternalParticipants; else __r.InternalParticipants = source.InternalParticipants;
			if (msg.ShouldSerializeCallToExternalNumbers()) __r.CallToExternalNumbers = msg.CallToExternalNumbers; else __r.CallToExternalNumbers = source.CallToExternalNumbers;
			if (msg.ShouldSerializeCalendarType()) __r.CalendarType = msg.CalendarType; else __r.CalendarType = source.CalendarType;
			// The nested schedule state is merged through its own overload when both sides hold
			// one. If only one side holds it, that instance is used as is.
			if (msg.webMeetingScheduleState is not null) { if (source.webMeetingScheduleState is not null) __r.webMeetingScheduleState = Merge(source.webMeetingScheduleState, msg.webMeetingScheduleState);else __r.webMeetingScheduleState = msg.webMeetingScheduleState; } else __r.webMeetingScheduleState = source.webMeetingScheduleState;
			return __r;
		}

		/// <summary>
		/// Participant-level merge with the same Action dispatch. Key, the field copied first after
		/// Action, is taken from msg when set, so an Updated msg that sets Key can change the
		/// participant's identity in the result.
		/// </summary>
		public static global::MyPhone.Notifications.WebMeetingParticipant Merge(this global::MyPhone.Notifications.WebMeetingParticipant source, global::MyPhone.Notifications.WebMeetingParticipant msg)
		{
			ArgumentNullException.ThrowIfNull(source, nameof(source));
			ArgumentNullException.ThrowIfNull(msg, nameof(msg));

			switch(msg.Action)
			{
				case global::MyPhone.Notifications.ActionType.NoUpdates:
				{
					return source;
				}
				case global::MyPhone.Notifications.ActionType.FullUpdate:
				{
					return msg;
				}
				case global::MyPhone.Notifications.ActionType.Updated:
				{
					var __r = new global::MyPhone.Notifications.WebMeetingParticipant();
					if (msg.ShouldSerializeAction()) __r.Action = msg.Action; else __r.Action = source.Action;
					if (msg.ShouldSerializeKey()) __r.Key = msg.Key; else __r.Key = source.Key;
					if (msg.ShouldSerializeName()) __r.Name = msg.Name; else __r.Name = source.Name;
					if (msg.ShouldSerializeEmail()) __r.Email = msg.Email; else __r.Email = source.Email;
					if (msg.ShouldSerializeModerator()) __r.Moderator = msg.Moderator; else __r.Moderator = source.Moderator;
					if (msg.ShouldSerializeExtensionNumber()) __r.ExtensionNumber = msg.ExtensionNumber; else __r.ExtensionNumber = source.ExtensionNumber;
					if (msg.ShouldSerializeNotificationStatus()) __r.NotificationStatus = msg.NotificationStatus; else __r.NotificationStatus = source.NotificationStatus;
					return __r;
				}
				default:
					break;
			}

			return source;
		}

		/// <summary>
		/// Merges the list of web meetings held for a user. Under Updated, the Items list is
		/// rebuilt by matching Id. For example, source holds meetings 1 and 2, and msg.Items holds
		/// meeting 2 marked Deleted, meeting 3 marked Inserted and meeting 1 marked Updated. The
		/// result then holds meeting 1 merged with its delta and meeting 3 as sent, and meeting 2
		/// is removed.
		/// </summary>
		public static global::MyPhone.Notifications.WebMeetings Merge(this global::MyPhone.Notifications.WebMeetings source, global::MyPhone.Notifications.WebMeetings msg)
		{
			ArgumentNullException.ThrowIfNull(source, nameof(source));
			ArgumentNullException.ThrowIfNull(msg, nameof(msg));

			switch(msg.Action)
			{
				case global::MyPhone.Notifications.ActionType.NoUpdates:
				{
					return source;
				}
				case global::MyPhone.Notifications.ActionType.FullUpdate:
				{
					return msg;
				}
				case global::MyPhone.Notifications.ActionType.Updated:
				{
					var __r = new global::MyPhone.Notifications.WebMeetings();
					if (msg.ShouldSerializeAction()) __r.Action = msg.Action; else __r.Action = source.Action;
					// An empty msg.Items means no per-meeting changes, so source's items are
					// copied as they are in the else branch below.
					if (msg.Items.Count > 0)
					{
						// The dictionary is keyed by meeting Id. It starts from source's items and
						// then absorbs each delta item from msg in order.
						var dict = new Dictionary<int, global::MyPhone.Notifications.WebMeetingState>();
						foreach(var __key in source.Items)
						{
							// Add throws ArgumentException if source.Items holds two meetings with
							// the same Id, so source must keep Ids unique.
							dict.Add(__key.Id, __key);
						}
						foreach(var key in msg.Items)
						{
							var kid = key.Id;
							// Each item's own Action is applied here, independently of the outer
							// msg.Action that selected this branch.
							switch(key.Action)
							{
								case global::MyPhone.Notifications.ActionType.FullUpdate:
								case global::MyPhone.Notifications.ActionType.Inserted:
								{
									// Both Inserted and FullUpdate store the delta item as is,
									// adding it or overwriting any meeting with the same Id. When
									// msg lists the same Id twice with these actions, the later
									// entry wins.
									dict[kid] = key;
									break;
								}
								case global::MyPhone.Notifications.ActionType.Updated:
								{
									// An Updated item whose Id is not held is dropped rather than
									// inserted, because there is no base to merge it into.
									var value = dict.GetValueOrDefault(key.Id);
									if (value is not null)
									{
										// Calls the WebMeetingState overload with key.Action equal
										// to Updated. That overload takes the field-by-field path,
										// so unset fields keep the held meeting's values.
										dict[kid] = Merge(value, key);
									}
									break;
								}
								case global::MyPhone.Notifications.ActionType.Deleted:
								{
									// Removing an Id that is not held does nothing, so repeated or
									// stale deletes are harmless.
									dict.Remove(key.Id);
									break;
								}
								case global::MyPhone.Notifications.ActionType.NoUpdates:
								{
									// NoUpdates leaves the held meeting untouched. The default
									// case below does the same for any other action.
									break;
								}
								default:
									break;
							}
						}
						// The result's order follows Dictionary.Values. That order is not a
						// documented ordering, so callers should look meetings up by Id instead of
						// relying on source's order.
						__r.Items.AddRange(dict.Values);
					}
					else
					{
						// The guard avoids an empty AddRange. Either way, the result's Items holds
						// the same meeting instances as source.
						if (source.Items.Count > 0)
							__r.Items.AddRange(source.Items);
					}
					return __r;
				}
				default:
					break;
			}

			return source;
		}

		/// <summary>
		/// Participant lists are not merged by key. Under Updated, the result's Items holds only
		/// msg's items, and source's items do not appear in it. For example, three held
		/// participants and a message listing two leave two in the result.
		/// </summary>
		public static global::MyPhone.Notifications.WebMeetingParticipants Merge(this global::MyPhone.Notifications.WebMeetingParticipants source, global::MyPhone.Notifications.WebMeetingParticipants msg)
		{
			ArgumentNullException.ThrowIfNull(source, nameof(source));
			ArgumentNullException.ThrowIfNull(msg, nameof(msg));

			switch(msg.Action)
			{
				case global::MyPhone.Notifications.ActionType.NoUpdates:
				{
					return source;
				}
				case global::MyPhone.Notifications.ActionType.FullUpdate:
				{
					return msg;
				}
				case global::MyPhone.Notifications.ActionType.Updated:
				{
					var __r = new global::MyPhone.Notifications.WebMeetingParticipants();
					if (msg.ShouldSerializeAction()) __r.Action = msg.Action; else __r.Action = source.Action;
					// If msg.Items is empty, the result's Items stays empty rather than falling
					// back to source.
					if (msg.Items.Count > 0)__r.Items.AddRange(msg.Items);
					return __r;
				}
				default:
					break;
			}

			return source;
		}

		/// <summary>
		/// Merges one meeting's state. It is called directly and also per item from the WebMeetings
		/// overload above. Under Updated, each field comes from msg when set and from source
		/// otherwise.
		/// </summary>
		public static global::MyPhone.Notifications.WebMeetingState Merge(this global::MyPhone.Notifications.WebMeetingState source, global::MyPhone.Notifications.WebMeetingState msg)
		{
			ArgumentNullException.ThrowIfNull(source, nameof(source));
			ArgumentNullException.ThrowIfNull(msg, nameof(msg));

			switch(msg.Action)
			{
				case global::MyPhone.Notifications.ActionType.NoUpdates:
				{
					return source;
				}
				case global::MyPhone.Notifications.ActionType.FullUpdate:
				{
					return msg;
				}
				case global::MyPhone.Notifications.ActionType.Updated:
				{
					var __r = new global::MyPhone.Notifications.WebMeetingState();
					if (msg.ShouldSerializeAction()) __r.Action = msg.Action; else __r.Action = source.Action;
					if (msg.ShouldSerializeId()) __r.Id = msg.Id; else __r.Id = source.Id;
					if (msg.ShouldSerializeStartAtUTC()) __r.StartAtUTC = msg.StartAtUTC; else __r.StartAtUTC = source.StartAtUTC;
					if (msg.ShouldSerializeDuration()) __r.Duration = msg.Duration; else __r.Duration = source.Duration;
					if (msg.ShouldSerializeName()) __r.Name = msg.Name; else __r.Name = source.Name;
					if (msg.ShouldSerializeDescription()) __r.Description = msg.Description; else __r.Description = source.Description;
					// Organizer is merged through its own overload when both sides hold one. If
					// only one side holds it, that side's instance is kept.
					if (msg.Organizer is not null) { if (source.Organizer is not null) __r.Organizer = Merge(source.Organizer, msg.Organizer);else __r.Organizer = msg.Organizer; } else __r.Organizer = source.Organizer;
					if (msg.ShouldSerializeHideParticipants()) __r.HideParticipants = msg.HideParticipants; else __r.HideParticipants = source.HideParticipants;
					if (msg.ShouldSerializeForceModerator()) __r.ForceModerator = msg.ForceModerator; else __r.ForceModerator = source.ForceModerator;
					if (msg.ShouldSerializeCanChangeMedia()) __r.CanChangeMedia = msg.CanChangeMedia; else __r.CanChangeMedia = source.CanChangeMedia;
					if (msg.ShouldSerializeNeedOrganizer()) __r.NeedOrganizer = msg.NeedOrganizer; else __r.NeedOrganizer = source.NeedOrganizer;
					if (msg.ShouldSerializePreferredMCU()) __r.PreferredMCU = msg.PreferredMCU; else __r.PreferredMCU = source.PreferredMCU;
					// This calls the participant-list overload above, so under an Updated list the
					// meeting's participants become msg's list rather than a union with source's
					// list.
					if (msg.Participants is not null) { if (source.Participants is not null) __r.Participants = Merge(source.Participants, msg.Participants);else __r.Participants = msg.Participants; } else __r.Participants = source.Participants;
					if (msg.ShouldSerializeUserRole()) __r.UserRole = msg.UserRole; else __r.UserRole = source.UserRole;
					if (msg.ShouldSerializeType()) __r.Type = msg.Type; else __r.Type = source.Type;
					if (msg.ShouldSerializePin()) __r.Pin = msg.Pin; else __r.Pin = source.Pin;
					if (msg.ShouldSerializeNumberToCall()) __r.NumberToCall = msg.NumberToCall; else __r.NumberToCall = source.NumberToCall;
					if (msg.ShouldSerializeDisableUserInteractions()) __r.DisableUserInteractions = msg.DisableUserInteractions; else __r.DisableUserInteractions = source.DisableUserInteractions;
					if (msg.ShouldSerializeBitrateData()) __r.BitrateData = msg.BitrateData; else __r.BitrateData = source.BitrateData;
					if (msg.ShouldSerializeBitrateVideo()) __r.BitrateVideo = msg.BitrateVideo; else __r.BitrateVideo = source.BitrateVideo;
					if (msg.ShouldSerializeVideoFormat()) __r.VideoFormat = msg.VideoFormat; else __r.VideoFormat = source.VideoFormat;
					// ParticipantsProperties is taken as a single value from whichever side
					// supplies it and is not combined.
					if (msg.ShouldSerializeParticipantsProperties()) __r.ParticipantsProperties = msg.ParticipantsProperties; else __r.ParticipantsProperties = source.ParticipantsProperties;
					if (msg.ShouldSerializeIsPrivateRoom()) __r.IsPrivateRoom = msg.IsPrivateRoom; else __r.IsPrivateRoom = source.IsPrivateRoom;
					if (msg.ShouldSerializeEmailBody()) __r.EmailBody = msg.EmailBody; else __r.EmailBody = source.EmailBody;
					if (msg.ShouldSerializeMeetingProfile()) __r.MeetingProfile = msg.MeetingProfile; else __r.MeetingProfile = source.MeetingProfile;
					if (msg.ShouldSerializeCalendarType()) __r.CalendarType = msg.CalendarType; else __r.CalendarType = source.CalendarType;
					if (msg.ShouldSerializeJoinLink()) __r.JoinLink = msg.JoinLink; else __r.JoinLink = source.JoinLink;
					// As in the other Updated branches, the result is a new object, while its
					// nested values may be instances shared with source or msg.
					return __r;
				}
				default:
					break;
			}

			// Any Action outside the three handled cases keeps the held meeting state unchanged.
			return source;
		}
	}

}
