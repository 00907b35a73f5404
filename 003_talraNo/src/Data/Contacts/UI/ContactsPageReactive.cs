/*
 * Closes the generic reactive page over ContactsPageVm, adding no members of its own.
 */
using ReactiveUI;

namespace _talraNo.Data.Contacts.UI;

public class ContactsPageReactive : ReactivePage<ContactsPageVm>
{
}
