/*
 * Applies an incoming change message to a previously held state object and returns the resulting
 * state. It covers voice-mail lists and requests, groups, group members, group ids and call
 * participants. Every merge except the one for RequestGetVoiceMails dispatches on msg.Action:
 * NoUpdates or any unlisted action keeps source, FullUpdate returns msg whole, and Updated builds
 * a new object. In that new object a scalar comes from msg when msg's ShouldSerialize check for it
 * is true and from source otherwise. Nested objects are merged recursively when both sides have
 * one, and list containers key their items by Id and apply per-item Inserted, Updated and Deleted
 * actions. Collection merges call the element merges defined here: GroupMembers uses GroupMember,
 * Groups uses Group (which merges its Members list through GroupMembers), GroupIds uses GroupId
 * and CallParticipants uses CallParticipant.
 */
using System;
using System.Collections.Generic;

namespace MyPhone.Notifications.Extensions {
	public static partial class GenericMessageMergeExtensions {
		/// <summary>
		/// Both arguments must be non-null, or ArgumentNullException is thrown. The result is
		/// sometimes one of the inputs itself and sometimes a new container, so callers must not
		/// assume they received a copy.
		/// </summary>
		public static VoiceMails Merge(this VoiceMails source, VoiceMails msg) {
			ArgumentNullException.ThrowIfNull(source, "source");
			ArgumentNullException.ThrowIfNull(msg, "msg");
			// Only NoUpdates, FullUpdate and Updated are handled at container level; any other
			// action, such as a top-level Inserted or Deleted, falls to default and returns source
			// unchanged.
			switch (msg.Action) {
			case ActionType.NoUpdates: {
				return source;
			}
			case ActionType.FullUpdate: {
				// FullUpdate hands back msg itself, so the result and msg are the same object and
				// later changes to one show in the other.
				return msg;
			}
			case ActionType.Updated: {
				var dest = new VoiceMails();
				// Inside this case msg.Action is Updated, so what ShouldSerializeAction reports
				// for msg decides whether dest carries Updated or keeps source's Action.
				if (msg.ShouldSerializeAction()) {
					dest.Action = msg.Action;
				} else {
					dest.Action = source.Action;
				}

				// An Updated message with no items means no item changes: source's item objects
				// are carried over into the new container, and the same instances are shared.
				if (msg.Items.Count == 0) {
					if (source.Items.Count > 0) {
						dest.Items.AddRange(source.Items);
					}
				} else {
					// Indexing by Id lets each change in msg find its target in constant time.
					// Dictionary.Add throws ArgumentException if two source items share an Id, so
					// source must hold unique Ids.
					var sourceValues = new Dictionary<int, VoiceMail>();
					foreach (VoiceMail i in source.Items) {
						sourceValues.Add(i.Id, i);
					}

					// Changes are applied in msg order, so a later entry for the same Id sees the
					// effect of an earlier one. Example: source ids 1, 2, 3 with msg entries 2
					// Deleted, 4 Inserted, 3 Updated, 5 Updated give 1, the merged 3 and 4. Id 5
					// is dropped because an Updated entry needs an existing item.
					foreach (VoiceMail i in msg.Items) {
						int k = i.Id;
						switch (i.Action) {
						// FullUpdate and Inserted both store msg's item whole, using the indexer
						// so an item already held under that Id is replaced instead of causing an
						// exception.
						case ActionType.FullUpdate:
						case ActionType.Inserted: {
							sourceValues[k] = i;
							break;
						}
						case ActionType.Updated: {
							// An Updated entry for an Id absent from source is ignored because
							// there is nothing to merge it into; otherwise the held item and the
							// change go through VoiceMail's own Merge.
							var old = sourceValues.GetValueOrDefault(i.Id);
							if (old != null) {
								sourceValues[k] = old.Merge(i);
							}

							break;
						}
						case ActionType.Deleted: {
							// Removing an Id that is not present is a no-op. Item actions not
							// listed in this switch, such as NoUpdates, leave the entry untouched.
							sourceValues.Remove(i.Id);
							break;
						}
						}
					}

					// The result follows Dictionary enumeration order, which is unspecified; after
					// removals and inserts it need not match source's original item order.
					dest.Items.AddRange(sourceValues.Values);
				}

				return dest;
			}
			default: {
				return source;
			}
			}
		}

