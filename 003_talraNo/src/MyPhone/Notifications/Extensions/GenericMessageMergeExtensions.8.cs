/*
 * Overlays an incoming message `msg` onto a previously held message `source` and returns the
 * combined result, with one `Merge` overload per message type. A plain field takes `msg`'s value
 * when `msg` reports it present through its `ShouldSerialize…` check or a non-null test, and
 * otherwise keeps `source`'s. A nested message is merged recursively when both sides hold one.
 * Containers that carry an `ActionType` apply delta semantics: `NoUpdates` keeps `source`,
 * `FullUpdate` adopts `msg`, and `Updated` rebuilds the item list by `Id`. Some list types simply
 * take `msg`'s list. The branches that return `source` or `msg` hand back that same object, not a
 * new one.
 */
using System.Collections.Generic;

namespace MyPhone.Notifications.Extensions
{
    public static partial class GenericMessageMergeExtensions
    {
        /// <summary>
        /// Has three outcomes for `Update`. If both sides have it, they are merged. If only one
        /// side has it, that side's object is used. If both lack it, the result has null.
        /// </summary>
        public static ResponseContactChanged Merge(this ResponseContactChanged source, ResponseContactChanged msg)
        {
            ResponseContactChanged ret = new ResponseContactChanged();
            if (msg.Update != null)
            {
                if (source.Update != null)
                    ret.Update = source.Update.Merge(msg.Update);
                else
                    ret.Update = msg.Update;
            }
            else
                ret.Update = source.Update;
            return ret;
        }

        /// <summary>
        /// Merges the two nested server timestamps recursively. Each millisecond counter is taken
        /// from `msg` only when present there. For example, if `msg` sets only `SentAtMSecs`, then
        /// `ArrivedAtMSecs` and both nested times come from `source`, unless `msg` also carries
        /// those nested objects.
        /// </summary>
        public static ResponseServerTime Merge(this ResponseServerTime source, ResponseServerTime msg)
        {
            ResponseServerTime ret = new ResponseServerTime();
            if (msg.ArrivedAtServerLocalUTCtime != null)
            {
                if (source.ArrivedAtServerLocalUTCtime != null)
                    ret.ArrivedAtServerLocalUTCtime = source.ArrivedAtServerLocalUTCtime.Merge(msg.ArrivedAtServerLocalUTCtime);
                else
                    ret.ArrivedAtServerLocalUTCtime = msg.ArrivedAtServerLocalUTCtime;
            }
            else
                ret.ArrivedAtServerLocalUTCtime = source.ArrivedAtServerLocalUTCtime;
            if (msg.SentAtServerLocalUTCtime != null)
            {
                if (source.SentAtServerLocalUTCtime != null)
                    ret.SentAtServerLocalUTCtime = source.SentAtServerLocalUTCtime.Merge(msg.SentAtServerLocalUTCtime);
                else
                    ret.SentAtServerLocalUTCtime = msg.SentAtServerLocalUTCtime;
            }
            else
                ret.SentAtServerLocalUTCtime = source.SentAtServerLocalUTCtime;
            // Testing presence rather than the value lets an update that omits this field leave
            // `source`'s counter in place, instead of overwriting it with a default.
            if (msg.ShouldSerializeArrivedAtMSecs())
                ret.ArrivedAtMSecs = msg.ArrivedAtMSecs;
            else
                ret.ArrivedAtMSecs = source.ArrivedAtMSecs;
            if (msg.ShouldSerializeSentAtMSecs())
                ret.SentAtMSecs = msg.SentAtMSecs;
            else
                ret.SentAtMSecs = source.SentAtMSecs;
            return ret;
        }

        /// <summary>
        /// `QueueId` and `NewQueueStatus` have no presence check, so they always follow `msg`, even
        /// when `msg` never set them. Only `AgentId` can fall back to `source`.
        /// </summary>
        public static RequestSetQueueStatus Merge(this RequestSetQueueStatus source, RequestSetQueueStatus msg)
        {
            RequestSetQueueStatus ret = new RequestSetQueueStatus();
            ret.QueueId = msg.QueueId;
            if (msg.ShouldSerializeAgentId())
                ret.AgentId = msg.AgentId;
            else
                ret.AgentId = source.AgentId;
            ret.NewQueueStatus = msg.NewQueueStatus;
            return ret;
        }

        /// <summary>
        /// The connection id, the local flag and the recording action are copied from `msg`
        /// unconditionally. Only `Folder` survives from `source` when `msg` omits it.
        /// </summary>
        public static RequestControlCallRecording Merge(this RequestControlCallRecording source, RequestControlCallRecording msg)
        {
            RequestControlCallRecording ret = new RequestControlCallRecording();
            ret.LocalConnectionId = msg.LocalConnectionId;
            ret.IsLocal = msg.IsLocal;
            ret.RecAction = msg.RecAction;
            if (msg.ShouldSerializeFolder())
                ret.Folder = msg.Folder;
            else
                ret.Folder = source.Folder;
            return ret;
        }

