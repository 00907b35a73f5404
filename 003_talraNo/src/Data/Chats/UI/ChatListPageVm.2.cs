/*
 * Keeps a sorted, bindable list of chat items for a page and feeds search and directory filters
 * back to the item source. The constructor builds a throttled search stream and a directory
 * stream. On activation it binds source items into a private collection, sends the user to the
 * dialer when chat is disallowed for the active profile, tracks whether providers exist, and
 * pushes every search/directory pair to the source as a new context. Commands forward paging and
 * create-chat navigation.
 */
using System;
using System.Collections.ObjectModel;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows.Input;
using _talraNo.Data.Chats.Chats;
using _talraNo.Data.Profiles;
using _talraNo.Data.Shell;
using _talraNo.Data.Shell.Navigation.SharedViewModels;
using _talraNo.Data.Util;
using DynamicData;
using DynamicData.Binding;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Serilog;
using Unit = System.Reactive.Unit;

namespace _talraNo.Data.Chats.UI;

public class ChatListPageVm : ReactiveObject, IActivatableViewModel
{
    private readonly ILogger _log;
    
    /// <summary>
    /// SortAndBind writes into this backing list, and Items wraps it read-only, so views see each
    /// change but cannot edit the list.
    /// </summary>
    private readonly ObservableCollectionExtended<ChatItem> _target = new();

    public ChatListPageVm(
        ChatItemFactory chatItemFactory,
        ILoggerFactory loggerFactory,
        ILocalizationService locService,
        ChatListItemsSource chatListItemsSource,
        IProfileRegistry profileRegistry,
        IChatService chatService,
        INavigationService navigationService,
        ISchedulerProvider schedulerProvider,
        ISharedVmStorage sharedVmStorage)
    {
        Items = new ReadOnlyObservableCollection<ChatItem>(_target);

        _log = loggerFactory.Get<ChatListPageVm>();

        SharedVm = sharedVmStorage.Get<SharedChatVm>();
            
        // Emits 300 ms after the last change, on the main scheduler; StartWith supplies an empty
        // query at once, so CombineLatest has a value before the throttle fires.
        var searchTextStream = this.WhenValueChanged(vm => vm.SearchText)
            .Throttle(TimeSpan.FromMilliseconds(300), schedulerProvider.Main, false)
            .WhereNotNull()
            .StartWith(string.Empty);

        // Starts at Recent so a context is pushed on activation before any directory is chosen;
        // null selections are skipped.
        var selectedDirectoryStream = SharedVm.WhenValueChanged(vm => vm.SelectedDirectory)
            .WhereNotNull()
            .Select(direcotryItem => direcotryItem.Directory.Type)
            .StartWith(ChatDirectoryType
                .Recent);

        // Every subscription below lives only while the view is active and is disposed on
        // deactivation.
        this.WhenActivated(subscriptions =>
        {
            // Binding chat collection
            chatListItemsSource.ChatItems
                .Connect()
                .ObserveOn(schedulerProvider.Main)
                .TransformWithInlineUpdate(chatItemFactory.Create, (item, update) => item.Update(update))
                .DisposeMany()
                .SortAndBind(_target, ChatItemComparer.ChatItemTimeComparer)
                .Subscribe()
                .DisposeWith(subscriptions);
                
            // SwitchMap drops the previous profile's stream when the profile changes; an empty
            // guid emits nothing, and each false from the allowed stream triggers navigation.
            profileRegistry.GetActiveProfileGuidStream()
                .SwitchMap(profileGuid =>
                {
                    if (profileGuid.IsNullOrEmpty())
                        return Observable.Empty<Unit>();

                    return chatService.GetChatAllowedStream(profileGuid).Where(allowed => !allowed).Select(_ => Unit.Default);
                })
                .ObserveOn(schedulerProvider.Main)
                .Subscribe(_ => navigationService.NavigateToDialer())
                .DisposeWith(subscriptions);

            profileRegistry.GetActiveProfileGuidStream()
                .SwitchMap(profileGuid =>
                {
                    // With no active profile, HasProviders becomes false; otherwise it is true
                    // while the provider list is non-empty.
                    if (string.IsNullOrEmpty(profileGuid))
                        return Observable.Return(false);

                    return chatService.GetChatProvidersStream(profileGuid).Select(providers => providers.Count > 0);
                })
                .ObserveOn(schedulerProvider.Main)
                .ToPropertyEx(this, vm => vm.HasProviders)
                .DisposeWith(subscriptions);
                   
            // Each change of either input sets a new context; for example, typing 'ab' while
            // Recent is selected sets ('ab', Recent).
            searchTextStream.CombineLatest(
                    selectedDirectoryStream,
                    (search, directory) => ChatListContext.MainChatListContext(search, directory))
                .Subscribe(chatListItemsSource.SetContext)
                .DisposeWith(subscriptions);
        });

        // The double argument is passed unchanged to the source.
        LoadMore = ReactiveCommand.Create<double>(v => chatListItemsSource.LoadMore(v));

        // Reads only the current profile guid; a null or empty guid ends the sequence without
        // navigating, and the int argument is cast to CreateChatType.
        NavigateToCreateChat = ReactiveCommand.CreateFromObservable<int, Unit>(chatType => profileRegistry.GetActiveProfileGuidStream()
            .Take(1)
            .TakeWhile(x => !string.IsNullOrEmpty(x))
            .WhereNotNull()
            .Do(profileGuid =>
            {
                navigationService.NavigateToCreateChatPage(profileGuid, (CreateChatType)chatType);
            }).SelectUnit());
    }

    public SharedChatVm SharedVm { get; }

    [Reactive]
    public ReadOnlyObservableCollection<ChatItem> Items { get; set; }
    
    [ObservableAsProperty]
    public bool HasProviders { get; }

    [Reactive]
    public string SearchText { get; set; } = string.Empty;

    public ICommand NavigateToCreateChat { get; }

    public ICommand LoadMore { get; }
    
    public ViewModelActivator Activator { get; } = new();
}
