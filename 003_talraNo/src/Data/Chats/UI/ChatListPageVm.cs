/*
 * Backs a chat list page by binding a sorted, read-only list of chat items and driving the items
 * source's filter from the search text and the selected directory. While the view is active,
 * source changes become chat item objects on the main scheduler and are kept ordered by the time
 * comparer. The active profile is also watched, to navigate to the dialer when chat is not allowed
 * and to expose whether any chat providers exist. Deactivation disposes every subscription and the
 * items source itself.
 */
using System;
using System.Collections.ObjectModel;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows.Input;
using _talraNo.Data.Profiles;
using _talraNo.Data.Shell;
using _talraNo.Data.Util;
using _talraNo.Data.Util.ReactiveUI;
using DynamicData;
using DynamicData.Binding;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace _talraNo.Data.Chats.UI;

public class ChatListPageVm : BaseReactiveActivatableVm
{
    private readonly ObservableCollectionExtended<Chats.ChatItem> _target = new();
    private readonly bool _isInitialized;

    public SharedChatVm SharedVm { get; }

    [Reactive] public ReadOnlyObservableCollection<Chats.ChatItem> Items { get; set; } = null!;

    [ObservableAsProperty] public bool HasProviders { get; } = false;
    [Reactive] public string? SearchText { get; set; }

    public ChatFlyoutMenuVm ChatFlyoutMenuVm { get; }
    public Contacts.UI.BlockNumberVm BlockNumberVm { get; }
    public ICommand NavigateToCreateChat { get; }
    public ICommand LoadMore { get; }

    public ChatListPageVm(
        Chats.ChatListItemsSource chatListItemsSource,
        ISchedulerProvider schedulerProvider,
        ChatItemFactory chatItemFactory,
        IProfileRegistry profileRegistry,
        IChatService chatService,
        ChatUpdateSignalRClient chatUpdateSignalRClient,
        INavigationService navigationService, Contacts.UI.BlockNumberVm blockNumberVm, SharedChatVm sharedVm)
    {
        SharedVm = sharedVm;
        BlockNumberVm = blockNumberVm;
        // Items wraps _target, so the view sees the changes that SortAndBind makes without the
        // property ever being reassigned.
        Items = new ReadOnlyObservableCollection<Chats.ChatItem>(_target);
        LoadMore = ReactiveCommand.Create(chatListItemsSource.TriggerLoadMore);

        NavigateToCreateChat =
            ReactiveCommandExt.CreateSynchronous<CreateChatType, Unit>(chatType =>
            {
                // Only the current profile is read. A null or empty guid ends the sequence without
                // emitting, so no navigation happens.
                return profileRegistry.GetActiveProfileGuidStream()
                    .Take(1)
                    .TakeWhile(x => !string.IsNullOrEmpty(x))
                    .WhereNotNull()
                    .Do(profileGuid =>
                    {
                        navigationService.NavigateToCreateChatPage(profileGuid, chatType);
                    }).SelectUnit();
            });

        // Throttle emits only after the text has been still for 250 ms. StartWith provides an
        // empty search at once, so CombineLatest can build a context before the user types
        // anything.
        var searchTextStream = this.WhenAnyValue(x => x.SearchText)
            .DistinctUntilChanged()
            .Throttle(TimeSpan.FromMilliseconds(250), schedulerProvider.Main)
            .StartWith(string.Empty);

        // Only the directory type matters here, so picking another directory of the same type does
        // not reset the context.
        var selectedDirectoryStream = this.WhenAnyValue(x => x.SharedVm.SelectedDirectory)
            .Select(direcotryItem => direcotryItem.Directory.Type)
            .DistinctUntilChanged();

        this.WhenActivatedDisposable(subscriptions =>
        {
            // For a new key, the factory creates a chat item. For an update to an existing key,
            // the existing item's Update is called instead of creating a replacement. DisposeMany
            // disposes items when they are removed or when the subscription ends.
            chatListItemsSource.ChatItems
                .Connect()
                .ObserveOn(schedulerProvider.Main)
                .TransformWithInlineUpdate(
                    chatItemFactory.Create,
                    (item, update) => { item.Update(update); }
                )
                .DisposeMany()
                .SortAndBind(_target, Chats.ChatItemComparer.ChatItemTimeComparer)
                .Subscribe()
                .DisposeWith(subscriptions);

            chatListItemsSource.DisposeWith(subscriptions);

            // SwitchMap drops the previous profile's stream whenever the profile changes. Each
            // false from the allowed stream sends the user to the dialer, and an empty guid never
            // navigates.
            profileRegistry.GetActiveProfileGuidStream()
                .SwitchMap(profileGuid =>
                {
                    if (profileGuid.IsNullOrEmpty())
                    {
                        return Observable.Empty<Unit>();
                    }

                    return chatService.GetChatAllowedStream(profileGuid)
                        .Where(allowed => !allowed)
                        .Select(_ => Unit.Default);
                })
                .ObserveOn(schedulerProvider.Main)
                .Subscribe(_ => { navigationService.NavigateToDialer(); })
                .DisposeWith(subscriptions);
            
            // With no active profile, HasProviders is false.
            profileRegistry.GetActiveProfileGuidStream()
                .SwitchMap(profileGuid =>
                {
                    if (string.IsNullOrEmpty(profileGuid))
                    {
                        return Observable.Return(false);
                    }

                    return chatService.GetChatProvidersStream(profileGuid)
                        .Select(providers => providers.Count > 0);
                })
                .ObserveOn(schedulerProvider.Main)
                .ToPropertyEx(this, x => x.HasProviders)
                .DisposeWith(subscriptions);

            // A new context is sent whenever either stream changes, but only after both have
            // emitted at least once.
            searchTextStream
                .CombineLatest(selectedDirectoryStream,
                    (search, directory) => ChatListContext.MainChatListContext(search, directory))
                .Subscribe(chatListItemsSource.SetContext)
                .DisposeWith(subscriptions);
        });
    }
}