        /// <summary>
        /// Carries one optional flag. It is absent in `msg` means the earlier permission value
        /// stays in effect.
        /// </summary>
        public static ResponseGetMyRights Merge(this ResponseGetMyRights source, ResponseGetMyRights msg)
        {
            ResponseGetMyRights ret = new ResponseGetMyRights();
            if (msg.ShouldSerializeCanModifyCompanyBook())
                ret.CanModifyCompanyBook = msg.CanModifyCompanyBook;
            else
                ret.CanModifyCompanyBook = source.CanModifyCompanyBook;
            return ret;
        }

        /// <summary>
        /// Treats the six greeting slots independently. For example, if `source` has `Default` "a"
        /// and `Away` "b", and `msg` sets only `Away` "c", the result has `Default` "a" and `Away`
        /// "c", and the other four slots come from `source`.
        /// </summary>
        public static RequestSetGreetings Merge(this RequestSetGreetings source, RequestSetGreetings msg)
        {
            RequestSetGreetings ret = new RequestSetGreetings();
            if (msg.ShouldSerializeDefault())
                ret.Default = msg.Default;
            else
                ret.Default = source.Default;
            if (msg.ShouldSerializeAvailable())
                ret.Available = msg.Available;
            else
                ret.Available = source.Available;
            if (msg.ShouldSerializeAway())
                ret.Away = msg.Away;
            else
                ret.Away = source.Away;
            if (msg.ShouldSerializeOutOfOffice())
                ret.OutOfOffice = msg.OutOfOffice;
            else
                ret.OutOfOffice = source.OutOfOffice;
            if (msg.ShouldSerializeCustom1())
                ret.Custom1 = msg.Custom1;
            else
                ret.Custom1 = source.Custom1;
            if (msg.ShouldSerializeCustom2())
                ret.Custom2 = msg.Custom2;
            else
                ret.Custom2 = source.Custom2;
            return ret;
        }

        /// <summary>
        /// Uses the same slot-by-slot rule as the request form above. A response that carries only
        /// some greetings updates just those and keeps the rest from `source`.
        /// </summary>
        public static ResponseGreetings Merge(this ResponseGreetings source, ResponseGreetings msg)
        {
            ResponseGreetings ret = new ResponseGreetings();
            if (msg.ShouldSerializeDefault())
                ret.Default = msg.Default;
            else
                ret.Default = source.Default;
            if (msg.ShouldSerializeAvailable())
                ret.Available = msg.Available;
            else
                ret.Available = source.Available;
            if (msg.ShouldSerializeAway())
                ret.Away = msg.Away;
            else
                ret.Away = source.Away;
            if (msg.ShouldSerializeOutOfOffice())
                ret.OutOfOffice = msg.OutOfOffice;
            else
                ret.OutOfOffice = source.OutOfOffice;
            if (msg.ShouldSerializeCustom1())
                ret.Custom1 = msg.Custom1;
            else
                ret.Custom1 = source.Custom1;
            if (msg.ShouldSerializeCustom2())
                ret.Custom2 = msg.Custom2;
            else
                ret.Custom2 = source.Custom2;
            return ret;
        }

        /// <summary>
        /// Keeps `source`'s file name unless `msg` marks its own as present.
        /// </summary>
        public static RequestPlayVMGreetingOnPhone Merge(this RequestPlayVMGreetingOnPhone source, RequestPlayVMGreetingOnPhone msg)
        {
            RequestPlayVMGreetingOnPhone ret = new RequestPlayVMGreetingOnPhone();
            if (msg.ShouldSerializeFileName())
                ret.FileName = msg.FileName;
            else
                ret.FileName = source.FileName;
            return ret;
        }

        /// <summary>
        /// Follows the same single-field presence rule as the play request above.
        /// </summary>
        public static RequestRecordVMGreetingFromPhone Merge(this RequestRecordVMGreetingFromPhone source, RequestRecordVMGreetingFromPhone msg)
        {
            RequestRecordVMGreetingFromPhone ret = new RequestRecordVMGreetingFromPhone();
            if (msg.ShouldSerializeFileName())
                ret.FileName = msg.FileName;
            else
                ret.FileName = source.FileName;
            return ret;
        }

