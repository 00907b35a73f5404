/*
 * Builds one combined message from a `source` (earlier state) and a `msg` (later update) of the
 * same type, for every chat, conversation, call-control and contact request, response or
 * notification type handled here. Each Merge returns a fresh instance and only reads its inputs. A
 * plain member takes `msg`'s value when `msg.ShouldSerializeX()` is true and otherwise keeps
 * `source`'s. A nested member is merged recursively only when both sides hold one, and otherwise
 * takes whichever side is non-null, preferring `msg`. Repeated lists take only `msg`'s items, some
 * identity-like members are always copied from `msg`, and RequestUpdateContact instead branches on
 * its `Action` value.
 */
using MyPhone.HTTP2.Methods;
using MyPhone.Notifications.Messages;
using System.Collections.Generic;

namespace MyPhone.Notifications.Extensions
{
    public static partial class GenericMessageMergeExtensions
    {
        /// <summary>
        /// Produces the merged chat message field by field. `msg` is dereferenced at once, while
        /// `source` is read without a null check in every fallback branch, so a null `source` fails
        /// as soon as any member is missing from `msg`. For example, with `source.Message` "hi" and
        /// `msg` whose ShouldSerializeMessage is false, the result keeps "hi"; if that flag is
        /// true, the result takes `msg.Message` even when it is empty.
        /// </summary>
        public static ChatMessage Merge(this ChatMessage @source, ChatMessage msg)
        {
            // The result starts as a new instance, so neither `source` nor `msg` is changed by the
            // merge; later members are assigned onto this object only.
            ChatMessage combinedMessage = new ChatMessage();

            // Id is taken from `msg` with no presence check, so the result always carries the
            // update's identity even when `msg.Id` holds its default.
            combinedMessage.Id = msg.Id;
            // ShouldSerializeSenderNumber serves as the "msg carries a sender number" test; when
            // it returns false, the earlier value from `source` survives.
            if (msg.ShouldSerializeSenderNumber())
            {
                combinedMessage.SenderNumber = msg.SenderNumber;
            }
            else
            {
                combinedMessage.SenderNumber = @source.SenderNumber;
            }
            if (msg.ShouldSerializeSenderName())
            {
                combinedMessage.SenderName = msg.SenderName;
            }
            else
            {
                combinedMessage.SenderName = @source.SenderName;
            }
            if (msg.ShouldSerializeSenderBridgeNumber())
            {
                combinedMessage.SenderBridgeNumber = msg.SenderBridgeNumber;
            }
            else
            {
                combinedMessage.SenderBridgeNumber = @source.SenderBridgeNumber;
            }
            // Recipient is a nested object, so it is tested for null rather than by a
            // ShouldSerialize flag. Only when both sides have one are they merged through that
            // type's own Merge; otherwise the non-null side is assigned as is.
            if (msg.Recipient != null)
            {
                if (@source.Recipient != null)
                {
                    combinedMessage.Recipient = @source.Recipient.Merge(msg.Recipient);
                }
                else
                {
                    combinedMessage.Recipient = msg.Recipient;
                }
            }
            else
            {
                combinedMessage.Recipient = @source.Recipient;
            }
            if (msg.ShouldSerializeMessage())
            {
                combinedMessage.Message = msg.Message;
            }
            else
            {
                combinedMessage.Message = @source.Message;
            }
            // Time follows the same null-based rule as Recipient: both present means merge, only
            // `msg` present means take it, and a null `msg.Time` keeps `source.Time`, which may
            // itself be null.
            if (msg.Time != null)
            {
                if (@source.Time != null)
                {
                    combinedMessage.Time = @source.Time.Merge(msg.Time);
                }
                else
                {
                    combinedMessage.Time = msg.Time;
                }
            }
            else
            {
                combinedMessage.Time = @source.Time;
            }
            if (msg.ShouldSerializeIsNew())
            {
                combinedMessage.IsNew = msg.IsNew;
            }
            else
            {
                combinedMessage.IsNew = @source.IsNew;
            }
            if (msg.ShouldSerializeParty())
            {
                combinedMessage.Party = msg.Party;
            }
            else
            {
                combinedMessage.Party = @source.Party;
            }
            if (msg.ShouldSerializePartyNew())
            {
                combinedMessage.PartyNew = msg.PartyNew;
            }
            else
            {
                combinedMessage.PartyNew = @source.PartyNew;
            }
            // File is merged the same way, so an update that only reports new upload progress can
            // still keep the name and link already known from `source` when both sides hold a
            // file.
            if (msg.File != null)
            {
                if (@source.File != null)
                {
                    combinedMessage.File = @source.File.Merge(msg.File);
                }
                else
                {
                    combinedMessage.File = msg.File;
                }
            }
            else
            {
                combinedMessage.File = @source.File;
            }
            if (msg.ShouldSerializeIsAnonymousActive())
            {
                combinedMessage.IsAnonymousActive = msg.IsAnonymousActive;
            }
            else
            {
                combinedMessage.IsAnonymousActive = @source.IsAnonymousActive;
            }
            if (msg.ShouldSerializeIdConversation())
            {
                combinedMessage.IdConversation = msg.IdConversation;
            }
            else
            {
                combinedMessage.IdConversation = @source.IdConversation;
            }
            // Recipients is not merged: only `msg`'s entries are appended and `source`'s list
            // never contributes. With 3 recipients in `source` and 0 in `msg`, the result has 0.
            // AddRange is called on the new instance's collection, so that collection must already
            // exist after construction.
            if (msg.Recipients.Count != 0)
            {
                combinedMessage.Recipients.AddRange(msg.Recipients);
            }
            if (msg.ShouldSerializeMessageType())
            {
                combinedMessage.MessageType = msg.MessageType;
            }
            else
            {
                combinedMessage.MessageType = @source.MessageType;
            }
            if (msg.ShouldSerializeMsgGid())
            {
                combinedMessage.MsgGid = msg.MsgGid;
            }
            else
            {
                combinedMessage.MsgGid = @source.MsgGid;
            }
            if (msg.ShouldSerializeCnvGid())
            {
                combinedMessage.CnvGid = msg.CnvGid;
            }
            else
            {
                combinedMessage.CnvGid = @source.CnvGid;
            }
            if (msg.ShouldSerializeParam())
            {
                combinedMessage.Param = msg.Param;
            }
            else
            {
                combinedMessage.Param = @source.Param;
            }
            if (msg.ShouldSerializeReplyOnIdMessage())
            {
                combinedMessage.ReplyOnIdMessage = msg.ReplyOnIdMessage;
            }
            else
            {
                combinedMessage.ReplyOnIdMessage = @source.ReplyOnIdMessage;
            }
            if (msg.ShouldSerializeReplyOnMsgGid())
            {
                combinedMessage.ReplyOnMsgGid = msg.ReplyOnMsgGid;
            }
            else
            {
                combinedMessage.ReplyOnMsgGid = @source.ReplyOnMsgGid;
            }
            // EditedAt and Forwarded below use the nested null-based rule too, so an edit
            // notification without a Forwarded part keeps whatever forwarding data `source` had.
            if (msg.EditedAt != null)
            {
                if (@source.EditedAt != null)
                {
                    combinedMessage.EditedAt = @source.EditedAt.Merge(msg.EditedAt);
                }
                else
                {
                    combinedMessage.EditedAt = msg.EditedAt;
                }
            }
            else
            {
                combinedMessage.EditedAt = @source.EditedAt;
            }
            if (msg.Forwarded != null)
            {
                if (@source.Forwarded != null)
                {
                    combinedMessage.Forwarded = @source.Forwarded.Merge(msg.Forwarded);
                }
                else
                {
                    combinedMessage.Forwarded = msg.Forwarded;
                }
            }
            else
            {
                combinedMessage.Forwarded = @source.Forwarded;
            }
            // The returned object is new, but nested members copied from one side are the same
            // values held by that input, so later changes to them show through both.
            return combinedMessage;
        }

