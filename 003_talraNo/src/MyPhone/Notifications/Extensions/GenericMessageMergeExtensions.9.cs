/*
 * Builds a combined message from an earlier one (source) and an update of the same type (msg).
 * Scalar fields come from msg when its ShouldSerialize check for that field returns true, and
 * otherwise from source. Nested message fields go through the Merge overload for their type when
 * both sides hold one; otherwise the non-null side is used, msg first. Repeated fields take only
 * msg's items. Types with an Action field branch on ActionType first, and the row sets MeetingRows
 * and WmPollings apply per-row insert, update and delete by Id, calling the row-level Merge for
 * updated rows.
 */
using System;
using System.Collections.Generic;

using MyPhone.OpenApi;

namespace MyPhone.Notifications.Extensions
{
    public static partial class GenericMessageMergeExtensions
    {
        /// <summary>
        /// Merges a recordings query into a new object. After and Before are replaced whole when
        /// msg has them. From, To and Filter are merged field by field. The flags and paging values
        /// fall back to source one by one. Example: msg's ShouldSerializeOffset returns true with
        /// Offset 50, and ShouldSerializeLimit returns false; source has Offset 0 and Limit 25. The
        /// result has Offset 50, Limit 25, and source's bounds and filters. Both arguments must be
        /// non-null, since every branch reads fields of both.
        /// </summary>
        public static RequestGetRecordings Merge(this RequestGetRecordings source, RequestGetRecordings msg)
        {
            RequestGetRecordings target = new RequestGetRecordings();
            // A non-null msg.After replaces source.After outright instead of being merged, so any
            // part of source.After that msg.After lacks is not carried into the result.
            if (msg.After != null)
            {
                target.After = msg.After;
            } else
            {
                // With no After in msg, source's value is kept, and it may itself be null.
                target.After = source.After;
            }
            if (msg.Before != null)
            {
                target.Before = msg.Before;
            } else
            {
                target.Before = source.Before;
            }
            // Scalars are chosen by msg's ShouldSerialize check rather than by comparing values. A
            // msg value whose check returns false never overwrites source, whatever that value is.
            if (msg.ShouldSerializeIsArchived())
            {
                target.IsArchived = msg.IsArchived;
            } else
            {
                target.IsArchived = source.IsArchived;
            }
            if (msg.ShouldSerializeInternalCallsOnly())
            {
                target.InternalCallsOnly = msg.InternalCallsOnly;
            } else
            {
                target.InternalCallsOnly = source.InternalCallsOnly;
            }
            if (msg.ShouldSerializeOffset())
            {
                target.Offset = msg.Offset;
            } else
            {
                target.Offset = source.Offset;
            }
            if (msg.ShouldSerializeLimit())
            {
                target.Limit = msg.Limit;
            } else
            {
                target.Limit = source.Limit;
            }
            // Nested messages have three outcomes. If both sides have one, they are merged
            // recursively with msg's fields winning. If only msg has one, msg's object is used. If
            // msg has none, source's object is kept, which may be null.
            if (msg.From != null)
            {
                if (source.From != null)
                {
                    target.From = source.From.Merge(msg.From);
                }
                else
                {
                    target.From = msg.From;
                }
            } else
            {
                target.From = source.From;
            }
            // To follows the same three-way rule as From, independently of it, so msg can change
            // one end while the other is kept from source.
            if (msg.To != null)
            {
                if (source.To != null)
                {
                    target.To = source.To.Merge(msg.To);
                }
                else
                {
                    target.To = msg.To;
                }
            } else
            {
                target.To = source.To;
            }
            // Filter is merged recursively like From and To, so a msg filter that sets one
            // criterion keeps source's other criteria, as far as that type's Merge does so.
            if (msg.Filter != null)
            {
                if (source.Filter != null)
                {
                    target.Filter = source.Filter.Merge(msg.Filter);
                }
                else
                {
                    target.Filter = msg.Filter;
                }
            } else
            {
                target.Filter = source.Filter;
            }
            // PersonalOnly and Transcription fall back to source separately, so the combined query
            // can mix flags from both messages.
            if (msg.ShouldSerializePersonalOnly())
            {
                target.PersonalOnly = msg.PersonalOnly;
            } else
            {
                target.PersonalOnly = source.PersonalOnly;
            }
            if (msg.ShouldSerializeTranscription())
            {
                target.Transcription = msg.Transcription;
            } else
            {
                target.Transcription = source.Transcription;
            }
            return target;
        }

        /// <summary>
        /// Merges a delete or archive request. Delete and Archive fall back to source through the
        /// ShouldSerialize checks.
        /// </summary>
        public static RequestDeleteRecording Merge(this RequestDeleteRecording source, RequestDeleteRecording msg)
        {
            RequestDeleteRecording target = new RequestDeleteRecording();
            // Id is copied from msg unconditionally, with no presence check. The result therefore
            // always names the record msg names, even if source named another one.
            target.Id = msg.Id;
            if (msg.ShouldSerializeDelete())
            {
                target.Delete = msg.Delete;
            } else
            {
                target.Delete = source.Delete;
            }
            if (msg.ShouldSerializeArchive())
            {
                target.Archive = msg.Archive;
            } else
            {
                target.Archive = source.Archive;
            }
            return target;
        }

        /// <summary>
        /// All three fields follow the scalar rule. A msg that sets only Rating keeps source's
        /// conversation id and comments.
        /// </summary>
        public static ChatRating Merge(this ChatRating source, ChatRating msg)
        {
            ChatRating target = new ChatRating();
            if (msg.ShouldSerializeIdConversation())
            {
                target.IdConversation = msg.IdConversation;
            } else
            {
                target.IdConversation = source.IdConversation;
            }
            if (msg.ShouldSerializeRating())
            {
                target.Rating = msg.Rating;
            } else
            {
                target.Rating = source.Rating;
            }
            if (msg.ShouldSerializeComments())
            {
                target.Comments = msg.Comments;
            } else
            {
                target.Comments = source.Comments;
            }
            return target;
        }