        /// <summary>
        /// Applies a delta to a list of inbound rules, keyed by each rule's `Id`. The container's
        /// `Action` decides whether the delta is ignored, replaces everything, or is applied item
        /// by item.
        /// </summary>
        public static RequestUpdateWebRtcInboundRules Merge(this RequestUpdateWebRtcInboundRules source, RequestUpdateWebRtcInboundRules msg)
        {
            switch (msg.Action)
            {
                // Returns `source` itself, so `msg`'s items are discarded entirely.
                case ActionType.NoUpdates:
                    return source;
                // Returns `msg` itself as the new complete state, so nothing from `source` is
                // kept.
                case ActionType.FullUpdate:
                    return msg;
                case ActionType.Updated:
                    {
                        RequestUpdateWebRtcInboundRules ret = new RequestUpdateWebRtcInboundRules();
                        // The result is itself marked `Updated`, whatever its inputs were marked.
                        ret.Action = msg.Action;
                        // An `Updated` container with no items means nothing changed, so the else
                        // branch just carries `source`'s items over.
                        if (msg.Items.Count > 0)
                        {
                            // Example: `source` holds Ids 1, 2 and 3, and `msg` holds Id 2
                            // `Deleted`, Id 4 `Inserted` and Id 5 `Updated`. The dictionary ends
                            // with 1, 3 and 4. Id 5 is dropped because there is no existing rule
                            // to update.
                            Dictionary<int, WebRtcInboundRule> newitems = new Dictionary<int, WebRtcInboundRule>();
                            // `Dictionary.Add` throws `ArgumentException` if `source` contains two
                            // rules with the same `Id`. `source`'s items must therefore have
                            // unique ids.
                            foreach (WebRtcInboundRule item in source.Items)
                                newitems.Add(item.Id, item);
                            // Items are applied in `msg`'s order. A later entry for the same `Id`
                            // acts on the result of an earlier one: an insert followed by a delete
                            // leaves nothing.
                            foreach (WebRtcInboundRule item in msg.Items)
                            {
                                var key = item.Id;
                                switch (item.Action)
                                {
                                    case ActionType.FullUpdate:
                                    case ActionType.Inserted:
                                        // The indexer both adds a new key and overwrites an
                                        // existing one. This lets an `Inserted` item for an
                                        // existing `Id` replace it rather than throw.
                                        newitems[key] = item;
                                        break;
                                    case ActionType.Updated:
                                        // A missing `Id` yields null here, so an update for an
                                        // unknown rule is silently skipped rather than inserted.
                                        var originalWebRtcInboundRule = newitems.GetValueOrDefault(item.Id);
                                        if (originalWebRtcInboundRule != null)
                                            newitems[key] = originalWebRtcInboundRule.Merge(item);
                                        break;
                                    case ActionType.Deleted:
                                        // Removing an `Id` that isn't present is a no-op. An item
                                        // whose `Action` matches none of these cases leaves its
                                        // entry as it was.
                                        newitems.Remove(item.Id);
                                        break;
                                }
                            }
                            // Whatever remains after all item actions becomes the result's list.
                            // All unaffected `source` items are carried over as the same objects.
                            ret.Items.AddRange(newitems.Values);
                        }
                        else
                        {
                            if (source.Items.Count > 0)
                                ret.Items.AddRange(source.Items);
                        }
                        return ret;
                    }
                // Any other container action is treated like `NoUpdates`, and `source` is returned
                // unchanged.
                default:
                    return source;
            }
        }

        public static RequestWmReinviteOrganizer Merge(this RequestWmReinviteOrganizer source, RequestWmReinviteOrganizer msg)
        {
            RequestWmReinviteOrganizer ret = new RequestWmReinviteOrganizer();
            if (msg.ShouldSerializeParticipantName())
                ret.ParticipantName = msg.ParticipantName;
            else
                ret.ParticipantName = source.ParticipantName;
            if (msg.ShouldSerializeMeetingRowId())
                ret.MeetingRowId = msg.MeetingRowId;
            else
                ret.MeetingRowId = source.MeetingRowId;
            return ret;
        }

        public static RequestSetSharedBlfs Merge(this RequestSetSharedBlfs source, RequestSetSharedBlfs msg)
        {
            RequestSetSharedBlfs ret = new RequestSetSharedBlfs();
            if (msg.ShouldSerializeSharedBlfs())
                ret.SharedBlfs = msg.SharedBlfs;
            else
                ret.SharedBlfs = source.SharedBlfs;
            return ret;
        }