        /// <summary>
        /// Merges file metadata using only the per-member ShouldSerialize rule, since ChatFile has
        /// no nested or list members here. Unlike most Merge methods in this group, no member is
        /// copied unconditionally, so a `msg` with no flags set yields a copy of `source`'s values.
        /// </summary>
        public static ChatFile Merge(this ChatFile @source, ChatFile msg)
        {
            ChatFile combinedMessage = new ChatFile();

            if (msg.ShouldSerializeFileName())
            {
                combinedMessage.FileName = msg.FileName;
            }
            else
            {
                combinedMessage.FileName = @source.FileName;
            }
            if (msg.ShouldSerializeFileLink())
            {
                combinedMessage.FileLink = msg.FileLink;
            }
            else
            {
                combinedMessage.FileLink = @source.FileLink;
            }
            if (msg.ShouldSerializeFileState())
            {
                combinedMessage.FileState = msg.FileState;
            }
            else
            {
                combinedMessage.FileState = @source.FileState;
            }
            // Worked case: `source.Progress` 40 and a `msg` whose Progress flag is set with 75
            // give 75; if `msg` does not flag Progress, the result stays at 40 whatever
            // `msg.Progress` holds.
            if (msg.ShouldSerializeProgress())
            {
                combinedMessage.Progress = msg.Progress;
            }
            else
            {
                combinedMessage.Progress = @source.Progress;
            }
            if (msg.ShouldSerializeHasPreview())
            {
                combinedMessage.HasPreview = msg.HasPreview;
            }
            else
            {
                combinedMessage.HasPreview = @source.HasPreview;
            }
            // FileSize, Width, Height and DurationMs each fall back independently, so a result can
            // combine dimensions from `source` with a size from `msg`.
            if (msg.ShouldSerializeFileSize())
            {
                combinedMessage.FileSize = msg.FileSize;
            }
            else
            {
                combinedMessage.FileSize = @source.FileSize;
            }
            if (msg.ShouldSerializeWidth())
            {
                combinedMessage.Width = msg.Width;
            }
            else
            {
                combinedMessage.Width = @source.Width;
            }
            if (msg.ShouldSerializeHeight())
            {
                combinedMessage.Height = msg.Height;
            }
            else
            {
                combinedMessage.Height = @source.Height;
            }
            if (msg.ShouldSerializeType())
            {
                combinedMessage.Type = msg.Type;
            }
            else
            {
                combinedMessage.Type = @source.Type;
            }
            if (msg.ShouldSerializeFormat())
            {
                combinedMessage.Format = msg.Format;
            }
            else
            {
                combinedMessage.Format = @source.Format;
            }
            if (msg.ShouldSerializeDurationMs())
            {
                combinedMessage.DurationMs = msg.DurationMs;
            }
            else
            {
                combinedMessage.DurationMs = @source.DurationMs;
            }
            return combinedMessage;
        }

        /// <summary>
        /// Merges a file-progress notification: Id is forced from `msg`, Party and IdConversation
        /// follow the flag rule, and File is merged recursively when both sides carry one.
        /// </summary>
        public static NotificationChatFileProgress Merge(this NotificationChatFileProgress @source, NotificationChatFileProgress msg)
        {
            NotificationChatFileProgress combinedMessage = new NotificationChatFileProgress();

            // Id comes from `msg` unconditionally, as in ChatMessage, so two notifications with
            // different ids merge under the newer id.
            combinedMessage.Id = msg.Id;
            if (msg.ShouldSerializeParty())
            {
                combinedMessage.Party = msg.Party;
            }
            else
            {
                combinedMessage.Party = @source.Party;
            }
            // When `msg.File` is null the earlier file object from `source` is kept whole, rather
            // than the result having no file.
            if (msg.File != null)
            {
                if (@source.File != null)
                {
                    combinedMessage.File = @source.File.Merge(msg.File);
                }
                else
                {
                    combinedMessage.File = msg.File;
                }
            }
            else
            {
                combinedMessage.File = @source.File;
            }
            if (msg.ShouldSerializeIdConversation())
            {
                combinedMessage.IdConversation = msg.IdConversation;
            }
            else
            {
                combinedMessage.IdConversation = @source.IdConversation;
            }
            return combinedMessage;
        }

        /// <summary>
        /// Merges a send-message request. Message and SipFrom follow the flag rule, while
        /// Recipients holds only `msg`'s entries.
        /// </summary>
        public static RequestSendChatMessage Merge(this RequestSendChatMessage @source, RequestSendChatMessage msg)
        {
            RequestSendChatMessage combinedMessage = new RequestSendChatMessage();

            if (msg.ShouldSerializeMessage())
            {
                combinedMessage.Message = msg.Message;
            }
            else
            {
                combinedMessage.Message = @source.Message;
            }
            // If `msg` lists no recipients the result's list stays empty even when `source` had
            // recipients; there is no fallback to `source` for lists.
            if (msg.Recipients.Count != 0)
            {
                combinedMessage.Recipients.AddRange(msg.Recipients);
            }
            if (msg.ShouldSerializeSipFrom())
            {
                combinedMessage.SipFrom = msg.SipFrom;
            }
            else
            {
                combinedMessage.SipFrom = @source.SipFrom;
            }
            return combinedMessage;
        }

