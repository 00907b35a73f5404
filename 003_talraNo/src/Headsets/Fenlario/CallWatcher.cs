/*
 * Turns per-call status and drop-source streams from the call manager into higher-level call
 * events on ICallWatcherEvents. For the latest set of calls, each call's distinct status changes
 * and drop sources are handled one at a time per stream, and any handler error is logged and
 * swallowed. A dictionary keyed by call id remembers each call's last status and disconnect
 * source. Status changes are compared with the stored status, and each old-to-new pair is mapped
 * to an add, incoming, reject, accept or end event. Disposal stops the subscriptions, disposes the
 * event sink, then tears down the multi-call control if it is still connected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using _talraNo.Data.Util;
using _talraNo.Telephony;
using _talraNo.Telephony.Core;
using Fenlario.NET.Sdk.Modules.EasyCallControl.Types;
using Fenlario.NET.Sdk.ToolsAndHelpers;
using Serilog;

namespace _talraNo.Headsets.Fenlario;

internal sealed class CallWatcher : IAsyncDisposable
{
    private readonly IMultiCallControl _mcc;
    private readonly ILogger _logger;
    private readonly ICallWatcherEvents _callWatcherEvents;
    private bool _disposed;
    /// <summary>
    /// Entries are created lazily by GetOrCreate, keyed by call id, on the first status or drop
    /// source for that call.
    /// </summary>
    private readonly Dictionary<string, CallData> _data = [];
    private readonly CompositeDisposable _subscr = new();

    public CallWatcher(IMultiCallControl mcc, ICallManager callManager, ICallWatcherEvents callWatcherEvents,
        ILoggerFactory loggerFactory, IAsserts asserts)
    {
        _mcc = mcc;
        _logger = loggerFactory.Get<CallWatcher>();
        _callWatcherEvents = callWatcherEvents;

        // SwitchMap drops the previous per-call subscriptions whenever a new call list arrives. A
        // call present in both lists is resubscribed and may report its current status again,
        // which OnStatusChangeAsync ignores because it matches the stored status.
        callManager.CallsStream
            .SwitchMap(calls => calls.Select(call =>
                (call.GetCallStateStream()
                    .Select(x => x.Status).DistinctUntilChanged()
                    .ConcatMap(status => OnStatusChangeAsync(call.Id, status).ToObservable()
                        .OnErrorComplete(e =>
                        {
                            _logger.Error(e, "Failed to process call status change");
                        })
                    ).SelectUnit()
                ).Merge(call.DropSourceStream.ConcatMap(dropSource =>
                    OnDropSourceSetAsync(call.Id, dropSource).ToObservable()
                        .OnErrorComplete(e =>
                        {
                            _logger.Error(e, "Failed to process call drop");
                        })
                    ).SelectUnit()
                )).Merge()
            )
            .Subscribe(asserts, "Call watcher processing")
            .DisposeWith(_subscr);

        _mcc.OnDisconnect
            .Subscribe(_ => { _logger.Debug("Disconnected"); })
            .DisposeWith(_subscr);
    }

    public async ValueTask DisposeAsync()
    {
        // A second DisposeAsync call returns here without repeating the teardown.
        if (_disposed) return;
        _disposed = true;

        // Subscriptions are disposed before the event sink, so no handler that starts after this
        // point can reach a disposed sink.
        _subscr.Dispose();
        _callWatcherEvents.Dispose();

        try
        {
            // Teardown runs only on a live connection. A FenlarioException is logged and not
            // rethrown, so disposal still completes.
            if (_mcc.Connection.IsConnected) await _mcc.Teardown(true);
        }
        catch (FenlarioException e)
        {
            _logger.Error(e, "Failed to teardown mcc");
        }

        _logger.Debug("Disposed");
    }

    private async Task OnStatusChangeAsync(string callId, CallStatus status)
    {
        var callData = GetOrCreate(callId);
        // A new CallData starts at default(CallStatus), so the first real status is treated as a
        // change from that default value.
        if (callData.Status == status) return;

        var oldStatus = callData.Status;
        callData.Status = status;

        await OnStatusTransferAsync(callId, oldStatus, status);
    }

    private Task OnDropSourceSetAsync(string callId, CommandSource disconnectSource)
    {
        var callData = GetOrCreate(callId);
        // Only the latest drop source is kept, and the end-call branch of OnStatusTransferAsync
        // reads it later.
        if (callData.DisconnectSource == disconnectSource) return Task.CompletedTask;

        callData.DisconnectSource = disconnectSource;
        return Task.CompletedTask;
    }

    private CallData GetOrCreate(string callId)
    {
        var data = _data.GetValueOrDefault(callId);
        if (data != null) return data;

        data = new CallData(callId);
        _data[callId] = data;
        return data;
    }

    /// <summary>
    /// The branches are checked in order and the first match wins. For example, default to Dialing
    /// raises AddCallAsync, Ringing to Active raises AcceptIncomingCallAsync, and Active to
    /// Disconnected raises EndCallAsync.
    /// </summary>
    private async Task OnStatusTransferAsync(string callId, CallStatus oldStatus, CallStatus newStatus)
    {
        // By is true when the old status is in the prev set and the new status is in the curr set.
        // Is matches one exact pair.
        bool By(CallStatus[] prev, CallStatus[] curr) =>
            prev.Any(x => x == oldStatus) && curr.Any(x => x == newStatus);

        bool Is(CallStatus prev, CallStatus curr) => oldStatus == prev && newStatus == curr;

        static CallStatus[] From(params CallStatus[] from) => from;

        static CallStatus[] To(params CallStatus[] to) => to;

        if (By(From(default(CallStatus)), To(CallStatus.Dialing, CallStatus.Active)))
        {
            _logger.Debug("AddCallAsync - {OldCallStatus} -> {NewCallStatus}, {CallId}",
                oldStatus, newStatus, callId);
            await _callWatcherEvents.AddCallAsync(callId);
        }
        else if (Is(CallStatus.Initialization, CallStatus.Ringing))
        {
            _logger.Debug("AddIncomingCallAsync - {OldCallStatus} -> {NewCallStatus}, {CallId}",
                oldStatus, newStatus, callId);
            await _callWatcherEvents.AddIncomingCallAsync(callId);
        }
        else if (Is(CallStatus.Ringing, CallStatus.Disconnected))
        {
            _logger.Debug("RejectIncomingCallAsync - {OldCallStatus} -> {NewCallStatus}, {CallId}",
                oldStatus, newStatus, callId);
            await _callWatcherEvents.RejectIncomingCallAsync(callId);
        }
        else if (By(From(CallStatus.Ringing), To(CallStatus.Activation, CallStatus.Active, CallStatus.OnHold,
                     CallStatus.Held, CallStatus.OnHoldAndHeld)))
        {
            _logger.Debug("AcceptIncomingCallAsync - {OldCallStatus} -> {NewCallStatus}, {CallId}",
                oldStatus, newStatus, callId);
            await _callWatcherEvents.AcceptIncomingCallAsync(callId);
        }
        else if (By(
                     From(CallStatus.Dialing, CallStatus.Activation, CallStatus.Active, CallStatus.OnHold,
                         CallStatus.Held, CallStatus.OnHoldAndHeld),
                     To(CallStatus.Disconnected)))
        {
            // The drop-source stream is merged with the status stream, so the source may not have
            // arrived when Disconnected does. In that case the call is ended as
            // CommandSource.Softphone and a warning is logged.
            var disconnectSource = _data.GetValueOrDefault(callId)?.DisconnectSource;
            if (disconnectSource != null)
            {
                _logger.Debug(
                    "EndCallAsync - {OldCallStatus} -> {NewCallStatus}, Source={DisconnectSource}, {CallId}",
                    oldStatus, newStatus, disconnectSource.Value, callId);
                await _callWatcherEvents.EndCallAsync(callId, disconnectSource.Value);
            }
            else
            {
                _logger.Warning("EndCallAsync - {OldCallStatus} -> {NewCallStatus}, Source is unknown, {CallId}",
                    oldStatus, newStatus, callId);
                await _callWatcherEvents.EndCallAsync(callId, CommandSource.Softphone);
            }
        }
        else
        {
            // Transitions not listed above, such as Active to OnHold, raise no event.
            _logger.Verbose("Skipped status transfer {OldCallStatus} -> {NewCallStatus} for {CallId}",
                oldStatus, newStatus, callId);
        }
    }

    private sealed class CallData
    {
        public CallData(string callId)
        {
            Id = callId;
        }

        public string Id { get; }
        public CallStatus Status { get; set; }
        /// <summary>
        /// Stays null until the call's drop-source stream reports a value.
        /// </summary>
        public CommandSource? DisconnectSource { get; set; }
    }
}
