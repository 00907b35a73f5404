/*
 * Keeps a name-sorted, read-only list of agent rows for the queue chosen in the panel navigation,
 * rebuilt when the active profile, its connected phone session or the selected navigation item
 * changes. On activation, nested SwitchMap calls drop the previous inner subscription at each
 * level, so only the latest profile, session and queue feed the list, and a null at any level
 * clears it. ToChangeSet rebuilds each agent's row from name order, agent info, extension,
 * statistics, own number and chat-provider presence; the rows are then sorted and bound on the
 * main scheduler. The queue statistic is exposed as a property, and commands act on a row or
 * number: status change, call, email and chat.
 */
using System.Collections.ObjectModel;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows.Input;
using _talraNo.Data.Chats;
using _talraNo.Data.Contacts;
using _talraNo.Data.Dialer;
using _talraNo.Data.Extensions;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Network.MyPhone.Notifications;
using _talraNo.Data.Network.MyPhone.State;
using _talraNo.Data.Network.MyPhone.State.Queues;
using _talraNo.Data.Profiles;
using _talraNo.Data.Queues;
using _talraNo.Data.Util;
using _talraNo.Platform;
using DynamicData;
using DynamicData.Binding;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Serilog;
using System.Reactive.Concurrency;

namespace _talraNo.Data.Panel.UI;

public class SpecificQueueParticipantsPageVm : ReactiveObject, IActivatableViewModel
{
    private readonly INameFormatService _nameFormatService;
    private readonly IExtensionsService _extService;
    private readonly ILogger _logger;
    /// <summary>
    /// Shared by every Bind below; with ResetThreshold 25, a change set larger than 25 changes
    /// resets the collection instead of applying the changes one by one.
    /// </summary>
    private readonly SortedObservableCollectionAdaptor<QueueAgentStatusItem, int> _adapter;
    /// <summary>
    /// Backing list for Agents; it is cleared and bound only after AssertMainThread or
    /// ObserveOn(schedulerProvider.Main).
    /// </summary>
    private readonly ObservableCollectionExtended<QueueAgentStatusItem> _agents = new();

    public string DropDataId = "ActiveCallInfoItem";

    public ViewModelActivator Activator { get; } = new();

