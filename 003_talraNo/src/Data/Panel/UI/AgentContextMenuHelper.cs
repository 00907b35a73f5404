/*
 * Fills a WinUI MenuFlyout from the data context of the element the flyout targets. Both public
 * overloads follow the same path. They clear the menu and ask ChatContextMenuVm and CallMenuVm for
 * candidate entries. CreateFlyoutItem then turns each list into a submenu, a single item or
 * nothing, and the Call, Chat and e-mail entries are appended in that order. The AgentDataItem
 * overload also adds queue login and logout submenus built from the agent's queue list.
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
using Microsoft.UI.Xaml.Controls;

namespace _talraNo.Data.Panel.UI;

internal static class AgentContextMenuHelper
{
    /// <summary>
    /// Builds a context menu with Call, Chat and SendMail options
    /// </summary>
    public static void SetupMenuItems<TItem>(
        ILocalizationService locService,
        ICommand callCommand,
        ICommand chatCommand,
        ICommand sendEmailCommand,
        MenuFlyout menu)
        where TItem : class, IAgentContextMenuItem
    {
        // If the target's data context is not the expected type, nothing can be built, so the
        // flyout is hidden and its items are left untouched.
        if (menu.Target.DataContext is not TItem item)
        {
            menu.Hide();
            return;
        }

        // Clearing removes entries left by an earlier call, so refilling the same flyout does not
        // stack duplicates.
        menu.Items.Clear();

        var chatMenuItems = ChatContextMenuVm.GetChatMenuItems(item.ProfileGuid, locService,
            item.ChatContextCommunicationSource, item.HasProvider);
        var contactCommunicationInfo = item.CallContextCommunicationSource;
        // A null contact name is passed on as an empty string.
        var callMenuItems = CallMenuVm.CreateCallMenuItem(locService,
            contactCommunicationInfo.CommunicationItems,
            contactCommunicationInfo.Name ?? string.Empty,
            contactCommunicationInfo.BridgePrefix);

        var chatSubMenu = CreateFlyoutItem(chatMenuItems, chatCommand, locService.GetString("t_Chat/Text"));
        var callSubMenu = CreateFlyoutItem(callMenuItems, callCommand, locService.GetString("t_MakeCall/Text"));

        // Call entries are left out for the current user's own communication source, even when
        // call entries exist.
        if (callSubMenu != null && !contactCommunicationInfo.IsMe)
        {
            menu.Items.Add(callSubMenu);
        }

        if (chatSubMenu != null)
        {
            menu.Items.Add(chatSubMenu);
        }

        if (item.Email.IsNotEmpty())
        {
            // This overload passes the whole item as the command parameter, while the agent
            // overload passes only the e-mail string, so each bound command must expect its own
            // shape.
            menu.Items.Add(new MenuFlyoutItem
            {
                Text = locService.GetString("t_SendEmail/Text"),
                Command = sendEmailCommand,
                CommandParameter = item
            });
        }

        // This keeps an empty flyout from showing. For example, the current user with no chat
        // entries and no e-mail reaches this point with zero items.
        if (menu.Items.Count == 0)
        {
            menu.Hide();
        }
    }

    /// <summary>
    /// This agent overload adds queue submenus, but unlike the generic overload it does not hide
    /// the flyout when no entry was added.
    /// </summary>
    public static void SetupMenuItems(
        ILocalizationService localizationService,
        ICommand callCommand,
        ICommand chatCommand,
        ICommand sendEmailCommand,
        ICommand setAgentLogStatusCommand,
        ICommand setAllAgentsLogStatusCommand,
        MenuFlyout menu)
    {
        if (menu.Target.DataContext is not AgentDataItem item)
        {
            menu.Hide();
            return;
        }

        menu.Items.Clear();

        var chatMenuItems = ChatContextMenuVm.GetChatMenuItems(item.ProfileGuid, localizationService,
            item.ChatContextCommunicationSource,
            item.HasProvider);
        var contactCommunicationInfo = item.CallContextCommunicationSource;
        var callMenuItems = CallMenuVm.CreateCallMenuItem(localizationService,
            contactCommunicationInfo.CommunicationItems,
            contactCommunicationInfo.Name ?? string.Empty,
            contactCommunicationInfo.BridgePrefix);

        var chatSubMenu = CreateFlyoutItem(chatMenuItems, chatCommand, localizationService.GetString("t_Chat/Text"));
        var callSubMenu = CreateFlyoutItem(callMenuItems, callCommand, localizationService.GetString("t_MakeCall/Text"));

        if (callSubMenu != null && !contactCommunicationInfo.IsMe)
        {
            menu.Items.Add(callSubMenu);
        }

        if (chatSubMenu != null)
        {
            menu.Items.Add(chatSubMenu);
        }

        if (item.Email.IsNotEmpty())
        {
            menu.Items.Add(new MenuFlyoutItem
            {
                Text = localizationService.GetString("t_SendEmail/Text"),
                Command = sendEmailCommand,
                CommandParameter = item.Email
            });
        }

        if (item.AgentQueueInfoList.IsNotEmpty())
        {
            // Create submenus for queue login/logout
            var loginSubMenu = new MenuFlyoutSubItem { Text = localizationService.GetString("t_QLogin/Text") };
            var logoutSubMenu = new MenuFlyoutSubItem { Text = localizationService.GetString("t_QLogout/Text") };

            foreach (var queueInfo in item.AgentQueueInfoList)
            {
                // Queues without stats are skipped, so they appear in neither submenu.
                if (queueInfo.HasStats)
                {
                    // A logged-in queue is offered under Logout with a false flag, and any other
                    // queue is offered under Login with a true flag.
                    if (queueInfo.IsLoggedIn)
                    {
                        logoutSubMenu.Items.Add(new MenuFlyoutItem
                        {
                            Command = setAgentLogStatusCommand,
                            CommandParameter = new LogAgentSetStatusRequest(item.ProfileGuid, queueInfo.AgentId,
                                queueInfo.QueueId, false),
                            Text = queueInfo.QueueName
                        });
                    }
                    else
                    {
                        loginSubMenu.Items.Add(new MenuFlyoutItem
                        {
                            Command = setAgentLogStatusCommand,
                            CommandParameter = new LogAgentSetStatusRequest(item.ProfileGuid, queueInfo.AgentId,
                                queueInfo.QueueId, true),
                            Text = queueInfo.QueueName
                        });
                    }
                }
            }

            // If there are enough items, don't forget to add the Login/Logout to all queues menu
            if (loginSubMenu.Items.Count > 0)
            {
                // The "All" entry appears only when there are two or more queues. It is inserted
                // at index 0 after the array is built, so the array holds only the per-queue
                // requests. For example, with logged-out queues A and B, Login shows All, A and B,
                // and All carries [A request, B request].
                if (loginSubMenu.Items.Count > 1)
                {
                    loginSubMenu.Items.Insert(0, new MenuFlyoutItem
                    {
                        Command = setAllAgentsLogStatusCommand,
                        CommandParameter = loginSubMenu.Items
                            .Select(item => (LogAgentSetStatusRequest)((MenuFlyoutItem)item).CommandParameter).ToArray(),
                        Text = localizationService.GetString("t_QAll/Text")
                    });
                }

                menu.Items.Add(loginSubMenu);
            }

            if (logoutSubMenu.Items.Count > 0)
            {
                // This mirrors the login case, so the "All" logout entry carries the request of
                // every logged-in queue with stats.
                if (logoutSubMenu.Items.Count > 1)
                {
                    logoutSubMenu.Items.Insert(0, new MenuFlyoutItem
                    {
                        Command = setAllAgentsLogStatusCommand,
                        CommandParameter = logoutSubMenu.Items
                            .Select(item => (LogAgentSetStatusRequest)((MenuFlyoutItem)item).CommandParameter).ToArray(),
                        Text = localizationService.GetString("t_QAll/Text")
                    });
                }

                menu.Items.Add(logoutSubMenu);
            }
        }
    }

    /// <summary>
    /// Collapses a list of entries by count. More than one entry gives a submenu titled text, where
    /// each child keeps its own text and icon and uses its DataContext as the command parameter.
    /// Exactly one entry gives a plain item. Zero entries give null, which callers treat as "add
    /// nothing".
    /// </summary>
    private static MenuFlyoutItemBase? CreateFlyoutItem(ImmutableList<DynamicMenuFlyoutItem> items, ICommand cmd,
        string text)
    {
        if (items.Count > 1)
        {
            var menu = new MenuFlyoutSubItem { Text = text };

            foreach (var privateItem in items)
            {
                var flyoutItem = new MenuFlyoutItem
                {
                    Command = cmd,
                    CommandParameter = privateItem.DataContext,
                    DataContext = privateItem.DataContext,
                    Icon = privateItem.Icon == null
                        ? null
                        : new FontAwesome { Icon = privateItem.Icon.Value },
                    Text = privateItem.Text
                };

                menu.Items.Add(flyoutItem);
            }

            return menu;
        }

        if (items.Count == 1)
        {
            // A single entry is shown under the caller's label, and its own text and icon are
            // dropped.
            var privateItem = items.First();
            return new MenuFlyoutItem
            {
                Text = text,
                Command = cmd,
                CommandParameter = privateItem.DataContext
            };
        }

        return null;
    }
}