        /// <summary>
        /// Uses the same keyed delta as the inbound rules, over `WebRTCCall` items, and also merges
        /// two endpoint-level fields. Those two fields are only combined in the `Updated` branch.
        /// Under `FullUpdate` they come wholly from `msg`, and under `NoUpdates` wholly from
        /// `source`, even if `msg` set them.
        /// </summary>
        public static MyWebRTCEndpoint Merge(this MyWebRTCEndpoint source, MyWebRTCEndpoint msg)
        {
            switch (msg.Action)
            {
                case ActionType.NoUpdates:
                    return source;
                case ActionType.FullUpdate:
                    return msg;
                case ActionType.Updated:
                    {
                        MyWebRTCEndpoint ret = new MyWebRTCEndpoint();
                        ret.Action = msg.Action;
                        if (msg.Items.Count > 0)
                        {
                            Dictionary<int, WebRTCCall> newitems = new Dictionary<int, WebRTCCall>();
                            // Duplicate call ids in `source` make `Add` throw. The list must be
                            // unique by `Id`.
                            foreach (WebRTCCall item in source.Items)
                                newitems.Add(item.Id, item);
                            foreach (WebRTCCall item in msg.Items)
                            {
                                var key = item.Id;
                                switch (item.Action)
                                {
                                    case ActionType.FullUpdate:
                                    case ActionType.Inserted:
                                        newitems[key] = item;
                                        break;
                                    case ActionType.Updated:
                                        // Only a call already known in `source` (or inserted
                                        // earlier in this loop) can be updated. Unknown ids are
                                        // ignored.
                                        var originalWebRTCCall = newitems.GetValueOrDefault(item.Id);
                                        if (originalWebRTCCall != null)
                                            newitems[key] = originalWebRTCCall.Merge(item);
                                        break;
                                    case ActionType.Deleted:
                                        newitems.Remove(item.Id);
                                        break;
                                }
                            }
                            ret.Items.AddRange(newitems.Values);
                        }
                        else
                        {
                            if (source.Items.Count > 0)
                                ret.Items.AddRange(source.Items);
                        }
                        // Runs after the item list is rebuilt. Both fields follow the usual
                        // presence rule, independently of whether `msg` had any items.
                        if (msg.ShouldSerializeisWebRTCEnpointRegistered())
                            ret.isWebRTCEnpointRegistered = msg.isWebRTCEnpointRegistered;
                        else
                            ret.isWebRTCEnpointRegistered = source.isWebRTCEnpointRegistered;
                        if (msg.ShouldSerializeDeviceContact())
                            ret.DeviceContact = msg.DeviceContact;
                        else
                            ret.DeviceContact = source.DeviceContact;
                        return ret;
                    }
                default:
                    return source;
            }
        }

        /// <summary>
        /// Merges one call. When reached from the endpoint merge with an `Updated` item, it
        /// overlays each optional field present in `msg` onto the stored call.
        /// </summary>
        public static WebRTCCall Merge(this WebRTCCall source, WebRTCCall msg)
        {
            switch (msg.Action)
            {
                case ActionType.NoUpdates:
                    return source;
                case ActionType.FullUpdate:
                    return msg;
                case ActionType.Updated:
                    {
                        WebRTCCall ret = new WebRTCCall();
                        // `Action`, `Id` and `sdpType` are copied from `msg` without a presence
                        // check. `Id` matches the dictionary key the caller looked up, so the
                        // entry keeps its identity.
                        ret.Action = msg.Action;
                        ret.Id = msg.Id;
                        ret.sdpType = msg.sdpType;
                        if (msg.ShouldSerializeOtherPartyDisplayname())
                            ret.OtherPartyDisplayname = msg.OtherPartyDisplayname;
                        else
                            ret.OtherPartyDisplayname = source.OtherPartyDisplayname;
                        if (msg.ShouldSerializeOtherPartyNumber())
                            ret.OtherPartyNumber = msg.OtherPartyNumber;
                        else
                            ret.OtherPartyNumber = source.OtherPartyNumber;
                        if (msg.ShouldSerializetransactionId())
                            ret.transactionId = msg.transactionId;
                        else
                            ret.transactionId = source.transactionId;
                        // The SDP body is only replaced when `msg` carries one. An update that
                        // changes, say, only `holdState` keeps the previous session description.
                        if (msg.ShouldSerializeSdp())
                            ret.Sdp = msg.Sdp;
                        else
                            ret.Sdp = source.Sdp;
                        if (msg.ShouldSerializeSIPDialogID())
                            ret.SIPDialogID = msg.SIPDialogID;
                        else
                            ret.SIPDialogID = source.SIPDialogID;
                        if (msg.ShouldSerializeholdState())
                            ret.holdState = msg.holdState;
                        else
                            ret.holdState = source.holdState;
                        return ret;
                    }
                default:
                    return source;
            }
        }

        /// <summary>
        /// `Id` and `sdpType` always come from `msg`. Each of the seven optional fields falls back
        /// to `source` separately when `msg` omits it.
        /// </summary>
        public static RequestWebRTCChangeSDPState Merge(this RequestWebRTCChangeSDPState source, RequestWebRTCChangeSDPState msg)
        {
            RequestWebRTCChangeSDPState ret = new RequestWebRTCChangeSDPState();
            ret.Id = msg.Id;
            ret.sdpType = msg.sdpType;
            if (msg.ShouldSerializetransactionId())
                ret.transactionId = msg.transactionId;
            else
                ret.transactionId = source.transactionId;
            if (msg.ShouldSerializeSdp())
                ret.Sdp = msg.Sdp;
            else
                ret.Sdp = source.Sdp;
            if (msg.ShouldSerializeDestinationNumber())
                ret.DestinationNumber = msg.DestinationNumber;
            else
                ret.DestinationNumber = source.DestinationNumber;
            if (msg.ShouldSerializeCallerDisplayName())
                ret.CallerDisplayName = msg.CallerDisplayName;
            else
                ret.CallerDisplayName = source.CallerDisplayName;
            if (msg.ShouldSerializeCallerID())
                ret.CallerID = msg.CallerID;
            else
                ret.CallerID = source.CallerID;
            if (msg.ShouldSerializeReplaceConnectionId())
                ret.ReplaceConnectionId = msg.ReplaceConnectionId;
            else
                ret.ReplaceConnectionId = source.ReplaceConnectionId;
            if (msg.ShouldSerializeSipRejectCode())
                ret.SipRejectCode = msg.SipRejectCode;
            else
                ret.SipRejectCode = source.SipRejectCode;
            return ret;
        }