    public SpecificQueueParticipantsPageVm(
        IQueueStatisticManager queueStatisticManager,
        ISchedulerProvider schedulerProvider,
        IPanelNavigationManager panelNavigationManager,
        IProfileRegistry profileRegistry,
        IMyPhoneManager myPhoneManager,
        INameFormatService nameFormatService,
        IExtensionsService extService,
        IDialerModel dialerModel,
        IAppLauncher appLauncher,
        IAsserts asserts,
        ICreateChatService createChatService,
        IQueuesService queuesService,
        IChatService chatService,
        ILoggerFactory loggerFactory, 
        IAppWindowManager appWindowManager)
    {
        _nameFormatService = nameFormatService;
        _extService = extService;
        _logger = loggerFactory.Get<SpecificQueueParticipantsPageVm>();

        // Wraps _agents once, so later clears and bound changes show through Agents without
        // reassigning the property.
        Agents = new ReadOnlyObservableCollection<QueueAgentStatusItem>(_agents);

        _adapter = new SortedObservableCollectionAdaptor<QueueAgentStatusItem, int>(new BindingOptions
        {
            ResetOnFirstTimeLoad = true,
            UseReplaceForUpdates = false,
            ResetThreshold = 25
        });

        this.WhenActivated(subscriptions =>
        {
            profileRegistry.GetActiveProfileStreamGuid()
                .SwitchMap(profileGuid =>
                {
                    // With no active profile there is nothing to show: rows from the previous
                    // profile are cleared and the empty observable ends this branch.
                    if (profileGuid == null)
                    {
                        asserts.AssertMainThread();
                        _agents.Clear();

                        return Observable.Empty<Unit>();
                    }

                    // Replay(1).RefCount() shares one provider subscription among all agents' row
                    // streams and hands late subscribers the latest value; DistinctUntilChanged
                    // skips repeats, so going from 1 to 2 providers (true to true) rebuilds no
                    // rows.
                    var hasProviderStream = chatService.GetChatProvidersStream(profileGuid)
                        .Select(providers => providers.Count > 0)
                        .Replay(1)
                        .RefCount()
                        .DistinctUntilChanged();

                    return myPhoneManager.ConnectedSessionOrNullStream(profileGuid)
                        .SwitchMap(session =>
                        {
                            // A disconnected session (null) clears the rows, just as a missing
                            // profile does.
                            if (session == null)
                            {
                                asserts.AssertMainThread();
                                _agents.Clear();

                                return Observable.Empty<Unit>();
                            }

                            // Shared and de-duplicated like hasProviderStream, so every agent row
                            // uses the same own-number value.
                            var myNumberStream = session.State.MyInfoStream
                                .Select(info => info.Number)
                                .Replay(1)
                                .RefCount()
                                .DistinctUntilChanged();

                            return panelNavigationManager.SelectedNavigationItemStream
                                .SwitchMap(navItem =>
                                {
                                    if (navItem == null)
                                    {
                                        asserts.AssertMainThread();
                                        _agents.Clear();

                                        return Observable.Empty<IQueue>();
                                    }

                                    // The navigation item's Id is the key looked up in the
                                    // session's queue registry; the queue emitted for it drives
                                    // the next SwitchMap.
                                    return session.State.QueuesRegistry.Queues.WatchValue(navItem.Id);
                                })
                                .SwitchMap(queue =>
                                {
                                    // Created anew for each queue, so the first change set of a
                                    // newly selected queue first clears the rows left by the
                                    // previous queue.
                                    var firstTime = true;

                                    // Each agent contributes its own keyed change set; these are
                                    // merged, then sorted by Name ascending, with 100 passed to
                                    // SortBy as its reset threshold.
                                    return queue.Agents.Connect()
                                        .MergeManyChangeSets(agent => ToChangeSet(
                                            profileGuid,
                                            agent,
                                            myNumberStream,
                                            hasProviderStream))
                                        .SortBy(item => item.Name, SortDirection.Ascending, SortOptimisations.ComparesImmutableValuesOnly, 100)
                                        .ObserveOn(schedulerProvider.Main)
                                        .Do(changes =>
                                        {
                                            // Runs after ObserveOn, so the clear happens on the
                                            // main thread right before Bind applies the first
                                            // sorted batch.
                                            if (firstTime)
                                            {
                                                asserts.AssertMainThread();
                                                _agents.Clear();
                                                firstTime = false;
                                            }
                                        })
                                        .Bind(
                                            _agents,
                                            _adapter)
                                        .Select(_ => Unit.Default);
                                });
                        });
                })
                .Subscribe()
                .DisposeWith(subscriptions);

            // The latest statistic is marshalled to the main scheduler and surfaces through the
            // generated QueueStatisticItem property.
            queueStatisticManager.QueueStatisticStream
                .ObserveOn(schedulerProvider.Main)
                .ToPropertyEx(this, vm => vm.QueueStatisticItem)
                .DisposeWith(subscriptions);
        });

        // A row whose QueueState is true sends Online, otherwise Paused; the error handler logs
        // the failure.
        ChangeAgentStatus = ReactiveCommand.CreateFromObservable<QueueAgentStatusItem, Unit>(
            item => queuesService
                .SetLoginStatus(item.ProfileGuid, item.QueueId, item.AgentId, item.QueueState
                    ? QueueLoginStatus.Online
                    : QueueLoginStatus.Paused)
                .OnErrorComplete(e => _logger.Error(e, "Failed to change agent status")));

        // Takes a profile/number pair rather than a row, so it can be invoked for any number.
        MakeCall = ReactiveCommand.Create<(string ProfileGuid, string Number)>(item =>
            dialerModel.MakeCall(item.ProfileGuid, item.Number));

        SendEmail = ReactiveCommand.CreateFromTask<QueueAgentStatusItem>(async item =>
        {
            try
            {
                // Exceptions from launching the client are caught and logged here rather than
                // passed on to the command.
                await appLauncher.LaunchEmailClientAsync(item.Email);
            }
            catch (Exception e)
            {
                _logger.Error(e, "Failed to open an email client");
            }
        });

        // Each value from CreateChat brings the active app window to the front; failures are
        // logged by the error handler.
        CreateChat = ReactiveCommand.CreateFromObservable<CreateChatParameters, Unit>(
            commandParameters => createChatService.CreateChat(commandParameters)
                .Do(_ => appWindowManager.BringToFrontActive())
                .OnErrorComplete(e => _logger.Error(e, "Failed to create a chat conversation")));
    }

