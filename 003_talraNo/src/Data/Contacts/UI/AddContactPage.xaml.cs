/*
 * Runs a page for adding or editing a contact. When the page is navigated to with a contact, it
 * copies that contact into the view model, either as a full form or as a compact form that also
 * carries a call id. While the page is active, it answers two view model interactions: one asks
 * the user to confirm a deletion, and the other shows the results of contact creation in a dialog.
 */
using _talraNo.Data.Util;
using _talraNo.Attributes;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Reactive;
using System.Reactive.Disposables;
using System.Linq;

namespace _talraNo.Data.Contacts.UI;

[Navigate(GoBack = true)]
public sealed partial class AddContactPage : AddContactPageReactive
{
    public AddContactPage()
    {
        App.GetReactiveVm<AddContactPageVm>();
        // WhenActivated runs the registration on each activation and disposes the returned
        // handlers on deactivation, so handlers do not pile up across navigations.
        this.WhenActivated(RegisterInteractionHandlers);

        this.InitializeComponent();
        this.InitInstanceCounter(this);
    }

    private void RegisterInteractionHandlers(CompositeDisposable subscriptions)
    {
        RegisterItemDeletionInteractionHandler(ViewModel.ItemDeletionInteraction).DisposeWith(subscriptions);
        RegisterErrorInteractionHandler(ViewModel.ErrorDisplayingInteraction).DisposeWith(subscriptions);
    }

    private IDisposable RegisterItemDeletionInteractionHandler(IInteraction<Unit, InteractionResult> interaction)
    {
        // The confirmation dialog is built from resource keys for the message, the delete action,
        // the cancel action and the title. It is then passed to the shared dialog manager.
        return interaction.RegisterDialogInteractionHandler(
               _ => _dialogFactory.CreateConfirmationDialog(XamlRoot, "t_Contact_Delete_Confirm_Message/Text", "t_Delete/Text", "t_Cancel/Text", "t_ConfirmAction/Text"),
               _dialogManager);
    }

    private IDisposable RegisterErrorInteractionHandler(IInteraction<IReadOnlyList<ContactCreationResult>, Unit> interaction)
    {
        // The handler waits until the error dialog closes before it sets the output. Setting the
        // Unit output is what marks the interaction as handled, so the view model's awaited call
        // completes.
        return interaction.RegisterHandler(async interactionContext =>
        {
            var errorDialog = new ContactAddErrorDialog(interactionContext.Input)
            {
                XamlRoot = App.MainWindow.Content.XamlRoot
            };
            await errorDialog.ShowAsync();
            interactionContext.SetOutput(Unit.Default);
        });
    }

    protected override void OnNavigatedTo(Microsoft.UI.Xaml.Navigation.NavigationEventArgs e)
    {
        // A plain Contact fills the full form. Compact arguments fill the compact form and carry
        // the call id. Any other parameter, or none, leaves the form as it is.
        if (e?.Parameter is Contact editContact)
        {
            FillForm(editContact, false);
        }
        else if (e?.Parameter is CompactAddContactPageArgs compactAddContactPageArgs)
        {
            FillForm(compactAddContactPageArgs.Contact, true, compactAddContactPageArgs.CallId);
        }
    }

    private void FillForm(Contact editContact, bool isCompact, string callId = null)
    {
        // Throws if no view model is attached, because every step below writes to it.
        ArgumentNullException.ThrowIfNull(ViewModel);
        ViewModel.Guid = editContact.ProfileGuid;
        ViewModel.PictureUrl = editContact.PictureUrl;
        ViewModel.FirstName = editContact.FirstName;
        ViewModel.LastName = editContact.LastName;
        ViewModel.Title = editContact.Title;
        ViewModel.Company = editContact.Company;
        ViewModel.Department = editContact.Department;
        // Each field takes the value of the first communication item of its type. If a contact has
        // two Email items, only the first is used. A type that is absent yields null.
        ViewModel.Email = editContact.CommunicationItems.FirstOrDefault(x => x.Type == CommunicationType.Email)?.Value;
        ViewModel.Mobile = editContact.CommunicationItems.FirstOrDefault(x => x.Type == CommunicationType.Mobile)?.Value;
        ViewModel.Mobile2 = editContact.CommunicationItems.FirstOrDefault(x => x.Type == CommunicationType.Mobile2)?.Value;
        ViewModel.Home = editContact.CommunicationItems.FirstOrDefault(x => x.Type == CommunicationType.Home)?.Value;
        ViewModel.Home2 = editContact.CommunicationItems.FirstOrDefault(x => x.Type == CommunicationType.Home2)?.Value;
        ViewModel.Business = editContact.CommunicationItems.FirstOrDefault(x => x.Type == CommunicationType.Business)?.Value;
        ViewModel.Business2 = editContact.CommunicationItems.FirstOrDefault(x => x.Type == CommunicationType.Business2)?.Value;
        ViewModel.HomeFax = editContact.CommunicationItems.FirstOrDefault(x => x.Type == CommunicationType.HomeFax)?.Value;
        ViewModel.BusinessFax = editContact.CommunicationItems.FirstOrDefault(x => x.Type == CommunicationType.BusinessFax)?.Value;
        ViewModel.Other = editContact.CommunicationItems.FirstOrDefault(x => x.Type == CommunicationType.Other)?.Value;
        ViewModel.Compact = isCompact;
        // The flag is true only when the Id is positive. A Company contact with Id 0 gives false.
        ViewModel.CompanyPhoneBook = editContact.Id > 0 && editContact.Type == ContactType.Company;
        ViewModel.DepartmentPhoneBook = editContact.Id > 0 && editContact.Type == ContactType.Department;
        ViewModel.UniqueId = editContact.UniqueId;
        ViewModel.Id = editContact.Id;
        ViewModel.AddFromCallId = callId;
    }
}