        /// <summary>
        /// Merges a send-to-conversation request whose target conversation is always taken from
        /// `msg`, with Message and the two reply references falling back to `source` when `msg`
        /// does not flag them.
        /// </summary>
        public static RequestSendChatMessageToConversation Merge(this RequestSendChatMessageToConversation @source, RequestSendChatMessageToConversation msg)
        {
            RequestSendChatMessageToConversation combinedMessage = new RequestSendChatMessageToConversation();

            // IdConversation is copied without a presence check, unlike in most other types in
            // this group where it uses ShouldSerializeIdConversation.
            combinedMessage.IdConversation = msg.IdConversation;
            if (msg.ShouldSerializeMessage())
            {
                combinedMessage.Message = msg.Message;
            }
            else
            {
                combinedMessage.Message = @source.Message;
            }
            // ReplyOnIdMessage and ReplyOnMsgGid fall back separately, so a result can hold a
            // reply id from one side and a reply gid from the other.
            if (msg.ShouldSerializeReplyOnIdMessage())
            {
                combinedMessage.ReplyOnIdMessage = msg.ReplyOnIdMessage;
            }
            else
            {
                combinedMessage.ReplyOnIdMessage = @source.ReplyOnIdMessage;
            }
            if (msg.ShouldSerializeReplyOnMsgGid())
            {
                combinedMessage.ReplyOnMsgGid = msg.ReplyOnMsgGid;
            }
            else
            {
                combinedMessage.ReplyOnMsgGid = @source.ReplyOnMsgGid;
            }
            return combinedMessage;
        }

        /// <summary>
        /// Merges a send-file request. Name is always taken from `msg`, and the other six members
        /// use the flag rule one by one.
        /// </summary>
        public static RequestSendChatFile Merge(this RequestSendChatFile @source, RequestSendChatFile msg)
        {
            RequestSendChatFile combinedMessage = new RequestSendChatFile();

            // Name has no ShouldSerialize test here, so an empty or default `msg.Name` replaces a
            // name that `source` had.
            combinedMessage.Name = msg.Name;
            if (msg.ShouldSerializeParty())
            {
                combinedMessage.Party = msg.Party;
            }
            else
            {
                combinedMessage.Party = @source.Party;
            }
            if (msg.ShouldSerializeIdConversation())
            {
                combinedMessage.IdConversation = msg.IdConversation;
            }
            else
            {
                combinedMessage.IdConversation = @source.IdConversation;
            }
            if (msg.ShouldSerializeIdSender())
            {
                combinedMessage.IdSender = msg.IdSender;
            }
            else
            {
                combinedMessage.IdSender = @source.IdSender;
            }
            if (msg.ShouldSerializeMessage())
            {
                combinedMessage.Message = msg.Message;
            }
            else
            {
                combinedMessage.Message = @source.Message;
            }
            if (msg.ShouldSerializeReplyOnIdMessage())
            {
                combinedMessage.ReplyOnIdMessage = msg.ReplyOnIdMessage;
            }
            else
            {
                combinedMessage.ReplyOnIdMessage = @source.ReplyOnIdMessage;
            }
            if (msg.ShouldSerializeReplyOnMsgGid())
            {
                combinedMessage.ReplyOnMsgGid = msg.ReplyOnMsgGid;
            }
            else
            {
                combinedMessage.ReplyOnMsgGid = @source.ReplyOnMsgGid;
            }
            if (msg.ShouldSerializeMsgGid())
            {
                combinedMessage.MsgGid = msg.MsgGid;
            }
            else
            {
                combinedMessage.MsgGid = @source.MsgGid;
            }
            return combinedMessage;
        }

        /// <summary>
        /// Merges a get-my-messages query: OnlyNew is forced from `msg`, the two number filters
        /// follow the flag rule, and StartingFrom is merged recursively.
        /// </summary>
        public static RequestGetMyMessages Merge(this RequestGetMyMessages @source, RequestGetMyMessages msg)
        {
            RequestGetMyMessages combinedMessage = new RequestGetMyMessages();

            // OnlyNew is copied unconditionally, so a `msg` holding the default value turns the
            // flag off even if `source` had it set.
            combinedMessage.OnlyNew = msg.OnlyNew;
            if (msg.ShouldSerializeFromNumber())
            {
                combinedMessage.FromNumber = msg.FromNumber;
            }
            else
            {
                combinedMessage.FromNumber = @source.FromNumber;
            }
            if (msg.ShouldSerializeFromBridgeNumber())
            {
                combinedMessage.FromBridgeNumber = msg.FromBridgeNumber;
            }
            else
            {
                combinedMessage.FromBridgeNumber = @source.FromBridgeNumber;
            }
            // StartingFrom is nested; when both sides have one, their fields are combined by that
            // type's Merge instead of one replacing the other.
            if (msg.StartingFrom != null)
            {
                if (@source.StartingFrom != null)
                {
                    combinedMessage.StartingFrom = @source.StartingFrom.Merge(msg.StartingFrom);
                }
                else
                {
                    combinedMessage.StartingFrom = msg.StartingFrom;
                }
            }
            else
            {
                combinedMessage.StartingFrom = @source.StartingFrom;
            }
            return combinedMessage;
        }

        /// <summary>
        /// Merges a last-messages query using only the flag rule for Party, Count, StartFromId and
        /// IdConversation.
        /// </summary>
        public static RequestGetMyLastMessages Merge(this RequestGetMyLastMessages @source, RequestGetMyLastMessages msg)
        {
            RequestGetMyLastMessages combinedMessage = new RequestGetMyLastMessages();

            if (msg.ShouldSerializeParty())
            {
                combinedMessage.Party = msg.Party;
            }
            else
            {
                combinedMessage.Party = @source.Party;
            }
            // With `source.Count` 50 and `msg` not flagging Count, the merged query still asks for
            // 50; a flagged `msg.Count` of 0 gives 0.
            if (msg.ShouldSerializeCount())
            {
                combinedMessage.Count = msg.Count;
            }
            else
            {
                combinedMessage.Count = @source.Count;
            }
            if (msg.ShouldSerializeStartFromId())
            {
                combinedMessage.StartFromId = msg.StartFromId;
            }
            else
            {
                combinedMessage.StartFromId = @source.StartFromId;
            }
            if (msg.ShouldSerializeIdConversation())
            {
                combinedMessage.IdConversation = msg.IdConversation;
            }
            else
            {
                combinedMessage.IdConversation = @source.IdConversation;
            }
            return combinedMessage;
        }

