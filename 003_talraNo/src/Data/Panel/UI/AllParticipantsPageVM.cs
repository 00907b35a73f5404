/*
 * Builds a sorted agent list for a panel page and swaps its source each time a different
 * navigation item is selected. It also offers commands for dropping a call onto an agent row and
 * for setting the logged-in status of one or many queue agents. Item changes are merged and
 * buffered on the single scheduler, then sorted and bound on the main scheduler using the
 * extensions order setting. The list binding and the queue statistic property are subscribed only
 * while the view model is active, and are disposed on deactivation. A failed drop is logged, and
 * its localized message goes out through ErrorMessageStream.
 */
using DynamicData;
using DynamicData.Binding;
using ReactiveUI;
using Serilog;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Windows.Input;
using _talraNo.Behaviors;
using _talraNo.Data.Dialer;
using _talraNo.Data.Extensions;
using _talraNo.Data.Extensions.Enums;
using _talraNo.Data.Panel.UI.Extensions;
using _talraNo.Data.Queues;
using _talraNo.Data.Util;
using _talraNo.Data.Util.ReactiveUI;
using _talraNo.Data.Util.Wrappers;
using _talraNo.Telephony;
using _BRIVOLIA.Client.Util.Settings;
using _talraNo.Data.Settings;
using ISchedulerProvider = _talraNo.Data.Util.ISchedulerProvider;
using ISettingsService = _BRIVOLIA.Client.Util.Settings.ISettingsService;
using ReactiveUI.Fody.Helpers;

namespace _talraNo.Data.Panel.UI
{
    public class AllParticipantsPageVM : ReactiveObject, IActivatableViewModel
    {
        private readonly ILogger _logger;
        private readonly ISchedulerProvider _schedulerProvider;
        private readonly ILocalizationService _localizationService;
        private readonly IQueueSettingsService _queueSettingsService;
        /// <summary>
        /// Assigned by the SortAndBind out parameter in the constructor; it stays empty until
        /// agentsBinding is subscribed in WhenActivated.
        /// </summary>
        private readonly System.Collections.ObjectModel.ReadOnlyObservableCollection<AgentDataItem> _agents;
        private readonly QueueAgentService _queueAgentService;
        private readonly Subject<string> _errorMessageSubject = new();

        // Used for Drag and Drop Consumer Behaviors
        public string DropDataId = "ActiveCallInfoItem";

