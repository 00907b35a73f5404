using _talraNo.Data.CallForwarding.UI;
using _talraNo.Data.Chats.Messages;
using _talraNo.Data.Chats.UI;

namespace _talraNo.Data.Shell;

/// <summary>
/// The rest of NavigationServiceExt: the pages whose arguments stand beside their view models
/// (CombinedEditCallFwPageVm.cs, ChatMessagesFrowardPage.cs).
/// </summary>
public static partial class NavigationServiceExt
{
    public static void NavigateToMessagesForwardPage(this INavigationService navService, IReadOnlyList<ChatMsgId> chatMsgIds, string prfileGuid)
        => navService.NavigateTo(ChatMessagesFrowardPageKey, new ChatMessagesFrowardPageArgs(chatMsgIds, prfileGuid), false);

    public static void NavigateToCombinedCallForwardingPage(this INavigationService navigationService, CombinedEditCallFwPageVmArgs args)
    {
        ArgumentNullException.ThrowIfNull(navigationService);
        navigationService.NavigateTo(CombinedEditCallFwPageKey, args);
    }
}