        /// <summary>
        /// Merges a get-messages request whose only member, Ids, is taken as a whole from one side.
        /// </summary>
        public static RequestGetMessages Merge(this RequestGetMessages @source, RequestGetMessages msg)
        {
            RequestGetMessages combinedMessage = new RequestGetMessages();

            // Ids is chosen by a null test, not merged item by item: a non-null `msg.Ids` replaces
            // `source.Ids` entirely, even when it is empty.
            if (msg.Ids != null)
            {
                combinedMessage.Ids = msg.Ids;
            }
            else
            {
                combinedMessage.Ids = @source.Ids;
            }
            return combinedMessage;
        }

        /// <summary>
        /// Merges a quick-message history query with the plain flag rule for each of its three
        /// members.
        /// </summary>
        public static RequestGetQMLastMessages Merge(this RequestGetQMLastMessages @source, RequestGetQMLastMessages msg)
        {
            RequestGetQMLastMessages combinedMessage = new RequestGetQMLastMessages();

            if (msg.ShouldSerializeIdConversation())
            {
                combinedMessage.IdConversation = msg.IdConversation;
            }
            else
            {
                combinedMessage.IdConversation = @source.IdConversation;
            }
            if (msg.ShouldSerializeCount())
            {
                combinedMessage.Count = msg.Count;
            }
            else
            {
                combinedMessage.Count = @source.Count;
            }
            if (msg.ShouldSerializeStartFromId())
            {
                combinedMessage.StartFromId = msg.StartFromId;
            }
            else
            {
                combinedMessage.StartFromId = @source.StartFromId;
            }
            return combinedMessage;
        }

        /// <summary>
        /// Merges a message list response by keeping only `msg`'s messages; `source` is never read,
        /// so it may even be null here.
        /// </summary>
        public static ResponseMyMessages Merge(this ResponseMyMessages @source, ResponseMyMessages msg)
        {
            ResponseMyMessages combinedMessage = new ResponseMyMessages();

            // With 10 messages in `source` and 4 in `msg`, the result holds exactly those 4, in
            // `msg`'s order.
            if (msg.Messages.Count != 0)
            {
                combinedMessage.Messages.AddRange(msg.Messages);
            }
            return combinedMessage;
        }

        /// <summary>
        /// Merges a mark-as-received request where Items is replaced as a whole when `msg.Items` is
        /// non-null and otherwise taken from `source`.
        /// </summary>
        public static RequestSetChatReceived Merge(this RequestSetChatReceived @source, RequestSetChatReceived msg)
        {
            RequestSetChatReceived combinedMessage = new RequestSetChatReceived();

            if (msg.Items != null)
            {
                combinedMessage.Items = msg.Items;
            }
            else
            {
                combinedMessage.Items = @source.Items;
            }
            return combinedMessage;
        }

        /// <summary>
        /// Merges a chat-party listing query with the flag rule for paging (From, Count), filters
        /// (IsArchived, IsActive, SearchString) and FillParticipants.
        /// </summary>
        public static RequestMyChatParties Merge(this RequestMyChatParties @source, RequestMyChatParties msg)
        {
            RequestMyChatParties combinedMessage = new RequestMyChatParties();

            if (msg.ShouldSerializeFrom())
            {
                combinedMessage.From = msg.From;
            }
            else
            {
                combinedMessage.From = @source.From;
            }
            if (msg.ShouldSerializeCount())
            {
                combinedMessage.Count = msg.Count;
            }
            else
            {
                combinedMessage.Count = @source.Count;
            }
            if (msg.ShouldSerializeFillParticipants())
            {
                combinedMessage.FillParticipants = msg.FillParticipants;
            }
            else
            {
                combinedMessage.FillParticipants = @source.FillParticipants;
            }
            if (msg.ShouldSerializeIsArchived())
            {
                combinedMessage.IsArchived = msg.IsArchived;
            }
            else
            {
                combinedMessage.IsArchived = @source.IsArchived;
            }
            if (msg.ShouldSerializeSearchString())
            {
                combinedMessage.SearchString = msg.SearchString;
            }
            else
            {
                combinedMessage.SearchString = @source.SearchString;
            }
            if (msg.ShouldSerializeIsActive())
            {
                combinedMessage.IsActive = msg.IsActive;
            }
            else
            {
                combinedMessage.IsActive = @source.IsActive;
            }
            return combinedMessage;
        }

        /// <summary>
        /// Merges a chat-party response by taking each of its three lists only from `msg`; `source`
        /// is not read, so earlier items, last messages and participants are all dropped.
        /// </summary>
        public static ResponseMyChatParties Merge(this ResponseMyChatParties @source, ResponseMyChatParties msg)
        {
            ResponseMyChatParties combinedMessage = new ResponseMyChatParties();

            // Each list is appended only when non-empty, but because the result starts empty the
            // outcome matches copying `msg`'s lists directly.
            if (msg.Items.Count != 0)
            {
                combinedMessage.Items.AddRange(msg.Items);
            }
            if (msg.LastMessages.Count != 0)
            {
                combinedMessage.LastMessages.AddRange(msg.LastMessages);
            }
            if (msg.Participants.Count != 0)
            {
                combinedMessage.Participants.AddRange(msg.Participants);
            }
            return combinedMessage;
        }