		/// <summary>
		/// Unlike the other merges, this one has no Action dispatch. It always returns a new
		/// request built field by field, taking msg's values and falling back to source. Both
		/// arguments must be non-null.
		/// </summary>
		public static RequestGetVoiceMails Merge(this RequestGetVoiceMails source, RequestGetVoiceMails msg) {
			ArgumentNullException.ThrowIfNull(source, "source");
			ArgumentNullException.ThrowIfNull(msg, "msg");
			var dest = new RequestGetVoiceMails();
			// After is an object field. When both sides have one, they are merged through its own
			// Merge. When only msg has one, that instance is reused. When msg has none, source's
			// value is kept, even if that value is null.
			if (msg.After != null) {
				if (source.After != null) {
					dest.After = source.After.Merge(msg.After);
				} else {
					dest.After = msg.After;
				}
			} else {
				dest.After = source.After;
			}

			// Before follows exactly the same three-way null rule as After.
			if (msg.Before != null) {
				if (source.Before != null) {
					dest.Before = source.Before.Merge(msg.Before);
				} else {
					dest.Before = msg.Before;
				}
			} else {
				dest.Before = source.Before;
			}

			// For scalars, msg's ShouldSerialize check decides the winner. Example: if source has
			// Limit 50 and msg reports Limit as set with 20, the result has Limit 20; if msg's
			// check for Limit is false, the result keeps 50.
			if (msg.ShouldSerializeOffset()) {
				dest.Offset = msg.Offset;
			} else {
				dest.Offset = source.Offset;
			}

			if (msg.ShouldSerializeLimit()) {
				dest.Limit = msg.Limit;
			} else {
				dest.Limit = source.Limit;
			}

			if (msg.ShouldSerializeQueryString()) {
				dest.QueryString = msg.QueryString;
			} else {
				dest.QueryString = source.QueryString;
			}

			if (msg.ShouldSerializeNewOld()) {
				dest.NewOld = msg.NewOld;
			} else {
				dest.NewOld = source.NewOld;
			}

			if (msg.ShouldSerializeStartFromId()) {
				dest.StartFromId = msg.StartFromId;
			} else {
				dest.StartFromId = source.StartFromId;
			}

			return dest;
		}

