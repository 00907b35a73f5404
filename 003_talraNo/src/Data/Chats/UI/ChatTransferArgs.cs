/*
 * Carries the profile identifier and chat identifier for a chat transfer.
 */
using _talraNo.Data.Util;

namespace _talraNo.Data.Chats.UI;

public record ChatTransferArgs(string ProfileGuid, ChatId ChatId);