        /// <summary>
        /// `Success` is always taken from `msg`. `Message` and `CallId` survive from `source` when
        /// `msg` leaves them out.
        /// </summary>
        public static ResponseWebRTCChangeSDPState Merge(this ResponseWebRTCChangeSDPState source, ResponseWebRTCChangeSDPState msg)
        {
            ResponseWebRTCChangeSDPState ret = new ResponseWebRTCChangeSDPState();
            ret.Success = msg.Success;
            if (msg.ShouldSerializeMessage())
                ret.Message = msg.Message;
            else
                ret.Message = source.Message;
            if (msg.ShouldSerializeCallId())
                ret.CallId = msg.CallId;
            else
                ret.CallId = source.CallId;
            return ret;
        }

        /// <summary>
        /// `Id` always follows `msg`. `Destination` and `ToCallId` each fall back to `source` on
        /// their own.
        /// </summary>
        public static WebRTCTransferCall Merge(this WebRTCTransferCall source, WebRTCTransferCall msg)
        {
            WebRTCTransferCall ret = new WebRTCTransferCall();
            ret.Id = msg.Id;
            if (msg.ShouldSerializeDestination())
                ret.Destination = msg.Destination;
            else
                ret.Destination = source.Destination;
            if (msg.ShouldSerializeToCallId())
                ret.ToCallId = msg.ToCallId;
            else
                ret.ToCallId = source.ToCallId;
            return ret;
        }

        /// <summary>
        /// `Register` is copied unconditionally. `NeedsRegistration` keeps `source`'s value unless
        /// `msg` marks it present.
        /// </summary>
        public static RequestRegisterWebRTCEndpoint Merge(this RequestRegisterWebRTCEndpoint source, RequestRegisterWebRTCEndpoint msg)
        {
            RequestRegisterWebRTCEndpoint ret = new RequestRegisterWebRTCEndpoint();
            ret.Register = msg.Register;
            if (msg.ShouldSerializeNeedsRegistration())
                ret.NeedsRegistration = msg.NeedsRegistration;
            else
                ret.NeedsRegistration = source.NeedsRegistration;
            return ret;
        }

        /// <summary>
        /// Each password field is taken from `msg` only when present, so a message carrying just
        /// one of them keeps the other from `source`.
        /// </summary>
        public static RequestChangeWebClientPassword Merge(this RequestChangeWebClientPassword source, RequestChangeWebClientPassword msg)
        {
            RequestChangeWebClientPassword ret = new RequestChangeWebClientPassword();
            if (msg.ShouldSerializeOldPassword())
                ret.OldPassword = msg.OldPassword;
            else
                ret.OldPassword = source.OldPassword;
            if (msg.ShouldSerializeNewPassword())
                ret.NewPassword = msg.NewPassword;
            else
                ret.NewPassword = source.NewPassword;
            return ret;
        }

        /// <summary>
        /// Merges four independent optional fields of one conversation's unread entry.
        /// </summary>
        public static PartyWithUnreadMessages Merge(this PartyWithUnreadMessages source, PartyWithUnreadMessages msg)
        {
            PartyWithUnreadMessages ret = new PartyWithUnreadMessages();
            if (msg.ShouldSerializeParty())
                ret.Party = msg.Party;
            else
                ret.Party = source.Party;
            if (msg.ShouldSerializeCount())
                ret.Count = msg.Count;
            else
                ret.Count = source.Count;
            if (msg.ShouldSerializeIdConversation())
                ret.IdConversation = msg.IdConversation;
            else
                ret.IdConversation = source.IdConversation;
            if (msg.ShouldSerializeIsArchived())
                ret.IsArchived = msg.IsArchived;
            else
                ret.IsArchived = source.IsArchived;
            return ret;
        }

        /// <summary>
        /// The result holds only `msg`'s items. `source` is not consulted, so an empty `msg` list
        /// yields an empty result rather than the previous counts.
        /// </summary>
        public static ResponseUnreadMessagesCount Merge(this ResponseUnreadMessagesCount source, ResponseUnreadMessagesCount msg)
        {
            ResponseUnreadMessagesCount ret = new ResponseUnreadMessagesCount();
            if (msg.Items.Count > 0)
                ret.Items.AddRange(msg.Items);
            return ret;
        }