        /// <summary>
        /// Holds one nested Rating message. It is merged through the overload for its type when
        /// both sides have one; otherwise the non-null side is used, msg first.
        /// </summary>
        public static RequestChatRating Merge(this RequestChatRating source, RequestChatRating msg)
        {
            RequestChatRating target = new RequestChatRating();
            if (msg.Rating != null)
            {
                if (source.Rating != null)
                {
                    target.Rating = source.Rating.Merge(msg.Rating);
                }
                else
                {
                    target.Rating = msg.Rating;
                }
            } else
            {
                target.Rating = source.Rating;
            }
            return target;
        }

        /// <summary>
        /// Same shape as the request wrapper above: the single Rating field is merged or picked by
        /// the null rules, and nothing else is read.
        /// </summary>
        public static NotificationChatRating Merge(this NotificationChatRating source, NotificationChatRating msg)
        {
            NotificationChatRating target = new NotificationChatRating();
            if (msg.Rating != null)
            {
                if (source.Rating != null)
                {
                    target.Rating = source.Rating.Merge(msg.Rating);
                }
                else
                {
                    target.Rating = msg.Rating;
                }
            } else
            {
                target.Rating = source.Rating;
            }
            return target;
        }

        /// <summary>
        /// The result holds only msg's QueueNumbers. source's list is never read, so a msg with an
        /// empty list yields an empty result even if source had entries.
        /// </summary>
        public static ResponseMyQueues Merge(this ResponseMyQueues source, ResponseMyQueues msg)
        {
            ResponseMyQueues target = new ResponseMyQueues();
            // The Count test only skips an empty AddRange; the new target's list starts empty in
            // both cases.
            if (msg.QueueNumbers.Count > 0)
            {
                target.QueueNumbers.AddRange(msg.QueueNumbers);
            }
            return target;
        }

        /// <summary>
        /// Single scalar field. QueueNumber is taken from msg when its check returns true,
        /// otherwise from source.
        /// </summary>
        public static RequestStartChatMonitoring Merge(this RequestStartChatMonitoring source, RequestStartChatMonitoring msg)
        {
            RequestStartChatMonitoring target = new RequestStartChatMonitoring();
            if (msg.ShouldSerializeQueueNumber())
            {
                target.QueueNumber = msg.QueueNumber;
            } else
            {
                target.QueueNumber = source.QueueNumber;
            }
            return target;
        }

        /// <summary>
        /// Conversations and Messages each take msg's items alone. Example: source with 3
        /// conversations and msg with 1 gives a result with 1, and source's messages are dropped
        /// when msg has none.
        /// </summary>
        public static ResponseChatMonitoring Merge(this ResponseChatMonitoring source, ResponseChatMonitoring msg)
        {
            ResponseChatMonitoring target = new ResponseChatMonitoring();
            if (msg.Conversations.Count > 0)
            {
                target.Conversations.AddRange(msg.Conversations);
            }
            if (msg.Messages.Count > 0)
            {
                target.Messages.AddRange(msg.Messages);
            }
            return target;
        }

        /// <summary>
        /// The four event slots are merged independently with the nested-message rules. A msg that
        /// carries only OnTyping keeps source's other three slots, and when both sides carry
        /// OnTyping the two are merged recursively.
        /// </summary>
        public static ChatMonitoringEvent Merge(this ChatMonitoringEvent source, ChatMonitoringEvent msg)
        {
            ChatMonitoringEvent target = new ChatMonitoringEvent();
            if (msg.OnConversationChanged != null)
            {
                if (source.OnConversationChanged != null)
                {
                    target.OnConversationChanged = source.OnConversationChanged.Merge(msg.OnConversationChanged);
                }
                else
                {
                    target.OnConversationChanged = msg.OnConversationChanged;
                }
            } else
            {
                target.OnConversationChanged = source.OnConversationChanged;
            }
            if (msg.OnCloseConversation != null)
            {
                if (source.OnCloseConversation != null)
                {
                    target.OnCloseConversation = source.OnCloseConversation.Merge(msg.OnCloseConversation);
                }
                else
                {
                    target.OnCloseConversation = msg.OnCloseConversation;
                }
            } else
            {
                target.OnCloseConversation = source.OnCloseConversation;
            }
            if (msg.OnTyping != null)
            {
                if (source.OnTyping != null)
                {
                    target.OnTyping = source.OnTyping.Merge(msg.OnTyping);
                }
                else
                {
                    target.OnTyping = msg.OnTyping;
                }
            } else
            {
                target.OnTyping = source.OnTyping;
            }
            if (msg.OnNewMessage != null)
            {
                if (source.OnNewMessage != null)
                {
                    target.OnNewMessage = source.OnNewMessage.Merge(msg.OnNewMessage);
                }
                else
                {
                    target.OnNewMessage = msg.OnNewMessage;
                }
            } else
            {
                target.OnNewMessage = source.OnNewMessage;
            }
            return target;
        }

        /// <summary>
        /// Mappings is replaced by msg's list. An empty msg list gives an empty result, and
        /// source's mappings are not kept.
        /// </summary>
        public static RequestProviderMapping Merge(this RequestProviderMapping source, RequestProviderMapping msg)
        {
            RequestProviderMapping target = new RequestProviderMapping();
            if (msg.Mappings.Count > 0)
            {
                target.Mappings.AddRange(msg.Mappings);
            }
            return target;
        }