    public ReadOnlyObservableCollection<QueueAgentStatusItem> Agents { get; set; }

    [ObservableAsProperty]
    public QueueStatisticItem? QueueStatisticItem { get; }

    public ICommand CreateChat { get; }

    public ReactiveCommand<QueueAgentStatusItem, Unit> ChangeAgentStatus { get; }

    public ReactiveCommand<(string ProfileGuid, string Number), Unit> MakeCall { get; }

    public ReactiveCommand<QueueAgentStatusItem, Unit> SendEmail { get; }

    /// <summary>
    /// Builds one agent's row stream: CombineLatest waits until all six inputs have produced a
    /// value, then rebuilds the whole row whenever any of them changes. Keying the change set by
    /// agent.Id turns each new row into an update of that agent's entry, not a second entry.
    /// </summary>
    private IObservable<IChangeSet<QueueAgentStatusItem, int>> ToChangeSet(
        string profileGuid,
        IAgent agent,
        IObservable<string> myNumberStream,
        IObservable<bool> hasProviderStream)
    {
        return _nameFormatService.IsFamilyNameFirstStream.CombineLatest(
                agent.InfoStream,
                _extService.GetExtensionByNumberStream(profileGuid, agent.Number),
                agent.StatisticsStream,
                myNumberStream,
                hasProviderStream,
                (isFamilyNameFirst, info, ext, stat, myNumber, hasProvider) =>
                {
                    // An agent without a matching extension gets status None and empty chat and
                    // call sources, and its Email falls back to an empty string below.
                    var extType = ext != null
                        ? _extService.GetExtStatusType(ext)
                        : ExtensionStatusType.None;

                    var chatContextCommunicationSource = ext != null
                        ? ChatContextCommunicationSource.Create(
                            ext,
                            myNumber)
                        : ChatContextCommunicationSource.Empty();

                    // The order follows isFamilyNameFirst, and the same fullName is used for the
                    // call source and for sorting.
                    var fullName = Name.FormatName(
                        isFamilyNameFirst,
                        info.FirstName,
                        info.LastName);

                    var callContextCommunicationSource = ext != null
                        ? CallContextCommunicationSource.Create(
                            ext,
                            myNumber,
                            fullName)
                        : CallContextCommunicationSource.Empty();
                    // The time shown depends on login state: a logged-in agent gets LastLogInUtc,
                    // a logged-out one LastLogOutUtc; with no statistics, all statistic fields are
                    // null.
                    return new QueueAgentStatusItem(
                        profileGuid,
                        agent.QueueId,
                        agent.Id,
                        fullName,
                        info.Number,
                        ext?.Email ?? string.Empty,
                        extType,
                        info.LoggedIn,
                        stat != null!,
                        info.LoggedIn
                            ? stat?.LastLogInUtc
                            : stat?.LastLogOutUtc,
                        stat?.TotalTalkTime,
                        stat?.TotalCallsServiced,
                        stat?.TotalTimesRefused,
                        callContextCommunicationSource,
                        chatContextCommunicationSource,
                        hasProvider);
                })
            .ToObservableChangeSet(_ => agent.Id);
    }
}
