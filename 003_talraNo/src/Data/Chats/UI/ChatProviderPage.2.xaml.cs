/*
 * Lists one profile's chat providers as a searchable, name-sorted collection and creates a chat
 * with a chosen provider. Arguments arrive through SetArgs into a one-value replay subject, so
 * streams that subscribe later still see the latest arguments. While the view is active, the
 * provider list is rebuilt whenever new arguments arrive and is refiltered as SearchText changes.
 * An exit signal from the wizard navigates back to the chat list. CreateChat reads the current
 * arguments once, opens the conversation and navigates to it.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Runtime.CompilerServices;
using DynamicData;
using DynamicData.Binding;
using System.Windows.Input;
using _talraNo.Data.Util;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Serilog;
using Destructurama.Attributed;
using _talraNo.Data.Shell;
using _talraNo.Data.Network.Downloads;

namespace _talraNo.Data.Chats.UI;

public class ChatProviderPageVm : ReactiveObject, IActivatableViewModel
{
    private readonly ILogger _log;

    public readonly ICommand CreateChat;

    private readonly ReadOnlyObservableCollection<ChatProviderItem> _items;
    
    /// <summary>
    /// Buffer size 1 keeps only the latest args and replays them to each new subscriber, including
    /// a CreateChat run after SetArgs.
    /// </summary>
    private readonly ReplaySubject<ChatProviderPageArgs> _argsStream = new(1);
    
    public ChatProviderPageVm(
        IChatService chatService,
        IAvatarsRepository avatarsRepository,
        ILoggerFactory loggerFactory,
        ISchedulerProvider schedulerProvider,
        IChatServiceWizard chatServiceWizard,
        INavigationService navigationService
    )
    {
        SearchText = string.Empty;

        _log = loggerFactory.Get<ChatCreatePageVm>();

        // An empty search matches every item; otherwise an item matches when its name, number or
        // bridge contains the text, ignoring case, so "ab" matches the name "Abby".
        IObservable<Func<ChatProviderItem, bool>> itemFilterStream =
            this
                .WhenValueChanged(vm => vm.SearchText)
                .WhereNotNull()
                .Select(searchText => searchText.IsEmpty()
                    ? _ => true
                    : item =>
                        item.Provider.Name.Contains(searchText, StringComparison.InvariantCultureIgnoreCase) ||
                        item.Provider.Number.Contains(searchText, StringComparison.InvariantCultureIgnoreCase) ||
                        item.Provider.Bridge.Contains(searchText, StringComparison.InvariantCultureIgnoreCase));

        IObservable<IChangeSet<ChatProviderItem, string>> itemsStream = _argsStream
            .Select(x => x.ProfileGuid)
            .Select(profileGuid =>
            {
                // Without a profile the list becomes empty rather than querying the service.
                if (profileGuid == null)
                    return Observable.Return(ChangeSet<ChatProviderItem, string>.Empty);

                // Providers are keyed by Number, so an update with a known number patches the
                // existing item in place instead of recreating it; DisposeMany disposes removed
                // items.
                return chatService
                    .GetChatProvidersStream(profileGuid)
                    .Do(x => { })
                    .ToChangeSetStream(provider => provider.Number)
                    .Do(x => { })
                    .ObserveOn(schedulerProvider.Main)
                    .TransformWithInlineUpdate(
                        provider => new ChatProviderItem(profileGuid, provider, avatarsRepository),
                        (item, provider) => { item.Provider = provider; }
                    )
                    .DisposeMany();
            })
            .Switch()
            .Filter(itemFilterStream)
            .SortBy(item => item.Provider.Name)
            .ObserveOn(schedulerProvider.Main)
            .Do(x => { })
            .Bind(out _items);

        // Both subscriptions are disposed on deactivation, so Items is filled only while the view
        // is active.
        this.WhenActivated(subscriptions =>
        {
            itemsStream.Subscribe().DisposeWith(subscriptions);
            _argsStream
                .SwitchMap(args => chatServiceWizard
                    .ExitWizardStream(args.ProfileGuid))
                .ObserveOn(schedulerProvider.Main)
                .Subscribe(_ => { navigationService.NavigateToChatListPage(false); })
                .DisposeWith(subscriptions);
        });

        // Take(1) uses the latest args at execution time; errors are logged and completed so the
        // command stays usable.
        CreateChat = ReactiveCommand.CreateFromObservable(
            (ChatProvider provider) => _argsStream.Take(1).SwitchMap(args => chatService
                .CreateChatConversation(args.ProfileGuid, provider.CreateChatParty(args.Number), "")
                .Do(x => { navigationService.NavigateToChatPage(args.ProfileGuid, x.Id, false); })
                .SelectUnit()
            ).OnErrorComplete(e =>
            {
                _log.Error(e, "Failed to create chat with provider {Name} - {Number}", provider.Name, provider.Number);
            })
        );
    }

    public void SetArgs(ChatProviderPageArgs value) => _argsStream.OnNext(value);
    
    [Reactive] public string SearchText { get; set; }
    
    public ReadOnlyObservableCollection<ChatProviderItem> Items => _items;

    public ViewModelActivator Activator { get; } = new();
}
