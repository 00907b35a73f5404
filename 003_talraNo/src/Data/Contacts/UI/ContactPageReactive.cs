using ReactiveUI;

namespace _talraNo.Data.Contacts.UI;

/// <summary>
/// Non-generic base of ContactPage (its code-behind sets the view model), since XAML cannot declare a generic page type.
/// </summary>
public class ContactPageReactive : ReactivePage<ContactPageVm>
{
}
