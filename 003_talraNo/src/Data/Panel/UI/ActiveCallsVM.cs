/*
 * Flattens every active call's data stream into one change set keyed by item id, sorts it by start
 * time and binds it on the main scheduler to a read-only collection for the view. The same sorted
 * stream also gives lists of call ids whose items were added or removed. Activation subscribes
 * these streams and activates the call actions view model, and deactivation disposes them.
 * Context-menu and drag-and-drop queries look up the call, wait for a connected session for its
 * profile and compute actions on the single scheduler. They deliver results on the main scheduler
 * and turn errors into null or an empty action.
 */
using System;
using System.Collections.Immutable;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Collections.ObjectModel;
using System.Reactive.Disposables;
using DynamicData;
using System.Reactive.Subjects;
using ReactiveUI;
using _talraNo.Data.Util;
using Serilog;
using Microsoft.Extensions.DependencyInjection;
using _talraNo.Data.Panel.Helpers;
using _talraNo.Data.Settings;
using System.Reactive.Concurrency;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Telephony;

namespace _talraNo.Data.Panel.UI;

/// <summary>
/// Wrapper class around ReadOnlyObservableCollection{ActiveCallInfoItem} that provides
/// an Activator so that we can start/stop watching
/// </summary>
public class ActiveCallsVM : ReactiveObject, IActivatableViewModel
{
    /// <summary>
    /// Bind creates this collection in the constructor, but its contents change only while
    /// itemsStream is subscribed, which happens during activation.
    /// </summary>
    private readonly ReadOnlyObservableCollection<ActiveCallInfoItem> _calls;
    private readonly ActiveCallsHandler _handler;
    private readonly IMyPhoneManager _myPhoneMgr;
    private readonly ISchedulerProvider _schedulerProvider;
    private readonly IPanelNavigationManager _panelNavigationManager;
    private readonly ICallManager _callManager;

    public ActiveCallsVM(ActiveCallsHandler handler, ActiveCallActionsVm activeCallActionsVm, ISchedulerProvider schedulerProvider, IMyPhoneManager myPhoneMgr, IPanelNavigationManager panelNavigationManager, ICallManager callManager)
    {
        _handler = handler;
        _myPhoneMgr = myPhoneMgr;
        _schedulerProvider = schedulerProvider;
        _panelNavigationManager = panelNavigationManager;
        _callManager = callManager;
        CallActionsVm = activeCallActionsVm;

        var activeCallsStream = GetActiveCallsStream(handler);
        var itemsStream = activeCallsStream
            .ObserveOn(schedulerProvider.Main)
            .Bind(out _calls, new DynamicData.Binding.BindingOptions(25, false, true));
        // Only Add changes pass, and each change set becomes one list of the CallId of its added
        // keys, so a batch of three added items gives one list of three ids.
        NewCallIdsStream = activeCallsStream
            .WhereReasonsAre(ChangeReason.Add)
            .Select(calls => calls.Select(change => change.Key.CallId).ToImmutableList())
            .ObserveOn(_schedulerProvider.Main)
            // In case there are multiple [activate] callbacks running simultaneously.
            .Publish().RefCount();

        // Same as the new-call stream but for Remove changes, so items leaving the sorted set
        // report their call ids here.
        TerminatedCallIdsStream = activeCallsStream
            .WhereReasonsAre(ChangeReason.Remove)
            .Select(calls => calls.Select(change => change.Key.CallId).ToImmutableList())
            .ObserveOn(_schedulerProvider.Main)
            // In case there are multiple [activate] callbacks running simultaneously.
            .Publish().RefCount();

        // Everything subscribed here is disposed on deactivation; an error on the items stream
        // completes it quietly instead of reaching the subscriber.
        this.WhenActivated((subscriptions) =>
        {
            itemsStream
                .OnErrorComplete(e => { /* nop */ })
                .Subscribe()
                .DisposeWith(subscriptions);

            NewCallIdsStream
                .Subscribe()
                .DisposeWith(subscriptions);

            TerminatedCallIdsStream
                .Subscribe()
                .DisposeWith(subscriptions);

            CallActionsVm.Activator
                .Activate()
                .DisposeWith(subscriptions);
        });
    }

    /// <summary>
    /// Get the sorted observable of changes to the active calls list
    /// </summary>
#pragma warning disable VSTHRD200 // Use "Async" suffix for async methods
    private static IObservable<ISortedChangeSet<ActiveCallInfoItem, ACallId>> GetActiveCallsStream(ActiveCallsHandler handler) =>
        handler.ActiveCalls
            .Connect(suppressEmptyChangeSets: true)
            .MergeManyChangeSets(activeCall => activeCall.DataStream.ToObservableChangeSet(x => x.Id))
            .SortBy(
                item => item.StartedAt,
                sortOrder: DynamicData.Binding.SortDirection.Ascending,
                sortOptimisations: SortOptimisations.ComparesImmutableValuesOnly,
                resetThreshold: 100);
#pragma warning restore VSTHRD200 // Use "Async" suffix for async methods