        /// <summary>
        /// Merges the description of one chat party or conversation. Most members use the flag
        /// rule, Recipients comes only from `msg`, and TakenBy is merged recursively.
        /// </summary>
        public static ChatPartyInfo Merge(this ChatPartyInfo @source, ChatPartyInfo msg)
        {
            ChatPartyInfo combinedMessage = new ChatPartyInfo();

            if (msg.ShouldSerializeParty())
            {
                combinedMessage.Party = msg.Party;
            }
            else
            {
                combinedMessage.Party = @source.Party;
            }
            // As elsewhere, an empty `msg.Recipients` leaves the result with no recipients rather
            // than keeping `source`'s.
            if (msg.Recipients.Count != 0)
            {
                combinedMessage.Recipients.AddRange(msg.Recipients);
            }
            if (msg.ShouldSerializeIsExternal())
            {
                combinedMessage.IsExternal = msg.IsExternal;
            }
            else
            {
                combinedMessage.IsExternal = @source.IsExternal;
            }
            if (msg.ShouldSerializeIdConversation())
            {
                combinedMessage.IdConversation = msg.IdConversation;
            }
            else
            {
                combinedMessage.IdConversation = @source.IdConversation;
            }
            if (msg.ShouldSerializeIsArchived())
            {
                combinedMessage.IsArchived = msg.IsArchived;
            }
            else
            {
                combinedMessage.IsArchived = @source.IsArchived;
            }
            if (msg.ShouldSerializePrivateName())
            {
                combinedMessage.PrivateName = msg.PrivateName;
            }
            else
            {
                combinedMessage.PrivateName = @source.PrivateName;
            }
            if (msg.ShouldSerializeQueueNo())
            {
                combinedMessage.QueueNo = msg.QueueNo;
            }
            else
            {
                combinedMessage.QueueNo = @source.QueueNo;
            }
            if (msg.ShouldSerializeQueueName())
            {
                combinedMessage.QueueName = msg.QueueName;
            }
            else
            {
                combinedMessage.QueueName = @source.QueueName;
            }
            if (msg.ShouldSerializePublicName())
            {
                combinedMessage.PublicName = msg.PublicName;
            }
            else
            {
                combinedMessage.PublicName = @source.PublicName;
            }
            // TakenBy is nested: present on both sides means a recursive merge, present only on
            // `source` means it is kept, so a later `msg` without TakenBy cannot clear it through
            // this method.
            if (msg.TakenBy != null)
            {
                if (@source.TakenBy != null)
                {
                    combinedMessage.TakenBy = @source.TakenBy.Merge(msg.TakenBy);
                }
                else
                {
                    combinedMessage.TakenBy = msg.TakenBy;
                }
            }
            else
            {
                combinedMessage.TakenBy = @source.TakenBy;
            }
            // NumberOfMessages is replaced, not added: `source` 12 and a flagged `msg` value 3
            // give 3.
            if (msg.ShouldSerializeNumberOfMessages())
            {
                combinedMessage.NumberOfMessages = msg.NumberOfMessages;
            }
            else
            {
                combinedMessage.NumberOfMessages = @source.NumberOfMessages;
            }
            if (msg.ShouldSerializeCloseReason())
            {
                combinedMessage.CloseReason = msg.CloseReason;
            }
            else
            {
                combinedMessage.CloseReason = @source.CloseReason;
            }
            if (msg.ShouldSerializeCnvGid())
            {
                combinedMessage.CnvGid = msg.CnvGid;
            }
            else
            {
                combinedMessage.CnvGid = @source.CnvGid;
            }
            return combinedMessage;
        }

        /// <summary>
        /// Merges a create-conversation request using the flag rule for each of its six members,
        /// including UserData and CnvGid.
        /// </summary>
        public static RequestCreateConversation Merge(this RequestCreateConversation @source, RequestCreateConversation msg)
        {
            RequestCreateConversation combinedMessage = new RequestCreateConversation();

            if (msg.ShouldSerializeParty())
            {
                combinedMessage.Party = msg.Party;
            }
            else
            {
                combinedMessage.Party = @source.Party;
            }
            if (msg.ShouldSerializePublicName())
            {
                combinedMessage.PublicName = msg.PublicName;
            }
            else
            {
                combinedMessage.PublicName = @source.PublicName;
            }
            if (msg.ShouldSerializeIdConversation())
            {
                combinedMessage.IdConversation = msg.IdConversation;
            }
            else
            {
                combinedMessage.IdConversation = @source.IdConversation;
            }
            if (msg.ShouldSerializePrivateName())
            {
                combinedMessage.PrivateName = msg.PrivateName;
            }
            else
            {
                combinedMessage.PrivateName = @source.PrivateName;
            }
            if (msg.ShouldSerializeUserData())
            {
                combinedMessage.UserData = msg.UserData;
            }
            else
            {
                combinedMessage.UserData = @source.UserData;
            }
            if (msg.ShouldSerializeCnvGid())
            {
                combinedMessage.CnvGid = msg.CnvGid;
            }
            else
            {
                combinedMessage.CnvGid = @source.CnvGid;
            }
            return combinedMessage;
        }

        /// <summary>
        /// Merges a conversation-info response: Conversation is merged recursively when both sides
        /// have one, and IsNew follows the flag rule.
        /// </summary>
        public static ResponseConversationInfo Merge(this ResponseConversationInfo @source, ResponseConversationInfo msg)
        {
            ResponseConversationInfo combinedMessage = new ResponseConversationInfo();

            // A null `msg.Conversation` keeps `source.Conversation`, so an IsNew-only update does
            // not lose the conversation details.
            if (msg.Conversation != null)
            {
                if (@source.Conversation != null)
                {
                    combinedMessage.Conversation = @source.Conversation.Merge(msg.Conversation);
                }
                else
                {
                    combinedMessage.Conversation = msg.Conversation;
                }
            }
            else
            {
                combinedMessage.Conversation = @source.Conversation;
            }
            if (msg.ShouldSerializeIsNew())
            {
                combinedMessage.IsNew = msg.IsNew;
            }
            else
            {
                combinedMessage.IsNew = @source.IsNew;
            }
            return combinedMessage;
        }

        /// <summary>
        /// Merges a delete request that has both a repeated Items list and a ConversationIds
        /// member, handled by different rules.
        /// </summary>
        public static RequestDeleteChat Merge(this RequestDeleteChat @source, RequestDeleteChat msg)
        {
            RequestDeleteChat combinedMessage = new RequestDeleteChat();

            // Items takes only `msg`'s entries, with no fallback to `source`.
            if (msg.Items.Count != 0)
            {
                combinedMessage.Items.AddRange(msg.Items);
            }
            // ConversationIds is replaced whole by a non-null `msg` value and otherwise kept from
            // `source`.
            if (msg.ConversationIds != null)
            {
                combinedMessage.ConversationIds = msg.ConversationIds;
            }
            else
            {
                combinedMessage.ConversationIds = @source.ConversationIds;
            }
            return combinedMessage;
        }

