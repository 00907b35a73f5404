/*
 * Fills the contact form's reactive view model from a Contact passed in as the navigation
 * parameter. The constructor resolves the view model from the app and assigns it before
 * InitializeComponent. On navigation, the code copies the name and company fields, then takes one
 * value per communication type from the contact's communication items.
 */
using _talraNo.Attached;
using _talraNo.Attributes;
using ReactiveUI;
using System.Linq;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Navigation;

namespace _talraNo.Data.Contacts.UI;

[Navigate(GoBack = true)]
public sealed partial class AddContactPage : AddContactPageReactive
{
    public AddContactPage()
    {
        var vm = App.GetReactiveVm<AddContactPageVm>();

        // The same instance serves both XAML bindings, through DataContext, and ReactiveUI,
        // through ViewModel.
        DataContext = vm;
        ViewModel = vm;                

        this.WhenActivated(disposables =>
        {
        });

        InitializeComponent();        
    }

    protected override void OnNavigatedTo(NavigationEventArgs e)
    {
        if (ViewModel == null) return;

        // Any other parameter, including null, leaves the view model's current values unchanged.
        if (e?.Parameter is Contact contact)
        {
            ViewModel.Guid = contact.ProfileGuid;
            ViewModel.PictureUrl = contact.PictureUrl;

            ViewModel.FirstName = contact.FirstName;
            ViewModel.LastName = contact.LastName;
            ViewModel.Title = contact.Title;
            ViewModel.Company = contact.Company;
            ViewModel.Department = contact.Department;
            // Only the first item of each type is used and any duplicates are ignored. If there is
            // no item of that type, the value becomes null.
            ViewModel.Email = contact.CommunicationItems.FirstOrDefault(x => x.Type == CommunicationType.Email)?.Value;
            ViewModel.Mobile = contact.CommunicationItems.FirstOrDefault(x => x.Type == CommunicationType.Mobile)?.Value;
            ViewModel.Mobile2 = contact.CommunicationItems.FirstOrDefault(x => x.Type == CommunicationType.Mobile2)?.Value;
            ViewModel.Home = contact.CommunicationItems.FirstOrDefault(x => x.Type == CommunicationType.Home)?.Value;
            ViewModel.Home2 = contact.CommunicationItems.FirstOrDefault(x => x.Type == CommunicationType.Home2)?.Value;
            ViewModel.Business = contact.CommunicationItems.FirstOrDefault(x => x.Type == CommunicationType.Business)?.Value;
            ViewModel.Business2 = contact.CommunicationItems.FirstOrDefault(x => x.Type == CommunicationType.Business2)?.Value;
            ViewModel.HomeFax = contact.CommunicationItems.FirstOrDefault(x => x.Type == CommunicationType.HomeFax)?.Value;
            ViewModel.BusinessFax = contact.CommunicationItems.FirstOrDefault(x => x.Type == CommunicationType.BusinessFax)?.Value;
            ViewModel.Other = contact.CommunicationItems.FirstOrDefault(x => x.Type == CommunicationType.Other)?.Value;
            // This is true only for a Company contact with a positive Id, so Id 0 gives false.
            ViewModel.CompanyPhoneBook = contact.Id > 0 && contact.Type == ContactType.Company;

            ViewModel.UniqueId = contact.UniqueId;
            ViewModel.Id = contact.Id;
        }
    }    
}
