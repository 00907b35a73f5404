/*
 * Drives a panel page that lists agents. When the selected navigation item changes, the page
 * switches to the matching stream of agent providers, merges their data into one change set keyed
 * by number, sorts it by name and binds it into a read-only collection for the view. The agent
 * binding and the queue statistics property are subscribed only while the view model is active,
 * and both are disposed on deactivation. Commands let the view transfer or divert a dragged call
 * onto an agent row, dial a number, open an email client and create a chat, and errors from the
 * drop, email and chat commands are passed to the logger.
 */
using System;
using System.Collections.ObjectModel;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows.Input;
using _talraNo.Activation;
using _talraNo.Behaviors;
using _talraNo.Data.Chats;
using _talraNo.Data.Dialer;
using _talraNo.Data.Util;
using _talraNo.Platform;
using _talraNo.Telephony;
using DynamicData;
using DynamicData.Binding;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Serilog;

namespace _talraNo.Data.Panel.UI;

public class AllParticipantsPageVM : ReactiveObject, IActivatableViewModel
{
    /// <summary>
    /// Backing list that is changed only on the main scheduler, by the binding pipeline and the
    /// clearing step below, while Agents exposes it read-only to the view.
    /// </summary>
    private readonly ObservableCollectionExtended<AgentDataItem> _agents = new();
    private readonly ILogger _log;

    [ObservableAsProperty] public QueueStatisticItem QueueStatisticItem { get; }
    public string DropDataId = "ActiveCallInfoItem";