        /// <summary>
        /// Merges a conversation update: the target id is forced from `msg`, the name and archive
        /// flags follow the flag rule, and ParticipantUpdates comes only from `msg`.
        /// </summary>
        public static RequestUpdateConversation Merge(this RequestUpdateConversation @source, RequestUpdateConversation msg)
        {
            RequestUpdateConversation combinedMessage = new RequestUpdateConversation();

            combinedMessage.IdConversation = msg.IdConversation;
            if (msg.ShouldSerializeIsArchived())
            {
                combinedMessage.IsArchived = msg.IsArchived;
            }
            else
            {
                combinedMessage.IsArchived = @source.IsArchived;
            }
            if (msg.ShouldSerializePrivateName())
            {
                combinedMessage.PrivateName = msg.PrivateName;
            }
            else
            {
                combinedMessage.PrivateName = @source.PrivateName;
            }
            if (msg.ShouldSerializePublicName())
            {
                combinedMessage.PublicName = msg.PublicName;
            }
            else
            {
                combinedMessage.PublicName = @source.PublicName;
            }
            // Participant changes from `source` are not carried over, so merging two updates keeps
            // only the later update's participant changes.
            if (msg.ParticipantUpdates.Count != 0)
            {
                combinedMessage.ParticipantUpdates.AddRange(msg.ParticipantUpdates);
            }
            return combinedMessage;
        }

        /// <summary>
        /// Merges a get-conversations request by keeping only `msg`'s CnvGids; `source` is never
        /// read.
        /// </summary>
        public static RequestGetConversations Merge(this RequestGetConversations @source, RequestGetConversations msg)
        {
            RequestGetConversations combinedMessage = new RequestGetConversations();

            if (msg.CnvGids.Count != 0)
            {
                combinedMessage.CnvGids.AddRange(msg.CnvGids);
            }
            return combinedMessage;
        }

        /// <summary>
        /// Merges a get-conversations response the same way: the result lists only `msg`'s
        /// conversations and ignores `source`.
        /// </summary>
        public static ResponseGetConversations Merge(this ResponseGetConversations @source, ResponseGetConversations msg)
        {
            ResponseGetConversations combinedMessage = new ResponseGetConversations();

            if (msg.Conversations.Count != 0)
            {
                combinedMessage.Conversations.AddRange(msg.Conversations);
            }
            return combinedMessage;
        }

        /// <summary>
        /// Merges a chat-transfer request: IdConversation is always taken from `msg`, and
        /// Participant follows the nested null rule.
        /// </summary>
        public static RequestTransferChatTo Merge(this RequestTransferChatTo @source, RequestTransferChatTo msg)
        {
            RequestTransferChatTo combinedMessage = new RequestTransferChatTo();

            // The target conversation has no presence test, so the merged request always points at
            // `msg`'s conversation.
            combinedMessage.IdConversation = msg.IdConversation;
            if (msg.Participant != null)
            {
                if (@source.Participant != null)
                {
                    combinedMessage.Participant = @source.Participant.Merge(msg.Participant);
                }
                else
                {
                    combinedMessage.Participant = msg.Participant;
                }
            }
            else
            {
                combinedMessage.Participant = @source.Participant;
            }
            return combinedMessage;
        }

        /// <summary>
        /// Merges a chat-transferred notification whose two members, PartyInfo and TransferredBy,
        /// are both nested and each merged recursively when present on both sides.
        /// </summary>
        public static NotificationChatTransferred Merge(this NotificationChatTransferred @source, NotificationChatTransferred msg)
        {
            NotificationChatTransferred combinedMessage = new NotificationChatTransferred();

            if (msg.PartyInfo != null)
            {
                if (@source.PartyInfo != null)
                {
                    combinedMessage.PartyInfo = @source.PartyInfo.Merge(msg.PartyInfo);
                }
                else
                {
                    combinedMessage.PartyInfo = msg.PartyInfo;
                }
            }
            else
            {
                combinedMessage.PartyInfo = @source.PartyInfo;
            }
            // TransferredBy is handled independently of PartyInfo, so the result can take one from
            // `msg` and keep the other from `source`.
            if (msg.TransferredBy != null)
            {
                if (@source.TransferredBy != null)
                {
                    combinedMessage.TransferredBy = @source.TransferredBy.Merge(msg.TransferredBy);
                }
                else
                {
                    combinedMessage.TransferredBy = msg.TransferredBy;
                }
            }
            else
            {
                combinedMessage.TransferredBy = @source.TransferredBy;
            }
            return combinedMessage;
        }

        /// <summary>
        /// Merges a conversation-removed notification: IdConversation is forced from `msg` and
        /// TakenBy follows the nested null rule.
        /// </summary>
        public static NotificationConversationRemoved Merge(this NotificationConversationRemoved @source, NotificationConversationRemoved msg)
        {
            NotificationConversationRemoved combinedMessage = new NotificationConversationRemoved();

            combinedMessage.IdConversation = msg.IdConversation;
            if (msg.TakenBy != null)
            {
                if (@source.TakenBy != null)
                {
                    combinedMessage.TakenBy = @source.TakenBy.Merge(msg.TakenBy);
                }
                else
                {
                    combinedMessage.TakenBy = msg.TakenBy;
                }
            }
            else
            {
                combinedMessage.TakenBy = @source.TakenBy;
            }
            return combinedMessage;
        }

        /// <summary>
        /// Merges a close-conversation request with the flag rule for the conversation id,
        /// IsHandled and CloseReason.
        /// </summary>
        public static RequestCloseConversation Merge(this RequestCloseConversation @source, RequestCloseConversation msg)
        {
            RequestCloseConversation combinedMessage = new RequestCloseConversation();

            if (msg.ShouldSerializeIdConversation())
            {
                combinedMessage.IdConversation = msg.IdConversation;
            }
            else
            {
                combinedMessage.IdConversation = @source.IdConversation;
            }
            if (msg.ShouldSerializeIsHandled())
            {
                combinedMessage.IsHandled = msg.IsHandled;
            }
            else
            {
                combinedMessage.IsHandled = @source.IsHandled;
            }
            if (msg.ShouldSerializeCloseReason())
            {
                combinedMessage.CloseReason = msg.CloseReason;
            }
            else
            {
                combinedMessage.CloseReason = @source.CloseReason;
            }
            return combinedMessage;
        }

        /// <summary>
        /// Merges an anonymous-session-closed event with the flag rule for IdConversation and
        /// CloseReason.
        /// </summary>
        public static AnonymousSessionClosed Merge(this AnonymousSessionClosed @source, AnonymousSessionClosed msg)
        {
            AnonymousSessionClosed combinedMessage = new AnonymousSessionClosed();

            if (msg.ShouldSerializeIdConversation())
            {
                combinedMessage.IdConversation = msg.IdConversation;
            }
            else
            {
                combinedMessage.IdConversation = @source.IdConversation;
            }
            if (msg.ShouldSerializeCloseReason())
            {
                combinedMessage.CloseReason = msg.CloseReason;
            }
            else
            {
                combinedMessage.CloseReason = @source.CloseReason;
            }
            return combinedMessage;
        }

