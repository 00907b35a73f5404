/*
 * Queues incoming call ids and offers them to the headset one at a time. Each id goes into a list
 * of pending calls as soon as it is added, and its processing runs in order on the main scheduler.
 * While a call waits in the queue, the softphone's accept or reject is stored on its list entry.
 * When its turn comes, that stored choice is applied without signalling the headset. Otherwise the
 * headset rings until the call is accepted or rejected. In both cases the outcome is reported
 * through the incoming-events callbacks.
 */
using Fenlario.NET.Sdk.Modules.EasyCallControl.Types;
using Fenlario.NET.Sdk.ToolsAndHelpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using _talraNo.Data.Util;
using _talraNo.Data.Util.Wrappers;
using _talraNo.Telephony;
using Serilog;
using static _talraNo.Data.Util.RxExtensions;
using ILogger = Serilog.ILogger;

namespace _talraNo.Headsets.Fenlario;

internal sealed class Incomings : IDisposable
{
    private readonly IMultiCallControl _mcc;
    private readonly IIncomingEvents _callbacks;
    private readonly ILogger _log;
    private readonly ICallManager _callManager;
    private readonly Subject<string> _addCallSubj = new();
    private readonly CompositeDisposable _subscriptions = [];
    /// <summary>
    /// Pending calls in arrival order. An entry is removed once its processing ends.
    /// </summary>
    private readonly LinkedList<Call> _calls = new();
    /// <summary>
    /// Id of the call whose headset signal is being awaited, or empty when none is. Accept and
    /// reject use it to choose between driving the headset and marking the entry.
    /// </summary>
    private string _processingCallId = string.Empty;

    public Incomings(IMultiCallControl mcc, IIncomingEvents callback, ILoggerFactory loggerFactory, ISchedulerProvider schedulerProvider, ICallManager callManager, IAsserts asserts)
    {
        _log = loggerFactory.Get<Incomings>();
        _mcc = mcc;
        _callbacks = callback;
        _callManager = callManager;
        // The Select runs on each OnNext, so a call is listed at once, even while an earlier one
        // is still being processed. Concat subscribes to each deferred FromAsync only after the
        // previous one completes, so calls are processed strictly one after another.
        _addCallSubj
            .Select(callId =>
            {
                _log.Debug("Add => {CallId}", callId);
                _calls.AddLast(new Call(callId));
                return Observable.FromAsync(() => OperationResult.ExecuteSafelyAsync(() => ProcessIncomingCallsAsync(callId)), schedulerProvider.Main)
                    .Do(result =>
                    {
                        if (result.IsSuccess())
                        {
                            _log.Debug("Finish processing {CallId}", callId);
                        }
                        else
                        {
                            _log.Error(result.Error, "Processing failed {CallId}", callId);
                        }
                    })
                    .OnErrorComplete(e => _log.Error(e, "Failed to process {CallId}", callId));
            })
            .Concat()
            .Subscribe(asserts, "Fenlario incoming calls")
            .DisposeWith(_subscriptions);
    }

    public void Add(string callId)
    {
        _log.Debug("Added new incoming call {CallId}", callId);
        _addCallSubj.OnNext(callId);
    }