        /// <summary>
        /// Ten scalar fields, each chosen by msg's ShouldSerialize check. This type has no nested
        /// messages or lists, so no recursion happens and every field falls back to source on its
        /// own.
        /// </summary>
        public static ProviderInfo Merge(this ProviderInfo source, ProviderInfo msg)
        {
            ProviderInfo target = new ProviderInfo();
            if (msg.ShouldSerializeExternalNumber())
            {
                target.ExternalNumber = msg.ExternalNumber;
            } else
            {
                target.ExternalNumber = source.ExternalNumber;
            }
            if (msg.ShouldSerializeEncodedProvider())
            {
                target.EncodedProvider = msg.EncodedProvider;
            } else
            {
                target.EncodedProvider = source.EncodedProvider;
            }
            if (msg.ShouldSerializeType())
            {
                target.Type = msg.Type;
            } else
            {
                target.Type = source.Type;
            }
            if (msg.ShouldSerializeInstanceName())
            {
                target.InstanceName = msg.InstanceName;
            } else
            {
                target.InstanceName = source.InstanceName;
            }
            if (msg.ShouldSerializeLocalLogo())
            {
                target.LocalLogo = msg.LocalLogo;
            } else
            {
                target.LocalLogo = source.LocalLogo;
            }
            if (msg.ShouldSerializeProviderid())
            {
                target.Providerid = msg.Providerid;
            } else
            {
                target.Providerid = source.Providerid;
            }
            if (msg.ShouldSerializeLocalIcon())
            {
                target.LocalIcon = msg.LocalIcon;
            } else
            {
                target.LocalIcon = source.LocalIcon;
            }
            if (msg.ShouldSerializeUsePhoneNumbers())
            {
                target.UsePhoneNumbers = msg.UsePhoneNumbers;
            } else
            {
                target.UsePhoneNumbers = source.UsePhoneNumbers;
            }
            if (msg.ShouldSerializeUnavailableAutoReply())
            {
                target.UnavailableAutoReply = msg.UnavailableAutoReply;
            } else
            {
                target.UnavailableAutoReply = source.UnavailableAutoReply;
            }
            if (msg.ShouldSerializeRouteTo())
            {
                target.RouteTo = msg.RouteTo;
            } else
            {
                target.RouteTo = source.RouteTo;
            }
            return target;
        }

        /// <summary>
        /// Mixes two rules. Provider is merged recursively when both sides have one. DNs and Groups
        /// take msg's items only, so source's lists are dropped even when msg's are empty.
        /// </summary>
        public static ProviderMapping Merge(this ProviderMapping source, ProviderMapping msg)
        {
            ProviderMapping target = new ProviderMapping();
            // When both Provider values exist, the result comes from the ProviderInfo-style field
            // merge for that type, with msg's set fields winning.
            if (msg.Provider != null)
            {
                if (source.Provider != null)
                {
                    target.Provider = source.Provider.Merge(msg.Provider);
                }
                else
                {
                    target.Provider = msg.Provider;
                }
            } else
            {
                target.Provider = source.Provider;
            }
            if (msg.DNs.Count > 0)
            {
                target.DNs.AddRange(msg.DNs);
            }
            if (msg.Groups.Count > 0)
            {
                target.Groups.AddRange(msg.Groups);
            }
            return target;
        }

        /// <summary>
        /// Providers is replaced by msg's list; source's providers are never read.
        /// </summary>
        public static ResponseAvailableProviders Merge(this ResponseAvailableProviders source, ResponseAvailableProviders msg)
        {
            ResponseAvailableProviders target = new ResponseAvailableProviders();
            if (msg.Providers.Count > 0)
            {
                target.Providers.AddRange(msg.Providers);
            }
            return target;
        }

        /// <summary>
        /// IdConversation, Offset and Count each fall back to source independently. A msg that sets
        /// only Offset keeps source's conversation and Count.
        /// </summary>
        public static RequestGetConversationEvents Merge(this RequestGetConversationEvents source, RequestGetConversationEvents msg)
        {
            RequestGetConversationEvents target = new RequestGetConversationEvents();
            if (msg.ShouldSerializeIdConversation())
            {
                target.IdConversation = msg.IdConversation;
            } else
            {
                target.IdConversation = source.IdConversation;
            }
            if (msg.ShouldSerializeOffset())
            {
                target.Offset = msg.Offset;
            } else
            {
                target.Offset = source.Offset;
            }
            if (msg.ShouldSerializeCount())
            {
                target.Count = msg.Count;
            } else
            {
                target.Count = source.Count;
            }
            return target;
        }

        /// <summary>
        /// Same three-field merge as the conversation events request above, for a separate request
        /// type.
        /// </summary>
        public static RequestGetQMConversationEvents Merge(this RequestGetQMConversationEvents source, RequestGetQMConversationEvents msg)
        {
            RequestGetQMConversationEvents target = new RequestGetQMConversationEvents();
            if (msg.ShouldSerializeIdConversation())
            {
                target.IdConversation = msg.IdConversation;
            } else
            {
                target.IdConversation = source.IdConversation;
            }
            if (msg.ShouldSerializeOffset())
            {
                target.Offset = msg.Offset;
            } else
            {
                target.Offset = source.Offset;
            }
            if (msg.ShouldSerializeCount())
            {
                target.Count = msg.Count;
            } else
            {
                target.Count = source.Count;
            }
            return target;
        }

        /// <summary>
        /// Events takes msg's items only. Merging two pages of events does not concatenate them;
        /// the result holds only the second.
        /// </summary>
        public static ResponseConversationEvents Merge(this ResponseConversationEvents source, ResponseConversationEvents msg)
        {
            ResponseConversationEvents target = new ResponseConversationEvents();
            if (msg.Events.Count > 0)
            {
                target.Events.AddRange(msg.Events);
            }
            return target;
        }

