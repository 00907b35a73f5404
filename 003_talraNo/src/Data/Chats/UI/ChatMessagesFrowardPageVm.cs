/*
 * View model for a page that forwards chat messages to an existing chat or to a contact. Arguments
 * pushed through OnArgs are kept in a one-slot replay subject, so activation subscriptions and
 * both commands read the latest arguments whenever they subscribe. While the page is active, the
 * 30 most recent chats and the contact list are bound for display and filtered through a shared
 * throttled search text. It also leaves for the dialer when chatting is not allowed for the
 * profile.
 */
using System.Collections.ObjectModel;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using System.Windows.Input;
using _talraNo.Controls;
using _talraNo.Data.Contacts;
using _talraNo.Data.Util;
using CommunityToolkit.WinUI;
using DynamicData;
using DynamicData.Binding;
using DynamicData.Kernel;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using ReactiveUI.Validation.Extensions;
using _talraNo.Data.Chats.Chats;
using _talraNo.Data.Shell;
using _talraNo.Data.Shell.Dialogs;

namespace _talraNo.Data.Chats.UI
{
    public class ChatMessagesFrowardPageVm : ReactiveObject, IActivatableViewModel
    {
        /// <summary>
        /// Keeps only the latest arguments. Commands use Take(1) here, so a command run before any
        /// OnArgs call waits until arguments arrive.
        /// </summary>
        private readonly ReplaySubject<ChatMessagesFrowardPageArgs> _argsStream = new(1);
        /// <summary>
        /// Filled and kept in order by SortAndBind in the chat pipeline. The view sees it only
        /// through the read-only ItemsChats wrapper.
        /// </summary>
        private readonly DynamicData.Binding.ObservableCollectionExtended<ChatItem> _targetChats = new();
        private readonly ReadOnlyObservableCollection<ContactListItem> _itemsContacts;
        public ViewModelActivator Activator { get; } = new();

