/*
 * Shows a searchable, name-sorted list of chat providers for the profile passed to SetArgs, and
 * starts a chat with the chosen provider. Args go into a subject that replays the latest value, so
 * the constructor's streams and the activation subscriptions see args set before or after them.
 * Each new profile switches the items pipeline to that profile's providers, which are filtered by
 * SearchText and bound into Items on the main scheduler. While active, the wizard's exit signal
 * for the current profile navigates to the chat list.
 */
using _talraNo.Data.Network.Downloads;
using _talraNo.Data.Shell;
using _talraNo.Data.Util;
using DynamicData;
using DynamicData.Binding;
using ReactiveUI;
using Serilog;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Windows.Input;

namespace _talraNo.Data.Chats.UI
{
	public class ChatProviderPageVm : ReactiveUI.ReactiveObject, ReactiveUI.IActivatableViewModel
	{
		private readonly ILogger _log;
		private readonly IAsserts _asserts;
		private readonly ILocalizationService _localizationService;
        private readonly ReadOnlyObservableCollection<ChatProviderItem> _items;
        private readonly Subject<string> _errorMessageSubject = new Subject<string>();
        /// <summary>
        /// Keeps only the latest args and hands them at once to any later subscriber.
        /// </summary>
        private readonly ReplaySubject<ChatProviderPageArgs> _argsStream = new(1);
        [ReactiveUI.Fody.Helpers.Reactive] public string SearchText { get; set; } = string.Empty;

		public ChatProviderPageVm(
			ILoggerFactory loggerFactory,
			IAsserts asserts,
			ILocalizationService localizationService,
            IChatService chatService,
            IAvatarsRepository avatarsRepository,
            ISchedulerProvider schedulerProvider,
            IChatServiceWizard chatServiceWizard,
            INavigationService navigationService)
		{
			_log = loggerFactory.Get<ChatProviderPageVm>();
			_asserts = asserts;
			_localizationService = localizationService;

            IObservable<Func<ChatProviderItem, bool>> searchFilterStream =
                this.WhenValueChanged(vm => vm.SearchText, notifyOnInitialValue:true)
                    .WhereNotNull()
                    .Select(searchText => {
                        // With empty search text the filter keeps every item.
                        if (searchText.IsEmpty()) return (Func<ChatProviderItem, bool>) (_ => true);
                        // Otherwise an item matches if the text occurs, ignoring case, in the
                        // provider's name, number or bridge; for example, "ab" keeps a provider
                        // named "Cabal".
                        return (Func<ChatProviderItem, bool>) (item =>
                            item.Provider.Name.Contains(searchText, StringComparison.InvariantCultureIgnoreCase)
                            || item.Provider.Number.Contains(searchText, StringComparison.InvariantCultureIgnoreCase)
                            || item.Provider.Bridge.Contains(searchText, StringComparison.InvariantCultureIgnoreCase));
                    });

            IObservable<IChangeSet<ChatProviderItem, string>> itemsStream =
            _argsStream.Select(x => x.ProfileGuid)
                .Select(profileGuid => {
                    // With a null profile no provider query is made, and an empty change set is
                    // used instead.
                    if (profileGuid == null) {
                        return Observable.Return(ChangeSet<ChatProviderItem, string>.Empty);
                    }
                    // Providers are keyed by Number, so a changed provider updates the existing
                    // item's Provider instead of creating a new item; DisposeMany disposes items
                    // as they leave the set.
                    return chatService.GetChatProvidersStream(profileGuid)
                        .ToChangeSetStream(provider => provider.Number)
                        .ObserveOn(schedulerProvider.Main)
                        .TransformWithInlineUpdate(
                            provider => new ChatProviderItem(profileGuid, provider, avatarsRepository),
                            (item, provider) => item.Provider = provider)
                        .DisposeMany();
                })
                .SwitchChangeSet()
                .Filter(searchFilterStream)
                .SortBy(item => item.Provider.Name)
                .ObserveOn(schedulerProvider.Main)
                .Bind(out _items);

            // Items only fills while this subscription lives, so the list updates only while the
            // view is active and stops on deactivation.
            this.WhenActivated(subscriptions => {
                itemsStream.Subscribe().DisposeWith(subscriptions);

                // SwitchMap drops the previous profile's exit stream whenever new args arrive.
                _argsStream
                .SwitchMap(args => chatServiceWizard.ExitWizardStream(args.ProfileGuid))
                .ObserveOn(schedulerProvider.Main)
                .Subscribe(_ => { navigationService.NavigateToChatListPage(false); })
                .DisposeWith(subscriptions);
            });

            // Take(1) uses the current args once; if SetArgs has not been called yet, the command
            // waits for it.
            CreateChat = ReactiveUI.ReactiveCommand.CreateFromObservable((ChatProvider provider) => _argsStream
                .Take(1)
                .SwitchMap(args => chatService
                    .CreateChatConversation(args.ProfileGuid, provider.CreateChatParty(args.Number), publicName: "")
                    .Do(x => { navigationService.NavigateToChatPage(args.ProfileGuid, x.Id, false); })
                    .SelectUnit()).OnErrorComplete(ex => {
                    ExceptionDispatchHelper.NotifyOnChatCreationException(ex, _errorMessageSubject, _localizationService, _asserts);
                    _log.Error(ex, "Failed to create chat with provider {Name} - {Number}", provider.Name, provider.Number);
                }));

            _localizationService = localizationService;
		}

        public void SetArgs(ChatProviderPageArgs value) {
            _argsStream.OnNext(value);
        }

		public ICommand CreateChat;

        public ReadOnlyObservableCollection<ChatProviderItem> Items => _items;
		/// <summary>
		/// Holds no past values, so only current subscribers receive chat creation errors.
		/// </summary>
		public IObservable<string> ErrorMessageStream => _errorMessageSubject;
		public ReactiveUI.ViewModelActivator Activator { get; } = new ReactiveUI.ViewModelActivator();
	}
}
