/*
 * Gives a ReactiveUI page base typed to AddContactPageVm, with no members of its own.
 */
using ReactiveUI;

namespace _talraNo.Data.Contacts.UI;

public class AddContactPageReactive : ReactivePage<AddContactPageVm>
{
}