        /// <summary>
        /// TimeSent and Sender are nested and merged recursively when both sides have them.
        /// IdMessage, MessageType and Message are scalars chosen by msg's checks.
        /// </summary>
        public static ConversationEvent Merge(this ConversationEvent source, ConversationEvent msg)
        {
            ConversationEvent target = new ConversationEvent();
            if (msg.ShouldSerializeIdMessage())
            {
                target.IdMessage = msg.IdMessage;
            } else
            {
                target.IdMessage = source.IdMessage;
            }
            if (msg.TimeSent != null)
            {
                if (source.TimeSent != null)
                {
                    target.TimeSent = source.TimeSent.Merge(msg.TimeSent);
                }
                else
                {
                    target.TimeSent = msg.TimeSent;
                }
            } else
            {
                target.TimeSent = source.TimeSent;
            }
            if (msg.ShouldSerializeMessageType())
            {
                target.MessageType = msg.MessageType;
            } else
            {
                target.MessageType = source.MessageType;
            }
            if (msg.Sender != null)
            {
                if (source.Sender != null)
                {
                    target.Sender = source.Sender.Merge(msg.Sender);
                }
                else
                {
                    target.Sender = msg.Sender;
                }
            } else
            {
                target.Sender = source.Sender;
            }
            if (msg.ShouldSerializeMessage())
            {
                target.Message = msg.Message;
            } else
            {
                target.Message = source.Message;
            }
            return target;
        }

        /// <summary>
        /// Single field. IdConversation comes from msg when its check returns true, otherwise from
        /// source.
        /// </summary>
        public static RequestRefreshConversation Merge(this RequestRefreshConversation source, RequestRefreshConversation msg)
        {
            RequestRefreshConversation target = new RequestRefreshConversation();
            if (msg.ShouldSerializeIdConversation())
            {
                target.IdConversation = msg.IdConversation;
            } else
            {
                target.IdConversation = source.IdConversation;
            }
            return target;
        }

        /// <summary>
        /// Name is copied from msg unconditionally, while Value falls back to source. Example:
        /// source {Name "a", Value "1"} and msg {Name "b", Value unset} give {Name "b", Value "1"}.
        /// </summary>
        public static Param Merge(this Param source, Param msg)
        {
            Param target = new Param();
            target.Name = msg.Name;
            if (msg.ShouldSerializeValue())
            {
                target.Value = msg.Value;
            } else
            {
                target.Value = source.Value;
            }
            return target;
        }

        /// <summary>
        /// Parameters is replaced by msg's list, so source's parameters are lost when msg has any
        /// or none.
        /// </summary>
        public static WmBridgeParameters Merge(this WmBridgeParameters source, WmBridgeParameters msg)
        {
            WmBridgeParameters target = new WmBridgeParameters();
            if (msg.Parameters.Count > 0)
            {
                target.Parameters.AddRange(msg.Parameters);
            }
            return target;
        }

        /// <summary>
        /// Branches on msg.Action. NoUpdates and any action not listed return source itself,
        /// FullUpdate returns msg itself, and only Updated builds a new row. The returned object
        /// can be one of the arguments, so changing it changes that argument as well.
        /// </summary>
        public static MeetingRow Merge(this MeetingRow source, MeetingRow msg)
        {
            switch (msg.Action)
            {
                case ActionType.NoUpdates:
                    {
                        // Returns the source instance unchanged, not a new object.
                        return source;
                    }
                case ActionType.FullUpdate:
                    {
                        // msg replaces the row completely; none of source's fields survive, even
                        // ones msg does not set.
                        return msg;
                    }
                case ActionType.Updated:
                    {
                        // Only this case merges field by field, using the same scalar and nested
                        // rules as the request types.
                        MeetingRow target = new MeetingRow();
                        // The merged row is marked with msg's Action, which is Updated in this
                        // branch.
                        target.Action = msg.Action;
                        // Id falls back to source here, unlike WmPolling where Id always comes
                        // from msg.
                        if (msg.ShouldSerializeId())
                        {
                            target.Id = msg.Id;
                        } else
                        {
                            target.Id = source.Id;
                        }
                        if (msg.ShouldSerializeName())
                        {
                            target.Name = msg.Name;
                        } else
                        {
                            target.Name = source.Name;
                        }
                        if (msg.ShouldSerializeDescription())
                        {
                            target.Description = msg.Description;
                        } else
                        {
                            target.Description = source.Description;
                        }
                        if (msg.ShouldSerializePin())
                        {
                            target.Pin = msg.Pin;
                        } else
                        {
                            target.Pin = source.Pin;
                        }
                        if (msg.ShouldSerializeTarget())
                        {
                            target.Target = msg.Target;
                        } else
                        {
                            target.Target = source.Target;
                        }
                        // StartAt and EndAt are nested messages and are merged recursively when
                        // both rows have them.
                        if (msg.StartAt != null)
                        {
                            if (source.StartAt != null)
                            {
                                target.StartAt = source.StartAt.Merge(msg.StartAt);
                            }
                            else
                            {
                                target.StartAt = msg.StartAt;
                            }
                        } else
                        {
                            target.StartAt = source.StartAt;
                        }
                        if (msg.EndAt != null)
                        {
                            if (source.EndAt != null)
                            {
                                target.EndAt = source.EndAt.Merge(msg.EndAt);
                            }
                            else
                            {
                                target.EndAt = msg.EndAt;
                            }
                        } else
                        {
                            target.EndAt = source.EndAt;
                        }
                        if (msg.ShouldSerializeMeetingObject())
                        {
                            target.MeetingObject = msg.MeetingObject;
                        } else
                        {
                            target.MeetingObject = source.MeetingObject;
                        }
                        if (msg.ShouldSerializeMeetingType())
                        {
                            target.MeetingType = msg.MeetingType;
                        } else
                        {
                            target.MeetingType = source.MeetingType;
                        }
                        if (msg.ShouldSerializeDocuments())
                        {
                            target.Documents = msg.Documents;
                        } else
                        {
                            target.Documents = source.Documents;
                        }
                        if (msg.ShouldSerializeUniqueName())
                        {
                            target.UniqueName = msg.UniqueName;
                        } else
                        {
                            target.UniqueName = source.UniqueName;
                        }
                        return target;
                    }
                // Other actions, such as Inserted or Deleted, return source unchanged at this
                // level. MeetingRows handles those actions itself without calling this overload.
                default:
                    {
                        return source;
                    }
            }
        }

