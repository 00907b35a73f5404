/*
 * Builds the context menu for a chat entry. The constructor turns each chat service action into a
 * ReactiveUI command and wraps its observable with OnErrorComplete, passing a callback that logs
 * the failure. Create(ChatInfo) then makes one localized menu item per command. Each item gets the
 * chat id, or the anonymous member id, as its parameter, and is collapsed when the chat's matching
 * flag is false. The commands are built once and reused by every menu this instance creates.
 */
using DynamicData;
using DynamicData.Binding;
using MyPhone.Notifications;
using Serilog;
using System.Collections.Generic;
using System.Reactive;
using System.Reactive.Linq;
using System.Windows.Input;
using _talraNo.Data.Profiles;
using _talraNo.Data.Util;
using _talraNo.Data.Network.MyPhone;
using ICommand = System.Windows.Input.ICommand;
using MenuFlyout = Microsoft.UI.Xaml.Controls.MenuFlyout;
using MenuFlyoutItem = Microsoft.UI.Xaml.Controls.MenuFlyoutItem;
using MenuFlyoutItemBase = Microsoft.UI.Xaml.Controls.MenuFlyoutItemBase;
using Visibility = Microsoft.UI.Xaml.Visibility;

namespace _talraNo.Data.Chats;

public class ChatItemContextSource
{
    private readonly ILocalizationService _localizationService;

    public ChatItemContextSource(IChatServiceActions chatServiceActions, ILoggerFactory loggerFactory, IProfileRegistry profileRegistry, IMyPhoneManager myPhoneManager, ILocalizationService localizationService)
    {
        // One logger, typed to this class, is captured by the error callback of every command
        // below.
        ILogger log = loggerFactory.Get<ChatItemContextSource>();
        _localizationService = localizationService;

        // Each execution subscribes to the returned observable once, with the ChatId that the menu
        // item passes as CommandParameter; OnErrorComplete gets a callback that logs the failure
        // with that id.
        DeleteChat = ReactiveUI.ReactiveCommand.CreateFromObservable<ChatId, Unit>(chatId =>
            chatServiceActions.DelteChat(chatId)
                .OnErrorComplete(e => log.Error(e, "Failed to delete {ChatId}", chatId)));

        // Archive and unarchive both call ArchiveChat and differ only in the second argument, true
        // here and false below.
        ArchiveChat = ReactiveUI.ReactiveCommand.CreateFromObservable<ChatId, Unit>(chatId =>
            chatServiceActions.ArchiveChat(chatId, true)
                .OnErrorComplete(e => log.Error(e, "Failed to Archive {ChatId}", chatId)));

        UnarchiveChat = ReactiveUI.ReactiveCommand.CreateFromObservable<ChatId, Unit>(chatId =>
            chatServiceActions.ArchiveChat(chatId, false)
                .OnErrorComplete(e => log.Error(e, "Failed to Archive {ChatId}", chatId)));

        // DealtWith and EndChat call the same EndChat action and differ only in the boolean flag,
        // true here and false for EndChat.
        DealtWith = ReactiveUI.ReactiveCommand.CreateFromObservable<ChatId, Unit>(chatId =>
            chatServiceActions.EndChat(chatId, true)
                .OnErrorComplete(e => log.Error(e, "Failed to close {ChatId}", chatId)));

        EndChat = ReactiveUI.ReactiveCommand.CreateFromObservable<ChatId, Unit>(chatId =>
            chatServiceActions.EndChat(chatId, false)
                .OnErrorComplete(e => log.Error(e, "Failed to take ownership {ChatId}", chatId)));

        TakeOwnership = ReactiveUI.ReactiveCommand.CreateFromObservable<ChatId, Unit>(chatId =>
            chatServiceActions.TakeOwnership(chatId)
                .OnErrorComplete(e => log.Error(e, "Failed to take ownership {ChatId}", chatId)));

        // The block command first waits for a connected session and reads the user's own number
        // from its info stream; only the first number received is used, so the command completes.
        BlockChat = ReactiveUI.ReactiveCommand.CreateFromObservable<string, Unit>(memberGuid =>
            profileRegistry.ConnectedSessionOrError(myPhoneManager)
                .SwitchMap(session => session.State.MyInfoStream)
                .Select(myInfo => myInfo.Number)
                .Take(1)
                .SwitchMap(number => chatServiceActions.BlockChat(memberGuid, number, "", 10))
                .OnErrorComplete(e => log.Error(e, "Failed to block chat member {MemberGuid}", memberGuid)));
    }

    /// <summary>
    /// These are set once in the constructor and shared by every flyout this instance builds.
    /// </summary>
    private ICommand DeleteChat { get; }
    private ICommand ArchiveChat { get; }
    private ICommand UnarchiveChat { get; }
    private ICommand DealtWith { get; }
    private ICommand EndChat { get; }
    private ICommand TakeOwnership { get; }
    private ICommand BlockChat { get; }

    public MenuFlyout Create(ChatInfo chatInfo)
    {
        var menuFlyout = new MenuFlyout();
        // All seven items are always added, in this fixed order; unavailable ones are collapsed
        // rather than left out. For example, a chat whose only true flag is IsArchiveAvailable
        // shows just the archive item.
        var take = Create("t_Take", TakeOwnership, chatInfo.IsTakeOwnershipAvailable, chatInfo.Id);
        var endChat = Create("t_EndChatSession", EndChat, chatInfo.IsEndSessionAvailable, chatInfo.Id);
        var dealtWith = Create("t_DealtWith", DealtWith, chatInfo.IsDealtWithAvailable, chatInfo.Id);
        var archive = Create("t_ArchiveChat", ArchiveChat, chatInfo.IsArchiveAvailable, chatInfo.Id);
        var unarchive = Create("t_UnArchive", UnarchiveChat, chatInfo.IsUnArchiveAvailable, chatInfo.Id);
        var delete = Create("t_Delete", DeleteChat, chatInfo.IsDeleteAvailable, chatInfo.Id);
        // Unlike the others, the block item takes the anonymous participant's member id as its
        // parameter, which is null when AnonymousParticipant is null.
        var block = Create("t_BlockChatUser", BlockChat, chatInfo.IsBlockChatAvailable, chatInfo.AnonymousParticipant?.MemberGid);
        menuFlyout.Items.AddRange(new List<MenuFlyoutItemBase> { take, endChat, dealtWith, archive, unarchive, delete, block });
        return menuFlyout;
    }

    /// <summary>
    /// The visible text is looked up under the key plus "/Text", so "t_Take" is read from
    /// "t_Take/Text".
    /// </summary>
    public MenuFlyoutItem Create(string translationKey, ICommand command, bool visible, object parameter)
        => new MenuFlyoutItem
        {
            Text = _localizationService.GetString(translationKey + "/Text"),
            Command = command,
            Visibility = visible ? Visibility.Visible : Visibility.Collapsed,
            CommandParameter = parameter
        };
}
