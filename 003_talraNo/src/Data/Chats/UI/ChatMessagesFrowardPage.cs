/*
 * Pairs a read-only list of chat message ids with a profile string, and closes ReactivePage over
 * its view model type.
 */
using System.Collections.Generic;
using _talraNo.Data.Chats.Messages;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media.Animation;
using ReactiveUI;
using WinRT.Interop;

namespace _talraNo.Data.Chats.UI
{
    /// <summary>
    /// As a record struct it compares by value, but the list field compares by reference, not by
    /// its contents.
    /// </summary>
    public record struct ChatMessagesFrowardPageArgs(IReadOnlyList<ChatMsgId> ChatMsgs, string ProfileGuid);

    /// <summary>
    /// Adds no members of its own.
    /// </summary>
    public class ChatMessagesFrowardPageReactive : ReactivePage<ChatMessagesFrowardPageVm>
    {
    }
}
