/*
 * Bundles the directory, search text and active-only flag that filter a chat list, with factories
 * for the forwarding and main-list cases.
 */
namespace _talraNo.Data.Chats
{
    public record ChatListContext(ChatDirectoryType ChatDirectoryType, string Search, bool ActiveOnly)
    {
        public static ChatListContext MessageForwardingContext(string text)
        {
            return new(ChatDirectoryType.Recent, text, true);
        }

        public static ChatListContext MainChatListContext(string text, ChatDirectoryType directory)
        {
            return new(directory, text, false);
        }
    }
}
