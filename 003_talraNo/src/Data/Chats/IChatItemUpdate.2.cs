/*
 * Models chat item changes as small reducer steps. Each record takes the current ChatInfo and
 * returns a new copy built with a with-expression, leaving the input unchanged, so updates can be
 * folded in order over a starting ChatInfo to reach the chat item's state.
 */
namespace _talraNo.Data.Chats;

using System.Linq;
using Messages;
using MyPhone.Notifications;
using Util;

internal interface IChatItemUpdate
{
    ChatInfo ApplyUpdate(ChatInfo acc);

    public record Empty : IChatItemUpdate
    {
        public ChatInfo ApplyUpdate(ChatInfo acc)
        {
            return acc;
        }
    }

    public record ChatMessageUpdate(Message _lastMessage) : IChatItemUpdate
    {
        public ChatInfo ApplyUpdate(ChatInfo acc) => acc with { LastMessage = _lastMessage };
    }

    public record ChatAnonymousUpdate(AnonymousSessionClosed _sessionClosed) : IChatItemUpdate
    {
        public ChatInfo ApplyUpdate(ChatInfo acc) => acc with
        {
            CloseReason = _sessionClosed.CloseReason
        };
    }

    public record ConversationInfoUpdate(ChatInfo _update) : IChatItemUpdate
    {
        /// <summary>
        /// Copies eight descriptive fields from the incoming ChatInfo. Fields not listed, such as
        /// LastMessage, keep their values from acc. ChatParticipantContactUpdate below copies the
        /// same set of fields.
        /// </summary>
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

    public record ChatParticipantContactUpdate(ChatInfo _update) : IChatItemUpdate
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

    public record ChatContactUpdate(Contacts.Contact _contact, bool _delete) : IChatItemUpdate
    {
        public ChatInfo ApplyUpdate(ChatInfo acc)
        {
            var newParticipants = acc.ChatSourceParticipants
                .Select(participant =>
                {
                    // A null Contact never matches, because the null-conditional yields null, and
                    // contact Id 0 is excluded. Example: a participant whose contact has Id 5,
                    // given an update for Id 5, gets the new contact, or null when _delete is
                    // true. Other participants are returned as they are.
                    if (participant.Contact?.Id == _contact.Id && participant.Contact.Id != 0)
                    {
                        return participant with
                        {
                            Contact = _delete ? null : _contact
                        };
                    }

                    return participant;
                })
                .ToReadOnlyList();

            return acc with
            {
                ChatSourceParticipants = newParticipants
            };
        }
    }
}