        /// <summary>
        /// Id is taken from msg unconditionally. Documents falls back to source when msg's check
        /// returns false.
        /// </summary>
        public static RequestUpdateMeetingDocuments Merge(this RequestUpdateMeetingDocuments source, RequestUpdateMeetingDocuments msg)
        {
            RequestUpdateMeetingDocuments target = new RequestUpdateMeetingDocuments();
            target.Id = msg.Id;
            if (msg.ShouldSerializeDocuments())
            {
                target.Documents = msg.Documents;
            } else
            {
                target.Documents = source.Documents;
            }
            return target;
        }

        /// <summary>
        /// Applies a delta to a set of meeting rows keyed by Id. NoUpdates and unlisted actions
        /// return source, FullUpdate returns msg, and Updated rebuilds the row list from the
        /// per-row actions in msg.
        /// </summary>
        public static MeetingRows Merge(this MeetingRows source, MeetingRows msg)
        {
            switch (msg.Action)
            {
                case ActionType.NoUpdates:
                    {
                        return source;
                    }
                case ActionType.FullUpdate:
                    {
                        return msg;
                    }
                case ActionType.Updated:
                    {
                        MeetingRows target = new MeetingRows();
                        target.Action = msg.Action;
                        // An Updated msg with no rows leaves the set as it was: the else branch
                        // copies source's rows across.
                        if (msg.Rows.Count > 0)
                        {
                            // Source rows are indexed by Id so each msg row can find the row it
                            // changes. dict.Add throws ArgumentException if two source rows share
                            // an Id.
                            Dictionary<int, MeetingRow> dict = new Dictionary<int, MeetingRow>();
                            foreach (MeetingRow item in source.Rows)
                            {
                                dict.Add(item.Id, item);
                            }
                            // msg rows are applied in order, so a later row for the same Id sees
                            // the effect of an earlier one. For example, Inserted then Updated on
                            // Id 7 merges the update into the row just inserted.
                            foreach (MeetingRow item in msg.Rows)
                            {
                                // Rows whose Action is none of the four listed cases fall through
                                // the switch and change nothing.
                                switch (item.Action)
                                {
                                    // FullUpdate and Inserted both store msg's row as it is: added
                                    // if the Id is new, replacing the existing row otherwise.
                                    case ActionType.FullUpdate:
                                    case ActionType.Inserted:
                                        dict[item.Id] = item;
                                        break;
                                    case ActionType.Updated:
                                        {
                                            // GetValueOrDefault returns null for an Id not in the
                                            // set, so an update with no base row is dropped rather
                                            // than inserted.
                                            MeetingRow value = dict.GetValueOrDefault(item.Id);
                                            if (value != null)
                                            {
                                                // value.Merge(item) runs the MeetingRow overload.
                                                // item.Action is Updated here, so it merges field by
                                                // field.
                                                dict[item.Id] = value.Merge(item);
                                            }
                                            break;
                                        }
                                    case ActionType.Deleted:
                                        // Remove on an Id not in the set returns false and changes
                                        // nothing.
                                        dict.Remove(item.Id);
                                        break;
                                }
                            }
                            // Example: source Ids 1, 2, 3 and msg rows {2 Updated}, {3 Deleted},
                            // {4 Inserted}, {9 Updated} give 1, merged 2 and 4; Id 9 is ignored.
                            // .NET does not guarantee dictionary order, so the output order may
                            // differ from source's.
                            target.Rows.AddRange(dict.Values);
                        }
                        else if (source.Rows.Count > 0)
                        {
                            target.Rows.AddRange(source.Rows);
                        }
                        return target;
                    }
                default:
                    {
                        return source;
                    }
            }
        }

