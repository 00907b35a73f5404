using _talraNo.Data.Chats;
using _talraNo.Data.Shell;
using _talraNo.Data.Util;
using _talraNo.Data.Util.ReactiveUI;
using _talraNo.Platform;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Subjects;
using System.Windows.Input;
using _talraNo.Data.FwProfiles;
using ReactiveUI;

namespace _talraNo.Data.Extensions
{
    /// <summary>
    /// Contact actions for an extension entry: dial, call, email, chat, voicemail and favourites.
    /// </summary>
    public sealed class ExtensionActionsVm : BaseReactiveActivatableVm
    {
        private readonly ILocalizationService _localizationService;
        private readonly INavigationService _navigationService;
        private readonly IExtensionsService _extensionService;
        private readonly ICreateChatService _createChatService;
        private readonly IAppLauncher _appLauncher;
        private readonly Subject<string> _errorMessageSubject = new();
        
        private readonly CompositeDisposable _subscriptions = new();

        public ExtensionActionsVm(
            ISchedulerProvider schedulerProvider,
            ILoggerFactory loggerFactory,
            IAsserts asserts,
            ILocalizationService localizationService,
            INavigationService navigationService,
            IExtensionsService extensionService,
            ICreateChatService createChatService,
            IAppLauncher appLauncher)
            : base(
                schedulerProvider,
                loggerFactory.Get<ExtensionActionsVm>(),
                asserts)
        {
            this.InitInstanceCounter(this);
            _localizationService = localizationService;
            _navigationService = navigationService;
            _extensionService = extensionService;
            _createChatService = createChatService;
            _appLauncher = appLauncher;

            // The commands stay alive across activations and are disposed together when the view
            // model is deactivated.
            this.WhenActivated(subscriptions => _subscriptions.DisposeWith(subscriptions));

            Dial = GetDialCommand();
            MakeCall = GetMakeCallCommand();
            SendEmail = GetSendEmailCommand();
            CreateChat = GetCreateChatCommand();
            LeaveVoicemail = GetLeaveVoicemailCommand();
            AddToFavorites = GetAddToFavoritesCommand();
            RemoveFromFavorites = GetRemoveFromFavoritesCommand();
        }

        public IObservable<string> ErrorMessageStream => _errorMessageSubject;

        public ICommand Dial { get; }

        public ICommand MakeCall { get; }

        public ICommand SendEmail { get; }

        public ICommand CreateChat { get; }

        public ICommand LeaveVoicemail { get; }

        public ICommand AddToFavorites { get; }

        public ICommand RemoveFromFavorites { get; }

        /// <summary>
        /// The command parameter is a (number, name) tuple, and callEnabled is left at its default.
        /// </summary>
        private ICommand GetDialCommand()
        {
            return ReactiveCommand.Create<(string, string)>(numberAndName => {
                var (number, name) = numberAndName;
                _navigationService.NavigateToDialer(number, name);
            }).DisposeWith(_subscriptions);
        }

        private ICommand GetMakeCallCommand()
        {
            return ReactiveCommand.Create<(string, string)>(numberAndName => {
                var (number, name) = numberAndName;
                // Opens the dialer to place the call, as Dial does.
                _navigationService.NavigateToDialer(number, name);
            }).DisposeWith(_subscriptions);
        }

        private ICommand GetSendEmailCommand()
        {
            return ReactiveCommand.CreateFromTask<string>(async email =>
            {
                try
                {
                    // Failures are only logged; the UI gets no message for this action.
                    await _appLauncher.LaunchEmailClientAsync(email);
                }
                catch (Exception ex)
                {
                    Logger.Error(ex, "Failed to launch email client");
                }
            }).DisposeWith(_subscriptions);
        }

        private ICommand GetCreateChatCommand()
        {
            return ReactiveCommand
                .CreateFromObservable((CreateChatParameters commandParameters) =>
                    _createChatService.CreateChat(commandParameters)
                        .OnErrorComplete(ex =>
                        {
                            // Chat failures are also sent to ErrorMessageStream so the UI can show
                            // a localized message; the other actions only log.
                            ExceptionDispatchHelper.NotifyOnChatCreationException(ex, _errorMessageSubject, _localizationService, Asserts);
                            Logger.Error(ex, "Failed to create a chat.");
                        }))
                .DisposeWith(_subscriptions);
        }

        private ICommand GetLeaveVoicemailCommand()
        {
            return ReactiveCommand.Create<(string, string)>(numberAndName => {
                var (number, name) = numberAndName;
                // Opens the dialer in voicemail mode to place the voicemail call.
                _navigationService.NavigateToDialer(number, name, voicemail: true);
            }).DisposeWith(_subscriptions);
        }

        private ICommand GetAddToFavoritesCommand()
        {
            return ReactiveCommand.CreateFromObservable<ExtensionItem, Unit>(item =>
                    _extensionService.MarkAsFavorite(item.ProfileGuid, item.Number, true)
                        .OnErrorComplete(ex => Logger.Error(ex, "Failed to mark as favorite")))
                .DisposeWith(_subscriptions);
        }

        private ICommand GetRemoveFromFavoritesCommand()
        {
            return ReactiveCommand.CreateFromObservable<ExtensionItem, Unit>(item =>
                    _extensionService.MarkAsFavorite(item.ProfileGuid, item.Number, false)
                        .OnErrorComplete(ex => Logger.Error(ex, "Failed to unmark as favorite")))
                .DisposeWith(_subscriptions);
        }
    }
}
