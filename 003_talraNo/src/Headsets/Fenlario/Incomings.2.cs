using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using Fenlario.NET.Sdk.Modules.EasyCallControl.Types;
using Serilog;
using _talraNo.Data.Util;
using _talraNo.Telephony;

namespace _talraNo.Headsets.Fenlario;

// there is no physical button to answer or reject a softphone call. When a new call it created
// IIncomingEvents interface is used to notify call manager about an action done by the user.
// Processing of the incoming call can take time hence there migh be multiple calls in the queue
// that need an answer from the user. Link list is used to maintain  queue. OnCallAcceptedAsync,
// OnCallRejectedAsync might me called outside actual call sequence i.e. if the call that needs
// an answer was handled by the user using softphone app. More reading available at
// https://fenlario.zendesk.com/hc/en-us/articles/115003181793-How-are-incoming-calls-handled

internal sealed class Incomings : IDisposable
{
  private readonly IMultiCallControl                _mcc;
  private readonly IIncomingEvents                  _callbacks;
  private readonly Subject<string>                  _addCallSubj = new();
  private readonly CompositeDisposable              _subscriptions = new();
  private readonly ILogger                          _log;
  private readonly ICallManager                     _callManager;
  private readonly LinkedList<Call>                 _calls = [];
  private          string                           _processingCallId = string.Empty;

  public Incomings(IMultiCallControl mcc, IIncomingEvents callback, ILoggerFactory loggerFactory, ISchedulerProvider schedulerProvider, ICallManager callManager)
  {
    _log = loggerFactory.Get<Incomings>();
    _mcc = mcc;
    _callbacks = callback;
    _callManager = callManager;
    // handle only one call at a time but as they come
    _addCallSubj
      .Select(callId =>
              {
                _log.Debug("Add => {CallId}", callId);
                // Added to the queue when Add is called, not when processing starts, so
                // AcceptAsync and RejectAsync can record a softphone result while earlier calls
                // are still waiting.
                _calls.AddLast(new Call(callId));
                return Observable
                  .FromAsync(() => ProcessIncomingCallsAsync(callId), schedulerProvider.Main)
                  .Do(a => _log.Debug("Finish processing {CallId}", a))
                  .OnErrorComplete(e => _log.Error(e, "Failed to process {CallId}", callId));
              })
      .Concat()
      .Subscribe()
      .DisposeWith(_subscriptions);
  }

  public void Add(string callId)
  {
    _log.Debug("Added new incoming call {CallId}", callId);
    _addCallSubj.OnNext(callId);
  }

  private async Task ProcessIncomingCallsAsync(string callId)
  {
    _log.Debug("Start processing of the call {CallId}", callId);

    // The node is added in the Select before this runs, so a missing node means it was already
    // removed.
    var node = _calls.Find(x => x.Id == callId);
    if (node is null)
    {
      _log.Error("failed to find a call handled by the user");
      return;
    }

    // Takes only the current snapshot of calls; a call that ended while queued is dropped without
    // any callback.
    var calls = await _callManager.CallsStream.Take(1);
    if (calls.FirstOrDefault(call => call.Id == callId) is null)
    {
      _log.Debug("Call {CallId} no longer exists", callId);
      _calls.Remove(node);
      return;
    }

    // if the call had been handled before this code kicked in
    if (node.Value.Result != Call.SoftphoneAction.NotHandled)
    {
      _log.Debug("Call {CallId} was already handled - {HandlingResult}", callId, node.Value.Result);
      _calls.Remove(node);
      // A call answered in the softphone before its turn is never signalled, so the headset call
      // has to be started directly.
      if (node.Value.Result == Call.SoftphoneAction.Answered)
      {
        // start the call because a button to accept the call will not be presented by a headset
        await _mcc.StartCall();
        await _callbacks.OnCallAcceptedAsync(callId);
      }
      else
      {
        await _callbacks.OnCallRejectedAsync(callId);
      }
    }
    else
    {
      // Lets AcceptAsync and RejectAsync know which queued call the headset is signalling now; any
      // other call found in the queue is marked with a softphone result instead.
      _processingCallId = callId;
      // never response
      var accepted = await _mcc.SignalIncomingCall(int.MaxValue);
      // Cleared before the node is removed, so a late AcceptAsync or RejectAsync for this call no
      // longer drives the headset.
      _processingCallId = string.Empty;

      // Read after the wait because the softphone may have set Result meanwhile; the headset
      // outcome in accepted still decides which callback runs.
      var inQueueCallId = node.Value.Id;
      var inQueueCallHandlingResult = node.Value.Result;
      _calls.Remove(node);

      if (inQueueCallHandlingResult != Call.SoftphoneAction.NotHandled)
      {
        _log.Debug("Call {CallId} was handled ({HandlingResult}) by softphone while it was processing", callId, inQueueCallHandlingResult);
      }

      if (accepted)
      {
        _log.Debug("OnCallAcceptedAsync {CallId}", inQueueCallId);
        await _callbacks.OnCallAcceptedAsync(inQueueCallId);
      }
      else
      {
        _log.Debug("OnCallRejectedAsync {CallId}", inQueueCallId);
        await _callbacks.OnCallRejectedAsync(inQueueCallId);
      }
    }
  }

  public async Task RejectAsync(string callId)
  {
    var node = _calls.Find(x => x.Id == callId);
    // No node means processing has finished, so the headset or an earlier softphone result already
    // produced the callback.
    if (node is null)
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
      node.Value.Result = Call.SoftphoneAction.Rejected;
    }
  }

  public async Task AcceptAsync(string callId)
  {
    var node = _calls.Find(x => x.Id == callId);
    if (node is null)
    {
      _log.Debug("AcceptAsync - call was accepted using the headphone, {CallId}", callId);
      return;
    }

    if (_processingCallId == callId)
    {
      _log.Debug("AcceptAsync - {CallId}", callId);
      await _mcc.AcceptIncomingCall(AcceptIncomingCallBehavior.Standard);
    }
    else
    {
      _log.Debug("AcceptAsync - handled by softphone, {CallId}", callId);
      node.Value.Result = Call.SoftphoneAction.Answered;
    }
  }

  public void Dispose()
  {
    _subscriptions.Dispose();
  }

  /// <summary>
  /// Holds a queued call and any answer or rejection given in the softphone before the headset
  /// finished with it.
  /// </summary>
  private class Call
  {
    public Call(string callId)
    {
      Id = callId;
    }

    public string      Id                { get; }
    public SoftphoneAction Result        { get; set; }

    public enum SoftphoneAction
    {
      NotHandled,
      Rejected,
      Answered
    }
  }
}