		/// <summary>
		/// Merges one member entry, and is also called by GroupMembers.Merge for items marked
		/// Updated. dest starts as a fresh GroupMember, so any field not assigned below is left at
		/// its constructor default rather than taken from either side. New fields therefore need
		/// their own copy step.
		/// </summary>
		public static GroupMember Merge(this GroupMember source, GroupMember msg) {
			ArgumentNullException.ThrowIfNull(source, "source");
			ArgumentNullException.ThrowIfNull(msg, "msg");
			switch (msg.Action) {
			case ActionType.NoUpdates: {
				return source;
			}
			case ActionType.FullUpdate: {
				return msg;
			}
			case ActionType.Updated: {
				var dest = new GroupMember();
				if (msg.ShouldSerializeAction()) {
					dest.Action = msg.Action;
				} else {
					dest.Action = source.Action;
				}

				// Id goes through the same ShouldSerialize check as the other scalars, so an
				// update that does not carry Id keeps source's Id.
				if (msg.ShouldSerializeId()) {
					dest.Id = msg.Id;
				} else {
					dest.Id = source.Id;
				}

				if (msg.ShouldSerializeExtensionNumber()) {
					dest.ExtensionNumber = msg.ExtensionNumber;
				} else {
					dest.ExtensionNumber = source.ExtensionNumber;
				}

				if (msg.ShouldSerializeFirstName()) {
					dest.FirstName = msg.FirstName;
				} else {
					dest.FirstName = source.FirstName;
				}

				if (msg.ShouldSerializeLastName()) {
					dest.LastName = msg.LastName;
				} else {
					dest.LastName = source.LastName;
				}

				if (msg.ShouldSerializeIsRegistered()) {
					dest.IsRegistered = msg.IsRegistered;
				} else {
					dest.IsRegistered = source.IsRegistered;
				}

				if (msg.ShouldSerializeIsDnd()) {
					dest.IsDnd = msg.IsDnd;
				} else {
					dest.IsDnd = source.IsDnd;
				}

				if (msg.ShouldSerializeCurrentProfile()) {
					dest.CurrentProfile = msg.CurrentProfile;
				} else {
					dest.CurrentProfile = source.CurrentProfile;
				}

				if (msg.ShouldSerializeCurrentStatus()) {
					dest.CurrentStatus = msg.CurrentStatus;
				} else {
					dest.CurrentStatus = source.CurrentStatus;
				}

				if (msg.ShouldSerializeQueueStatus()) {
					dest.QueueStatus = msg.QueueStatus;
				} else {
					dest.QueueStatus = source.QueueStatus;
				}

				if (msg.ShouldSerializeIsBusy()) {
					dest.IsBusy = msg.IsBusy;
				} else {
					dest.IsBusy = source.IsBusy;
				}

				if (msg.ShouldSerializeChatStatus()) {
					dest.ChatStatus = msg.ChatStatus;
				} else {
					dest.ChatStatus = source.ChatStatus;
				}

				if (msg.ShouldSerializeMobileNumber()) {
					dest.MobileNumber = msg.MobileNumber;
				} else {
					dest.MobileNumber = source.MobileNumber;
				}

				if (msg.ShouldSerializeCurrentProfileInternalName()) {
					dest.CurrentProfileInternalName = msg.CurrentProfileInternalName;
				} else {
					dest.CurrentProfileInternalName = source.CurrentProfileInternalName;
				}

				// Connections is a nested object. It is merged through its own Merge when both
				// sides have one, reused from msg when only msg has one, and kept from source when
				// msg has none.
				if (msg.Connections != null) {
					if (source.Connections != null) {
						dest.Connections = source.Connections.Merge(msg.Connections);
					} else {
						dest.Connections = msg.Connections;
					}
				} else {
					dest.Connections = source.Connections;
				}

				if (msg.ShouldSerializeAwayFwdType()) {
					dest.AwayFwdType = msg.AwayFwdType;
				} else {
					dest.AwayFwdType = source.AwayFwdType;
				}

				if (msg.ShouldSerializeAwayNumber()) {
					dest.AwayNumber = msg.AwayNumber;
				} else {
					dest.AwayNumber = source.AwayNumber;
				}

				if (msg.ShouldSerializeEmailAddress()) {
					dest.EmailAddress = msg.EmailAddress;
				} else {
					dest.EmailAddress = source.EmailAddress;
				}

				if (msg.ShouldSerializeStatusTemporarilyChanged()) {
					dest.StatusTemporarilyChanged = msg.StatusTemporarilyChanged;
				} else {
					dest.StatusTemporarilyChanged = source.StatusTemporarilyChanged;
				}

				if (msg.ShouldSerializeOverrideCurrentProfile()) {
					dest.OverrideCurrentProfile = msg.OverrideCurrentProfile;
				} else {
					dest.OverrideCurrentProfile = source.OverrideCurrentProfile;
				}

				if (msg.ShouldSerializeOverrideCurrentStatus()) {
					dest.OverrideCurrentStatus = msg.OverrideCurrentStatus;
				} else {
					dest.OverrideCurrentStatus = source.OverrideCurrentStatus;
				}

				// The override expiry time is handled like Connections: a recursive merge when
				// both sides exist, and otherwise whichever side is non-null, with msg preferred.
				if (msg.OverrideExpiresAtUTCTime != null) {
					if (source.OverrideExpiresAtUTCTime != null) {
						dest.OverrideExpiresAtUTCTime = source.OverrideExpiresAtUTCTime.Merge(msg.OverrideExpiresAtUTCTime);
					} else {
						dest.OverrideExpiresAtUTCTime = msg.OverrideExpiresAtUTCTime;
					}
				} else {
					dest.OverrideExpiresAtUTCTime = source.OverrideExpiresAtUTCTime;
				}

				if (msg.ShouldSerializeOverrideCurrentProfileInternalName()) {
					dest.OverrideCurrentProfileInternalName = msg.OverrideCurrentProfileInternalName;
				} else {
					dest.OverrideCurrentProfileInternalName = source.OverrideCurrentProfileInternalName;
				}

				// The override block goes field by field like the rest, so an update can change
				// the override number without touching the override forwarding type.
				if (msg.ShouldSerializeOverrideAttachedData()) {
					dest.OverrideAttachedData = msg.OverrideAttachedData;
				} else {
					dest.OverrideAttachedData = source.OverrideAttachedData;
				}

				if (msg.ShouldSerializeOverrideFwdType()) {
					dest.OverrideFwdType = msg.OverrideFwdType;
				} else {
					dest.OverrideFwdType = source.OverrideFwdType;
				}

				if (msg.ShouldSerializeOverrideNumber()) {
					dest.OverrideNumber = msg.OverrideNumber;
				} else {
					dest.OverrideNumber = source.OverrideNumber;
				}

				if (msg.ShouldSerializeIsRinging()) {
					dest.IsRinging = msg.IsRinging;
				} else {
					dest.IsRinging = source.IsRinging;
				}

				if (msg.ShouldSerializeContactImage()) {
					dest.ContactImage = msg.ContactImage;
				} else {
					dest.ContactImage = source.ContactImage;
				}

				if (msg.ShouldSerializeIsInternal()) {
					dest.IsInternal = msg.IsInternal;
				} else {
					dest.IsInternal = source.IsInternal;
				}

				if (msg.ShouldSerializeIsQueueAgent()) {
					dest.IsQueueAgent = msg.IsQueueAgent;
				} else {
					dest.IsQueueAgent = source.IsQueueAgent;
				}

				// MonitorExpiration uses the same nested-object rule as Connections and the
				// override expiry.
				if (msg.MonitorExpiration != null) {
					if (source.MonitorExpiration != null) {
						dest.MonitorExpiration = source.MonitorExpiration.Merge(msg.MonitorExpiration);
					} else {
						dest.MonitorExpiration = msg.MonitorExpiration;
					}
				} else {
					dest.MonitorExpiration = source.MonitorExpiration;
				}

				if (msg.ShouldSerializeExtGuid()) {
					dest.ExtGuid = msg.ExtGuid;
				} else {
					dest.ExtGuid = source.ExtGuid;
				}

				if (msg.ShouldSerializeIsAIAgent()) {
					dest.IsAIAgent = msg.IsAIAgent;
				} else {
					dest.IsAIAgent = source.IsAIAgent;
				}

				if (msg.ShouldSerializeVmailEnabled()) {
					dest.VmailEnabled = msg.VmailEnabled;
				} else {
					dest.VmailEnabled = source.VmailEnabled;
				}

				// Only this Updated branch combines fields; NoUpdates and FullUpdate return one
				// input unchanged.
				return dest;
			}
			default: {
				return source;
			}
			}
		}

