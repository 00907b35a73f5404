/*
 * Exposes the panel's list of active calls to the UI, along with the commands that act on them.
 * The constructor flattens each call's data stream from ActiveCallsHandler into one list sorted by
 * start time and binds it on the main scheduler. That pipeline only runs while the view model is
 * activated. The call commands forward an ActiveCallAction or Destination to the local connection
 * service. GetContextMenuItems works out a call's available actions against its profile's
 * connected session, and GetDragAndDropActions reduces those actions to a single drag-and-drop
 * choice.
 */
using System; 
using System.Collections.Generic; 
using System.Collections.ObjectModel; 
using System.Linq; 
using System.Reactive.Concurrency; 
using System.Reactive.Disposables; 
using System.Reactive.Linq; 
using System.Windows.Input; 
using _talraNo.Data.Contacts; 
using _talraNo.Data.Network.MyPhone; 
using _talraNo.Data.Util; 
using DynamicData;
using DynamicData.Binding; 
using DynamicData.Kernel; 
using MyPhone.Notifications; 
using ReactiveUI; 
using Microsoft.UI.Xaml.Controls; 


namespace _talraNo.Data.Panel.UI
{
    public class ActiveCallsVM : ReactiveObject, IActivatableViewModel
    {
        /// <summary>
        /// Bound output of the pipeline built in the constructor: Bind creates it there, but it
        /// only fills once activation starts the subscription.
        /// </summary>
        private readonly ReadOnlyObservableCollection<ActiveCallInfoItem> _calls;
        private readonly ActiveCallsHandler _handler;
        private readonly IMyPhoneManager _myPhoneMgr;
        private readonly ISchedulerProvider _schedulerProvider;
        private readonly IPanelNavigationManager _panelNavigationManager;

        public ViewModelActivator Activator { get; } = new();

        public ActiveCallsVM(ActiveCallsHandler handler,
            ISchedulerProvider schedulerProvider,
            Telephony.ILocalConnectionService localConnectionService,
            IMyPhoneManager myPhoneMgr,
            IPanelNavigationManager panelNavigationManager)

            {
            _handler = handler;
            _myPhoneMgr = myPhoneMgr;
            _schedulerProvider = schedulerProvider;
            _panelNavigationManager = panelNavigationManager;
            // Each active call contributes its own items, keyed by Id, and these merge into one
            // flat change set. The sort puts the oldest StartedAt first, and
            // ComparesImmutableValuesOnly relies on an item's StartedAt never changing.
            // ObserveOn(Main) comes before Bind so the bound collection only changes on the main
            // thread. A change set larger than 25 items resets the collection instead of applying
            // each change.
            var itemsStream = handler.ActiveCalls
                .Connect()
                .MergeManyChangeSets(activeCall => activeCall.DataStream.ToObservableChangeSet(x => x.Id)) 
                .SortBy(item => item.StartedAt, SortDirection.Ascending, SortOptimisations.ComparesImmutableValuesOnly) 
                .ObserveOn(schedulerProvider.Main)
                .Bind(out _calls, new BindingOptions(25, false, true));
            
            // The stream is subscribed on activation and disposed on deactivation, so ActiveCalls
            // stops updating while the view is inactive; errors end the stream without surfacing.
            this.WhenActivated(subscriptions =>
            {
                itemsStream
                    .OnErrorComplete(e =>
                    {
                    })
                    .Subscribe()
                    .DisposeWith(subscriptions);
            });

            // Each command forwards the action's ProfileGuid and call, or its Id, to the local
            // connection service. Most append OnErrorComplete, so a failed request just ends that
            // execution instead of being reported through the command's ThrownExceptions.
            Drop = ReactiveCommand.CreateFromObservable((ActiveCallAction action) => localConnectionService.Drop(action.ProfileGuid, action.Lc.Id, Telephony.RejectAction.Terminate)
                .OnErrorComplete());
            Pickup = ReactiveCommand.CreateFromObservable((ActiveCallAction action) => localConnectionService.PickUp(action.ProfileGuid, action.Lc)
                .OnErrorComplete());
            // BargeIn, Listen and Whisper share one service call and differ only in the
            // BargeInMode passed.
            BargeIn = ReactiveCommand.CreateFromObservable((ActiveCallAction action) => localConnectionService.BargeIn(action.ProfileGuid, action.Lc.Id, Telephony.BargeInMode.BargeIn)
                .OnErrorComplete());
            Listen = ReactiveCommand.CreateFromObservable((ActiveCallAction action) => localConnectionService.BargeIn(action.ProfileGuid, action.Lc.Id, Telephony.BargeInMode.Listen)
                .OnErrorComplete());
            Whisper = ReactiveCommand.CreateFromObservable((ActiveCallAction action) => localConnectionService.BargeIn(action.ProfileGuid, action.Lc.Id, Telephony.BargeInMode.Whisper)
                .OnErrorComplete());
            StartRec = ReactiveCommand.CreateFromObservable((ActiveCallAction action) => localConnectionService
                .ManageRecording(action.ProfileGuid, action.Lc, true)
                .OnErrorComplete());
            StopRec = ReactiveCommand.CreateFromObservable((ActiveCallAction action) => localConnectionService.ManageRecording(action.ProfileGuid, action.Lc, false)
				.OnErrorComplete());
            
            MonitorQuality = ReactiveCommand.CreateFromObservable((ActiveCallAction action) => localConnectionService.MonitorQuality(action.ProfileGuid, action.Lc.Id)
                .OnErrorComplete());
            Divert = ReactiveCommand.CreateFromObservable((Destination dest) => localConnectionService.Divert(dest.Action.ProfileGuid, dest.Action.Lc, dest.Number, dest.Vmail));
            Transfer = ReactiveCommand.CreateFromObservable((Destination dest) => localConnectionService.Transfer(dest.Action.ProfileGuid, dest.Action.Lc, dest.Number, dest.Vmail)
                .OnErrorComplete());
            Park = ReactiveCommand.CreateFromObservable((ActiveCallAction action) => localConnectionService.Park(action.ProfileGuid, action.Lc.Id)
                .OnErrorComplete());
            Unpark = ReactiveCommand.CreateFromObservable((ActiveCallAction action) => localConnectionService.Unpark(action.ProfileGuid, action.Lc.Id)
                .OnErrorComplete());

            // These perform no call: they echo the action so that subscribers to the command's
            // results receive the call to act on.
            ShowDivertDialog = ReactiveCommand.Create<ActiveCallAction, ActiveCallAction>(action => action);
            ShowTransferDialog = ReactiveCommand.Create<ActiveCallAction, ActiveCallAction>(action => action);
        }