        /// <summary>
        /// Merges a message-status notification, combining four rules: IdMessages replaced by null
        /// test, RecipientStatus merged recursively, MsgGids only from `msg`, and the remaining ids
        /// by flag.
        /// </summary>
        public static NotificationChatMessageStatus Merge(this NotificationChatMessageStatus @source, NotificationChatMessageStatus msg)
        {
            NotificationChatMessageStatus combinedMessage = new NotificationChatMessageStatus();

            // IdMessages is swapped as a whole when `msg` has one, unlike MsgGids below, which is
            // a repeated list.
            if (msg.IdMessages != null)
            {
                combinedMessage.IdMessages = msg.IdMessages;
            }
            else
            {
                combinedMessage.IdMessages = @source.IdMessages;
            }
            if (msg.RecipientStatus != null)
            {
                if (@source.RecipientStatus != null)
                {
                    combinedMessage.RecipientStatus = @source.RecipientStatus.Merge(msg.RecipientStatus);
                }
                else
                {
                    combinedMessage.RecipientStatus = msg.RecipientStatus;
                }
            }
            else
            {
                combinedMessage.RecipientStatus = @source.RecipientStatus;
            }
            if (msg.ShouldSerializeIdConversation())
            {
                combinedMessage.IdConversation = msg.IdConversation;
            }
            else
            {
                combinedMessage.IdConversation = @source.IdConversation;
            }
            // An empty `msg.MsgGids` yields an empty list even when `source` had gids, while
            // CnvGid and SenderGid still fall back to `source`.
            if (msg.MsgGids.Count != 0)
            {
                combinedMessage.MsgGids.AddRange(msg.MsgGids);
            }
            if (msg.ShouldSerializeCnvGid())
            {
                combinedMessage.CnvGid = msg.CnvGid;
            }
            else
            {
                combinedMessage.CnvGid = @source.CnvGid;
            }
            if (msg.ShouldSerializeSenderGid())
            {
                combinedMessage.SenderGid = msg.SenderGid;
            }
            else
            {
                combinedMessage.SenderGid = @source.SenderGid;
            }
            return combinedMessage;
        }

        /// <summary>
        /// Merges a whisper request: IdConversation is forced from `msg`, and Message, FileName and
        /// ReplyOnIdMessage follow the flag rule.
        /// </summary>
        public static RequestWhisperMessage Merge(this RequestWhisperMessage @source, RequestWhisperMessage msg)
        {
            RequestWhisperMessage combinedMessage = new RequestWhisperMessage();

            combinedMessage.IdConversation = msg.IdConversation;
            if (msg.ShouldSerializeMessage())
            {
                combinedMessage.Message = msg.Message;
            }
            else
            {
                combinedMessage.Message = @source.Message;
            }
            if (msg.ShouldSerializeFileName())
            {
                combinedMessage.FileName = msg.FileName;
            }
            else
            {
                combinedMessage.FileName = @source.FileName;
            }
            if (msg.ShouldSerializeReplyOnIdMessage())
            {
                combinedMessage.ReplyOnIdMessage = msg.ReplyOnIdMessage;
            }
            else
            {
                combinedMessage.ReplyOnIdMessage = @source.ReplyOnIdMessage;
            }
            return combinedMessage;
        }

        /// <summary>
        /// Merges a drop-call request in which LocalConnectionId and IsLocal always come from `msg`
        /// and only ActionIfRinging may fall back to `source`.
        /// </summary>
        public static RequestDropCall Merge(this RequestDropCall @source, RequestDropCall msg)
        {
            RequestDropCall combinedMessage = new RequestDropCall();

            // LocalConnectionId and IsLocal have no presence check, so the merged request always
            // targets `msg`'s connection.
            combinedMessage.LocalConnectionId = msg.LocalConnectionId;
            combinedMessage.IsLocal = msg.IsLocal;
            if (msg.ShouldSerializeActionIfRinging())
            {
                combinedMessage.ActionIfRinging = msg.ActionIfRinging;
            }
            else
            {
                combinedMessage.ActionIfRinging = @source.ActionIfRinging;
            }
            return combinedMessage;
        }

        /// <summary>
        /// Merges a call-control response: Success is always `msg`'s outcome, while Message and
        /// LocalConnectionId fall back to `source` when `msg` does not flag them.
        /// </summary>
        public static ResponseCallControl Merge(this ResponseCallControl @source, ResponseCallControl msg)
        {
            ResponseCallControl combinedMessage = new ResponseCallControl();

            // Because Success is copied unconditionally, a failed `msg` marks the merged response
            // failed even if `source` succeeded.
            combinedMessage.Success = msg.Success;
            if (msg.ShouldSerializeMessage())
            {
                combinedMessage.Message = msg.Message;
            }
            else
            {
                combinedMessage.Message = @source.Message;
            }
            if (msg.ShouldSerializeLocalConnectionId())
            {
                combinedMessage.LocalConnectionId = msg.LocalConnectionId;
            }
            else
            {
                combinedMessage.LocalConnectionId = @source.LocalConnectionId;
            }
            return combinedMessage;
        }

        /// <summary>
        /// Merges a barge-in request: the connection and Mode are forced from `msg`, and
        /// DeviceContact and EnableCallControl follow the flag rule.
        /// </summary>
        public static RequestBargeInCall Merge(this RequestBargeInCall @source, RequestBargeInCall msg)
        {
            RequestBargeInCall combinedMessage = new RequestBargeInCall();

            combinedMessage.LocalConnectionId = msg.LocalConnectionId;
            combinedMessage.Mode = msg.Mode;
            if (msg.ShouldSerializeDeviceContact())
            {
                combinedMessage.DeviceContact = msg.DeviceContact;
            }
            else
            {
                combinedMessage.DeviceContact = @source.DeviceContact;
            }
            if (msg.ShouldSerializeEnableCallControl())
            {
                combinedMessage.EnableCallControl = msg.EnableCallControl;
            }
            else
            {
                combinedMessage.EnableCallControl = @source.EnableCallControl;
            }
            return combinedMessage;
        }

