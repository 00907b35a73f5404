/*
 * Code-behind for a conference list page. The constructor builds the page and registers a delete
 * confirmation dialog with localized text keys. Static helpers give bindings an icon per
 * conference type and a formatted optional date. Handlers pass invoked items to the Open command
 * and give context-menu items the Delete command.
 */
using System;
using Microsoft.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using _talraNo.Data.Util;
using _talraNo.UI;

namespace _talraNo.Data.Conferences.UI
{
    [Attributes.Navigate(GoBack = true)]
    public sealed partial class ConfListPage
    {
        public ConfListPage()
        {
            InitializeComponent();
            this.InitInstanceCounter(this);
            this.RegisterConfirmationDialog(ViewModel.DeleteConfirmation,
                "t_Conference_DeleteConfirmMessage/Text",
                "t_Delete/Text",
                "t_Cancel/Text",
                "t_ConfirmAction/Text");
        }

        /// <summary>
        /// Null or an unlisted type returns the enum's default value. WebMeeting and Mixed share
        /// one icon.
        /// </summary>
        public static FontAwesome6.EFontAwesomeIcon GetIcon(ConfType? type) =>
            type switch
            {
                ConfType.Audio => FontAwesome6.EFontAwesomeIcon.Solid_Headset,
                ConfType.WebMeeting => FontAwesome6.EFontAwesomeIcon.Solid_Users,
                ConfType.Mixed => FontAwesome6.EFontAwesomeIcon.Solid_Users,
                _ => default
            };

        public static string FormatDate(DateTimeOffset? offset)
        {
            // A null offset yields an empty string instead of reaching the formatter.
            return offset is not null ? DateTimeUtils.FormatGeneral(offset.Value) : string.Empty;
        }

        private void ItemsView_ItemInvoked(ItemsView sender, ItemsViewItemInvokedEventArgs args)
        {
            ViewModel.Open.CheckAndExecute(args.InvokedItem);
        }

        /// <summary>
        /// The command is assigned as each flyout item loads.
        /// </summary>
        private void MenuFlyoutItem_Delete_Loaded(object sender, RoutedEventArgs e)
        {
            ((MenuFlyoutItem)sender).Command = ViewModel.Delete;
        }
    }
}
