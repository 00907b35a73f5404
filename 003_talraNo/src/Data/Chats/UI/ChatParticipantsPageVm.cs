/*
 * Shows the selected chat's participants as a searchable bound list and offers commands to add
 * participants, remove one, or open a participant's contact page. The shared SelectedChatVm
 * supplies (args, info) pairs. The list is rebuilt per profile guid, with items kept by
 * participant Id and updated in place, then filtered by SearchText. The list and
 * CanAddParticipants only receive values while the view is active. The commands read args from the
 * first pair the stream emits after they run.
 */
using System.Collections.Immutable;
using System.Collections.ObjectModel;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows.Input;
using DynamicData;
using Serilog;
using DynamicData.Binding;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using _talraNo.Data.Contacts;
using _talraNo.Data.Extensions;
using _talraNo.Data.Shared;
using _talraNo.Data.Shell;
using _talraNo.Data.Shell.Navigation.SharedViewModels;
using _talraNo.Data.Util;

namespace _talraNo.Data.Chats.UI;

public class ChatParticipantsPageVm : ReactiveObject, IActivatableViewModel {
    private readonly ILogger _logger;
    private readonly ReadOnlyObservableCollection<ChatParticipantItem> _items;

    [Reactive] public string SearchText { get; set; } = string.Empty;
    public ReadOnlyObservableCollection<ChatParticipantItem> Items => _items;
    public ICommand SelectParticipants { get; }
    public ICommand RemoveParticipant { get; }
    public ICommand OpenContactPage { get; }
    /// <summary>
    /// Stays false until the view is activated and chat info arrives.
    /// </summary>
    [ObservableAsProperty] public bool CanAddParticipants { get; }
    public ViewModelActivator Activator { get; } = new();

    public ChatParticipantsPageVm(
        IChatService chatService,
        ISharedVmStorage sharedVmStorage,
        IUserPictureService userPictureService,
        INameFormatService nameFormatService,
        IExtensionsService extensionsService,
        INavigationService navigationService,
        ISchedulerProvider schedulerProvider,
        ILocalizationService localizationService,
        ILoggerFactory loggerFactory,
        IAsserts asserts) {
        _logger = loggerFactory.Get<ChatParticipantsPageVm>();

        var selectedChatVm = sharedVmStorage.Get<SelectedChatVm>();

        // Passing true emits the current SearchText at once, so a filter exists before any typing.
        // Null or empty text lets every item through. Otherwise name or number must contain the
        // text, ignoring case in the current culture; "ann" matches "Anna".
        var searchFilter = this
            .WhenValueChanged(item => item.SearchText, true)
            .Select<string, Func<ChatParticipantItem, bool>>(searchText => {
                if (string.IsNullOrEmpty(searchText))
                    return (ChatParticipantItem _) => true;

                return (ChatParticipantItem item) =>
                    item.Name.Contains(searchText, StringComparison.CurrentCultureIgnoreCase) ||
                    item.Number.Contains(searchText, StringComparison.CurrentCultureIgnoreCase);
            });

        // Only a change of profile guid starts a new inner list, so repeated infos for the same
        // profile don't rebuild the items.
        var chatInfoChanges = selectedChatVm.ArgsAndInfoStream
            .SelectNotNull(x => x.Item1?.ProfileGuid)
            .DistinctUntilChanged();

        // For each profile, participant snapshots of that profile only become changesets keyed by
        // Id. A participant already listed keeps its ChatParticipantItem and gets Update, while
        // removed items are disposed. SwitchChangeSet drops the old profile's items when the guid
        // changes.
        var itemsStream = chatInfoChanges
            .Select(profileGuid => ((IObservable<IEnumerable<ChatParticipant>>)selectedChatVm.ArgsAndInfoStream
                .Where(x => x.Item1?.ProfileGuid == profileGuid)
                .SelectNotNull(x => x.Item2?.ActiveParticipants)
                .DistinctUntilChanged())
                .ToChangeSetStream(x => x.Id)
                .TransformWithInlineUpdate(participant =>
                        new ChatParticipantItem(profileGuid, participant, userPictureService, nameFormatService,
                            extensionsService, localizationService, schedulerProvider),
                    (item, participant) => item.Update(participant))
                .DisposeMany())
            .SwitchChangeSet()
            .Filter(searchFilter)
            .Do(_ => asserts.AssertMainThread())
            .Bind(out _items);

        // _items exists from construction but fills only while activated, because nothing
        // subscribes to the pipeline before this.
        this.WhenActivated(subscriptions => {
            itemsStream
                .Subscribe()
                .DisposeWith(subscriptions);

            // A null chat info counts as not allowed to add participants.
            selectedChatVm.ChatInfoStream
                .Select(chatInfo => chatInfo?.CanAddParticipants ?? false)
                .DistinctUntilChanged()
                .ToPropertyEx(this, vm => vm.CanAddParticipants, initialValue: false);
        });

        // _items holds only items passing the search filter, so the contacts handed over are those
        // currently shown. Items without a Contact are skipped.
        SelectParticipants = ReactiveCommand.CreateFromObservable(() =>
            selectedChatVm.ArgsAndInfoStream.Take(1)
                .Do(argsAndInfo => {
                    // Without args the command completes without navigating.
                    if (argsAndInfo.Item1 == null) return;

                    navigationService.NavigateToChatSelectParticipantsPage(
                        argsAndInfo.Item1.ProfileGuid,
                        argsAndInfo.Item1.ChatId,
                        _items.SelectNotNull(item => item.Contact).ToImmutableArray());
                })
                .Select(_ => Unit.Default));

        // Sends no additions and the item's Id as the single removal. A failure is logged and the
        // execution completes instead of erroring.
        RemoveParticipant = ReactiveCommand.CreateFromObservable((ChatParticipantItem item) =>
            selectedChatVm.ArgsAndInfoStream.Take(1)
                .SwitchMap(argsAndInfo => argsAndInfo.Item1 is { } args
                    ? chatService
                        .ChangeParticipants(args.ProfileGuid, args.ChatId, [], [item.Id])
                    : Observable.Empty<Unit>())
                .OnErrorComplete(e => _logger.Error(e, "Failed to remove participant")));

        // Uses the profile guid stored on the item, not the selected chat's args.
        OpenContactPage = ReactiveCommand.Create((ChatParticipantItem item) =>
            navigationService.NavigateToContactPage(item.ProfileGuid, item.Participant));
    }
}