		/// <summary>
		/// Uses the same keyed item algorithm as VoiceMails, with GroupMember entries indexed by
		/// Id. Duplicate source Ids throw, Updated entries for unknown Ids are dropped, and the
		/// result order is unspecified.
		/// </summary>
		public static GroupMembers Merge(this GroupMembers source, GroupMembers msg) {
			ArgumentNullException.ThrowIfNull(source, "source");
			ArgumentNullException.ThrowIfNull(msg, "msg");
			switch (msg.Action) {
			case ActionType.NoUpdates: {
				return source;
			}
			case ActionType.FullUpdate: {
				return msg;
			}
			case ActionType.Updated: {
				var dest = new GroupMembers();
				if (msg.ShouldSerializeAction()) {
					dest.Action = msg.Action;
				} else {
					dest.Action = source.Action;
				}

				// An empty item list in msg keeps all of source's members as they are.
				if (msg.Items.Count == 0) {
					if (source.Items.Count > 0) {
						dest.Items.AddRange(source.Items);
					}
				} else {
					var sourceValues = new Dictionary<int, GroupMember>();
					foreach (GroupMember i in source.Items) {
						sourceValues.Add(i.Id, i);
					}

					foreach (GroupMember i in msg.Items) {
						int k = i.Id;
						switch (i.Action) {
						case ActionType.FullUpdate:
						case ActionType.Inserted: {
							sourceValues[k] = i;
							break;
						}
						case ActionType.Updated: {
							var old = sourceValues.GetValueOrDefault(i.Id);
							if (old != null) {
								// i.Action is Updated here, so GroupMember.Merge takes its
								// field-by-field branch instead of returning either side whole.
								sourceValues[k] = old.Merge(i);
							}

							break;
						}
						case ActionType.Deleted: {
							sourceValues.Remove(i.Id);
							break;
						}
						}
					}

					dest.Items.AddRange(sourceValues.Values);
				}

				return dest;
			}
			default: {
				return source;
			}
			}
		}

