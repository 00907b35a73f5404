/*
 * Update types for chat messages are records under one interface. CanApplyTo uses each record's
 * concrete type to decide whether the update targets a given message id.
 */
using _talraNo.Data.Chats.Messages;
using System;
using System.Collections.Immutable;
using System.Linq;

namespace _talraNo.Data.Chats
{
    public interface IChatMsgUpdate
    {
        /// <summary>
        /// A DeliveryStatus matches when its id list contains msgId, while the other two records
        /// compare a single id. Any other implementer returns false.
        /// </summary>
        public bool CanApplyTo(ChatMsgId msgId)
            => this switch
            {
                DeliveryStatus deliveryStatus => deliveryStatus.MessagesIds.Any(id => id == msgId),
                ChatFileUpdate fileUpdate => fileUpdate.MsgId == msgId,
                MessageChange change => change.MsgId == msgId,
                _ => false,
            };

        /// <summary>
        /// One delivery status can cover several messages at once.
        /// </summary>
        public record DeliveryStatus(ImmutableList<ChatMsgId> MessagesIds, ReceptionInfo ReceptionInfo) : IChatMsgUpdate;

        public record ChatFileUpdate(ChatMsgId MsgId, MessageFile MessageFile) : IChatMsgUpdate;

        public record MessageChange(
            ChatMsgId MsgId,
            string? Text = null,
            DateTime? EditedTime = null,
            ImmutableDictionary<string, Reaction>? Reactions = null) : IChatMsgUpdate;
    }
}
