using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Profiles;
using _talraNo.Data.Util;
using _talraNo.Data.Util.ReactiveUI;
using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using MyPhone.Notifications;

namespace _talraNo.Data.Contacts.UI
{
    /// <summary>
    /// Offers number blocking only while the active profile's session allows it, asks for
    /// confirmation, then blocks with a note naming the user's own number.
    /// </summary>
    public class BlockNumberVm : BaseReactiveActivatableVm
    {
        /// <summary>
        /// Filled with the user's own number from MyInfo; with 101 the note reads "Number
        /// blacklisted by extension 101".
        /// </summary>
        private const string DESCRIPTION = "Number blacklisted by extension {0}";

        private readonly IContactService _contactService;
        private readonly IProfileRegistry _profileRegistry;
        private readonly IMyPhoneManager _myPhoneManager;
        
        private readonly Interaction<Unit, InteractionResult> _numberBlockInteraction = new();
        private readonly Subject<Exception> _errorSubject = new();

        public readonly IObservable<string> ErrorMessageStream;
        public readonly IObservable<string> SuccessMessageStream;
        public readonly IObservable<bool> CanBlockNumberStream;

        public BlockNumberVm(
            IContactService contactService,
            IProfileRegistry profileRegistry,
            IMyPhoneManager myPhoneManager,
            ISchedulerProvider schedulerProvider,
            ILoggerFactory loggerFactory,
            ILocalizationService localizationService,
            IAsserts asserts
            ) : base(schedulerProvider, loggerFactory.Get<BlockNumberVm>(), asserts)
        {
            this.InitInstanceCounter(this);

            _profileRegistry = profileRegistry;
            _contactService = contactService;
            _myPhoneManager = myPhoneManager;

            // False when no profile is active or no session exists; true only when both the
            // session capability and the server's AllowBlockCalls parameter hold. Replay(1) lets
            // late subscribers get the latest value at once.
            CanBlockNumberStream = profileRegistry.GetActiveProfileGuidStream()
                .SwitchMap(guid => string.IsNullOrEmpty(guid) ? Observable.Return(false) :
                    myPhoneManager.GetSession(guid).SwitchMap(session => 
                        session?.State.SystemParametersStream.Select(parameters => session.Capabilities.CanBlockNumber && parameters.AllowBlockCalls)
                        ?? Observable.Return(false)))
                .Replay(1)
                .RefCount();

            // The command can only execute while CanBlockNumberStream is true.
            BlockNumber = ReactiveCommand.CreateFromObservable<string, string>(ProcessBlockNumberCommand, CanBlockNumberStream).DisposeWith(Disposables);

            SuccessMessageStream = BlockNumber.Select(number => localizationService.GetString("t_NumberBlocked/Text", number));
            // A NumberCannotBeBlocked server error gets its own message; every other error uses
            // the generic localized text.
            ErrorMessageStream = _errorSubject.Select(error => error switch
            {
                ServerException { ErrorType: ErrorCodes.NumberCannotBeBlocked } => localizationService.GetString("t_NumberCannotBeBlocked/Text"),
                _ => localizationService.GetErrorText(error)
            });

            this.WhenActivated(subscriptions =>
            {
                CanBlockNumberStream.DistinctUntilChanged().ToPropertyEx(this, vm => vm.OptionEnabled).DisposeWith(subscriptions);
            });
        }

        private IObservable<string> ProcessBlockNumberCommand(string number)
        {
            // The confirmation runs on the main scheduler because its handler shows UI; Take(1)
            // ends the command after one result.
            return _numberBlockInteraction.HandleOn(Unit.Default, SchedulerProvider.Main)
                .SwitchMap(interactionResult => interactionResult.IsConfirmed ? RequestBlockNumber(number) : Observable.Empty<string>())
                .Take(1);
        }

        private IObservable<string> RequestBlockNumber(string number)
        {
            // Take(1) blocks against the profile active at this moment; a later profile switch
            // does not repeat the request.
            return _profileRegistry.GetActiveProfileGuidStream().Take(1)
                .SwitchMap(currentProfileGuid => currentProfileGuid == null ? Observable.Empty<string>() :
                    _myPhoneManager.MyInfoOrError(currentProfileGuid).Select(myInfo => myInfo.Number).SwitchMap(myNumber =>
                        _contactService.BlockNumber(currentProfileGuid, number, string.Format(DESCRIPTION, myNumber))
                            .Select(_ => number)))
                .OnErrorComplete(ex =>
                {
                    _errorSubject.OnNext(ex);
                    Logger.Error(ex, "Failed to block number {Number}", number);
                });
        }

        [ObservableAsProperty] public bool OptionEnabled { get; }
        public IInteraction<Unit, InteractionResult> NumberBlockInteraction => _numberBlockInteraction;
        public ReactiveCommand<string, string> BlockNumber { get; }
    }
}