        /// <summary>
        /// `IntRefs` is chosen by a null test and taken whole, not combined element by element.
        /// `StrRefs` uses the presence check instead.
        /// </summary>
        public static RequestContactsByRef Merge(this RequestContactsByRef source, RequestContactsByRef msg)
        {
            RequestContactsByRef ret = new RequestContactsByRef();
            if (msg.IntRefs != null) {
                ret.IntRefs = msg.IntRefs;
            }
            else {
                ret.IntRefs = source.IntRefs;
            }
            if (msg.ShouldSerializeStrRefs())
                ret.StrRefs = msg.StrRefs;
            else
                ret.StrRefs = source.StrRefs;
            return ret;
        }

        /// <summary>
        /// `TargetExtension` always follows `msg`. The four personal-detail fields fall back to
        /// `source` individually.
        /// </summary>
        public static RequestAssignExtension Merge(this RequestAssignExtension source, RequestAssignExtension msg)
        {
            RequestAssignExtension ret = new RequestAssignExtension();
            ret.TargetExtension = msg.TargetExtension;
            if (msg.ShouldSerializeFirstName())
                ret.FirstName = msg.FirstName;
            else
                ret.FirstName = source.FirstName;
            if (msg.ShouldSerializeLastName())
                ret.LastName = msg.LastName;
            else
                ret.LastName = source.LastName;
            if (msg.ShouldSerializeEmail())
                ret.Email = msg.Email;
            else
                ret.Email = source.Email;
            if (msg.ShouldSerializeMobile())
                ret.Mobile = msg.Mobile;
            else
                ret.Mobile = source.Mobile;
            return ret;
        }

        /// <summary>
        /// `When` is merged recursively when both sides have it. This differs from the recording
        /// start and end times below, which are replaced whole.
        /// </summary>
        public static WakeupCall Merge(this WakeupCall source, WakeupCall msg)
        {
            WakeupCall ret = new WakeupCall();
            if (msg.ShouldSerializeExtensionNumber())
                ret.ExtensionNumber = msg.ExtensionNumber;
            else
                ret.ExtensionNumber = source.ExtensionNumber;
            if (msg.When != null)
            {
                if (source.When != null)
                    ret.When = source.When.Merge(msg.When);
                else
                    ret.When = msg.When;
            }
            else
                ret.When = source.When;
            if (msg.ShouldSerializeStatus())
                ret.Status = msg.Status;
            else
                ret.Status = source.Status;
            return ret;
        }

        /// <summary>
        /// Like the unread-count response, the list comes only from `msg`, and `source`'s wakeup
        /// calls are discarded.
        /// </summary>
        public static ResponseWakeupCalls Merge(this ResponseWakeupCalls source, ResponseWakeupCalls msg)
        {
            ResponseWakeupCalls ret = new ResponseWakeupCalls();
            if (msg.WakeupCalls.Count > 0)
                ret.WakeupCalls.AddRange(msg.WakeupCalls);
            return ret;
        }

        /// <summary>
        /// Every field of the subscription data follows the presence rule independently. For
        /// example, `msg` setting only `Options` keeps `source`'s delivery type, address and names.
        /// </summary>
        public static PushSubscriptionData Merge(this PushSubscriptionData source, PushSubscriptionData msg)
        {
            PushSubscriptionData ret = new PushSubscriptionData();
            if (msg.ShouldSerializeDeliveryType())
                ret.DeliveryType = msg.DeliveryType;
            else
                ret.DeliveryType = source.DeliveryType;
            if (msg.ShouldSerializeDestinationAddress())
                ret.DestinationAddress = msg.DestinationAddress;
            else
                ret.DestinationAddress = source.DestinationAddress;
            if (msg.ShouldSerializeModelName())
                ret.ModelName = msg.ModelName;
            else
                ret.ModelName = source.ModelName;
            if (msg.ShouldSerializeCustomName())
                ret.CustomName = msg.CustomName;
            else
                ret.CustomName = source.CustomName;
            if (msg.ShouldSerializeInstance())
                ret.Instance = msg.Instance;
            else
                ret.Instance = source.Instance;
            if (msg.ShouldSerializeOptions())
                ret.Options = msg.Options;
            else
                ret.Options = source.Options;
            return ret;
        }

        /// <summary>
        /// Handles a single subscription item. `Id` always comes from `msg`, while `Subscription`
        /// and `LastActivity` are merged recursively when both sides exist.
        /// </summary>
        public static PushSubscription Merge(this PushSubscription source, PushSubscription msg)
        {
            switch (msg.Action)
            {
                case ActionType.NoUpdates:
                    return source;
                case ActionType.FullUpdate:
                    return msg;
                case ActionType.Updated:
                    {
                        PushSubscription ret = new PushSubscription();
                        ret.Action = msg.Action;
                        ret.Id = msg.Id;
                        if (msg.Subscription != null)
                        {
                            if (source.Subscription != null)
                                ret.Subscription = source.Subscription.Merge(msg.Subscription);
                            else
                                ret.Subscription = msg.Subscription;
                        }
                        else
                            ret.Subscription = source.Subscription;
                        if (msg.LastActivity != null)
                        {
                            if (source.LastActivity != null)
                                ret.LastActivity = source.LastActivity.Merge(msg.LastActivity);
                            else
                                ret.LastActivity = msg.LastActivity;
                        }
                        else
                            ret.LastActivity = source.LastActivity;
                        return ret;
                    }
                default:
                    return source;
            }
        }