        /// <summary>
        /// Same delta logic as MeetingRows, applied to WmPolling items keyed by Id. Rows marked
        /// Updated are merged through the WmPolling overload below.
        /// </summary>
        public static WmPollings Merge(this WmPollings source, WmPollings msg)
        {
            switch (msg.Action)
            {
                case ActionType.NoUpdates:
                    {
                        return source;
                    }
                case ActionType.FullUpdate:
                    {
                        return msg;
                    }
                case ActionType.Updated:
                    {
                        WmPollings target = new WmPollings();
                        target.Action = msg.Action;
                        // An empty Pollings list in an Updated msg keeps source's pollings
                        // unchanged through the else branch.
                        if (msg.Pollings.Count > 0)
                        {
                            // The Id index requires unique Ids among source pollings; dict.Add
                            // throws ArgumentException on a repeat.
                            Dictionary<int, WmPolling> dict = new Dictionary<int, WmPolling>();
                            foreach (WmPolling item in source.Pollings)
                            {
                                dict.Add(item.Id, item);
                            }
                            foreach (WmPolling item in msg.Pollings)
                            {
                                // Each msg polling is applied in list order. Inserted or
                                // FullUpdate stores it, Updated merges into an existing entry,
                                // Deleted removes it, and other actions are ignored.
                                switch (item.Action)
                                {
                                    case ActionType.FullUpdate:
                                    case ActionType.Inserted:
                                        dict[item.Id] = item;
                                        break;
                                    case ActionType.Updated:
                                        {
                                            // A polling update whose Id is not in source is
                                            // dropped, since there is nothing to merge into.
                                            WmPolling value = dict.GetValueOrDefault(item.Id);
                                            if (value != null)
                                            {
                                                // The WmPolling overload sees item.Action as
                                                // Updated, so it takes the field-merge branch rather
                                                // than returning either argument.
                                                dict[item.Id] = value.Merge(item);
                                            }
                                            break;
                                        }
                                    case ActionType.Deleted:
                                        dict.Remove(item.Id);
                                        break;
                                }
                            }
                            // Pollings come out in dictionary enumeration order, which .NET does
                            // not guarantee to match source order.
                            target.Pollings.AddRange(dict.Values);
                        }
                        else if (source.Pollings.Count > 0)
                        {
                            target.Pollings.AddRange(source.Pollings);
                        }
                        return target;
                    }
                default:
                    {
                        return source;
                    }
            }
        }

        /// <summary>
        /// Same action switch as MeetingRow. In the Updated case Id is copied from msg
        /// unconditionally, and Fields takes msg's items only. An update that sets only Name
        /// therefore ends with no Fields, while Name and Owner fall back to source.
        /// </summary>
        public static WmPolling Merge(this WmPolling source, WmPolling msg)
        {
            switch (msg.Action)
            {
                case ActionType.NoUpdates:
                    {
                        return source;
                    }
                case ActionType.FullUpdate:
                    {
                        return msg;
                    }
                case ActionType.Updated:
                    {
                        WmPolling target = new WmPolling();
                        target.Action = msg.Action;
                        // Id is always taken from msg. When WmPollings calls this, msg's Id equals
                        // the dictionary key, so the merged entry keeps its key.
                        target.Id = msg.Id;
                        if (msg.ShouldSerializeName())
                        {
                            target.Name = msg.Name;
                        } else
                        {
                            target.Name = source.Name;
                        }
                        if (msg.ShouldSerializeOwner())
                        {
                            target.Owner = msg.Owner;
                        } else
                        {
                            target.Owner = source.Owner;
                        }
                        // Fields is rebuilt from msg alone; source's Fields are not read in this
                        // branch.
                        if (msg.Fields.Count > 0)
                        {
                            target.Fields.AddRange(msg.Fields);
                        }
                        return target;
                    }
                default:
                    {
                        return source;
                    }
            }
        }

        /// <summary>
        /// Same action switch as the other row types. Updated merges Id, State and IsQuickMeeting
        /// one by one, and any other action returns an argument instead of a new object.
        /// </summary>
        public static MeetingStateNotification Merge(this MeetingStateNotification source, MeetingStateNotification msg)
        {
            switch (msg.Action)
            {
                case ActionType.NoUpdates:
                    {
                        return source;
                    }
                case ActionType.FullUpdate:
                    {
                        return msg;
                    }
                case ActionType.Updated:
                    {
                        MeetingStateNotification target = new MeetingStateNotification();
                        target.Action = msg.Action;
                        if (msg.ShouldSerializeId())
                        {
                            target.Id = msg.Id;
                        } else
                        {
                            target.Id = source.Id;
                        }
                        if (msg.ShouldSerializeState())
                        {
                            target.State = msg.State;
                        } else
                        {
                            target.State = source.State;
                        }
                        if (msg.ShouldSerializeIsQuickMeeting())
                        {
                            target.IsQuickMeeting = msg.IsQuickMeeting;
                        } else
                        {
                            target.IsQuickMeeting = source.IsQuickMeeting;
                        }
                        return target;
                    }
                default:
                    {
                        return source;
                    }
            }
        }

        /// <summary>
        /// States takes msg's list only. Unlike MeetingRows it ignores the Action of each state and
        /// applies no per-Id merge.
        /// </summary>
        public static MeetingStateNotifications Merge(this MeetingStateNotifications source, MeetingStateNotifications msg)
        {
            MeetingStateNotifications target = new MeetingStateNotifications();
            if (msg.States.Count > 0)
            {
                target.States.AddRange(msg.States);
            }
            return target;
        }

        /// <summary>
        /// Single field. Id comes from msg when its check returns true, otherwise from source.
        /// </summary>
        public static RequestCloseMeeting Merge(this RequestCloseMeeting source, RequestCloseMeeting msg)
        {
            RequestCloseMeeting target = new RequestCloseMeeting();
            if (msg.ShouldSerializeId())
            {
                target.Id = msg.Id;
            } else
            {
                target.Id = source.Id;
            }
            return target;
        }

        /// <summary>
        /// SrcIdMessage and DstIdConversation fall back to source separately, so either end of the
        /// forward can be changed alone.
        /// </summary>
        public static RequestForwardChatMessage Merge(this RequestForwardChatMessage source, RequestForwardChatMessage msg)
        {
            RequestForwardChatMessage target = new RequestForwardChatMessage();
            if (msg.ShouldSerializeSrcIdMessage())
            {
                target.SrcIdMessage = msg.SrcIdMessage;
            } else
            {
                target.SrcIdMessage = source.SrcIdMessage;
            }
            if (msg.ShouldSerializeDstIdConversation())
            {
                target.DstIdConversation = msg.DstIdConversation;
            } else
            {
                target.DstIdConversation = source.DstIdConversation;
            }
            return target;
        }

