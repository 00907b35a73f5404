/*
 * Describes single changes to a ChatInfo as records that each build a new value through
 * non-destructive with expressions, leaving the value passed in unmodified. Callers can fold a
 * sequence of updates over an accumulator, feeding each result into the next. Empty returns the
 * value unchanged; the other records replace the last message, the close reason, the conversation
 * fields, or a participant's contact.
 */
using System.Collections.Immutable;
using _talraNo.Data.Chats.Messages;
using _talraNo.Data.Chats.Chats;
using _talraNo.Data.Contacts;
using Contact = _talraNo.Data.Contacts.Contact;
using _talraNo.Data.Network.MyPhone.State;
using MyPhone.Notifications;
using _talraNo.Data.Profiles;
using _talraNo.Data.Util;
using DynamicData;
using DynamicData.Aggregation;
using DynamicData.Kernel;

namespace _talraNo.Data.Chats;

/// <summary>
/// ApplyUpdate receives the accumulated ChatInfo and returns the next one.
/// </summary>
internal interface IChatItemUpdate
{
    ChatInfo ApplyUpdate(ChatInfo acc);
    
    public sealed record Empty() : IChatItemUpdate 
    {
        public ChatInfo ApplyUpdate(ChatInfo acc) => acc;
    }
    
    public sealed record ChatMessageUpdate(Message _lastMessage) : IChatItemUpdate
    {
        public ChatInfo ApplyUpdate(ChatInfo acc) => acc with { LastMessage = this._lastMessage };   
    }
    public sealed record ChatAnonymousUpdate(AnonymousSessionClosed _sessionClosed) : IChatItemUpdate
    {
        public ChatInfo ApplyUpdate(ChatInfo acc) => acc with { CloseReason = _sessionClosed.CloseReason };   
    }
    
    /// <summary>
    /// Copies the listed conversation fields from _update; Id and LastMessage are not among them
    /// and keep the accumulator's values. ChatParticipantContactUpdate below copies the same
    /// fields.
    /// </summary>
    public sealed record ConversationInfoUpdate(ChatInfo _update) : IChatItemUpdate
    {
        public ChatInfo ApplyUpdate(ChatInfo acc) => acc with
        {
            PublicName = _update.PublicName,
            PrivateName = _update.PrivateName,
            QueueNo = _update.QueueNo,
            ChatSourceParticipants = _update.ChatSourceParticipants,
            ChatDestination = _update.ChatDestination,
            CloseReason = _update.CloseReason,
            IsArchived = _update.IsArchived,
            TakenBy = _update.TakenBy
        };  
    }
    
    public sealed record ChatParticipantContactUpdate(ChatInfo _update) : IChatItemUpdate
    {
        public ChatInfo ApplyUpdate(ChatInfo acc) => acc with
        {
            PublicName = _update.PublicName,
            PrivateName = _update.PrivateName,
            QueueNo = _update.QueueNo,
            ChatSourceParticipants = _update.ChatSourceParticipants,
            ChatDestination = _update.ChatDestination,
            CloseReason = _update.CloseReason,
            IsArchived = _update.IsArchived,
            TakenBy = _update.TakenBy
        };  
    }

    public sealed record ChatContactUpdate(Contact _contact) : IChatItemUpdate
    {
        public ChatInfo ApplyUpdate(ChatInfo acc)
        {
            var newParticipants = acc.ChatSourceParticipants.Select(participant =>
            {
                // && binds tighter than ||, so a participant matches when its contact Id equals
                // the new contact's Id and is not 0, or when both share a non-null
                // UniqueExtensionId. Example: Ids 7 and 7 match; Ids 0 and 0 match only through
                // the extension id.
                if (participant.Contact?.Id == _contact?.Id && participant.Contact?.Id != 0 ||
                    participant.Contact?.ExtensionInfo?.UniqueExtensionId != null &&
                    participant.Contact?.ExtensionInfo?.UniqueExtensionId == _contact?.ExtensionInfo?.UniqueExtensionId)
                {
                    return participant with { Contact = _contact };
                }

                return participant;
            }).ToReadOnlyList();

            // ChatDestination is rebuilt from the updated participants so that it reflects the
            // replaced contact.
            return acc with 
            { 
                ChatSourceParticipants = newParticipants,
                ChatDestination = ChatDestination.Create(newParticipants) 
            };
        }
    }


}