		/// <summary>
		/// Merges one group entry. Members goes through GroupMembers.Merge when both sides have a
		/// list, so a group update can insert, update or delete single members without resending
		/// the whole list.
		/// </summary>
		public static Group Merge(this Group source, Group msg) {
			ArgumentNullException.ThrowIfNull(source, "source");
			ArgumentNullException.ThrowIfNull(msg, "msg");
			switch (msg.Action) {
			case ActionType.NoUpdates: {
				return source;
			}
			case ActionType.FullUpdate: {
				return msg;
			}
			case ActionType.Updated: {
				var dest = new Group();
				if (msg.ShouldSerializeAction()) {
					dest.Action = msg.Action;
				} else {
					dest.Action = source.Action;
				}

				if (msg.ShouldSerializeId()) {
					dest.Id = msg.Id;
				} else {
					dest.Id = source.Id;
				}

				if (msg.ShouldSerializeName()) {
					dest.Name = msg.Name;
				} else {
					dest.Name = source.Name;
				}

				// If msg has no Members, source's list is kept, even if it is null. If only msg
				// has one, msg's list is used as it stands, and its item actions are not applied.
				if (msg.Members != null) {
					if (source.Members != null) {
						dest.Members = source.Members.Merge(msg.Members);
					} else {
						dest.Members = msg.Members;
					}
				} else {
					dest.Members = source.Members;
				}

				if (msg.ShouldSerializeLanguage()) {
					dest.Language = msg.Language;
				} else {
					dest.Language = source.Language;
				}

				if (msg.ShouldSerializeCurrentGroupHours()) {
					dest.CurrentGroupHours = msg.CurrentGroupHours;
				} else {
					dest.CurrentGroupHours = source.CurrentGroupHours;
				}

				if (msg.OverrideExpiresAt != null) {
					if (source.OverrideExpiresAt != null) {
						dest.OverrideExpiresAt = source.OverrideExpiresAt.Merge(msg.OverrideExpiresAt);
					} else {
						dest.OverrideExpiresAt = msg.OverrideExpiresAt;
					}
				} else {
					dest.OverrideExpiresAt = source.OverrideExpiresAt;
				}

				// The opened-hours, break-time, closed-hours and custom operator objects each use
				// the nested rule: a recursive merge when both sides exist, and otherwise the
				// non-null side, with msg preferred.
				if (msg.OpenedHoursOperator != null) {
					if (source.OpenedHoursOperator != null) {
						dest.OpenedHoursOperator = source.OpenedHoursOperator.Merge(msg.OpenedHoursOperator);
					} else {
						dest.OpenedHoursOperator = msg.OpenedHoursOperator;
					}
				} else {
					dest.OpenedHoursOperator = source.OpenedHoursOperator;
				}

				if (msg.BreakTimeOperator != null) {
					if (source.BreakTimeOperator != null) {
						dest.BreakTimeOperator = source.BreakTimeOperator.Merge(msg.BreakTimeOperator);
					} else {
						dest.BreakTimeOperator = msg.BreakTimeOperator;
					}
				} else {
					dest.BreakTimeOperator = source.BreakTimeOperator;
				}

				if (msg.ClosedHoursOperator != null) {
					if (source.ClosedHoursOperator != null) {
						dest.ClosedHoursOperator = source.ClosedHoursOperator.Merge(msg.ClosedHoursOperator);
					} else {
						dest.ClosedHoursOperator = msg.ClosedHoursOperator;
					}
				} else {
					dest.ClosedHoursOperator = source.ClosedHoursOperator;
				}

				if (msg.CustomOperator != null) {
					if (source.CustomOperator != null) {
						dest.CustomOperator = source.CustomOperator.Merge(msg.CustomOperator);
					} else {
						dest.CustomOperator = msg.CustomOperator;
					}
				} else {
					dest.CustomOperator = source.CustomOperator;
				}

				// Prompt texts and their disable flags are separate scalars, so an update can
				// disable a prompt while source's prompt text is kept.
				if (msg.ShouldSerializeOpenedHoursPrompt()) {
					dest.OpenedHoursPrompt = msg.OpenedHoursPrompt;
				} else {
					dest.OpenedHoursPrompt = source.OpenedHoursPrompt;
				}

				if (msg.ShouldSerializeClosedHoursPrompt()) {
					dest.ClosedHoursPrompt = msg.ClosedHoursPrompt;
				} else {
					dest.ClosedHoursPrompt = source.ClosedHoursPrompt;
				}

				if (msg.ShouldSerializeBreakTimePrompt()) {
					dest.BreakTimePrompt = msg.BreakTimePrompt;
				} else {
					dest.BreakTimePrompt = source.BreakTimePrompt;
				}

				if (msg.ShouldSerializeCustomPrompt()) {
					dest.CustomPrompt = msg.CustomPrompt;
				} else {
					dest.CustomPrompt = source.CustomPrompt;
				}

				if (msg.ShouldSerializeDisableCustomPrompt()) {
					dest.DisableCustomPrompt = msg.DisableCustomPrompt;
				} else {
					dest.DisableCustomPrompt = source.DisableCustomPrompt;
				}

				if (msg.ShouldSerializeDisableOpenedHoursPrompt()) {
					dest.DisableOpenedHoursPrompt = msg.DisableOpenedHoursPrompt;
				} else {
					dest.DisableOpenedHoursPrompt = source.DisableOpenedHoursPrompt;
				}

				if (msg.ShouldSerializeDisableClosedHoursPrompt()) {
					dest.DisableClosedHoursPrompt = msg.DisableClosedHoursPrompt;
				} else {
					dest.DisableClosedHoursPrompt = source.DisableClosedHoursPrompt;
				}

				if (msg.ShouldSerializeDisableBreakTimePrompt()) {
					dest.DisableBreakTimePrompt = msg.DisableBreakTimePrompt;
				} else {
					dest.DisableBreakTimePrompt = source.DisableBreakTimePrompt;
				}

				if (msg.ShouldSerializeAllowCallService()) {
					dest.AllowCallService = msg.AllowCallService;
				} else {
					dest.AllowCallService = source.AllowCallService;
				}

				return dest;
			}
			default: {
				return source;
			}
			}
		}

