/*
 * Combines two instances of the same message type into a result in which the second argument, msg,
 * overrides the first, source. Scalar fields take msg's value when msg's ShouldSerialize check for
 * that field returns true, and fall back to source's value otherwise. Nested message fields
 * recurse into the matching Merge overload only when both sides hold a value; otherwise the
 * non-null side is used. Repeated fields mostly take msg's entries alone, while PushSubscription
 * and PushSubscriptions switch on msg.Action, and PushSubscriptions replays per-item inserts,
 * updates and deletes keyed by Id. Every overload throws ArgumentNullException when either
 * argument is null, and results can share nested objects and list entries with their inputs.
 */
using System;
using System.Collections.Generic;

namespace MyPhone.Notifications.Extensions
{
    public static partial class GenericMessageMergeExtensions
    {
        /// <summary>
        /// Single-field merge that only reads its inputs. For example, if source holds
        /// TargetExtension 101 and msg.ShouldSerializeTargetExtension() returns false, the result
        /// holds 101 even when msg's own TargetExtension property holds something else.
        /// </summary>
        public static RequestCleanExtension Merge(this RequestCleanExtension source, RequestCleanExtension msg)
        {
            // Both checks run before any field is read, so a null on either side fails at once
            // with ArgumentNullException naming the parameter, instead of a NullReferenceException
            // partway through the copy.
            ArgumentNullException.ThrowIfNull(source);
            ArgumentNullException.ThrowIfNull(msg);

            // The merge fills a fresh instance, and each field below is assigned on both branches,
            // so the result never depends on defaults left by the constructor for these fields.
            var result = new RequestCleanExtension();

            // The ShouldSerialize check decides, not the value itself, so msg can override source
            // with a value equal to the type's default as long as the check returns true.
            if (msg.ShouldSerializeTargetExtension())
            {
                result.TargetExtension = msg.TargetExtension;
            }
            else
            {
                result.TargetExtension = source.TargetExtension;
            }


            return result;
        }

