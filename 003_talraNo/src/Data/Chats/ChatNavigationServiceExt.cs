/*
 * Extension methods on the navigation service send chat-wizard steps to their pages and open a
 * contact page for a chat participant. When the participant has no contact, a new one is built
 * from the participant's number, name and email.
 */
using System;
using System.Linq;
using _talraNo.Data.Chats.UI;
using _talraNo.Data.Contacts;
using _talraNo.Data.Shell;

namespace _talraNo.Data.Chats
{
    public static partial class ChatNavigationServiceExt
    {
        public static void NavigateInChatWizzard(this INavigationService navService, IChatNavigation chatNavigation)
        {
            // Each wizard step variant maps to one page with its own arguments, and any other
            // variant throws.
            if(chatNavigation is IChatNavigation.NavigateToChatMessagesPage m)
                navService.NavigateToChatPage(m.ProfileGuid, m.Id);
            else if(chatNavigation is IChatNavigation.NavigateToNumberSelectPage s)
                navService.NavigateTo(ChatCommunicationItemPageKey,  new ChatCommunicationItemPageArgs(s.ProfileGuid, s.CommuncationItems));
            else if(chatNavigation is IChatNavigation.NavigateToProviderSelectPage p)
                navService.NavigateTo(ChatProviderPageKey,  new ChatProviderPageArgs(p.ProfileGuid, p.ValidNumber));
            else if(chatNavigation is IChatNavigation.NavigateToChatNamePage n)
                navService.NavigateTo(ChatNamePageKey,  new NameChatPageReactiveArgs(n.ProfileGuid));
            else
                throw new Exception("Unexpected chat navigation");

        }

        public static void NavigateToContactPage(this INavigationService _navigationService, string profileGuid, ChatParticipant participant)
        {
            if (participant.Contact != null) {
                _navigationService.NavigateToContactPage(participant.Contact);
                return;
            }
            // Only the first email communication item is used; the value is null when there is
            // none.
            var email = participant.CommunicationItems.FirstOrDefault(ci => ci.Type == CommunicationType.Email)?.Value;

            // With neither a number nor an email there is nothing to build a contact from, so no
            // navigation happens.
            if (string.IsNullOrEmpty(participant.Number) && string.IsNullOrEmpty(email))
            {
                return;
            }

            // A new contact is built from the number, name and email under the given profile and
            // passed to the contact-page overload.
            var contact = Contact.CreateNewContact(profileGuid, participant.Number, participant.Name, email);
            _navigationService.NavigateToContactPage(contact);
        }
    }
}
