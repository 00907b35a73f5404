/*
 * Holds small value types for chat navigation. ChatDirectory pairs a directory type with an
 * optional queue id, and record equality compares both. ChatDirectoryItem gives a directory a name
 * for search bar filtering. ChatId wraps an int and orders by it.
 */
using System;
using _talraNo.Controls;

namespace _talraNo.Data.Chats
{
    public record ChatDirectory(ChatDirectoryType Type, int? QueueId)
    {
        public static readonly ChatDirectory RecentChats = new(ChatDirectoryType.Recent, null);
        public static readonly ChatDirectory ArchivedChats = new(ChatDirectoryType.Archived, null);
    }

    public record ChatDirectoryItem(ChatDirectory Directory, string DisplayName) : ISearchBarFilterItem
    {
        string ISearchBarFilterItem.Name => DisplayName;
    }

    public record struct ChatId(int Value) : IComparable, IComparable<ChatId>
    {
        /// <summary>
        /// Zero and positive values count as valid, so -1 is invalid.
        /// </summary>
        public bool IsValid => Value >= 0;

        public readonly int CompareTo(ChatId other) => Value.CompareTo(other.Value);

        public readonly int CompareTo(object obj)
        {
            if (obj is ChatId other)
                return CompareTo(other);
            return -1;
        }
    }
}