        public AllParticipantsPageVM(ILocalizationService localizationService,

            IQueueStatisticManager queueStatisticManager,
            ISchedulerProvider schedulerProvider,
            IPanelNavigationManager panelNavigationManager,
            ILocalConnectionService localConnectionService,
            IDialerModel dialerModel,
            IAsserts asserts, ILoggerFactory loggerFactory, IQueueSettingsService queueSettingsService, QueueAgentService queueAgentService,
            ISettingsService settingsService, ExtensionActionsVm extensionActionsVm)
        {
            _logger = loggerFactory.Get<AllParticipantsPageVM>();
            _schedulerProvider = schedulerProvider;
            _localizationService = localizationService;
            _queueSettingsService = queueSettingsService;
            _queueAgentService = queueAgentService;
            ExtensionActionsVm = extensionActionsVm;

            // Each selection builds a new inner changeset stream, and SwitchChangeSet removes the
            // previous stream's items, so going from AllQueue to AllCallsAndAgents replaces the
            // list rather than appending to it. BufferInitial batches the first 250 ms of changes
            // into one changeset, so the initial load reaches the UI in one batch. DisposeMany
            // disposes items as they are removed.
            var agentsBinding = panelNavigationManager.SelectedNavigationItemStream.ObserveOn(schedulerProvider.Single).Select(selectedNavItem =>

                GetAgents(selectedNavItem?.Destination)
                    .MergeManyChangeSets(x => x.DataStream.ToObservableChangeSet(a => a.Number).ObserveOn(schedulerProvider.Single))
                    .Do(_ => asserts.AssertSingleThread())
                    .BufferInitial(TimeSpan.FromMilliseconds(250),
                        schedulerProvider.Single)
                    .DisposeMany())
                .SwitchChangeSet()
                .ObserveOn(schedulerProvider.Main)
                .SortAndBind(out _agents, settingsService.Get(SettingsRegistry.ExtensionsOrder).Select<ItemSortOrder, IComparer<AgentDataItem>>(sortOrder =>
                {
                    // The comparer comes from the settings stream, so changing the order setting
                    // re-sorts the bound list without rebuilding the source. Under NameAscending,
                    // two agents with the same name are ordered by Number.
                    return sortOrder switch
                    {
                        ItemSortOrder.NumberAscending => OrderedComparer<AgentDataItem>.OrderBy(item => item.Number),
                        ItemSortOrder.NameAscending => OrderedComparer<AgentDataItem>.OrderBy(item => item.Name).ThenBy(item => item.Number),
                        _ => throw new ArgumentOutOfRangeException(nameof(sortOrder), sortOrder, null)
                    };
                }), new SortAndBindOptions
                {
                    UseReplaceForUpdates = false,
                    Scheduler = schedulerProvider.Main,
                });

            DropDataCommand = ReactiveCommand.CreateFromObservable<DataGridConsumerBehaviorResult, Unit>(droppedDataPayload =>
            {
                // The drop is acted on only when the row is an agent and the payload is a
                // DragAndDropAction. Any other drop yields a single Unit and does nothing.
                if (droppedDataPayload.RowContext is AgentDataItem agent && droppedDataPayload.DroppedData is DragAndDropAction action)
                {
                    return action.HandleActiveCallDropAction(agent.Number, _logger, localConnectionService, dialerModel)
                        .ObserveOn(_schedulerProvider.Main)
                        .OnErrorComplete<Unit>(ex =>
                        {
                            _logger.Error(ex, "Drop operation failed for {Action}", action.Actions);
                            _errorMessageSubject.OnNext(_localizationService.GetString("t_DropFailed/Text"));
                        });
                }
                return Observable.Return(Unit.Default);
            });
            
            SetAgentLogStatusCommand = ReactiveCommand.CreateFromObservable<LogAgentSetStatusRequest, Unit>(commandParameter =>
            {
                // Errors are handled by the UnwrapAsUnit callback, which logs them.
                return _queueSettingsService.SetLoggedInStatus(commandParameter.ProfileGuid, commandParameter.QueueId, commandParameter.AgentId, commandParameter.IsLoggedIn)
                    .UnwrapAsUnit(ex =>
                    {
                        _logger.Error(ex, "Failed to set agent log in status.");
                    });
            });

            SetAllAgentsLogStatusCommand = ReactiveCommand.CreateFromObservable<IReadOnlyCollection<LogAgentSetStatusRequest>, Unit>(commandParameters =>
            {
                // One SetLoggedInStatus request is created per item, and Zip combines them, so the
                // command yields a Unit once every request has produced a value.
                return commandParameters.Select(commandParameter =>
                    {
                        return _queueSettingsService.SetLoggedInStatus(commandParameter.ProfileGuid, commandParameter.QueueId, commandParameter.AgentId, commandParameter.IsLoggedIn)
                            .UnwrapAsUnit(ex =>
                            {
                                _logger.Error(ex, "Failed to set agent log in status.");
                            });
                    }).Zip()
                    .SelectUnit();
            });

            // Ties ExtensionActionsVm's activation to this view model's activation.
            this.CoActivate(ExtensionActionsVm);

            this.WhenActivated(subscriptions =>
            {
                agentsBinding.Subscribe().DisposeWith(subscriptions);
                // QueueStatisticItem stays null until the statistic stream emits its first value.
                queueStatisticManager.QueueStatisticStream.ObserveOn(schedulerProvider.Main).ToPropertyEx(this, vm => vm.QueueStatisticItem).DisposeWith(subscriptions);
            });
        }

        public ICommand DropDataCommand { get; set; }
        public ICommand SetAgentLogStatusCommand { get; }
        public ICommand SetAllAgentsLogStatusCommand { get; }

        public IObservable<string> ErrorMessageStream => _errorMessageSubject;

        [ObservableAsProperty]
        public QueueStatisticItem? QueueStatisticItem { get; }
        
        public ExtensionActionsVm ExtensionActionsVm { get; set; }

        public ReadOnlyObservableCollection<AgentDataItem> Agents => _agents;

        /// <summary>
        /// Chooses the agent source for a navigation destination. A null or unlisted destination
        /// yields a single empty changeset, so switching to it clears the list.
        /// </summary>
        private IObservable<IChangeSet<IAgentItemProvider, string>> GetAgents(PanelNavigationDestination? destination)
        {
            return destination switch
            {
                PanelNavigationDestination.AllQueue => _queueAgentService.GetAllQueueAgentsStream(),
                PanelNavigationDestination.AllCallsAndAgents => _queueAgentService.GetExtensionsStream(),
                _ => Observable.Return(ChangeSet<IAgentItemProvider, string>.Empty)
            };
        }

        public ViewModelActivator Activator { get; } = new();
    }
}
