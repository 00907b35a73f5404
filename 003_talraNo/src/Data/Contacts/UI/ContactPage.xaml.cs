/*
 * Shows a single contact. It resolves its view model and a dialog manager from the app, and while
 * the page is active it answers the view model's status interaction with a profile-selection
 * dialog. Navigation hands a Contact to the view model. Clicking a phone-type entry places a call
 * and clicking an email entry sends mail. Two static helpers turn the edit mode into the edit
 * button's visibility and icon.
 */
using System;
using System.Reactive.Disposables;
using _talraNo.Data.Extensions;
using _talraNo.Data.Util;
using _talraNo.UI;
using FontAwesome6;
using ReactiveUI;

namespace _talraNo.Data.Contacts.UI;

public sealed partial class ContactPage : ContactPageReactive
{
    public ContactPage()
    {
        InitializeComponent();
        // ViewModel is set before WhenActivated so that the activation block can reach its
        // ExtensionControlVm.
        ViewModel = App.GetReactiveVm<ContactPageVm>();
        var dialogManager = App.GetService<_talraNo.UI.IDialogManager>();
        this.WhenActivated(subscriptions =>
        {
            // The registration is disposed with the activation scope, so it is removed on
            // deactivation and registered again on the next activation.
            ViewModel.ExtensionControlVm.SetStatusInteraction.RegisterDialogInteractionHandler(
                    args => new FwProfiles.SelectFwProfileDialog(XamlRoot, args)
                , dialogManager)
                .DisposeWith(subscriptions);
        });
    }

    protected override void OnNavigatedTo(Microsoft.UI.Xaml.Navigation.NavigationEventArgs e)
    {
        // A null or non-Contact parameter leaves the view model unchanged.
        if (e?.Parameter is not Contact c) return;
        ViewModel?.OnContact(c);
    }

    private void CommunicationItemsListView_ItemClick(object sender, Microsoft.UI.Xaml.Controls.ItemClickEventArgs e)
    {
        if (e.ClickedItem is not ContactCommunicationItem item) return;
        // Communication types not listed here do nothing when clicked.
        switch (item.Item.Type)
        {
            case CommunicationType.Extension:
            case CommunicationType.Mobile:
            case CommunicationType.Mobile2:
            case CommunicationType.Home:
            case CommunicationType.Home2:
            case CommunicationType.Business:
            case CommunicationType.Business2:
            {
                var result = ViewModel?.CallCommand.CheckAndExecute(item.Item.Value);
                // The result is null when ViewModel is null, and then nothing is subscribed.
                result?.Subscribe();
                break;
            }
            case CommunicationType.Email:
            {
                ViewModel?.SendEmailCommand.CheckAndExecute(item.Item.Value);
                break;
            }
        }
    }

    /// <summary>
    /// Only ReadOnly hides the button, while Add and Modify show it.
    /// </summary>
    public static Microsoft.UI.Xaml.Visibility IsEditBtnVisible(EditMode mode) => mode == EditMode.ReadOnly
        ? Microsoft.UI.Xaml.Visibility.Collapsed
        : Microsoft.UI.Xaml.Visibility.Visible;

    /// <summary>
    /// ReadOnly and any other mode get no icon.
    /// </summary>
    public static EFontAwesomeIcon GetEditBtnIcon(EditMode mode) => mode switch
    {
        EditMode.Add => EFontAwesomeIcon.Solid_FloppyDisk,
        EditMode.Modify => EFontAwesomeIcon.Solid_Edit,
        _ => EFontAwesomeIcon.None,
    };
}
