/*
 * Shows a contact through a view model fetched from the app, setting its contact from the
 * navigation parameter. Clicks on communication entries send the entry's value to the call or
 * email command by type, and static helpers map an edit mode to the edit button's visibility and
 * icon.
 */
using System;
using FontAwesome6;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Navigation;
using ReactiveUI;

namespace _talraNo.Data.Contacts.UI
{
    public sealed partial class ContactPage : ContactPageReactive
    {
        public ContactPage()
        {
            ViewModel = App.GetReactiveVm<ContactPageVm>();
            this.WhenActivated((Action<IDisposable> subscriptions) =>
            {
            });
            InitializeComponent();
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            // A missing or non-contact parameter leaves the current contact unchanged.
            if (e?.Parameter is not Contact contact)
            {
                return;
            }
            if (ViewModel != null)
            {
                ViewModel.Contact = contact;
            }
        }

        private void CommunicationItemsListView_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (e.ClickedItem is not ContactCommunicationItem item)
            {
                return;
            }

            CommunicationType type = item.Item.Type;
            // The unsigned cast lets one comparison cover 0 through 6; a negative value wraps to a
            // large number and falls through.
            if ((uint)(int)type <= 6u)
            {
                ViewModel?.CallCommand?.Execute(item.Item.Value);
                return;
            }
            // Types outside that range other than email are ignored.
            if (type == CommunicationType.Email)
            {
                ViewModel?.SendEmailCommand.Execute(item.Item.Value);
            }
        }

        public static Visibility IsEditBtnVisible(EditMode mode)
        {
            return mode == EditMode.ReadOnly ? Visibility.Collapsed : Visibility.Visible;
        }

        public static EFontAwesomeIcon GetEditBtnIcon(EditMode mode)
        {
            switch (mode)
            {
                case EditMode.Add:
                    return (EFontAwesomeIcon)12010;
                case EditMode.Modify:
                    return (EFontAwesomeIcon)1311;
                // Modes other than add and modify, including read-only, yield the enum's default.
                default:
                    return default;
            }
        }
    }
}
