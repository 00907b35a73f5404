/*
 * Rebuilds an agent's context menu each time it opens, using the item bound to the menu's target.
 * SetupMenuItems gathers call options, chat options and an email entry. CreateFlyoutItem turns
 * each option list into nothing, a single entry or a submenu, depending on how many options there
 * are.
 */
using System.Collections.Immutable; 
using System.Linq; 
using System.Windows.Input; 
using _talraNo.Behaviors; 
using _talraNo.Data.Chats; 
using _talraNo.Data.Contacts; 
using _talraNo.Data.Util; 
using FontAwesome6; 
using FontAwesome6.Fonts; 
using Microsoft.UI.Xaml; 
using Microsoft.UI.Xaml.Controls; 

namespace _talraNo.Data.Panel.UI
{
    internal static class AgentContextMenuHelper
    {
        public static void SetupMenuItems<TItem>(ILocalizationService locService,
                                                ICommand callCommand, 
                                                ICommand chatCommand, 
                                                ICommand sendEmailCommand, 
                                                MenuFlyout menu) where TItem : class, IAgentContextMenuItem
        {
            // A target whose DataContext is not a TItem gets no menu: the flyout is hidden and its
            // items are left as they were.
            var item = menu.Target.DataContext as TItem;
            if (item is null)
            {
                menu.Hide();
                return;
            }

            // Items are cleared first because the same flyout is reused. Entries are added in the
            // order call, chat, email, and the call entry is left out when the contact is the
            // current user.
            menu.Items.Clear();
            var chatItems = ChatContextMenuVm.GetChatMenuItems(item.ProfileGuid, locService, item.ChatContextCommunicationSource, item.HasProvider);
            var callContext = item.CallContextCommunicationSource;
            // A missing contact name is passed on as an empty string.
            var callItems = CallMenuVm.CreateCallMenuItem(locService, callContext.CommunicationItems, callContext.Name ?? string.Empty);
            var chatItem = CreateFlyoutItem(chatItems, chatCommand, locService.GetString("t_Chat/Text"));
            var callItem = CreateFlyoutItem(callItems, callCommand, locService.GetString("t_MakeCall/Text"));
            if (callItem is not null && !callContext.IsMe)
            {
                menu.Items.Add(callItem);
            }
            if (chatItem is not null)
            {
                menu.Items.Add(chatItem);
            }
            if (item.Email.IsNotEmpty())
            {
                menu.Items.Add(new MenuFlyoutItem()
                {
                    Text = locService.GetString("t_SendEmail/Text"),
                    Command = sendEmailCommand,
                    CommandParameter = item
                });
            }
        }

        /// <summary>
        /// The number of options picks the shape. With two or more, a submenu labelled text holds
        /// one entry per option, each with its own text and icon. With exactly one, a flat entry
        /// uses the label text and passes that option's DataContext as its parameter. With none,
        /// null is returned and the caller adds nothing.
        /// </summary>
        private static MenuFlyoutItemBase? CreateFlyoutItem(ImmutableList<DynamicMenuFlyoutItem> items,
                                                            ICommand cmd,
                                                            string text)
        {
            if (items.Count > 1)
            {
                var sub = new MenuFlyoutSubItem
                {
                    Text = text
                };
                foreach (var item in items)
                {
                    var subItem = new MenuFlyoutItem
                    {
                        Command = cmd,
                        CommandParameter = item.DataContext,
                        DataContext = item.DataContext,
                        Icon = item.Icon is null ? null : new FontAwesome()
                        {
                            Icon = item.Icon.Value
                        },
                        Text = item.Text
                    };
                    sub.Items.Add(subItem);
                }
                return sub;
            }
            else if (items.Count == 1)
            {
                var item = items.First();
                return new MenuFlyoutItem
                {
                    Text = text,
                    Command = cmd,
                    CommandParameter = item.DataContext,
                };
            }

            return null;
        }
    }
}
