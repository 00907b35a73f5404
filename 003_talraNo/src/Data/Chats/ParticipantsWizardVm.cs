/*
 * View model for choosing chat participants, tracking which contact list items are selected.
 */
using _talraNo.Data.Contacts;
using _talraNo.UI;
using ReactiveUI;

namespace _talraNo.Data.Chats;

public class ParticipantsWizardVm : ReactiveObject, IActivatableViewModel
{
    public ViewModelActivator Activator { get; } = new ViewModelActivator();
    /// <summary>
    /// Keys come from UniqueId and values from ContactCardArgument.
    /// </summary>
    public readonly SelectionTracker<ContactListItem, string, Contact> SelectionTracker 
        = new(getKeyFunc: contact => contact.UniqueId, getValFunc: item => item.ContactCardArgument);

}