        /// <summary>
        /// Applies the same keyed delta as the other action-driven lists, over push subscriptions.
        /// Matching `Updated` items are merged through the single-subscription `Merge` above.
        /// </summary>
        public static PushSubscriptions Merge(this PushSubscriptions source, PushSubscriptions msg)
        {
            switch (msg.Action)
            {
                case ActionType.NoUpdates:
                    return source;
                case ActionType.FullUpdate:
                    return msg;
                case ActionType.Updated:
                    {
                        PushSubscriptions ret = new PushSubscriptions();
                        ret.Action = msg.Action;
                        if (msg.Items.Count > 0)
                        {
                            Dictionary<int, PushSubscription> newitems = new Dictionary<int, PushSubscription>();
                            foreach (PushSubscription item in source.Items)
                                newitems.Add(item.Id, item);
                            foreach (PushSubscription item in msg.Items)
                            {
                                var key = item.Id;
                                switch (item.Action)
                                {
                                    case ActionType.FullUpdate:
                                    case ActionType.Inserted:
                                        newitems[key] = item;
                                        break;
                                    case ActionType.Updated:
                                        var originalPushSubscription = newitems.GetValueOrDefault(item.Id);
                                        if (originalPushSubscription != null)
                                            newitems[key] = originalPushSubscription.Merge(item);
                                        break;
                                    case ActionType.Deleted:
                                        newitems.Remove(item.Id);
                                        break;
                                }
                            }
                            ret.Items.AddRange(newitems.Values);
                        }
                        else
                        {
                            if (source.Items.Count > 0)
                                ret.Items.AddRange(source.Items);
                        }
                        return ret;
                    }
                default:
                    return source;
            }
        }

        /// <summary>
        /// Delegates to the container merge when both sides have subscriptions. The container's
        /// `Action` then decides how the item lists combine.
        /// </summary>
        public static RequestUpdatePushSubscriptions Merge(this RequestUpdatePushSubscriptions source, RequestUpdatePushSubscriptions msg)
        {
            RequestUpdatePushSubscriptions ret = new RequestUpdatePushSubscriptions();
            if (msg.Subscriptions != null)
            {
                if (source.Subscriptions != null)
                    ret.Subscriptions = source.Subscriptions.Merge(msg.Subscriptions);
                else
                    ret.Subscriptions = msg.Subscriptions;
            }
            else
                ret.Subscriptions = source.Subscriptions;
            return ret;
        }

        /// <summary>
        /// Merges six independent optional identifiers of a typing notice. Each one keeps
        /// `source`'s value unless `msg` marks its own present.
        /// </summary>
        public static ChatTyping Merge(this ChatTyping source, ChatTyping msg)
        {
            ChatTyping ret = new ChatTyping();
            if (msg.ShouldSerializeParty())
                ret.Party = msg.Party;
            else
                ret.Party = source.Party;
            if (msg.ShouldSerializeUser())
                ret.User = msg.User;
            else
                ret.User = source.User;
            if (msg.ShouldSerializeIdConversation())
                ret.IdConversation = msg.IdConversation;
            else
                ret.IdConversation = source.IdConversation;
            if (msg.ShouldSerializeIdRecipient())
                ret.IdRecipient = msg.IdRecipient;
            else
                ret.IdRecipient = source.IdRecipient;
            if (msg.ShouldSerializeCnvGid())
                ret.CnvGid = msg.CnvGid;
            else
                ret.CnvGid = source.CnvGid;
            if (msg.ShouldSerializeMemberGid())
                ret.MemberGid = msg.MemberGid;
            else
                ret.MemberGid = source.MemberGid;
            return ret;
        }

        /// <summary>
        /// Each of the four fields falls back to `source` on its own. For example, a `msg` with
        /// only `ForMinutes` keeps the earlier session, reason and member ids.
        /// </summary>
        public static RequestBlacklistAnonymous Merge(this RequestBlacklistAnonymous source, RequestBlacklistAnonymous msg)
        {
            RequestBlacklistAnonymous ret = new RequestBlacklistAnonymous();
            if (msg.ShouldSerializeSessionId())
                ret.SessionId = msg.SessionId;
            else
                ret.SessionId = source.SessionId;
            if (msg.ShouldSerializeForMinutes())
                ret.ForMinutes = msg.ForMinutes;
            else
                ret.ForMinutes = source.ForMinutes;
            if (msg.ShouldSerializeReason())
                ret.Reason = msg.Reason;
            else
                ret.Reason = source.Reason;
            if (msg.ShouldSerializeMemberGid())
                ret.MemberGid = msg.MemberGid;
            else
                ret.MemberGid = source.MemberGid;
            return ret;
        }