        /// <summary>
        /// Merges a pickup request: LocalConnectionId is forced from `msg`, while IsLocal is
        /// flag-tested here, unlike in RequestDropCall.
        /// </summary>
        public static RequestPickupCall Merge(this RequestPickupCall @source, RequestPickupCall msg)
        {
            RequestPickupCall combinedMessage = new RequestPickupCall();

            combinedMessage.LocalConnectionId = msg.LocalConnectionId;
            if (msg.ShouldSerializeIsLocal())
            {
                combinedMessage.IsLocal = msg.IsLocal;
            }
            else
            {
                combinedMessage.IsLocal = @source.IsLocal;
            }
            if (msg.ShouldSerializeDeviceID())
            {
                combinedMessage.DeviceID = msg.DeviceID;
            }
            else
            {
                combinedMessage.DeviceID = @source.DeviceID;
            }
            if (msg.ShouldSerializeEnableCallControl())
            {
                combinedMessage.EnableCallControl = msg.EnableCallControl;
            }
            else
            {
                combinedMessage.EnableCallControl = @source.EnableCallControl;
            }
            return combinedMessage;
        }

        /// <summary>
        /// Merges a make-call request: Destination is always `msg`'s, and the intercom, device and
        /// call-control options fall back to `source` when not flagged.
        /// </summary>
        public static RequestMakeCall Merge(this RequestMakeCall @source, RequestMakeCall msg)
        {
            RequestMakeCall combinedMessage = new RequestMakeCall();

            combinedMessage.Destination = msg.Destination;
            if (msg.ShouldSerializeUseIntercomToSource())
            {
                combinedMessage.UseIntercomToSource = msg.UseIntercomToSource;
            }
            else
            {
                combinedMessage.UseIntercomToSource = @source.UseIntercomToSource;
            }
            if (msg.ShouldSerializeDeviceID())
            {
                combinedMessage.DeviceID = msg.DeviceID;
            }
            else
            {
                combinedMessage.DeviceID = @source.DeviceID;
            }
            if (msg.ShouldSerializeEnableCallControl())
            {
                combinedMessage.EnableCallControl = msg.EnableCallControl;
            }
            else
            {
                combinedMessage.EnableCallControl = @source.EnableCallControl;
            }
            return combinedMessage;
        }

        /// <summary>
        /// Merges a conference-join request with the connection and IsLocal forced from `msg` and
        /// the PIN and participant set flag-tested.
        /// </summary>
        public static RequestJoinCallParticipantsToConference Merge(this RequestJoinCallParticipantsToConference @source, RequestJoinCallParticipantsToConference msg)
        {
            RequestJoinCallParticipantsToConference combinedMessage = new RequestJoinCallParticipantsToConference();

            combinedMessage.LocalConnectionId = msg.LocalConnectionId;
            combinedMessage.IsLocal = msg.IsLocal;
            if (msg.ShouldSerializeConferencePIN())
            {
                combinedMessage.ConferencePIN = msg.ConferencePIN;
            }
            else
            {
                combinedMessage.ConferencePIN = @source.ConferencePIN;
            }
            // Participants is tested with a ShouldSerialize flag and assigned whole, not appended
            // like the repeated lists elsewhere, so an unflagged `msg` keeps `source`'s
            // participants.
            if (msg.ShouldSerializeParticipants())
            {
                combinedMessage.Participants = msg.Participants;
            }
            else
            {
                combinedMessage.Participants = @source.Participants;
            }
            return combinedMessage;
        }

        /// <summary>
        /// Merges a contact update according to `msg.Action`. Depending on that value, it returns
        /// one of the inputs itself or a newly built combination.
        /// </summary>
        public static RequestUpdateContact Merge(this RequestUpdateContact @source, RequestUpdateContact msg)
        {
            // The update kind decides whether `source`, `msg` or a field-wise combination is
            // returned.
            switch (msg.Action)
            {
                case ActionType.NoUpdates:
                    // No changes requested: the very `source` instance is returned, so callers can
                    // get back the same object they passed in.
                    return @source;
                case ActionType.FullUpdate:
                    // A full update replaces everything: `msg` itself is returned and nothing from
                    // `source` is kept.
                    return msg;
                case ActionType.Updated:
                    // A partial update builds a new object. Action is set to Updated, NewContact
                    // is merged recursively when both sides have one, and ImageContent follows the
                    // flag rule.
                    RequestUpdateContact combinedMessage = new RequestUpdateContact();
                    combinedMessage.Action = msg.Action;
                    if (msg.NewContact != null)
                    {
                        if (@source.NewContact != null)
                        {
                            combinedMessage.NewContact = @source.NewContact.Merge(msg.NewContact);
                        }
                        else
                        {
                            combinedMessage.NewContact = msg.NewContact;
                        }
                    }
                    else
                    {
                        combinedMessage.NewContact = @source.NewContact;
                    }

                    // ImageContent falls back to `source` when `msg` does not flag it, so a
                    // text-only contact change keeps the earlier image.
                    if (msg.ShouldSerializeImageContent())
                    {
                        combinedMessage.ImageContent = msg.ImageContent;
                    }
                    else
                    {
                        combinedMessage.ImageContent = @source.ImageContent;
                    }

                    return combinedMessage;
                // Any other Action value is treated like NoUpdates and returns `source` unchanged.
                default:
                    return @source;
            }
        }

        /// <summary>
        /// Merges a conference change request with the flag rule for Method, Member, Mute, Hold and
        /// Pin, each chosen independently.
        /// </summary>
        public static RequestChangeConference Merge(this RequestChangeConference @source, RequestChangeConference msg)
        {
            RequestChangeConference combinedMessage = new RequestChangeConference();

            if (msg.ShouldSerializeMethod())
            {
                combinedMessage.Method = msg.Method;
            }
            else
            {
                combinedMessage.Method = @source.Method;
            }
            if (msg.ShouldSerializeMember())
            {
                combinedMessage.Member = msg.Member;
            }
            else
            {
                combinedMessage.Member = @source.Member;
            }
            if (msg.ShouldSerializeMute())
            {
                combinedMessage.Mute = msg.Mute;
            }
            else
            {
                combinedMessage.Mute = @source.Mute;
            }
            if (msg.ShouldSerializeHold())
            {
                combinedMessage.Hold = msg.Hold;
            }
            else
            {
                combinedMessage.Hold = @source.Hold;
            }
            if (msg.ShouldSerializePin())
            {
                combinedMessage.Pin = msg.Pin;
            }
            else
            {
                combinedMessage.Pin = @source.Pin;
            }
            return combinedMessage;
        }
    }
}