		/// <summary>
		/// Besides the keyed item merge, Groups carries connection-related scalars. These are
		/// combined only in the Updated branch. FullUpdate takes all of them from msg, and
		/// NoUpdates keeps all of them from source.
		/// </summary>
		public static Groups Merge(this Groups source, Groups msg) {
			ArgumentNullException.ThrowIfNull(source, "source");
			ArgumentNullException.ThrowIfNull(msg, "msg");
			switch (msg.Action) {
			case ActionType.NoUpdates: {
				return source;
			}
			case ActionType.FullUpdate: {
				return msg;
			}
			case ActionType.Updated: {
				var dest = new Groups();
				if (msg.ShouldSerializeAction()) {
					dest.Action = msg.Action;
				} else {
					dest.Action = source.Action;
				}

				// An empty item list keeps source's groups, but the scalars below are still merged
				// from msg.
				if (msg.Items.Count == 0) {
					if (source.Items.Count > 0) {
						dest.Items.AddRange(source.Items);
					}
				} else {
					var sourceValues = new Dictionary<int, Group>();
					foreach (Group i in source.Items) {
						sourceValues.Add(i.Id, i);
					}

					foreach (Group i in msg.Items) {
						int k = i.Id;
						switch (i.Action) {
						case ActionType.FullUpdate:
						case ActionType.Inserted: {
							sourceValues[k] = i;
							break;
						}
						case ActionType.Updated: {
							var old = sourceValues.GetValueOrDefault(i.Id);
							if (old != null) {
								// Group.Merge in turn merges the group's Members, so one Updated
								// Groups message can reach down to single members.
								sourceValues[k] = old.Merge(i);
							}

							break;
						}
						case ActionType.Deleted: {
							sourceValues.Remove(i.Id);
							break;
						}
						}
					}

					dest.Items.AddRange(sourceValues.Values);
				}

				// These assignments run after the item merge whichever branch was taken, so an
				// update carrying only scalar fields still changes them.
				if (msg.ShouldSerializeFromLocalPbx()) {
					dest.FromLocalPbx = msg.FromLocalPbx;
				} else {
					dest.FromLocalPbx = source.FromLocalPbx;
				}

				if (msg.ShouldSerializeRemotePbx()) {
					dest.RemotePbx = msg.RemotePbx;
				} else {
					dest.RemotePbx = source.RemotePbx;
				}

				if (msg.ShouldSerializeBridgeNumber()) {
					dest.BridgeNumber = msg.BridgeNumber;
				} else {
					dest.BridgeNumber = source.BridgeNumber;
				}

				if (msg.ShouldSerializeIsConnected()) {
					dest.IsConnected = msg.IsConnected;
				} else {
					dest.IsConnected = source.IsConnected;
				}

				if (msg.ShouldSerializeIsAllowed()) {
					dest.IsAllowed = msg.IsAllowed;
				} else {
					dest.IsAllowed = source.IsAllowed;
				}

				if (msg.ShouldSerializePrefix()) {
					dest.Prefix = msg.Prefix;
				} else {
					dest.Prefix = source.Prefix;
				}

				return dest;
			}
			default: {
				return source;
			}
			}
		}