        /// <summary>
        /// Holds a single optional flag, updated only when `msg` carries it.
        /// </summary>
        public static NotificationC2CState Merge(this NotificationC2CState source, NotificationC2CState msg)
        {
            NotificationC2CState ret = new NotificationC2CState();
            if (msg.ShouldSerializeConnected())
                ret.Connected = msg.Connected;
            else
                ret.Connected = source.Connected;
            return ret;
        }

        /// <summary>
        /// Merges the session id and the handled flag independently by presence.
        /// </summary>
        public static RequestDisconnectAnonymous Merge(this RequestDisconnectAnonymous source, RequestDisconnectAnonymous msg)
        {
            RequestDisconnectAnonymous ret = new RequestDisconnectAnonymous();
            if (msg.ShouldSerializeSessionId())
                ret.SessionId = msg.SessionId;
            else
                ret.SessionId = source.SessionId;
            if (msg.ShouldSerializeIsHandled())
                ret.IsHandled = msg.IsHandled;
            else
                ret.IsHandled = source.IsHandled;
            return ret;
        }

        /// <summary>
        /// Merges five optional scalar fields by presence. `CallerContact` is merged recursively
        /// when both participants have one.
        /// </summary>
        public static RecordingParticipant Merge(this RecordingParticipant source, RecordingParticipant msg)
        {
            RecordingParticipant ret = new RecordingParticipant();
            if (msg.ShouldSerializeDNType())
                ret.DNType = msg.DNType;
            else
                ret.DNType = source.DNType;
            if (msg.ShouldSerializeDn())
                ret.Dn = msg.Dn;
            else
                ret.Dn = source.Dn;
            if (msg.ShouldSerializeCallerId())
                ret.CallerId = msg.CallerId;
            else
                ret.CallerId = source.CallerId;
            if (msg.ShouldSerializeDNName())
                ret.DNName = msg.DNName;
            else
                ret.DNName = source.DNName;
            if (msg.ShouldSerializeDidNumber())
                ret.DidNumber = msg.DidNumber;
            else
                ret.DidNumber = source.DidNumber;
            if (msg.CallerContact != null)
            {
                if (source.CallerContact != null)
                    ret.CallerContact = source.CallerContact.Merge(msg.CallerContact);
                else
                    ret.CallerContact = msg.CallerContact;
            }
            else
                ret.CallerContact = source.CallerContact;
            return ret;
        }

        /// <summary>
        /// `Id` always follows `msg`. `StartTime` and `EndTime` are picked by null test and
        /// replaced whole, not merged.
        /// </summary>
        public static RecordingData Merge(this RecordingData source, RecordingData msg)
        {
            RecordingData ret = new RecordingData();
            ret.Id = msg.Id;
            if (msg.StartTime != null)
                ret.StartTime = msg.StartTime;
            else
                ret.StartTime = source.StartTime;
            if (msg.EndTime != null)
                ret.EndTime = msg.EndTime;
            else
                ret.EndTime = source.EndTime;
            // `Participants` comes only from `msg`. `source`'s participants are not kept, so a
            // `msg` without participants yields an empty list.
            if (msg.Participants.Count > 0)
                ret.Participants.AddRange(msg.Participants);
            if (msg.ShouldSerializeTranscription())
                ret.Transcription = msg.Transcription;
            else
                ret.Transcription = source.Transcription;
            if (msg.ShouldSerializeIsArchived())
                ret.IsArchived = msg.IsArchived;
            else
                ret.IsArchived = source.IsArchived;
            if (msg.ShouldSerializeCanDelete())
                ret.CanDelete = msg.CanDelete;
            else
                ret.CanDelete = source.CanDelete;
            return ret;
        }

        /// <summary>
        /// The result holds just `msg`'s records. `source`'s records are not merged in.
        /// </summary>
        public static ResponseRecordings Merge(this ResponseRecordings source, ResponseRecordings msg)
        {
            ResponseRecordings ret = new ResponseRecordings();
            if (msg.Records.Count > 0)
                ret.Records.AddRange(msg.Records);
            return ret;
        }

        /// <summary>
        /// Merges three independent optional filter criteria. Each one keeps `source`'s value when
        /// `msg` leaves it out.
        /// </summary>
        public static ParticipantFilter Merge(this ParticipantFilter source, ParticipantFilter msg)
        {
            ParticipantFilter ret = new ParticipantFilter();
            if (msg.ShouldSerializeDidNumber())
                ret.DidNumber = msg.DidNumber;
            else
                ret.DidNumber = source.DidNumber;
            if (msg.ShouldSerializeDNName())
                ret.DNName = msg.DNName;
            else
                ret.DNName = source.DNName;
            if (msg.ShouldSerializeCallerId())
                ret.CallerId = msg.CallerId;
            else
                ret.CallerId = source.CallerId;
            return ret;
        }
    }
}
