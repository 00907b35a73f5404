/*
 * Turns per-call status changes from the call manager into call-watcher events: add, incoming,
 * reject, accept and end. The constructor subscribes to the calls stream through SwitchMap. For
 * each call it merges a status stream, deduplicated and handled in order through ConcatMap, with a
 * drop-source stream. Both streams write into a per-call-id dictionary, so a later Disconnected
 * status can report who ended the call. Dispose stops the subscriptions, disposes the events
 * object, then tears down the connection if it is connected.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using _talraNo.Data.Dialer;
using _talraNo.Data.Util;
using _talraNo.Telephony;
using _talraNo.Telephony.Core;
using Fenlario.NET.Sdk.Modules.EasyCallControl.Types;
using Serilog;

namespace _talraNo.Headsets.Fenlario;

internal sealed class CallWatcher: IDisposable
{
    private readonly IMultiCallControl _mcc;
    private readonly Serilog.ILogger _logger;
    private readonly ICallWatcherEvents _callWatcherEvents;
    /// <summary>
    /// Per-call state keyed by call id. An entry is created on the first status or drop source for
    /// that id, and nothing here removes entries.
    /// </summary>
    private readonly Dictionary<string, CallData> _data = new();
    private bool _disposed;
    private readonly CompositeDisposable _subscr = new();

    public CallWatcher(
        IMultiCallControl mcc,
        ICallManager callManager,
        ICallSelector callSelector,
        ICallWatcherEvents callWatcherEvents,
        ILoggerFactory loggerFactory)
    {
        _mcc = mcc;
        _logger = loggerFactory.Get<CallWatcher>();
        _callWatcherEvents = callWatcherEvents;

        // Each handler failure is caught and logged per item, and Empty is returned in its place.
        // This keeps one failed status or drop source from ending that call's stream, so later
        // updates are still processed.
        callManager.CallsStream
            .SwitchMap(calls =>
            {
                var inner = calls
                    .Select(call =>
                    {
                        var statusStream = call.GetCallStateStream()
                            .Select(x => x.Status)
                            .DistinctUntilChanged()
                            .ConcatMap(status =>
                                OnStatusChangeAsync(call.Id, status).ToObservable()
                                    .Catch((Exception e) =>
                                    {
                                        _logger.Error(e, "Failed to handle status {CallStatus} for {CallId}", status, call.Id);
                                        return Observable.Empty<Unit>();
                                    }))
                            .Select(_ => Unit.Default);

                        // The drop source is only stored, not acted on. If it arrives after the
                        // Disconnected status has been handled, the end event has already used the
                        // Softphone fallback.
                        var dropSourceStream = call.DropSourceStream
                            .ConcatMap(dropSource =>
                                Observable.FromAsync(() => OnDropSourceSetAsync(call.Id, dropSource))
                                    .Catch((Exception e) =>
                                    {
                                        _logger.Error(e, "Failed to store drop source for {CallId}", call.Id);
                                        return Observable.Empty<Unit>();
                                    }))
                            .Select(_ => Unit.Default);

                        return statusStream.Merge(dropSourceStream);
                    });

                return Observable.Merge(inner);
            })
            .Subscribe()
            .DisposeWith(_subscr);

        _mcc.OnDisconnect
            .Subscribe(_ =>
            {
                _logger.Debug("Disconnected");
            })
            .DisposeWith(_subscr);
    }

    public void Dispose()
    {
        // This guard makes Dispose idempotent, so a second call does nothing.
        if (_disposed)
        {
            return;
        }

        _disposed = true;

        // Subscriptions are disposed before the events object so that no late handler calls into
        // an already disposed _callWatcherEvents.
        _subscr.Dispose();
        _callWatcherEvents.Dispose();

        // Only FenlarioException is caught here. Any other exception propagates, and _disposed is
        // already true by then.
        try
        {
            if (_mcc.Connection.IsConnected)
            {
                _mcc.Teardown(true);
            }
        }
        catch (global::Fenlario.NET.Sdk.ToolsAndHelpers.FenlarioException e)
        {
            _logger.Error(e, "Failed to teardown mcc");
        }

        _logger.Debug("Disposed");
    }

    private async Task OnStatusChangeAsync(string callId, CallStatus status)
    {
        var call = GetOrCreate(callId);

        // A new entry starts at default(CallStatus), so a first status equal to that default
        // triggers no transition.
        if (call.Status == status)
        {
            return;
        }

        // The previous status is kept for the transition table. For example, Initialization then
        // Dialing leads to AddCallAsync.
        var prevStatus = call.Status;
        call.Status = status;
        await OnStatusTransferAsync(callId, prevStatus, status);
    }

    private Task OnDropSourceSetAsync(string callId, CommandSource disconnectSource)
    {
        var call = GetOrCreate(callId);

        if (call.DisconnectSource == disconnectSource)
        {
            return Task.CompletedTask;
        }

        call.DisconnectSource = disconnectSource;
        return Task.CompletedTask;
    }

    private CallData GetOrCreate(string callId)
    {
        var call = _data.GetValueOrDefault(callId);

        if (call == null)
        {
            call = new CallData(callId);
            _data[callId] = call;
        }

        return call;
    }

    /// <summary>
    /// Maps an (old, new) status pair to a single event, and the first matching branch wins.
    /// Examples: Initialization to Ringing adds an incoming call, Ringing to Active accepts it,
    /// Ringing to Disconnected rejects it, and Active to Disconnected ends it. Any other pair, such
    /// as Active to OnHold, is only logged at verbose level.
    /// </summary>
    private async Task OnStatusTransferAsync(string callId, CallStatus oldStatus, CallStatus newStatus)
    {
        bool Match(CallStatus prev, CallStatus curr)
            => oldStatus == prev && newStatus == curr;

        bool MatchAny(CallStatus[] prev, CallStatus[] curr)
            => prev.Any(x => x == oldStatus) && curr.Any(x => x == newStatus);

        // From and To return their argument unchanged and serve only to label the two arrays at
        // the call sites.
        static CallStatus[] From(CallStatus[] from) => from;

        static CallStatus[] To(CallStatus[] to) => to;

        if (Match(CallStatus.Initialization, CallStatus.Dialing))
        {
            _logger.Debug("AddCallAsync - {OldCallStatus} -> {NewCallStatus}, {CallId}", oldStatus, newStatus, callId);
            await _callWatcherEvents.AddCallAsync(callId);
        }
        else if (Match(CallStatus.Initialization, CallStatus.Ringing))
        {
            _logger.Debug("AddIncomingCallAsync - {OldCallStatus} -> {NewCallStatus}, {CallId}", oldStatus, newStatus, callId);
            await _callWatcherEvents.AddIncomingCallAsync(callId);
        }
        else if (Match(CallStatus.Ringing, CallStatus.Disconnected))
        {
            _logger.Debug("RejectIncomingCallAsync - {OldCallStatus} -> {NewCallStatus}, {CallId}", oldStatus, newStatus, callId);
            await _callWatcherEvents.RejectIncomingCallAsync(callId);
        }
        else if (MatchAny(From([CallStatus.Ringing]),
                     To([CallStatus.Activation, CallStatus.Active, CallStatus.OnHold, CallStatus.Held, CallStatus.OnHoldAndHeld])))
        {
            _logger.Debug("AcceptIncomingCallAsync - {OldCallStatus} -> {NewCallStatus}, {CallId}", oldStatus, newStatus, callId);
            await _callWatcherEvents.AcceptIncomingCallAsync(callId);
        }
        else if (MatchAny(From([CallStatus.Dialing, CallStatus.Activation, CallStatus.Active, CallStatus.OnHold, CallStatus.Held, CallStatus.OnHoldAndHeld]),
                     To([CallStatus.Disconnected])))
        {
            // Reads the drop source stored by OnDropSourceSetAsync. When none has been stored, a
            // warning is logged and Softphone is reported as the source.
            var disconnectSource = _data.GetValueOrDefault(callId)?.DisconnectSource;

            if (disconnectSource is { } source)
            {
                _logger.Debug(
                    "EndCallAsync - {OldCallStatus} -> {NewCallStatus}, Source={DisconnectSource}, {CallId}",
                    oldStatus, newStatus, source, callId);
                await _callWatcherEvents.EndCallAsync(callId, source);
            }
            else
            {
                _logger.Warning(
                    "EndCallAsync - {OldCallStatus} -> {NewCallStatus}, Source is unknown, {CallId}",
                    oldStatus, newStatus, callId);
                await _callWatcherEvents.EndCallAsync(callId, CommandSource.Softphone);
            }
        }
        else
        {
            _logger.Verbose("Skipped status transfer {OldCallStatus} -> {NewCallStatus} for {CallId}", oldStatus, newStatus, callId);
        }
    }

    /// <summary>
    /// Mutable state for one call. DisconnectSource stays null until a drop source is received.
    /// </summary>
    private class CallData
    {
        public CallData(string callId)
        {
            Id = callId;
        }

        public string Id { get; }
        public CallStatus Status { get; set; }
        public CommandSource? DisconnectSource { get; set; }
    }
}