    /// <summary>
    /// The call-manager snapshot is read only when this call's turn comes. A call that ended while
    /// it was queued is therefore dropped without any callback.
    /// </summary>
    private async Task ProcessIncomingCallsAsync(string callId)
    {
        _log.Debug("Start processing of the call {CallId}", callId);
        var callNode = _calls.Find(x => x.Id == callId);
        if (callNode == null)
        {
            _log.Error("failed to find a call handled by the user");
            return;
        }

        var call = await _callManager.CallsStream.Take(1);

        if (call.FirstOrDefault(x => x.Id == callId) == null)
        {
            _log.Debug("Call {CallId} no longer exists", callId);
            _calls.Remove(callNode);
            return;
        }

        // A softphone choice made while the call was queued is applied here instead of ringing. An
        // answer also starts the call on the headset before the accepted callback is raised.
        if (callNode.Value.Result != Call.SoftphoneAction.NotHandled)
        {
            _log.Debug("Call {CallId} was already handled - {HandlingResult}", callId, callNode.Value.Result);
            _calls.Remove(callNode);

            if (callNode.Value.Result == Call.SoftphoneAction.Answered)
            {
                await _mcc.StartCall();
                await _callbacks.OnCallAcceptedAsync(callId);
            }
            else
            {
                await _callbacks.OnCallRejectedAsync(callId);
            }

            return;
        }

        // Set only for the duration of the headset signal, so that AcceptAsync and RejectAsync
        // forward to the headset while it rings.
        _processingCallId = callId;

        var processed = await _mcc.SignalIncomingCall(int.MaxValue);

        _processingCallId = string.Empty;
        var id = callNode.Value.Id;
        // The reported outcome comes from `processed`, not from this value. A softphone mark made
        // during signalling is only logged.
        var result = callNode.Value.Result;
        _calls.Remove(callNode);
        if (result != Call.SoftphoneAction.NotHandled)
        {
            _log.Debug("Call {CallId} was handled ({HandlingResult}) by softphone while it was processing", callId, result);
        }

        if (!processed)
        {
            _log.Debug("OnCallRejectedAsync {CallId}", id);
            await _callbacks.OnCallRejectedAsync(id);
        }
        else
        {
            _log.Debug("OnCallAcceptedAsync {CallId}", id);
            await _callbacks.OnCallAcceptedAsync(id);
        }
    }

    /// <summary>
    /// A missing entry means processing already finished and removed it. Otherwise a call on the
    /// headset now is rejected there, and a queued call is only marked, so its turn applies the
    /// rejection later.
    /// </summary>
    public async Task RejectAsync(string callId)
    {
        var callNode = _calls.Find(x => x.Id == callId);

        if (callNode == null)
        {
            _log.Debug("RejectAsync - call was rejected using the headphone, {CallId}", callId);
            return;
        }

        if (_processingCallId == callId)
        {
            _log.Debug("RejectAsync - {CallId}", callId);
            await _mcc.RejectIncomingCall();
        }
        else
        {
            _log.Debug("RejectAsync - handled by softphone, {CallId}", callId);
            callNode.Value.Result = Call.SoftphoneAction.Rejected;
        }
    }

    /// <summary>
    /// Mirrors RejectAsync for answers. Unlike it, FenlarioException from the headset is caught and
    /// logged, so the caller sees no exception.
    /// </summary>
    public async Task AcceptAsync(string callId)
    {
        try
        {
            var callNode = _calls.Find(x => x.Id == callId);

            if (callNode == null)
            {
                _log.Debug("AcceptAsync - call was accepted using the headphone, {CallId}", callId);
                return;
            }

            if (_processingCallId == callId)
            {
                _log.Debug("AcceptAsync - {CallId}", callId);
                await _mcc.AcceptIncomingCall();
            }
            else
            {
                _log.Debug("AcceptAsync - handled by softphone, {CallId}", callId);
                callNode.Value.Result = Call.SoftphoneAction.Answered;
            }
        }
        catch (FenlarioException e)
        {
            _log.Error(e, "AcceptAsync - failed {CallId}", callId);
        }
    }

    public void Dispose()
    {
        _subscriptions.Dispose();
    }

    private sealed class Call
    {
        public enum SoftphoneAction { NotHandled, Rejected, Answered }

        public Call(string callId)
        {
            Id = callId;
        }

        public string Id { get; }

        /// <summary>
        /// Starts as NotHandled. Only AcceptAsync or RejectAsync change it, and only while the call
        /// is queued.
        /// </summary>
        public SoftphoneAction Result { get; set; } = SoftphoneAction.NotHandled;
    }
}
