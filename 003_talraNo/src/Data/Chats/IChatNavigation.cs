/*
 * Nested records that implement this interface act as navigation requests; each pairs a
 * ProfileGuid string with the data its target page takes, such as contacts, a number or a chat id.
 */
using System.Collections.Generic;
using _talraNo.Data.Contacts;

namespace _talraNo.Data.Chats;

public interface IChatNavigation
{
    public record NavigateToChatNamePage(IReadOnlyList<Contact> Contacts, string ProfileGuid) : IChatNavigation;
    public record NavigateToProviderSelectPage(string ValidNumber, string ProfileGuid) : IChatNavigation;
    public record NavigateToChatMessagesPage(ChatId Id, string ProfileGuid) : IChatNavigation;
    public record NavigateToNumberSelectPage(IReadOnlyList<CommunicationItem> CommuncationItems, string ProfileGuid) : IChatNavigation;
}