        /// <summary>
        /// Single field. IpAddress comes from msg when its check returns true, otherwise from
        /// source.
        /// </summary>
        public static RequestCheckIpBlocked Merge(this RequestCheckIpBlocked source, RequestCheckIpBlocked msg)
        {
            RequestCheckIpBlocked target = new RequestCheckIpBlocked();
            if (msg.ShouldSerializeIpAddress())
            {
                target.IpAddress = msg.IpAddress;
            } else
            {
                target.IpAddress = source.IpAddress;
            }
            return target;
        }

        /// <summary>
        /// IpAddress and IsBlocked fall back to source separately. A msg that sets only IsBlocked
        /// keeps source's address.
        /// </summary>
        public static ResponseCheckIpBlocked Merge(this ResponseCheckIpBlocked source, ResponseCheckIpBlocked msg)
        {
            ResponseCheckIpBlocked target = new ResponseCheckIpBlocked();
            if (msg.ShouldSerializeIpAddress())
            {
                target.IpAddress = msg.IpAddress;
            } else
            {
                target.IpAddress = source.IpAddress;
            }
            if (msg.ShouldSerializeIsBlocked())
            {
                target.IsBlocked = msg.IsBlocked;
            } else
            {
                target.IsBlocked = source.IsBlocked;
            }
            return target;
        }

        /// <summary>
        /// Holds one nested Contact. It is merged recursively when both sides have one; otherwise
        /// the non-null side is used, msg first.
        /// </summary>
        public static RequestPreviousInteractions Merge(this RequestPreviousInteractions source, RequestPreviousInteractions msg)
        {
            RequestPreviousInteractions target = new RequestPreviousInteractions();
            if (msg.Contact != null)
            {
                if (source.Contact != null)
                {
                    target.Contact = source.Contact.Merge(msg.Contact);
                }
                else
                {
                    target.Contact = msg.Contact;
                }
            } else
            {
                target.Contact = source.Contact;
            }
            return target;
        }

        /// <summary>
        /// LocalExtension and LastActivity are nested and merged recursively. The other seven
        /// fields are scalars chosen by msg's checks, each falling back to source on its own.
        /// </summary>
        public static InteractionDetails Merge(this InteractionDetails source, InteractionDetails msg)
        {
            InteractionDetails target = new InteractionDetails();
            if (msg.ShouldSerializeIsChat())
            {
                target.IsChat = msg.IsChat;
            } else
            {
                target.IsChat = source.IsChat;
            }
            if (msg.ShouldSerializeIdConversation())
            {
                target.IdConversation = msg.IdConversation;
            } else
            {
                target.IdConversation = source.IdConversation;
            }
            if (msg.LocalExtension != null)
            {
                if (source.LocalExtension != null)
                {
                    target.LocalExtension = source.LocalExtension.Merge(msg.LocalExtension);
                }
                else
                {
                    target.LocalExtension = msg.LocalExtension;
                }
            } else
            {
                target.LocalExtension = source.LocalExtension;
            }
            if (msg.LastActivity != null)
            {
                if (source.LastActivity != null)
                {
                    target.LastActivity = source.LastActivity.Merge(msg.LastActivity);
                }
                else
                {
                    target.LastActivity = msg.LastActivity;
                }
            } else
            {
                target.LastActivity = source.LastActivity;
            }
            if (msg.ShouldSerializeCallType())
            {
                target.CallType = msg.CallType;
            } else
            {
                target.CallType = source.CallType;
            }
            if (msg.ShouldSerializeDuration())
            {
                target.Duration = msg.Duration;
            } else
            {
                target.Duration = source.Duration;
            }
            if (msg.ShouldSerializeQueueNumber())
            {
                target.QueueNumber = msg.QueueNumber;
            } else
            {
                target.QueueNumber = source.QueueNumber;
            }
            if (msg.ShouldSerializeQueueName())
            {
                target.QueueName = msg.QueueName;
            } else
            {
                target.QueueName = source.QueueName;
            }
            if (msg.ShouldSerializeIsTaken())
            {
                target.IsTaken = msg.IsTaken;
            } else
            {
                target.IsTaken = source.IsTaken;
            }
            return target;
        }

        /// <summary>
        /// Interactions takes msg's items only. An empty msg list gives an empty result even when
        /// source had interactions.
        /// </summary>
        public static ResponsePreviousInteractions Merge(this ResponsePreviousInteractions source, ResponsePreviousInteractions msg)
        {
            ResponsePreviousInteractions target = new ResponsePreviousInteractions();
            if (msg.Interactions.Count > 0)
            {
                target.Interactions.AddRange(msg.Interactions);
            }
            return target;
        }

