/*
 * Carries a profile GUID and its communication items to the chat page.
 */
using System.Collections.Generic;
using _talraNo.Data.Contacts;

namespace _talraNo.Data.Chats.UI;

public record ChatCommunicationItemPageArgs(string ProfileGuid,
    IReadOnlyList<CommunicationItem> CommunicationItems);
