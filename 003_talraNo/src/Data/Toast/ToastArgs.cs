using _talraNo.Data.Chats;
using _talraNo.Data.Chats.Messages;

namespace _talraNo.Data.Toast;

/// <summary>
/// Record equality compares all fields, so identical toast actions compare equal.
/// </summary>
public record OpenChatArgs(string ProfileGuid, ChatId ChatId);

public record MarkAsReadArgs(string ProfileGuid, ChatId ChatId, ChatMsgId MsgId);

public record ReplyArgs(string ProfileGuid, ChatId ChatId, ChatMsgId RepliedMsgId, string Message);
