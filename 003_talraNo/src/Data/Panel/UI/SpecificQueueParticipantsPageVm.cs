/*
 * Builds the list of agent rows for the queue selected in the panel, along with that queue's
 * statistics and a command that toggles an agent's logged-in state. The constructor chains the
 * active profile, its connected session, the selected navigation item, that queue and its agents.
 * At each level the previous inner stream is switched out, so only the latest profile, session and
 * queue feed the list. ToChangeSet turns each agent into a live row keyed by agent id, and the
 * rows are sorted and bound on the main scheduler. The pipeline only runs while the view model is
 * activated.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using DynamicData;
using DynamicData.Binding;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Serilog;
using MyPhone;
using _talraNo.Data.Chats;
using _talraNo.Data.Contacts;
using _talraNo.Data.Extensions;
using _talraNo.Data.Extensions.Enums;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Network.MyPhone.State;
using _talraNo.Data.Network.MyPhone.State.Queues;
using _talraNo.Data.Profiles;
using _talraNo.Data.Queues;
using _talraNo.Data.Settings;
using _talraNo.Data.Util;
using _talraNo.Data.Util.ReactiveUI;
using _talraNo.Data.Util.Wrappers;
using _BRIVOLIA.Client.Util.Settings;

namespace _talraNo.Data.Panel.UI;

#pragma warning disable CA1720
public class SpecificQueueParticipantsPageVm : ReactiveObject, IActivatableViewModel
{
    private readonly INameFormatService _nameFormatService;
    private readonly IExtensionsService _extService;
    private readonly ILogger _logger;

    /// <summary>
    /// Assigned by SortAndBind during construction, but stays empty until agentsBinding is
    /// subscribed on activation.
    /// </summary>
    private readonly ReadOnlyObservableCollection<QueueAgentStatusItem> _agents;
    public ReadOnlyObservableCollection<QueueAgentStatusItem> Agents => _agents;

    public string DropDataId { get; } = "ActiveCallInfoItem";

    /// <summary>
    /// Set through ToPropertyEx while activated, and null until the statistics stream first emits.
    /// </summary>
    [ObservableAsProperty] public QueueStatisticItem? QueueStatisticItem { get; }
    public ViewModelActivator Activator { get; } = new();

    public ReactiveCommand<QueueAgentStatusItem, Unit> ChangeAgentStatus { get; }

    public ExtensionActionsVm ExtensionActionsVm { get; }

    public SpecificQueueParticipantsPageVm(IQueueStatisticManager queueStatisticManager, ISchedulerProvider schedulerProvider,
        IPanelNavigationManager panelNavigationManager, IProfileRegistry profileRegistry, IMyPhoneManager myPhoneManager,
        INameFormatService nameFormatService, IExtensionsService extService, IAsserts asserts,
        IQueueSettingsService queuesService, IChatService chatService, _talraNo.Data.Util.ILoggerFactory loggerFactory, _BRIVOLIA.Client.Util.Settings.ISettingsService settingsService, ExtensionActionsVm extensionActionsVm)
    {
        _nameFormatService = nameFormatService;
        _extService = extService;
        _logger = loggerFactory.Get<SpecificQueueParticipantsPageVm>();

        ExtensionActionsVm = extensionActionsVm;

        // Cold until subscribed in WhenActivated, and deactivation disposes the whole chain. The
        // sort setting picks a comparer: NumberAscending orders by Number then AgentId, and
        // NameAscending by Name, Number, then AgentId. Any other value throws. With
        // UseReplaceForUpdates off, an updated row is removed and reinserted so it lands in its
        // new sorted place. A batch above 25 changes resets the collection instead of applying
        // each change.
        var agentsBinding = profileRegistry.GetActiveProfileGuidStream()
            .Select(profileGuid =>
            {
                // An empty change set for a missing profile makes the downstream switch drop the
                // previous profile's rows.
                if (profileGuid == null)
                {
                    asserts.AssertMainThread();
                    return Observable.Return(ChangeSet<QueueAgentStatusItem, int>.Empty);
                }

                // Shared by every agent row of this profile: Replay(1).RefCount keeps one upstream
                // subscription and hands late subscribers the last value. DistinctUntilChanged
                // stops repeated values from rebuilding rows.
                var hasProviderStream = chatService.GetChatProvidersStream(profileGuid)
                    .Select(providers => providers.Count > 0)
                    .Replay(1)
                    .RefCount()
                    .DistinctUntilChanged();

                return myPhoneManager
                    .ConnectedSessionOrNullStream(profileGuid)
                    .Select(session =>
                    {
                        if (session == null)
                        {
                            return Observable.Return(ChangeSet<QueueAgentStatusItem, int>.Empty);
                        }

                        // Same sharing pattern as hasProviderStream, scoped to this session's own
                        // number, which feeds the call and chat sources of each row.
                        var myNumberStream = session.State.MyInfoStream
                            .Select(info => info.Number)
                            .Replay(1)
                            .RefCount()
                            .DistinctUntilChanged();

                        // Factory that MergeManyChangeSets calls once per agent in the selected
                        // queue, producing that agent's single-row change set.
                        Func<IAgent, IObservable<IChangeSet<QueueAgentStatusItem, int>>> createAgentsChangeSet = agent =>
                            ToChangeSet(profileGuid, agent, myNumberStream, hasProviderStream);

                        // Selecting another item disposes the previous queue watch. Each queue
                        // that is emitted replaces the agent source, whose per-agent row streams
                        // are merged, and DisposeMany disposes rows that are removed.
                        return panelNavigationManager.SelectedNavigationItemStream
                            .SwitchMap(navItem =>
                            {
                                // With no selection, no queue is emitted, so no new agent source
                                // is switched in.
                                if (navItem == null)
                                {
                                    asserts.AssertMainThread();
                                    return Observable.Empty<IQueue>();
                                }

                                // Emits the queue registered under the selected item's id as the
                                // registry changes.
                                return session.State.QueuesRegistry.Queues.WatchValue(navItem.Id);
                            })
                            .Select(queue => queue.Agents
                                .Connect()
                                .MergeManyChangeSets(createAgentsChangeSet)
                                .DisposeMany())
                            .SwitchChangeSet();
                    })
                    .SwitchChangeSet();
            })
            .SwitchChangeSet()
            .ObserveOn(schedulerProvider.Main)
            .SortAndBind(out _agents,
                settingsService.Get(SettingsRegistry.ExtensionsOrder)
                    .Select<ItemSortOrder, IComparer<QueueAgentStatusItem>>(sortOrder => sortOrder switch
                    {
                        ItemSortOrder.NumberAscending => OrderedComparer<QueueAgentStatusItem>
                            .OrderBy(static item => item.Number)
                            .ThenBy(static item => item.AgentId),
                        ItemSortOrder.NameAscending => OrderedComparer<QueueAgentStatusItem>.OrderBy(static item => item.Name)
                            .ThenBy(static item => item.Number)
                            .ThenBy(static item => item.AgentId),
                        _ => throw new ArgumentOutOfRangeException(nameof(sortOrder), sortOrder, null)
                    }),
                new SortAndBindOptions { UseReplaceForUpdates = false, ResetThreshold = 25 });
        
        // Sends the opposite of the row's current QueueState, so a logged-in agent is asked to log
        // out and vice versa. Failures go to the handler given to UnwrapAsUnit, which logs them.
        ChangeAgentStatus = ReactiveCommand.CreateFromObservable<QueueAgentStatusItem, Unit>(item => queuesService.SetLoggedInStatus(item.ProfileGuid, item.QueueId, item.AgentId, !item.QueueState)
                .UnwrapAsUnit(ex => _logger.Error(ex, "Failed to change agent status")));

        this.CoActivate(ExtensionActionsVm);
        this.WhenActivated(subscriptions =>
        {
            // Subscribing here is what fills Agents.
            agentsBinding
                .Subscribe()
                .DisposeWith(subscriptions);

            // Marshalled to the main scheduler before the bound property is set.
            queueStatisticManager.QueueStatisticStream
                .ObserveOn(schedulerProvider.Main)
                .ToPropertyEx(this, vm => vm.QueueStatisticItem)
                .DisposeWith(subscriptions);
        });
    }

    /// <summary>
    /// Returns a one-item change set for the agent, keyed by agent.Id, so each rebuilt row reaches
    /// the list as an update of the same key.
    /// </summary>
    private IObservable<IChangeSet<QueueAgentStatusItem, int>> ToChangeSet(string profileGuid, IAgent agent, IObservable<string> myNumberStream,
        IObservable<bool> hasProviderStream)
    {
        // Shared between the status lookup and the CombineLatest below, so one extension lookup
        // serves both.
        var extStream = _extService.GetExtensionByNumberStream(profileGuid, agent.Number)
            .Replay(1)
            .RefCount();

        // With no extension the status is null, which the row turns into an empty StatusTitle.
        var statusStream = extStream
            .SwitchMap(ext => ext != null ? _extService.GetExtensionSimpleTextStatusStream(profileGuid, ext) : Observable.Return(default(string)));

        // Emits nothing until all seven streams have produced a value. After that, a change in any
        // of them rebuilds the whole row.
        return _nameFormatService.IsFamilyNameFirstStream.CombineLatest(agent.InfoStream, extStream, statusStream, agent.StatisticsStream, myNumberStream, hasProviderStream,
                (isFamilyNameFirst, info, ext, status, stat, myNumber, hasProvider) =>
                {
                    // Without an extension the status type falls back to its default value, and
                    // both communication sources are empty.
                    var queueState = ext != null ? _extService.GetExtStatusType(ext) : default;
                    var chatCommFieldSource = ext != null ? ChatContextCommunicationSource.Create(ext, myNumber) : ChatContextCommunicationSource.Empty();

                    // Formatted once here for the call source; the row's Name field is formatted
                    // the same way.
                    var name = Name.FormatName(isFamilyNameFirst, info.FirstName, info.LastName);
                    var commFieldSource = ext != null ? CallContextCommunicationSource.Create(ext, myNumber, name) : CallContextCommunicationSource.Empty();

                    // LastCall is the last log-in time when logged in and the last log-out time
                    // otherwise. AbandonedCalls adds refusals and expirations, for example 3
                    // refused plus 2 expired gives 5. Without statistics, HasStat is false and the
                    // statistic fields are null.
                    return new QueueAgentStatusItem(
                        ProfileGuid: profileGuid,
                        QueueId: agent.QueueId,
                        AgentId: agent.Id,
                        Name: Name.FormatName(isFamilyNameFirst, info.FirstName, info.LastName),
                        Number: info.Number,
                        Email: ext?.Email ?? string.Empty,
                        ExtStatusType: queueState,
                        StatusTitle: status ?? string.Empty,
                        QueueState: info.LoggedIn,
                        HasStat: stat != null,
                        LastCall: info.LoggedIn ? stat?.LastLogInUtc : stat?.LastLogOutUtc,
                        TotalAgentTime: stat?.TotalTalkTime,
                        AnsweredCalls: stat?.TotalCallsServiced,
                        AbandonedCalls: stat != null ? stat.TotalTimesRefused + stat.TotalTimesCallExpired : null,
                        CallContextCommunicationSource: commFieldSource,
                        ChatContextCommunicationSource: chatCommFieldSource,
                        HasProvider: hasProvider);
                })
            .ToObservableChangeSet<QueueAgentStatusItem, int>(_ => agent.Id);
    }
}