		/// <summary>
		/// Merges one group-id entry: its permission flags, role, number, primary flag, current
		/// hours and override expiry. Like GroupMember, dest is fresh, so unassigned fields stay at
		/// their defaults.
		/// </summary>
		public static GroupId Merge(this GroupId source, GroupId msg) {
			ArgumentNullException.ThrowIfNull(source, "source");
			ArgumentNullException.ThrowIfNull(msg, "msg");
			switch (msg.Action) {
			case ActionType.NoUpdates: {
				return source;
			}
			case ActionType.FullUpdate: {
				return msg;
			}
			case ActionType.Updated: {
				var dest = new GroupId();
				if (msg.ShouldSerializeAction()) {
					dest.Action = msg.Action;
				} else {
					dest.Action = source.Action;
				}

				// Id is only replaced when msg reports it as set. GroupIds.Merge stores the result
				// under the key taken from msg's item.
				if (msg.ShouldSerializeId()) {
					dest.Id = msg.Id;
				} else {
					dest.Id = source.Id;
				}

				if (msg.ShouldSerializeName()) {
					dest.Name = msg.Name;
				} else {
					dest.Name = source.Name;
				}

				if (msg.ShouldSerializeAllowChangePresence()) {
					dest.AllowChangePresence = msg.AllowChangePresence;
				} else {
					dest.AllowChangePresence = source.AllowChangePresence;
				}

				if (msg.ShouldSerializeShowGroupMembers()) {
					dest.ShowGroupMembers = msg.ShowGroupMembers;
				} else {
					dest.ShowGroupMembers = source.ShowGroupMembers;
				}

				if (msg.ShouldSerializeShowGroupCalls()) {
					dest.ShowGroupCalls = msg.ShowGroupCalls;
				} else {
					dest.ShowGroupCalls = source.ShowGroupCalls;
				}

				if (msg.ShouldSerializeShowMyPresence()) {
					dest.ShowMyPresence = msg.ShowMyPresence;
				} else {
					dest.ShowMyPresence = source.ShowMyPresence;
				}

				if (msg.ShouldSerializeShowMyCalls()) {
					dest.ShowMyCalls = msg.ShowMyCalls;
				} else {
					dest.ShowMyCalls = source.ShowMyCalls;
				}

				if (msg.ShouldSerializePerformOperations()) {
					dest.PerformOperations = msg.PerformOperations;
				} else {
					dest.PerformOperations = source.PerformOperations;
				}

				if (msg.ShouldSerializeAssignClearOperations()) {
					dest.AssignClearOperations = msg.AssignClearOperations;
				} else {
					dest.AssignClearOperations = source.AssignClearOperations;
				}

				if (msg.ShouldSerializeAllowToManageCompanyBook()) {
					dest.AllowToManageCompanyBook = msg.AllowToManageCompanyBook;
				} else {
					dest.AllowToManageCompanyBook = source.AllowToManageCompanyBook;
				}

				if (msg.ShouldSerializeRoleName()) {
					dest.RoleName = msg.RoleName;
				} else {
					dest.RoleName = source.RoleName;
				}

				if (msg.ShouldSerializeNumber()) {
					dest.Number = msg.Number;
				} else {
					dest.Number = source.Number;
				}

				if (msg.ShouldSerializeIsPrimaryGroup()) {
					dest.IsPrimaryGroup = msg.IsPrimaryGroup;
				} else {
					dest.IsPrimaryGroup = source.IsPrimaryGroup;
				}

				if (msg.ShouldSerializeCanSeeGroupRecordings()) {
					dest.CanSeeGroupRecordings = msg.CanSeeGroupRecordings;
				} else {
					dest.CanSeeGroupRecordings = source.CanSeeGroupRecordings;
				}

				if (msg.ShouldSerializeCurrentGroupHours()) {
					dest.CurrentGroupHours = msg.CurrentGroupHours;
				} else {
					dest.CurrentGroupHours = source.CurrentGroupHours;
				}

				// OverrideExpiresAt uses the nested-object rule: a recursive Merge when both sides
				// have one, and otherwise the non-null side, with msg preferred.
				if (msg.OverrideExpiresAt != null) {
					if (source.OverrideExpiresAt != null) {
						dest.OverrideExpiresAt = source.OverrideExpiresAt.Merge(msg.OverrideExpiresAt);
					} else {
						dest.OverrideExpiresAt = msg.OverrideExpiresAt;
					}
				} else {
					dest.OverrideExpiresAt = source.OverrideExpiresAt;
				}

				return dest;
			}
			default: {
				return source;
			}
			}
		}