        public ReadOnlyObservableCollection<ActiveCallInfoItem> ActiveCalls => _calls;

        public ICommand Drop { get; }

        public ICommand Pickup { get; }

        public ICommand BargeIn { get; }

        public ICommand Whisper { get; }

        public ICommand Listen { get; }

        public ICommand StartRec { get; }

        public ICommand StopRec { get; }

        public ICommand MonitorQuality { get; }

        public ICommand Park { get; }

        public ICommand Unpark { get; }

        public ICommand Divert { get; }

        public ICommand Transfer { get; }

        public ReactiveCommand<ActiveCallAction, ActiveCallAction> ShowTransferDialog { get; }

        public ReactiveCommand<ActiveCallAction, ActiveCallAction> ShowDivertDialog { get; }
        
        /// <summary>
        /// Defer delays the handler lookup until subscription, which runs on the Single scheduler,
        /// instead of doing it when the method is called. A call no longer in the handler yields
        /// one null. Otherwise each connected session of the call's profile replaces the previous
        /// one through SwitchMap, and the call's actions are recomputed for it. Results arrive on
        /// the main scheduler.
        /// </summary>
        public IObservable<ActiveCallActions?> GetContextMenuItems(ActiveCallInfoItem selectedItem, bool pickUpMe = false)
        {
            return Observable.Defer(() =>
            {
                var acallOpt = _handler.ActiveCalls.Lookup(selectedItem.Id);
                if (!acallOpt.HasValue)
                {
                    return Observable.Return((ActiveCallActions?)null);
                }

                return _myPhoneMgr.ConnectedSessionOrErrorStream(selectedItem.ProfileGuid).ObserveOn(_schedulerProvider.Single)
                    .SwitchMap(session => acallOpt.Value
                        .GetCallActions(session, _schedulerProvider, pickUpMe))
                    .OnErrorReturnItem();
            })
                .SubscribeOn(_schedulerProvider.Single)
                .ObserveOn(_schedulerProvider.Main);
        }

        /// <summary>
        /// While the selected navigation item is a specific queue, the result is Empty. Otherwise
        /// the extension info is combined with the call's actions, requested with pickUpMe true, so
        /// nothing is emitted until both have produced a value. Take(1) keeps only the first result
        /// and completes, and any error becomes Empty.
        /// </summary>
        public IObservable<DragAndDropAction> GetDragAndDropActions(ActiveCallInfoItem selectedItem)
        {
            return _panelNavigationManager.SelectedNavigationItemStream.SwitchMap(navigationItem =>
            {
                if (navigationItem?.Destination == PanelNavigationDestination.SpecificQueue)
                {
                    return Observable.Return(DragAndDropAction.Empty());
                }
                return _myPhoneMgr.MyInfoOrError(selectedItem.ProfileGuid)
                    .CombineLatest(GetContextMenuItems(selectedItem, pickUpMe: true),
                                (MyExtensionInfo info, ActiveCallActions? actions) => 
                                {
                                    // The order of preference is a transfer on an incoming leg,
                                    // then one on an outgoing leg, then a pickup whose originator
                                    // is a queue (offered as a divert), then a divert, else Empty.
                                    // For example, actions holding an outgoing transfer leg and a
                                    // divert give BlindTransfer for that leg, because transfer is
                                    // checked first.
                                    if (actions?.Transfer is not null)
                                    {
                                        var blindTransfer = actions.Transfer.FirstOrDefault(x => x.Lc.IsIncoming == true);
                                        if (blindTransfer is not null)
                                        {
                                            return new DragAndDropAction(DragAndDropActions.BlindTransfer, blindTransfer);
                                        }
                                    }
                                    if (actions?.Transfer is not null)
                                    {
                                        var blindTransfer = actions.Transfer.FirstOrDefault(x => x.Lc.IsIncoming == false);
                                        if (blindTransfer is not null)
                                        {
                                            return new DragAndDropAction(DragAndDropActions.BlindTransfer, blindTransfer);
                                        }
                                    }
                                    if (actions?.Pickup is not null && actions.Pickup.Lc.Originator?.Type == NumberType.Queue)
                                    {
                                        return new DragAndDropAction(DragAndDropActions.Divert, actions.Pickup);
                                    }
                                    if (actions?.Divert is not null)
                                    {
                                        return new DragAndDropAction(DragAndDropActions.Divert, actions.Divert);
                                    }
                                    return DragAndDropAction.Empty();
                                }
                            );
            })
            .Take(1)
            .OnErrorReturnItem(DragAndDropAction.Empty())
            .SubscribeOn(_schedulerProvider.Single)
            .ObserveOn(_schedulerProvider.Main);
        }
    }
}