    /// <summary>
    /// Gets the list of active calls
    /// </summary>
    public ReadOnlyObservableCollection<ActiveCallInfoItem> ActiveCalls => _calls;

    public IObservable<ImmutableList<int>> NewCallIdsStream { get; }

    public IObservable<ImmutableList<int>> TerminatedCallIdsStream { get; }

    public ActiveCallActionsVm CallActionsVm { get; }

    public IObservable<ActiveCallActions> GetContextMenuItems(ActiveCallInfoItem selectedItem, bool pickUpMe = false)
    {
        return Observable
            .Defer(() =>
            {
                // Defer runs this lookup at subscription time, so a call that has already gone
                // yields a single null instead of an error.
                var acallOpt = _handler.ActiveCalls.Lookup(selectedItem.Id);
                if (!acallOpt.HasValue)
                {
                    return Observable.Return<ActiveCallActions>(null);
                }

                // SwitchMap drops actions built for an earlier session when a new one arrives, and
                // any error from the session or action streams becomes null.
                return _myPhoneMgr
                    .ConnectedSessionOrErrorStream(selectedItem.ProfileGuid)
                    .ObserveOn(_schedulerProvider.Single)
                    .SwitchMap(session => acallOpt.Value.GetCallActions(session, _schedulerProvider, pickUpMe))
                    .OnErrorReturnItem<ActiveCallActions>(null);
            })
            .SubscribeOn(_schedulerProvider.Single)
            .ObserveOn(_schedulerProvider.Main);
    }

    public IObservable<DragAndDropAction> GetDragAndDropActions(ActiveCallInfoItem selectedItem, bool isControlKeyPressed)
    {
        return _panelNavigationManager.SelectedNavigationItemStream
            .SwitchMap(navigationItem =>
            {
                // When the specific-queue destination is selected, dropping a call offers no
                // action.
                if (navigationItem?.Destination == PanelNavigationDestination.SpecificQueue)
                {
                    return Observable.Return(DragAndDropAction.Empty());
                }

                // CombineLatest emits only after all three sources have produced a value; Take(1)
                // on the call info list uses its first snapshot, and the outer Take(1) completes
                // after the first result.
                return _myPhoneMgr.MyInfoOrError(selectedItem.ProfileGuid)
                    .CombineLatest(GetContextMenuItems(selectedItem, true), _callManager.AllCallInfoStream.Take(1),
                        (info, actions, callInfoList) =>
                        {
                            // Order of choice: a transfer action first, then a pickup whose
                            // originator is a queue (treated as divert), then a plain divert, else
                            // empty.
                            var action = GetTransferActionOrNull(actions);
                            if(action is not null)
                            {
                                // Ctrl selects attended transfer only if the helper allows it for
                                // this call list and line; otherwise the drop is a blind transfer.
                                return new DragAndDropAction(isControlKeyPressed && ActiveCallHelper.IsAttendedTransferAllowed(callInfoList, action.Lc) ? 
                                    DragAndDropActions.AttendedTransfer :
                                    DragAndDropActions.BlindTransfer, action);
                            }

                            if(actions?.Pickup is not null && actions.Pickup.Lc.Originator?.Type is Contacts.NumberType.Queue)
                            {
                                return new DragAndDropAction(DragAndDropActions.Divert, actions.Pickup);
                            }

                            if(actions?.Divert is not null)
                            {
                                return new DragAndDropAction(DragAndDropActions.Divert, actions.Divert);
                            }

                            return DragAndDropAction.Empty();
                        });
            })
            .Take(1)
            .OnErrorReturnItem(DragAndDropAction.Empty())
            .SubscribeOn(_schedulerProvider.Single)
            .ObserveOn(_schedulerProvider.Main);
    }

    /// <summary>
    /// Prefers an incoming transfer over an outgoing one: for transfers [outgoing A, incoming B] it
    /// returns B. An entry whose IsIncoming is null matches neither test, so [A with null] returns
    /// null.
    /// </summary>
    private static ActiveCallAction GetTransferActionOrNull(ActiveCallActions actions)
    {
        if (actions?.Transfer is null || actions.Transfer.Count == 0)
        {
            return null;
        }

        var incomingTransfer = actions.Transfer.FirstOrDefault(x => x.Lc.IsIncoming.GetValueOrDefault());
        if (incomingTransfer is not null)
        {
            return incomingTransfer;
        }

        var outgoingTransfer = actions.Transfer.FirstOrDefault(x => x.Lc.IsIncoming == false);
        if (outgoingTransfer is not null)
        {
            return outgoingTransfer;
        }

        return null;
    }

    /// <summary>
    /// Drives the WhenActivated block in the constructor.
    /// </summary>
    public ViewModelActivator Activator { get; } = new();
}