        /// <summary>
        /// Each of the five fields is decided on its own. If msg's checks return true only for
        /// FirstName and Email, the result takes FirstName and Email from msg and TargetExtension,
        /// LastName and Mobile from source.
        /// </summary>
        public static RequestAssignExtension Merge(this RequestAssignExtension source, RequestAssignExtension msg)
        {
            ArgumentNullException.ThrowIfNull(source);
            ArgumentNullException.ThrowIfNull(msg);

            var result = new RequestAssignExtension();

            if (msg.ShouldSerializeTargetExtension())
            {
                result.TargetExtension = msg.TargetExtension;
            }
            else
            {
                result.TargetExtension = source.TargetExtension;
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

            if (msg.ShouldSerializeEmail())
            {
                result.Email = msg.Email;
            }
            else
            {
                result.Email = source.Email;
            }

            if (msg.ShouldSerializeMobile())
            {
                result.Mobile = msg.Mobile;
            }
            else
            {
                result.Mobile = source.Mobile;
            }


            return result;
        }

        /// <summary>
        /// Combines a scalar field with a nested When value; When is combined by its own Merge
        /// overload rather than replaced wholesale when both sides hold one.
        /// </summary>
        public static RequestSetWakeupCall Merge(this RequestSetWakeupCall source, RequestSetWakeupCall msg)
        {
            ArgumentNullException.ThrowIfNull(source);
            ArgumentNullException.ThrowIfNull(msg);

            var result = new RequestSetWakeupCall();

            if (msg.ShouldSerializeTargetExtension())
            {
                result.TargetExtension = msg.TargetExtension;
            }
            else
            {
                result.TargetExtension = source.TargetExtension;
            }

            // A null When in msg means it carries none, so source's is kept. When both are
            // non-null the nested Merge builds a combined value. When only msg has one, msg's
            // object is assigned by reference, and the result shares it with msg.
            if (msg.When != null)
            {
                if (source.When != null)
                {
                    result.When = source.When.Merge(msg.When);
                }
                else
                {
                    result.When = msg.When;
                }
            }
            else
            {
                // Can be null when neither side has When, and the result then holds null too.
                result.When = source.When;
            }


            return result;
        }

        /// <summary>
        /// Same single-field rule as the RequestCleanExtension merge, applied to TargetExtension.
        /// </summary>
        public static RequestDeleteWakeupCall Merge(this RequestDeleteWakeupCall source, RequestDeleteWakeupCall msg)
        {
            ArgumentNullException.ThrowIfNull(source);
            ArgumentNullException.ThrowIfNull(msg);

            var result = new RequestDeleteWakeupCall();

            if (msg.ShouldSerializeTargetExtension())
            {
                result.TargetExtension = msg.TargetExtension;
            }
            else
            {
                result.TargetExtension = source.TargetExtension;
            }


            return result;
        }

        /// <summary>
        /// ExtensionNumber and Status follow the ShouldSerialize rule. When uses the same
        /// null-aware recursion as the RequestSetWakeupCall merge, so a When present only in source
        /// survives a msg that lacks one.
        /// </summary>
        public static WakeupCall Merge(this WakeupCall source, WakeupCall msg)
        {
            ArgumentNullException.ThrowIfNull(source);
            ArgumentNullException.ThrowIfNull(msg);

            var result = new WakeupCall();

            if (msg.ShouldSerializeExtensionNumber())
            {
                result.ExtensionNumber = msg.ExtensionNumber;
            }
            else
            {
                result.ExtensionNumber = source.ExtensionNumber;
            }

            if (msg.When != null)
            {
                if (source.When != null)
                {
                    result.When = source.When.Merge(msg.When);
                }
                else
                {
                    result.When = msg.When;
                }
            }
            else
            {
                result.When = source.When;
            }

            if (msg.ShouldSerializeStatus())
            {
                result.Status = msg.Status;
            }
            else
            {
                result.Status = source.Status;
            }


            return result;
        }

        /// <summary>
        /// The list is replaced, not combined: source.WakeupCalls is never read. With source
        /// holding three entries and msg holding one, the result holds that one. With msg holding
        /// none, AddRange is skipped and the result's list stays as the constructor left it,
        /// without source's entries.
        /// </summary>
        public static ResponseWakeupCalls Merge(this ResponseWakeupCalls source, ResponseWakeupCalls msg)
        {
            ArgumentNullException.ThrowIfNull(source);
            ArgumentNullException.ThrowIfNull(msg);

            var result = new ResponseWakeupCalls();

            if (msg.WakeupCalls.Count > 0)
            {
                // Entries are added by reference, so the result and msg share the same element
                // objects.
                result.WakeupCalls.AddRange(msg.WakeupCalls);
            }


            return result;
        }

        /// <summary>
        /// Token is taken from msg when ShouldSerializeToken returns true, otherwise carried over
        /// from source.
        /// </summary>
        public static ResponseOneTimeLogin Merge(this ResponseOneTimeLogin source, ResponseOneTimeLogin msg)
        {
            ArgumentNullException.ThrowIfNull(source);
            ArgumentNullException.ThrowIfNull(msg);

            var result = new ResponseOneTimeLogin();

            if (msg.ShouldSerializeToken())
            {
                result.Token = msg.Token;
            }
            else
            {
                result.Token = source.Token;
            }


            return result;
        }

        /// <summary>
        /// Six scalar fields, each chosen by msg's matching ShouldSerialize check. With no nested
        /// or repeated fields, the result can mix, for example, msg's DestinationAddress with
        /// source's ModelName and Options.
        /// </summary>
        public static PushSubscriptionData Merge(this PushSubscriptionData source, PushSubscriptionData msg)
        {
            ArgumentNullException.ThrowIfNull(source);
            ArgumentNullException.ThrowIfNull(msg);

            var result = new PushSubscriptionData();

            if (msg.ShouldSerializeDeliveryType())
            {
                result.DeliveryType = msg.DeliveryType;
            }
            else
            {
                result.DeliveryType = source.DeliveryType;
            }

            if (msg.ShouldSerializeDestinationAddress())
            {
                result.DestinationAddress = msg.DestinationAddress;
            }
            else
            {
                result.DestinationAddress = source.DestinationAddress;
            }

            if (msg.ShouldSerializeModelName())
            {
                result.ModelName = msg.ModelName;
            }
            else
            {
                result.ModelName = source.ModelName;
            }

            if (msg.ShouldSerializeCustomName())
            {
                result.CustomName = msg.CustomName;
            }
            else
            {
                result.CustomName = source.CustomName;
            }

            if (msg.ShouldSerializeInstance())
            {
                result.Instance = msg.Instance;
            }
            else
            {
                result.Instance = source.Instance;
            }

            if (msg.ShouldSerializeOptions())
            {
                result.Options = msg.Options;
            }
            else
            {
                result.Options = source.Options;
            }


            return result;
        }

        /// <summary>
        /// msg.Action decides how much of msg applies. NoUpdates and any action not listed return
        /// source itself, FullUpdate returns msg itself, and only Updated builds a new object field
        /// by field. The first two paths return one of the inputs rather than a copy, so a caller
        /// that mutates the result also mutates that input.
        /// </summary>
        public static PushSubscription Merge(this PushSubscription source, PushSubscription msg)
        {
            ArgumentNullException.ThrowIfNull(source);
            ArgumentNullException.ThrowIfNull(msg);

            switch (msg.Action)
            {
                case ActionType.NoUpdates:
                    return source;
                // A full update replaces every field, Id included. Merging source with Id 7 and a
                // FullUpdate msg with Id 9 yields msg, with Id 9.
                case ActionType.FullUpdate:
                    return msg;
                case ActionType.Updated:
                    {
                        var result = new PushSubscription();

                        // In this branch msg.Action is Updated, so the result is marked Updated
                        // when ShouldSerializeAction returns true and keeps source's action
                        // otherwise.
                        if (msg.ShouldSerializeAction())
                        {
                            result.Action = msg.Action;
                        }
                        else
                        {
                            result.Action = source.Action;
                        }

                        // Id also follows the ShouldSerialize rule, so an update whose Id check
                        // returns false keeps source's Id.
                        if (msg.ShouldSerializeId())
                        {
                            result.Id = msg.Id;
                        }
                        else
                        {
                            result.Id = source.Id;
                        }

                        // When both sides hold a Subscription, its own Merge overload combines
                        // them field by field. When only one side holds one, that object is reused
                        // by reference.
                        if (msg.Subscription != null)
                        {
                            if (source.Subscription != null)
                            {
                                result.Subscription = source.Subscription.Merge(msg.Subscription);
                            }
                            else
                            {
                                result.Subscription = msg.Subscription;
                            }
                        }
                        else
                        {
                            result.Subscription = source.Subscription;
                        }

                        // LastActivity uses the same three-way rule: keep source's when msg has
                        // none, take msg's reference when source has none, otherwise merge both.
                        if (msg.LastActivity != null)
                        {
                            if (source.LastActivity != null)
                            {
                                result.LastActivity = source.LastActivity.Merge(msg.LastActivity);
                            }
                            else
                            {
                                result.LastActivity = msg.LastActivity;
                            }
                        }
                        else
                        {
                            result.LastActivity = source.LastActivity;
                        }


                        return result;
                    }
                // Actions other than the three handled above, such as Inserted or Deleted on the
                // envelope itself, leave source as it is and return it.
                default:
                    return source;
            }
        }

        /// <summary>
        /// Applies msg as a change set to source's list. NoUpdates or an unhandled action returns
        /// source, and FullUpdate returns msg. Updated rebuilds the list by replaying each of msg's
        /// items against source's items keyed by Id.
        /// </summary>
        public static PushSubscriptions Merge(this PushSubscriptions source, PushSubscriptions msg)
        {
            ArgumentNullException.ThrowIfNull(source);
            ArgumentNullException.ThrowIfNull(msg);

            switch (msg.Action)
            {
                case ActionType.NoUpdates:
                    return source;
                case ActionType.FullUpdate:
                    return msg;
                case ActionType.Updated:
                    {
                        var result = new PushSubscriptions();

                        // msg.Action is Updated here, so this keeps Updated when the check returns
                        // true and falls back to source's action otherwise.
                        if (msg.ShouldSerializeAction())
                        {
                            result.Action = msg.Action;
                        }
                        else
                        {
                            result.Action = source.Action;
                        }

                        // An Updated envelope with no items leaves the list as in source: the else
                        // branch copies source's items. This differs from the plain list merges in
                        // this class, which drop source's entries when msg's list is empty.
                        if (msg.Items.Count > 0)
                        {
                            // Indexing by Id lets each change in msg find its target directly.
                            // Dictionary.Add throws ArgumentException if source.Items holds two
                            // entries with the same Id, so source's Ids must be unique for the
                            // merge to complete.
                            var items = new Dictionary<int, PushSubscription>();
                            foreach (var item in source.Items)
                            {
                                // The stored values are source's own objects, so entries that msg
                                // leaves alone appear in the result by reference.
                                items.Add(item.Id, item);
                            }

                            // Changes are applied in msg's order, so a later entry for an Id sees
                            // the effect of earlier ones. Inserted then Deleted for Id 4 leaves no
                            // Id 4, and Deleted then Inserted leaves the inserted item. Duplicate
                            // Ids in msg are accepted because this loop only uses the indexer,
                            // TryGet-style lookup and Remove.
                            foreach (var item in msg.Items)
                            {
                                var id = item.Id;
                                switch (item.Action)
                                {
                                    // FullUpdate and Inserted both store msg's item under its Id,
                                    // adding it when absent and replacing source's entry when
                                    // present, with no field-level merge.
                                    case ActionType.FullUpdate:
                                    case ActionType.Inserted:
                                        items[id] = item;
                                        break;
                                    case ActionType.Updated:
                                        {
                                            // GetValueOrDefault returns null when no entry has
                                            // this Id, and the update is then ignored rather than
                                            // treated as an insert. Example: source Ids 1, 2, 3
                                            // and msg items {2 Deleted, 4 Inserted, 1 Updated, 5
                                            // Updated} give Ids 1 (merged), 3 and 4; the update
                                            // for 5 is dropped.
                                            var original = items.GetValueOrDefault(item.Id);
                                            if (original != null)
                                            {
                                                // This goes through the PushSubscription merge
                                                // above, which switches on the item's Action. Here
                                                // that Action is Updated, so it builds a
                                                // field-by-field result rather than returning either
                                                // side.
                                                items[id] = original.Merge(item);
                                            }
                                            break;
                                        }
                                    case ActionType.Deleted:
                                        // Removing an Id that is not present has no effect, so
                                        // repeated or stale deletes change nothing.
                                        items.Remove(item.Id);
                                        break;
                                    // NoUpdates entries, and any action not listed, are skipped
                                    // and leave the current entry for that Id as it is.
                                    case ActionType.NoUpdates:
                                        break;
                                }
                            }

                            // The result's order comes from Dictionary enumeration, which .NET
                            // does not guarantee to match source's order or the order of inserts,
                            // so callers should not rely on positions.
                            result.Items.AddRange(items.Values);
                        }
                        else if (source.Items.Count > 0)
                        {
                            // Source's items are added by reference, so the result shares its
                            // elements with source.
                            result.Items.AddRange(source.Items);
                        }


                        return result;
                    }
                // Any other envelope action keeps source unchanged and returns it as is.
                default:
                    return source;
            }
        }

        /// <summary>
        /// The only field is nested. When both sides hold Subscriptions, its Merge overload decides
        /// how msg applies, so any Action-based handling happens there rather than here.
        /// </summary>
        public static RequestUpdatePushSubscriptions Merge(this RequestUpdatePushSubscriptions source, RequestUpdatePushSubscriptions msg)
        {
            ArgumentNullException.ThrowIfNull(source);
            ArgumentNullException.ThrowIfNull(msg);

            var result = new RequestUpdatePushSubscriptions();

            if (msg.Subscriptions != null)
            {
                if (source.Subscriptions != null)
                {
                    result.Subscriptions = source.Subscriptions.Merge(msg.Subscriptions);
                }
                else
                {
                    result.Subscriptions = msg.Subscriptions;
                }
            }
            else
            {
                result.Subscriptions = source.Subscriptions;
            }


            return result;
        }

        /// <summary>
        /// Six scalar fields chosen one by one with the ShouldSerialize rule. The result can pair
        /// values from different sides: if msg's check returns true for IdConversation but false
        /// for User, the result pairs msg's IdConversation with source's User.
        /// </summary>
        public static ChatTyping Merge(this ChatTyping source, ChatTyping msg)
        {
            ArgumentNullException.ThrowIfNull(source);
            ArgumentNullException.ThrowIfNull(msg);

            var result = new ChatTyping();

            if (msg.ShouldSerializeParty())
            {
                result.Party = msg.Party;
            }
            else
            {
                result.Party = source.Party;
            }

            if (msg.ShouldSerializeUser())
            {
                result.User = msg.User;
            }
            else
            {
                result.User = source.User;
            }

            if (msg.ShouldSerializeIdConversation())
            {
                result.IdConversation = msg.IdConversation;
            }
            else
            {
                result.IdConversation = source.IdConversation;
            }

            if (msg.ShouldSerializeIdRecipient())
            {
                result.IdRecipient = msg.IdRecipient;
            }
            else
            {
                result.IdRecipient = source.IdRecipient;
            }

            if (msg.ShouldSerializeCnvGid())
            {
                result.CnvGid = msg.CnvGid;
            }
            else
            {
                result.CnvGid = source.CnvGid;
            }

            if (msg.ShouldSerializeMemberGid())
            {
                result.MemberGid = msg.MemberGid;
            }
            else
            {
                result.MemberGid = source.MemberGid;
            }


            return result;
        }

        /// <summary>
        /// Each field follows the ShouldSerialize rule. With source ForMinutes 30 and msg reporting
        /// ForMinutes 60 as serializable the result holds 60; if msg's check returns false the
        /// result keeps 30 whatever msg's property holds.
        /// </summary>
        public static RequestBlacklistAnonymous Merge(this RequestBlacklistAnonymous source, RequestBlacklistAnonymous msg)
        {
            ArgumentNullException.ThrowIfNull(source);
            ArgumentNullException.ThrowIfNull(msg);

            var result = new RequestBlacklistAnonymous();

            if (msg.ShouldSerializeSessionId())
            {
                result.SessionId = msg.SessionId;
            }
            else
            {
                result.SessionId = source.SessionId;
            }

            if (msg.ShouldSerializeForMinutes())
            {
                result.ForMinutes = msg.ForMinutes;
            }
            else
            {
                result.ForMinutes = source.ForMinutes;
            }

            if (msg.ShouldSerializeReason())
            {
                result.Reason = msg.Reason;
            }
            else
            {
                result.Reason = source.Reason;
            }

            if (msg.ShouldSerializeMemberGid())
            {
                result.MemberGid = msg.MemberGid;
            }
            else
            {
                result.MemberGid = source.MemberGid;
            }


            return result;
        }

        /// <summary>
        /// Connected is overridden by msg only when ShouldSerializeConnected returns true;
        /// otherwise source's value carries over.
        /// </summary>
        public static NotificationC2CState Merge(this NotificationC2CState source, NotificationC2CState msg)
        {
            ArgumentNullException.ThrowIfNull(source);
            ArgumentNullException.ThrowIfNull(msg);

            var result = new NotificationC2CState();

            if (msg.ShouldSerializeConnected())
            {
                result.Connected = msg.Connected;
            }
            else
            {
                result.Connected = source.Connected;
            }


            return result;
        }

        /// <summary>
        /// SessionId and IsHandled are chosen independently, so the result can pair msg's SessionId
        /// with source's IsHandled.
        /// </summary>
        public static RequestDisconnectAnonymous Merge(this RequestDisconnectAnonymous source, RequestDisconnectAnonymous msg)
        {
            ArgumentNullException.ThrowIfNull(source);
            ArgumentNullException.ThrowIfNull(msg);

            var result = new RequestDisconnectAnonymous();

            if (msg.ShouldSerializeSessionId())
            {
                result.SessionId = msg.SessionId;
            }
            else
            {
                result.SessionId = source.SessionId;
            }

            if (msg.ShouldSerializeIsHandled())
            {
                result.IsHandled = msg.IsHandled;
            }
            else
            {
                result.IsHandled = source.IsHandled;
            }


            return result;
        }

        /// <summary>
        /// Five scalar fields plus CallerContact. CallerContact merges through its own overload
        /// when both sides have one and otherwise takes whichever side is non-null, by reference.
        /// </summary>
        public static RecordingParticipant Merge(this RecordingParticipant source, RecordingParticipant msg)
        {
            ArgumentNullException.ThrowIfNull(source);
            ArgumentNullException.ThrowIfNull(msg);

            var result = new RecordingParticipant();

            if (msg.ShouldSerializeDNType())
            {
                result.DNType = msg.DNType;
            }
            else
            {
                result.DNType = source.DNType;
            }

            if (msg.ShouldSerializeDn())
            {
                result.Dn = msg.Dn;
            }
            else
            {
                result.Dn = source.Dn;
            }

            if (msg.ShouldSerializeCallerId())
            {
                result.CallerId = msg.CallerId;
            }
            else
            {
                result.CallerId = source.CallerId;
            }

            if (msg.ShouldSerializeDNName())
            {
                result.DNName = msg.DNName;
            }
            else
            {
                result.DNName = source.DNName;
            }

            if (msg.ShouldSerializeDidNumber())
            {
                result.DidNumber = msg.DidNumber;
            }
            else
            {
                result.DidNumber = source.DidNumber;
            }

            if (msg.CallerContact != null)
            {
                if (source.CallerContact != null)
                {
                    result.CallerContact = source.CallerContact.Merge(msg.CallerContact);
                }
                else
                {
                    result.CallerContact = msg.CallerContact;
                }
            }
            else
            {
                result.CallerContact = source.CallerContact;
            }


            return result;
        }

        /// <summary>
        /// Mixes all three field kinds: scalars follow the ShouldSerialize rule, StartTime and
        /// EndTime recurse when both are present, and Participants is taken from msg only.
        /// </summary>
        public static RecordingData Merge(this RecordingData source, RecordingData msg)
        {
            ArgumentNullException.ThrowIfNull(source);
            ArgumentNullException.ThrowIfNull(msg);

            var result = new RecordingData();

            if (msg.ShouldSerializeId())
            {
                result.Id = msg.Id;
            }
            else
            {
                result.Id = source.Id;
            }

            // StartTime and EndTime are resolved separately, so one may come from msg and the
            // other from source.
            if (msg.StartTime != null)
            {
                if (source.StartTime != null)
                {
                    result.StartTime = source.StartTime.Merge(msg.StartTime);
                }
                else
                {
                    result.StartTime = msg.StartTime;
                }
            }
            else
            {
                result.StartTime = source.StartTime;
            }

            if (msg.EndTime != null)
            {
                if (source.EndTime != null)
                {
                    result.EndTime = source.EndTime.Merge(msg.EndTime);
                }
                else
                {
                    result.EndTime = msg.EndTime;
                }
            }
            else
            {
                result.EndTime = source.EndTime;
            }

            // source.Participants is never read. If msg has no participants, the result has none
            // of source's either, even when every other field came from source.
            if (msg.Participants.Count > 0)
            {
                result.Participants.AddRange(msg.Participants);
            }

            if (msg.ShouldSerializeSummary())
            {
                result.Summary = msg.Summary;
            }
            else
            {
                result.Summary = source.Summary;
            }

            if (msg.ShouldSerializeIsArchived())
            {
                result.IsArchived = msg.IsArchived;
            }
            else
            {
                result.IsArchived = source.IsArchived;
            }

            if (msg.ShouldSerializeCanDelete())
            {
                result.CanDelete = msg.CanDelete;
            }
            else
            {
                result.CanDelete = source.CanDelete;
            }

            if (msg.ShouldSerializeHasTranscription())
            {
                result.HasTranscription = msg.HasTranscription;
            }
            else
            {
                result.HasTranscription = source.HasTranscription;
            }


            return result;
        }

        /// <summary>
        /// Records is taken from msg only; with three records in source and none in msg, the result
        /// holds none.
        /// </summary>
        public static ResponseRecordings Merge(this ResponseRecordings source, ResponseRecordings msg)
        {
            ArgumentNullException.ThrowIfNull(source);
            ArgumentNullException.ThrowIfNull(msg);

            var result = new ResponseRecordings();

            if (msg.Records.Count > 0)
            {
                result.Records.AddRange(msg.Records);
            }


            return result;
        }

        /// <summary>
        /// Three scalar fields, each from msg when its check returns true and from source
        /// otherwise.
        /// </summary>
        public static ParticipantFilter Merge(this ParticipantFilter source, ParticipantFilter msg)
        {
            ArgumentNullException.ThrowIfNull(source);
            ArgumentNullException.ThrowIfNull(msg);

            var result = new ParticipantFilter();

            if (msg.ShouldSerializeDidNumber())
            {
                result.DidNumber = msg.DidNumber;
            }
            else
            {
                result.DidNumber = source.DidNumber;
            }

            if (msg.ShouldSerializeDNName())
            {
                result.DNName = msg.DNName;
            }
            else
            {
                result.DNName = source.DNName;
            }

            if (msg.ShouldSerializeCallerId())
            {
                result.CallerId = msg.CallerId;
            }
            else
            {
                result.CallerId = source.CallerId;
            }


            return result;
        }

        /// <summary>
        /// After, Before, From, To and Filter each use the null-aware recursion; the scalar fields
        /// use the ShouldSerialize rule. With source Offset 0 and Limit 50, and msg whose
        /// ShouldSerializeOffset returns true with Offset 50 while ShouldSerializeLimit returns
        /// false, the result has Offset 50 and Limit 50.
        /// </summary>
        public static RequestGetRecordings Merge(this RequestGetRecordings source, RequestGetRecordings msg)
        {
            ArgumentNullException.ThrowIfNull(source);
            ArgumentNullException.ThrowIfNull(msg);

            var result = new RequestGetRecordings();

            if (msg.After != null)
            {
                if (source.After != null)
                {
                    result.After = source.After.Merge(msg.After);
                }
                else
                {
                    result.After = msg.After;
                }
            }
            else
            {
                result.After = source.After;
            }

            if (msg.Before != null)
            {
                if (source.Before != null)
                {
                    result.Before = source.Before.Merge(msg.Before);
                }
                else
                {
                    result.Before = msg.Before;
                }
            }
            else
            {
                result.Before = source.Before;
            }

            if (msg.ShouldSerializeIsArchived())
            {
                result.IsArchived = msg.IsArchived;
            }
            else
            {
                result.IsArchived = source.IsArchived;
            }

            if (msg.ShouldSerializeInternalCallsOnly())
            {
                result.InternalCallsOnly = msg.InternalCallsOnly;
            }
            else
            {
                result.InternalCallsOnly = source.InternalCallsOnly;
            }

            if (msg.ShouldSerializeOffset())
            {
                result.Offset = msg.Offset;
            }
            else
            {
                result.Offset = source.Offset;
            }

            if (msg.ShouldSerializeLimit())
            {
                result.Limit = msg.Limit;
            }
            else
            {
                result.Limit = source.Limit;
            }

            if (msg.From != null)
            {
                if (source.From != null)
                {
                    result.From = source.From.Merge(msg.From);
                }
                else
                {
                    result.From = msg.From;
                }
            }
            else
            {
                result.From = source.From;
            }

            if (msg.To != null)
            {
                if (source.To != null)
                {
                    result.To = source.To.Merge(msg.To);
                }
                else
                {
                    result.To = msg.To;
                }
            }
            else
            {
                result.To = source.To;
            }

            // When both sides hold a Filter, the nested Merge combines them instead of msg's
            // filter replacing source's outright.
            if (msg.Filter != null)
            {
                if (source.Filter != null)
                {
                    result.Filter = source.Filter.Merge(msg.Filter);
                }
                else
                {
                    result.Filter = msg.Filter;
                }
            }
            else
            {
                result.Filter = source.Filter;
            }

            if (msg.ShouldSerializePersonalOnly())
            {
                result.PersonalOnly = msg.PersonalOnly;
            }
            else
            {
                result.PersonalOnly = source.PersonalOnly;
            }

            if (msg.ShouldSerializeTranscription())
            {
                result.Transcription = msg.Transcription;
            }
            else
            {
                result.Transcription = source.Transcription;
            }


            return result;
        }

        /// <summary>
        /// Id comes from msg when ShouldSerializeId returns true, otherwise from source.
        /// </summary>
        public static RequestGetTranscription Merge(this RequestGetTranscription source, RequestGetTranscription msg)
        {
            ArgumentNullException.ThrowIfNull(source);
            ArgumentNullException.ThrowIfNull(msg);

            var result = new RequestGetTranscription();

            if (msg.ShouldSerializeId())
            {
                result.Id = msg.Id;
            }
            else
            {
                result.Id = source.Id;
            }


            return result;
        }

        /// <summary>
        /// Id and Transcription are chosen independently, so the result can pair msg's
        /// Transcription with source's Id.
        /// </summary>
        public static ResponseGetTranscription Merge(this ResponseGetTranscription source, ResponseGetTranscription msg)
        {
            ArgumentNullException.ThrowIfNull(source);
            ArgumentNullException.ThrowIfNull(msg);

            var result = new ResponseGetTranscription();

            if (msg.ShouldSerializeId())
            {
                result.Id = msg.Id;
            }
            else
            {
                result.Id = source.Id;
            }

            if (msg.ShouldSerializeTranscription())
            {
                result.Transcription = msg.Transcription;
            }
            else
            {
                result.Transcription = source.Transcription;
            }


            return result;
        }

        /// <summary>
        /// Id, Delete and Archive are chosen independently, so a result can carry msg's Delete with
        /// source's Archive.
        /// </summary>
        public static RequestDeleteRecording Merge(this RequestDeleteRecording source, RequestDeleteRecording msg)
        {
            ArgumentNullException.ThrowIfNull(source);
            ArgumentNullException.ThrowIfNull(msg);

            var result = new RequestDeleteRecording();

            if (msg.ShouldSerializeId())
            {
                result.Id = msg.Id;
            }
            else
            {
                result.Id = source.Id;
            }

            if (msg.ShouldSerializeDelete())
            {
                result.Delete = msg.Delete;
            }
            else
            {
                result.Delete = source.Delete;
            }

            if (msg.ShouldSerializeArchive())
            {
                result.Archive = msg.Archive;
            }
            else
            {
                result.Archive = source.Archive;
            }


            return result;
        }

        /// <summary>
        /// Three scalar fields under the ShouldSerialize rule; Comments from source survive a msg
        /// that only reports Rating as serializable.
        /// </summary>
        public static ChatRating Merge(this ChatRating source, ChatRating msg)
        {
            ArgumentNullException.ThrowIfNull(source);
            ArgumentNullException.ThrowIfNull(msg);

            var result = new ChatRating();

            if (msg.ShouldSerializeIdConversation())
            {
                result.IdConversation = msg.IdConversation;
            }
            else
            {
                result.IdConversation = source.IdConversation;
            }

            if (msg.ShouldSerializeRating())
            {
                result.Rating = msg.Rating;
            }
            else
            {
                result.Rating = source.Rating;
            }

            if (msg.ShouldSerializeComments())
            {
                result.Comments = msg.Comments;
            }
            else
            {
                result.Comments = source.Comments;
            }


            return result;
        }

        /// <summary>
        /// Wraps a single nested Rating, combined by its own Merge overload when both sides have
        /// one; otherwise the non-null side is reused.
        /// </summary>
        public static RequestChatRating Merge(this RequestChatRating source, RequestChatRating msg)
        {
            ArgumentNullException.ThrowIfNull(source);
            ArgumentNullException.ThrowIfNull(msg);

            var result = new RequestChatRating();

            if (msg.Rating != null)
            {
                if (source.Rating != null)
                {
                    result.Rating = source.Rating.Merge(msg.Rating);
                }
                else
                {
                    result.Rating = msg.Rating;
                }
            }
            else
            {
                result.Rating = source.Rating;
            }


            return result;
        }

        /// <summary>
        /// Same nested-Rating rule as the RequestChatRating merge.
        /// </summary>
        public static NotificationChatRating Merge(this NotificationChatRating source, NotificationChatRating msg)
        {
            ArgumentNullException.ThrowIfNull(source);
            ArgumentNullException.ThrowIfNull(msg);

            var result = new NotificationChatRating();

            if (msg.Rating != null)
            {
                if (source.Rating != null)
                {
                    result.Rating = source.Rating.Merge(msg.Rating);
                }
                else
                {
                    result.Rating = msg.Rating;
                }
            }
            else
            {
                result.Rating = source.Rating;
            }


            return result;
        }

        /// <summary>
        /// QueueNumbers is taken from msg only; source's list is never read.
        /// </summary>
        public static ResponseMyQueues Merge(this ResponseMyQueues source, ResponseMyQueues msg)
        {
            ArgumentNullException.ThrowIfNull(source);
            ArgumentNullException.ThrowIfNull(msg);

            var result = new ResponseMyQueues();

            if (msg.QueueNumbers.Count > 0)
            {
                result.QueueNumbers.AddRange(msg.QueueNumbers);
            }


            return result;
        }

        /// <summary>
        /// QueueNumber comes from msg when ShouldSerializeQueueNumber returns true, otherwise from
        /// source.
        /// </summary>
        public static RequestStartChatMonitoring Merge(this RequestStartChatMonitoring source, RequestStartChatMonitoring msg)
        {
            ArgumentNullException.ThrowIfNull(source);
            ArgumentNullException.ThrowIfNull(msg);

            var result = new RequestStartChatMonitoring();

            if (msg.ShouldSerializeQueueNumber())
            {
                result.QueueNumber = msg.QueueNumber;
            }
            else
            {
                result.QueueNumber = source.QueueNumber;
            }


            return result;
        }

        /// <summary>
        /// The two lists are handled separately and both from msg only. If msg has conversations
        /// but no messages, the result holds msg's conversations and no messages, and source's
        /// messages are dropped.
        /// </summary>
        public static ResponseChatMonitoring Merge(this ResponseChatMonitoring source, ResponseChatMonitoring msg)
        {
            ArgumentNullException.ThrowIfNull(source);
            ArgumentNullException.ThrowIfNull(msg);

            var result = new ResponseChatMonitoring();

            if (msg.Conversations.Count > 0)
            {
                result.Conversations.AddRange(msg.Conversations);
            }

            if (msg.Messages.Count > 0)
            {
                result.Messages.AddRange(msg.Messages);
            }


            return result;
        }

        /// <summary>
        /// Four nested fields, each resolved on its own with the null-aware rule, so the result can
        /// hold several at once, for example source's OnTyping alongside msg's OnNewMessage.
        /// </summary>
        public static ChatMonitoringEvent Merge(this ChatMonitoringEvent source, ChatMonitoringEvent msg)
        {
            ArgumentNullException.ThrowIfNull(source);
            ArgumentNullException.ThrowIfNull(msg);

            var result = new ChatMonitoringEvent();

            if (msg.OnConversationChanged != null)
            {
                if (source.OnConversationChanged != null)
                {
                    result.OnConversationChanged = source.OnConversationChanged.Merge(msg.OnConversationChanged);
                }
                else
                {
                    result.OnConversationChanged = msg.OnConversationChanged;
                }
            }
            else
            {
                result.OnConversationChanged = source.OnConversationChanged;
            }

            if (msg.OnCloseConversation != null)
            {
                if (source.OnCloseConversation != null)
                {
                    result.OnCloseConversation = source.OnCloseConversation.Merge(msg.OnCloseConversation);
                }
                else
                {
                    result.OnCloseConversation = msg.OnCloseConversation;
                }
            }
            else
            {
                result.OnCloseConversation = source.OnCloseConversation;
            }

            if (msg.OnTyping != null)
            {
                if (source.OnTyping != null)
                {
                    result.OnTyping = source.OnTyping.Merge(msg.OnTyping);
                }
                else
                {
                    result.OnTyping = msg.OnTyping;
                }
            }
            else
            {
                result.OnTyping = source.OnTyping;
            }

            if (msg.OnNewMessage != null)
            {
                if (source.OnNewMessage != null)
                {
                    result.OnNewMessage = source.OnNewMessage.Merge(msg.OnNewMessage);
                }
                else
                {
                    result.OnNewMessage = msg.OnNewMessage;
                }
            }
            else
            {
                result.OnNewMessage = source.OnNewMessage;
            }


            return result;
        }

        /// <summary>
        /// Mappings is taken from msg only, by reference; source's mappings are never read.
        /// </summary>
        public static RequestProviderMapping Merge(this RequestProviderMapping source, RequestProviderMapping msg)
        {
            ArgumentNullException.ThrowIfNull(source);
            ArgumentNullException.ThrowIfNull(msg);

            var result = new RequestProviderMapping();

            if (msg.Mappings.Count > 0)
            {
                result.Mappings.AddRange(msg.Mappings);
            }


            return result;
        }

        /// <summary>
        /// Ten scalar fields, each decided by its own ShouldSerialize check on msg, so the result
        /// can mix identifiers from one side with display or routing values from the other.
        /// </summary>
        public static ProviderInfo Merge(this ProviderInfo source, ProviderInfo msg)
        {
            ArgumentNullException.ThrowIfNull(source);
            ArgumentNullException.ThrowIfNull(msg);

            var result = new ProviderInfo();

            if (msg.ShouldSerializeExternalNumber())
            {
                result.ExternalNumber = msg.ExternalNumber;
            }
            else
            {
                result.ExternalNumber = source.ExternalNumber;
            }

            if (msg.ShouldSerializeEncodedProvider())
            {
                result.EncodedProvider = msg.EncodedProvider;
            }
            else
            {
                result.EncodedProvider = source.EncodedProvider;
            }

            if (msg.ShouldSerializeType())
            {
                result.Type = msg.Type;
            }
            else
            {
                result.Type = source.Type;
            }

            if (msg.ShouldSerializeInstanceName())
            {
                result.InstanceName = msg.InstanceName;
            }
            else
            {
                result.InstanceName = source.InstanceName;
            }

            if (msg.ShouldSerializeLocalLogo())
            {
                result.LocalLogo = msg.LocalLogo;
            }
            else
            {
                result.LocalLogo = source.LocalLogo;
            }

            if (msg.ShouldSerializeProviderid())
            {
                result.Providerid = msg.Providerid;
            }
            else
            {
                result.Providerid = source.Providerid;
            }

            if (msg.ShouldSerializeLocalIcon())
            {
                result.LocalIcon = msg.LocalIcon;
            }
            else
            {
                result.LocalIcon = source.LocalIcon;
            }

            if (msg.ShouldSerializeUsePhoneNumbers())
            {
                result.UsePhoneNumbers = msg.UsePhoneNumbers;
            }
            else
            {
                result.UsePhoneNumbers = source.UsePhoneNumbers;
            }

            if (msg.ShouldSerializeUnavailableAutoReply())
            {
                result.UnavailableAutoReply = msg.UnavailableAutoReply;
            }
            else
            {
                result.UnavailableAutoReply = source.UnavailableAutoReply;
            }

            if (msg.ShouldSerializeRouteTo())
            {
                result.RouteTo = msg.RouteTo;
            }
            else
            {
                result.RouteTo = source.RouteTo;
            }


            return result;
        }

        /// <summary>
        /// Provider uses the null-aware recursion, while DNs and Groups come from msg only and
        /// independently of each other.
        /// </summary>
        public static ProviderMapping Merge(this ProviderMapping source, ProviderMapping msg)
        {
            ArgumentNullException.ThrowIfNull(source);
            ArgumentNullException.ThrowIfNull(msg);

            var result = new ProviderMapping();

            if (msg.Provider != null)
            {
                if (source.Provider != null)
                {
                    result.Provider = source.Provider.Merge(msg.Provider);
                }
                else
                {
                    result.Provider = msg.Provider;
                }
            }
            else
            {
                result.Provider = source.Provider;
            }

            // With msg's DNs empty, source's DNs are not carried over, even when Provider came
            // from source.
            if (msg.DNs.Count > 0)
            {
                result.DNs.AddRange(msg.DNs);
            }

            if (msg.Groups.Count > 0)
            {
                result.Groups.AddRange(msg.Groups);
            }


            return result;
        }

        /// <summary>
        /// Providers is taken from msg only; source's list is never read.
        /// </summary>
        public static ResponseAvailableProviders Merge(this ResponseAvailableProviders source, ResponseAvailableProviders msg)
        {
            ArgumentNullException.ThrowIfNull(source);
            ArgumentNullException.ThrowIfNull(msg);

            var result = new ResponseAvailableProviders();

            if (msg.Providers.Count > 0)
            {
                result.Providers.AddRange(msg.Providers);
            }


            return result;
        }

        /// <summary>
        /// IdConversation, Offset and Count are chosen independently. With source Offset 0 and
        /// Count 20 and a msg that reports only Offset 20 as serializable, the result has Offset 20
        /// and Count 20.
        /// </summary>
        public static RequestGetConversationEvents Merge(this RequestGetConversationEvents source, RequestGetConversationEvents msg)
        {
            ArgumentNullException.ThrowIfNull(source);
            ArgumentNullException.ThrowIfNull(msg);

            var result = new RequestGetConversationEvents();

            if (msg.ShouldSerializeIdConversation())
            {
                result.IdConversation = msg.IdConversation;
            }
            else
            {
                result.IdConversation = source.IdConversation;
            }

            if (msg.ShouldSerializeOffset())
            {
                result.Offset = msg.Offset;
            }
            else
            {
                result.Offset = source.Offset;
            }

            if (msg.ShouldSerializeCount())
            {
                result.Count = msg.Count;
            }
            else
            {
                result.Count = source.Count;
            }


            return result;
        }
    }
}
