/*
 * Identifies a chat folder by type and optional queue id, with record equality over both.
 */
namespace _talraNo.Data.Chats;

public record ChatDirectory(ChatDirectoryType Type, int? QueueId)
{
    public static readonly ChatDirectory RecentChats = new ChatDirectory(ChatDirectoryType.Recent, null);
    public static readonly ChatDirectory ArchivedChats = new ChatDirectory(ChatDirectoryType.Archived, null);
}