        /// <summary>
        /// Merges a group update. The five nested messages, OverrideExpiresAt and the four
        /// operators, merge recursively, and the name, hours, prompts and Disable flags are
        /// scalars. A msg that sets only DisableCustomPrompt keeps everything else from source.
        /// </summary>
        public static RequestUpdateGroup Merge(this RequestUpdateGroup source, RequestUpdateGroup msg)
        {
            RequestUpdateGroup target = new RequestUpdateGroup();
            // IdGroup is copied from msg unconditionally, so the result always targets the group
            // msg names.
            target.IdGroup = msg.IdGroup;
            if (msg.ShouldSerializeName())
            {
                target.Name = msg.Name;
            } else
            {
                target.Name = source.Name;
            }
            if (msg.ShouldSerializeLanguage())
            {
                target.Language = msg.Language;
            } else
            {
                target.Language = source.Language;
            }
            if (msg.ShouldSerializeCurrentGroupHours())
            {
                target.CurrentGroupHours = msg.CurrentGroupHours;
            } else
            {
                target.CurrentGroupHours = source.CurrentGroupHours;
            }
            // OverrideExpiresAt is merged field by field like the operators below, not replaced
            // whole like After in the recordings query.
            if (msg.OverrideExpiresAt != null)
            {
                if (source.OverrideExpiresAt != null)
                {
                    target.OverrideExpiresAt = source.OverrideExpiresAt.Merge(msg.OverrideExpiresAt);
                }
                else
                {
                    target.OverrideExpiresAt = msg.OverrideExpiresAt;
                }
            } else
            {
                target.OverrideExpiresAt = source.OverrideExpiresAt;
            }
            // Each operator slot is merged on its own, so updating the break-time operator leaves
            // the opened, closed and custom operators from source in place.
            if (msg.OpenedHoursOperator != null)
            {
                if (source.OpenedHoursOperator != null)
                {
                    target.OpenedHoursOperator = source.OpenedHoursOperator.Merge(msg.OpenedHoursOperator);
                }
                else
                {
                    target.OpenedHoursOperator = msg.OpenedHoursOperator;
                }
            } else
            {
                target.OpenedHoursOperator = source.OpenedHoursOperator;
            }
            if (msg.BreakTimeOperator != null)
            {
                if (source.BreakTimeOperator != null)
                {
                    target.BreakTimeOperator = source.BreakTimeOperator.Merge(msg.BreakTimeOperator);
                }
                else
                {
                    target.BreakTimeOperator = msg.BreakTimeOperator;
                }
            } else
            {
                target.BreakTimeOperator = source.BreakTimeOperator;
            }
            if (msg.ClosedHoursOperator != null)
            {
                if (source.ClosedHoursOperator != null)
                {
                    target.ClosedHoursOperator = source.ClosedHoursOperator.Merge(msg.ClosedHoursOperator);
                }
                else
                {
                    target.ClosedHoursOperator = msg.ClosedHoursOperator;
                }
            } else
            {
                target.ClosedHoursOperator = source.ClosedHoursOperator;
            }
            if (msg.CustomOperator != null)
            {
                if (source.CustomOperator != null)
                {
                    target.CustomOperator = source.CustomOperator.Merge(msg.CustomOperator);
                }
                else
                {
                    target.CustomOperator = msg.CustomOperator;
                }
            } else
            {
                target.CustomOperator = source.CustomOperator;
            }
            // The four prompt texts and the four Disable flags are separate scalars. Disabling a
            // prompt in msg does not clear its text, which still falls back to source.
            if (msg.ShouldSerializeOpenedHoursPrompt())
            {
                target.OpenedHoursPrompt = msg.OpenedHoursPrompt;
            } else
            {
                target.OpenedHoursPrompt = source.OpenedHoursPrompt;
            }
            if (msg.ShouldSerializeClosedHoursPrompt())
            {
                target.ClosedHoursPrompt = msg.ClosedHoursPrompt;
            } else
            {
                target.ClosedHoursPrompt = source.ClosedHoursPrompt;
            }
            if (msg.ShouldSerializeBreakTimePrompt())
            {
                target.BreakTimePrompt = msg.BreakTimePrompt;
            } else
            {
                target.BreakTimePrompt = source.BreakTimePrompt;
            }
            if (msg.ShouldSerializeCustomPrompt())
            {
                target.CustomPrompt = msg.CustomPrompt;
            } else
            {
                target.CustomPrompt = source.CustomPrompt;
            }
            if (msg.ShouldSerializeDisableCustomPrompt())
            {
                target.DisableCustomPrompt = msg.DisableCustomPrompt;
            } else
            {
                target.DisableCustomPrompt = source.DisableCustomPrompt;
            }
            if (msg.ShouldSerializeDisableOpenedHoursPrompt())
            {
                target.DisableOpenedHoursPrompt = msg.DisableOpenedHoursPrompt;
            } else
            {
                target.DisableOpenedHoursPrompt = source.DisableOpenedHoursPrompt;
            }
            if (msg.ShouldSerializeDisableClosedHoursPrompt())
            {
                target.DisableClosedHoursPrompt = msg.DisableClosedHoursPrompt;
            } else
            {
                target.DisableClosedHoursPrompt = source.DisableClosedHoursPrompt;
            }
            if (msg.ShouldSerializeDisableBreakTimePrompt())
            {
                target.DisableBreakTimePrompt = msg.DisableBreakTimePrompt;
            } else
            {
                target.DisableBreakTimePrompt = source.DisableBreakTimePrompt;
            }
            return target;
        }

        /// <summary>
        /// Single field. OwnerDn comes from msg when its check returns true, otherwise from source.
        /// </summary>
        public static RequestGetChatTemplateCategories Merge(this RequestGetChatTemplateCategories source, RequestGetChatTemplateCategories msg)
        {
            RequestGetChatTemplateCategories target = new RequestGetChatTemplateCategories();
            if (msg.ShouldSerializeOwnerDn())
            {
                target.OwnerDn = msg.OwnerDn;
            } else
            {
                target.OwnerDn = source.OwnerDn;
            }
            return target;
        }

        /// <summary>
        /// Categories takes msg's items only; source's categories are never read, so merging two
        /// responses keeps just the second list.
        /// </summary>
        public static ResponseGetChatTemplateCategories Merge(this ResponseGetChatTemplateCategories source, ResponseGetChatTemplateCategories msg)
        {
            ResponseGetChatTemplateCategories target = new ResponseGetChatTemplateCategories();
            if (msg.Categories.Count > 0)
            {
                target.Categories.AddRange(msg.Categories);
            }
            return target;
        }
    }
}