        public ChatMessagesFrowardPageVm(
            ContactListSource contactListSource,
            ChatListItemsSource chatListItemsSource,
            ContactListItemFactory contactListItemFactory,
            ChatItemFactory chatItemFactory,
            IGlobalDialogsVm globalDialogsVm,
            ILoggerFactory loggerFactory,
            ISchedulerProvider schedulerProvider,
            INavigationService navigationService,
            IChatService chatService)
        {
            SearchText = string.Empty;

            ItemsChats = new ReadOnlyObservableCollection<ChatItem>(_targetChats);

            var log = loggerFactory.Get<ChatMessagesFrowardPageVm>();

            // This pipeline is cold and only runs once it is subscribed in WhenActivated.
            // DisposeMany disposes each list item when it leaves the set. Bind fills
            // _itemsContacts on the main scheduler.
            var contactChangeSetStream = contactListSource.ContactsStream
                .Transform(contact => contactListItemFactory.Create(contact))
                .DisposeMany()
                .ObserveOn(schedulerProvider.Main)
                .Bind(out _itemsContacts, 30);

            // Chats with no last message sort as DateTime.MinValue, so they come last. Top(30)
            // trims to the newest 30 before switching to the main thread.
            // TransformWithInlineUpdate updates an existing ChatItem in place instead of replacing
            // it.
            var chatsChangeSetStream = chatListItemsSource.ChatItems.Connect()
                .SortBy(x => x.LastMessage?.Time ?? DateTime.MinValue, SortDirection.Descending, SortOptimisations.ComparesImmutableValuesOnly, 100)
                .Top(30)
                .ObserveOn(schedulerProvider.Main)
                .TransformWithInlineUpdate(chatItemFactory.Create, (item, update) => item.Update(update))
                .DisposeMany()
                .SortAndBind(_targetChats, ChatItemComparer.ChatItemTimeComparer);

            // StartWith(empty) sets both list contexts as soon as the page activates, before any
            // typing. Replay(1).RefCount lets the two subscribers below share one throttle and get
            // the latest text.
            var SearchThrottleStream = this.WhenValueChanged(vm => vm.SearchText)
                .Throttle(TimeSpan.FromMilliseconds(300), schedulerProvider.Main, false)
                .WhereNotNull()
                .StartWith(string.Empty)
                .Replay(1)
                .RefCount();

            this.WhenActivated(subscriptions =>
            {
                _argsStream
                    .SwitchMap(args =>
                    {
                        if (args.ProfileGuid.IsNullOrEmpty())
                        {
                            // With no profile there is nothing to check, so no navigation is
                            // triggered.
                            return Observable.Empty<Unit>();
                        }
                        // Only false values pass, and each one navigates away. SwitchMap drops the
                        // check for the previous profile when new arguments arrive.
                        return chatService.GetChatAllowedStream(args.ProfileGuid)
                            .Where(allowed => !allowed)
                            .Select(_ => Unit.Default);
                    })
                    .ObserveOn(schedulerProvider.Main)
                    .Subscribe(_ =>
                    {
                        navigationService.NavigateToDialer();
                    })
                    .DisposeWith(subscriptions);

                // OnErrorComplete logs the failure and ends the stream, so the chat list stops
                // updating instead of faulting the activation.
                chatsChangeSetStream
                    .OnErrorComplete(e => log.Error(e, "Failed to get the chats page"))
                    .Subscribe()
                    .DisposeWith(subscriptions);

                contactChangeSetStream
                    .OnErrorComplete(e => log.Error(e, "Failed to get the contacts page"))
                    .Subscribe()
                    .DisposeWith(subscriptions);

                // Each settled search text becomes a new context for the contact source, and the
                // block below does the same for the chat source.
                SearchThrottleStream
                    .Select(searchText => ContactListContext.ChatMessageForwardContext(searchText))
                    .Subscribe(contactListSource.SetContext)
                    .DisposeWith(subscriptions);

                SearchThrottleStream
                    .Select(searchText => ChatListContext.MessageForwardingContext(searchText))
                    .Subscribe(chatListItemsSource.SetContext)
                    .DisposeWith(subscriptions);
            });

            // Navigation happens in Do, so it runs for each value ForwardMessages emits. On error
            // the exception is logged and the error dialog's observable is returned, so the
            // command does not fault.
            ForwardToChat = ReactiveCommand.CreateFromObservable<ChatId, Unit>(chatId =>
                _argsStream
                    .Take(1)
                    .SwitchMap(args => chatService.ForwardMessages(args.ProfileGuid, chatId, args.ChatMsgs)
                        .Do(_ =>
                        {
                            navigationService.NavigateToChatPage(args.ProfileGuid, chatId);
                        })
                    )
                    .CatchErrorAndComplete(ex =>
                    {
                        log.Error(ex, "Message(s) forwarding failed");
                        return globalDialogsVm.ShowError(ex);
                    })
            );

            ForwardToContact = ReactiveCommand.CreateFromObservable<Contact, Unit>(contact =>
                _argsStream
                    .Take(1)
                    .SwitchMap(args =>
                    {
                        // A contact without ExtensionInfo cannot be made into a chat party, so it
                        // throws before any conversation is created.
                        var extension = contact.ExtensionInfo ?? throw new ArgumentException($"Contact shoud have {nameof(contact.ExtensionInfo)}");
                        // First creates the conversation, then forwards into its Id, so forwarding
                        // only starts after chatInfo arrives.
                        return chatService.CreateChatConversation(args.ProfileGuid, extension.ToChatParty(), "").SwitchMap(chatInfo =>
                            chatService.ForwardMessages(args.ProfileGuid, chatInfo.Id, args.ChatMsgs)
                                .Do(_ =>
                                {
                                    navigationService.NavigateToChatPage(args.ProfileGuid, chatInfo.Id);
                                })
                        );
                    })
                    .CatchErrorAndComplete(ex =>
                    {
                        log.Error(ex, "Message(s) forwarding failed");
                        return globalDialogsVm.ShowError(ex);
                    })
            );
        }

        [Reactive]
        public string SearchText { get; set; }

        public ICommand ForwardToContact { get; }
        public ICommand ForwardToChat { get; }

        public ReadOnlyObservableCollection<ChatItem> ItemsChats { get; }
        public ReadOnlyObservableCollection<ContactListItem> ItemsContacts => _itemsContacts;

        /// <summary>
        /// Pushing new arguments switches the chat-allowed check to the new profile. Later command
        /// runs use these arguments.
        /// </summary>
        public void OnArgs(ChatMessagesFrowardPageArgs args) => _argsStream.OnNext(args);
    }
}