    public AllParticipantsPageVM(
        IQueueStatisticManager queueStatisticManager,
        ISchedulerProvider schedulerProvider,
        IPanelNavigationManager panelNavigationManager,
        ILocalConnectionService localConnectionService,
        IDialerModel dialerModel,
        IAppLauncher appLauncher,
        IAsserts asserts,
        ILoggerFactory loggerFactory,
        QueueAgentService queueAgentService,
        ICreateChatService createChatService,
        IAppWindowManager appWindowManager)
    {
        Agents = new ReadOnlyObservableCollection<AgentDataItem>(_agents);
        _log = loggerFactory.Get<HotKeyManagerImpl>();

        // A batch of more than 25 changes resets the collection instead of applying single moves,
        // the first load is always a reset, and updates are applied as remove plus add rather than
        // replace.
        var updater = new SortedObservableCollectionAdaptor<AgentDataItem, string>(
            new BindingOptions
            {
                UseReplaceForUpdates = false, ResetThreshold = 25, ResetOnFirstTimeLoad = true
            });

        // SwitchMap drops the previous selection's agent stream when a new navigation item
        // arrives, so only one source feeds the list at a time.
        var agentsBinding = panelNavigationManager.SelectedNavigationItemStream
            .ObserveOn(schedulerProvider.Single)
            .SwitchMap(selectedNavItem =>
            {
                IObservable<IChangeSet<IAgentItemProvider, string>> queueAgentsStream;

                // No selection, or any destination other than Call and AllQueue, gives an empty
                // change set, which the Where step below turns into a cleared list.
                if (selectedNavItem is null)
                {
                    queueAgentsStream = Observable.Return(ChangeSet<IAgentItemProvider, string>.Empty);
                }
                else if (selectedNavItem.Destination == PanelNavigationDestination.Call)
                {
                    //if user call item is selected, show combined list of AgentsData belongs to queues user belongs to
                    queueAgentsStream = queueAgentService.GetExtensionsStream();
                }
                else if (selectedNavItem.Destination == PanelNavigationDestination.AllQueue)
                {
                    // if All Queue Call item is selected, stream single list of AgentData. AgentsData belongs to all AllQueue configured
                    queueAgentsStream = queueAgentService.GetAllQueueAgentsStream();
                }
                else
                {
                    queueAgentsStream = Observable.Return(ChangeSet<IAgentItemProvider, string>.Empty);
                }

                // Captured once per switched stream, so the first batch after each navigation
                // change clears the rows left by the previous source before binding.
                var firstTime = true;

                // Each provider's DataStream becomes changes keyed by agent Number and is merged
                // with the others. The first 250 ms of changes are buffered into one batch, then
                // sorted by Name, with null sorting as an empty string, before the hop to the main
                // thread.
                return queueAgentsStream
                    .MergeManyChangeSets(x => x.DataStream.ToObservableChangeSet(a => a.Number))
                    .Do(_ => asserts.AssertSingleThread())
                    .BufferInitial(TimeSpan.FromMilliseconds(250), schedulerProvider.Single)
                    .SortBy(item => item.Name ?? string.Empty, SortDirection.Ascending,
                        SortOptimisations.ComparesImmutableValuesOnly)
                    .ObserveOn(schedulerProvider.Main)
                    .Where(changes =>
                    {
                        // An empty batch still clears the list but is filtered out so Bind never
                        // receives it. For example, selecting a non-queue item empties the grid.
                        var skip = changes.Count == 0;

                        if (skip || firstTime)
                        {
                            _agents.Clear();
                            firstTime = false;
                        }

                        return !skip;
                    })
                    .Bind(_agents, updater);
            });

        // Drops that are not on an agent row, or that carry no DragAndDropAction, do nothing.
        // Otherwise the dragged connection is transferred or diverted to that row's number.
        DropDataCommand = ReactiveCommand.CreateFromObservable<DataGridConsumerBehaviorResult, Unit>(droppedData =>
        {
            if (droppedData.RowContext is not AgentDataItem draggedOnItem)
                return Observable.Return(Unit.Default);

            if (droppedData.DroppedData is not DragAndDropAction dragAndDropAction)
                return Observable.Return(Unit.Default);

            return dragAndDropAction.Actions switch
            {
                DragAndDropActions.BlindTransfer => localConnectionService.Transfer(
                        dragAndDropAction.ActionData.ProfileGuid, dragAndDropAction.ActionData.Lc,
                        draggedOnItem.Number, false)
                    .OnErrorComplete(error => _log.Error(error, "Drag and Drop Transfer faild")),
                DragAndDropActions.Divert => localConnectionService.Divert(
                        dragAndDropAction.ActionData.ProfileGuid, dragAndDropAction.ActionData.Lc,
                        draggedOnItem.Number, false)
                    .OnErrorComplete(error => _log.Error(error, "Drag and Drop Divert faild")),
                _ => Observable.Return(Unit.Default)
            };
        });

        // Subscribing here rather than in the constructor means the agent list and statistics
        // update only while the view is active.
        this.WhenActivated(subscriptions =>
        {
            agentsBinding
                .Subscribe()
                .DisposeWith(subscriptions);

            queueStatisticManager.QueueStatisticStream
                .ObserveOn(schedulerProvider.Main)
                .ToPropertyEx(this, vm => vm.QueueStatisticItem)
                .DisposeWith(subscriptions);
        });

        MakeCall = ReactiveCommand.Create<(string number, string displayName)>(item =>
            dialerModel.MakeCall(item.number, item.displayName, null));

        // Exceptions from launching the email client are caught and logged, so the command
        // finishes normally instead of faulting.
        SendEmail = ReactiveCommand.CreateFromTask(async (AgentDataItem item) =>
        {
            try
            {
                await appLauncher.LaunchEmailClientAsync(item.Email);
            }
            catch (Exception e)
            {
                _log.Error(e, "Failed to open an email client");
            }
        });

        // After the chat is created, the active app window is brought to the front, and errors are
        // logged and end that execution.
        CreateChat = ReactiveCommand
            .CreateFromObservable<CreateChatParameters, Unit>(commandParameters =>
                createChatService
                    .CreateChat(commandParameters)
                    .Do(_ => { appWindowManager.BringToFrontActive(); })
                    .OnErrorComplete(e => _log.Error(e, "Failed to create a chat conversation")));
    }

    public ICommand DropDataCommand { get; set; }
    public ICommand CreateChat { get; }
    public ReactiveCommand<(string number, string displayName), Unit> MakeCall { get; }
    public ReactiveCommand<AgentDataItem, Unit> SendEmail { get; }
    public ViewModelActivator Activator { get; } = new();
    public ReadOnlyObservableCollection<AgentDataItem> Agents { get; }
}