		/// <summary>
		/// Uses the same keyed item algorithm as VoiceMails and GroupMembers, applied to GroupId
		/// entries. Updated items go through GroupId.Merge above.
		/// </summary>
		public static GroupIds Merge(this GroupIds source, GroupIds msg) {
			ArgumentNullException.ThrowIfNull(source, "source");
			ArgumentNullException.ThrowIfNull(msg, "msg");
			switch (msg.Action) {
			case ActionType.NoUpdates: {
				return source;
			}
			case ActionType.FullUpdate: {
				return msg;
			}
			case ActionType.Updated: {
				var dest = new GroupIds();
				if (msg.ShouldSerializeAction()) {
					dest.Action = msg.Action;
				} else {
					dest.Action = source.Action;
				}

				if (msg.Items.Count == 0) {
					if (source.Items.Count > 0) {
						dest.Items.AddRange(source.Items);
					}
				} else {
					var sourceValues = new Dictionary<int, GroupId>();
					// Add rather than the indexer is used, so a duplicate Id in source's items
					// throws ArgumentException instead of silently keeping the last one.
					foreach (GroupId i in source.Items) {
						sourceValues.Add(i.Id, i);
					}

					foreach (GroupId i in msg.Items) {
						int k = i.Id;
						switch (i.Action) {
						case ActionType.FullUpdate:
						case ActionType.Inserted: {
							sourceValues[k] = i;
							break;
						}
						case ActionType.Updated: {
							var old = sourceValues.GetValueOrDefault(i.Id);
							if (old != null) {
								sourceValues[k] = old.Merge(i);
							}

							break;
						}
						case ActionType.Deleted: {
							sourceValues.Remove(i.Id);
							break;
						}
						}
					}

					dest.Items.AddRange(sourceValues.Values);
				}

				return dest;
			}
			default: {
				return source;
			}
			}
		}

		/// <summary>
		/// Merges one call participant across its four fields: Action, Id, CallerName and CallerID.
		/// Each takes msg's value when its ShouldSerialize check is true.
		/// </summary>
		public static CallParticipant Merge(this CallParticipant source, CallParticipant msg) {
			ArgumentNullException.ThrowIfNull(source, "source");
			ArgumentNullException.ThrowIfNull(msg, "msg");
			switch (msg.Action) {
			case ActionType.NoUpdates: {
				return source;
			}
			case ActionType.FullUpdate: {
				return msg;
			}
			case ActionType.Updated: {
				var dest = new CallParticipant();
				if (msg.ShouldSerializeAction()) {
					dest.Action = msg.Action;
				} else {
					dest.Action = source.Action;
				}

				if (msg.ShouldSerializeId()) {
					dest.Id = msg.Id;
				} else {
					dest.Id = source.Id;
				}

				if (msg.ShouldSerializeCallerName()) {
					dest.CallerName = msg.CallerName;
				} else {
					dest.CallerName = source.CallerName;
				}

				if (msg.ShouldSerializeCallerID()) {
					dest.CallerID = msg.CallerID;
				} else {
					dest.CallerID = source.CallerID;
				}

				return dest;
			}
			default: {
				return source;
			}
			}
		}

		/// <summary>
		/// Uses the same keyed item algorithm as the other list merges, applied to CallParticipant
		/// entries. Participants are added, replaced, merged or removed by Id.
		/// </summary>
		public static CallParticipants Merge(this CallParticipants source, CallParticipants msg) {
			ArgumentNullException.ThrowIfNull(source, "source");
			ArgumentNullException.ThrowIfNull(msg, "msg");
			switch (msg.Action) {
			case ActionType.NoUpdates: {
				return source;
			}
			case ActionType.FullUpdate: {
				return msg;
			}
			case ActionType.Updated: {
				var dest = new CallParticipants();
				if (msg.ShouldSerializeAction()) {
					dest.Action = msg.Action;
				} else {
					dest.Action = source.Action;
				}

				if (msg.Items.Count == 0) {
					if (source.Items.Count > 0) {
						dest.Items.AddRange(source.Items);
					}
				} else {
					var sourceValues = new Dictionary<int, CallParticipant>();
					foreach (CallParticipant i in source.Items) {
						sourceValues.Add(i.Id, i);
					}

					foreach (CallParticipant i in msg.Items) {
						int k = i.Id;
						switch (i.Action) {
						case ActionType.FullUpdate:
						case ActionType.Inserted: {
							sourceValues[k] = i;
							break;
						}
						case ActionType.Updated: {
							var old = sourceValues.GetValueOrDefault(i.Id);
							if (old != null) {
								// Only an existing participant can be updated; an Updated entry
								// for an unseen Id is discarded rather than inserted.
								sourceValues[k] = old.Merge(i);
							}

							break;
						}
						case ActionType.Deleted: {
							sourceValues.Remove(i.Id);
							break;
						}
						}
					}

					// Participants left after all changes form the new list in Dictionary
					// enumeration order, which is unspecified after removals.
					dest.Items.AddRange(sourceValues.Values);
				}

				return dest;
			}
			default: {
				return source;
			}
			}
		}
	}
}
