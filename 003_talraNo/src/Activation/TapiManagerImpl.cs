/*
 * Connects the app's calls to an external TAPI pipe client. While the TapiIntegration setting is
 * on, a pipe client is created for the active profile's number, and the latest client is replayed
 * to each subscriber. While that client is connected, incoming pipe commands (hello, make-call,
 * drop-call) are answered, and changes in the call list are sent back as status commands. A
 * scanned stream gives each call an integer TAPI id, and an id that drops out of the map triggers
 * a Disconnect message. The constructor sets up all of these subscriptions, so building the object
 * starts the integration.
 */
using System.Collections.Immutable;
using _talraNo.Data.Dialer;
using _talraNo.Data.Profiles;
using _talraNo.Data.Settings;
using _BRIVOLIA.Client.Util.Settings;
using System.Reactive.Linq;
using Serilog;
using _talraNo.Data.Util;
using _talraNo.Integrations.TAPI;
using _talraNo.Telephony;
using _talraNo.Telephony.Core;
using _talraNo.Telephony.Tapi;

namespace _talraNo.Activation;

public class TapiManagerImpl : ITapiManager, IStartupActions
{
  #region Private fields

  private readonly ILogger _log;

  private readonly IDialerModel _dialerModel;

  private readonly IObservable<TapiPipeClient?> _tapiClientStream;

  private readonly IObservable<bool> _tapiClientEnabled;

  private readonly IObservable<ImmutableDictionary<string, int>> _callIdStream;

  #endregion

  public IObservable<bool> ConnectionStateStream { get; private set; }

  public TapiManagerImpl(IProfileRegistry profileRegistry, ILoggerFactory loggerFactory, ICallManager callManager, IDialerModel dialerModel, ISettingsService settingsService)
  {
    _log = loggerFactory.Get<TapiManagerImpl>();
    _dialerModel = dialerModel;
    _tapiClientEnabled = settingsService.Get(SettingsRegistry.TapiIntegration);

    IObservable<string?> profileNumberStream = profileRegistry
      .GetActiveProfileStream()
      .Select(profile => profile?.Number)
      .DistinctUntilChanged();

    // SwitchMap disposes the previous inner stream when the setting or the profile number changes,
    // which cancels the token passed to StartAsync for the old client. The client is emitted
    // before StartAsync so subscribers can attach handlers before it connects. The number may be
    // null when no profile is active.
    _tapiClientStream = _tapiClientEnabled
      .SwitchMap(isClientEnabled => isClientEnabled
                                    ? profileNumberStream
                                      .SwitchMap(number => Observable.Create<TapiPipeClient?>((observer, token) =>
                                      {
                                        TapiPipeClient pipeClient = new(number, loggerFactory);
                                        _log.Debug("TAPI client created {TapiNumber}", number);

                                        observer.OnNext(pipeClient);

                                        return pipeClient.StartAsync(token);
                                      }))
                                    : Observable.Empty<TapiPipeClient?>())
      .Replay(1)
      .RefCount();

    // Handlers are moved to each new client, and SwitchMap detaches them from the replaced one.
    IObservable<TapiPipeMessage> messagesStream = _tapiClientStream
      .SwitchMap(pipe =>
        Observable.FromEventPattern<TapiPipeMessage>(
            addHandler: handler => pipe.OnMessage += handler,
            removeHandler: handler => pipe.OnMessage -= handler)
          .Select(x => x.EventArgs));

    // StartWith seeds the client's current state, so subscribers know it without waiting for a
    // change event.
    ConnectionStateStream = _tapiClientStream
      .SwitchMap(pipe =>
      {
        return Observable
          .FromEventPattern<TapiConnectionStatusEventArgs>(
            addHandler: handler => pipe.OnConnectionChanged += handler,
            removeHandler: handler => pipe.OnConnectionChanged -= handler)
          .Select(x => x.EventArgs.IsConnected)
          .StartWith(pipe.IsConnected);
      })
      .DistinctUntilChanged()
      .Replay(1)
      .RefCount();

    // Each call snapshot is turned into a call-id to TAPI-id map. An id already in the map is kept
    // first, then an id attached by MAKE-CALL is used, and otherwise a new odd id is allocated.
    // Starting from -1, the first new calls get 1, then 3, then 5. The counter only grows, so
    // generated ids are not reused. Calls missing from a snapshot drop out of the map.
    _callIdStream = callManager
      .CallsStream
      .Scan((map: ImmutableDictionary.Create<string, int>(), lastTapiId: -1), (acc, calls) =>
      {
        List<KeyValuePair<string, int>> callTapiIds = new();

        int lastTapiId = acc.lastTapiId;

        foreach (ICall call in calls)
        {
          string callId = call.Id;

          if (acc.map.TryGetValue(callId, out int tapiId))
          {
            callTapiIds.Add(new KeyValuePair<string, int>(callId, tapiId));
          }
          else if (call.AttachedData is TapiCallAttachedData attachedTapiId)
          {
            callTapiIds.Add(new KeyValuePair<string, int>(callId, attachedTapiId.TapiCallId));
          }
          else
          {
            // The compound assignment returns the incremented value, so it both stores and uses
            // the new id.
            callTapiIds.Add(new KeyValuePair<string, int>(callId, lastTapiId += 2));
          }
        }

        // Ids in the previous map but not the current one belong to ended calls. Each of them gets
        // a Disconnect message.
        ProcessDisconnect(acc.map.Select(x => x.Value), callTapiIds.Select(x => x.Value));

        return (ImmutableDictionary.CreateRange(callTapiIds), lastTapiId);
      })
      .Select(x => x.map)
      .Replay(1)
      .RefCount();

    // WithLatestFrom ignores call info until the id map has emitted once. The active profile is
    // read once per emission. A null profile yields no calls, and calls without a mapped id are
    // skipped.
    IObservable<IEnumerable<TapiCallData>> callsStream = callManager
      .AllCallInfoStream
      .WithLatestFrom(_callIdStream)
      .Select(x => (CallInfoSummaryStream: x.First, CallIdToTapiId: x.Second))
      .SwitchMap(callMap => profileRegistry.GetActiveProfileStream().Take(1)
        .Select(profile => profile == null
          ? ImmutableArray<TapiCallData>.Empty
          : callMap.CallInfoSummaryStream
            .Where(call => callMap.CallIdToTapiId.ContainsKey(call.Call.Id))
            .Select(call => new TapiCallData(
              profile.Name,
              profile.Number,
              call.State.Status,
              call.Info,
              callMap.CallIdToTapiId[call.Call.Id]
            )))
      )
      .Do(x => _log.Debug("calls >> {IdAndStatuses}", x.JoinToString(a => $"{a.Id} - {a.Status}", ", ")));

    // Incoming messages are handled only while connected. On disconnect, SwitchMap drops the
    // message subscription. Replies are built by changing the received message and sending the
    // same object back.
    ConnectionStateStream
      .SwitchMap(x => x
        ? messagesStream
        : Observable.Empty<TapiPipeMessage?>())
      .Subscribe(message =>
      {
        if (message == null)
        {
          return;
        }

        if (message["cmd"] == "SRVHELLO")
        {
          _log.Debug("HELLO");
          message["__answ#"] = "1";
          message["reply"] = "CLIHELLO";
          SendMessage(message);
        }

        if (message["cmd"] == "MAKE-CALL")
        {
          _log.Debug("MAKE a call");
          message["__answ#"] = "1";

          try
          {
            string number = message["number"];
            // A missing or non-numeric callid throws here and is reported as status Error. The
            // finally block makes sure a reply is sent in every case.
            int tapiCallId = int.Parse(message["callid"]);
            dialerModel.MakeCall(number, null, new TapiCallAttachedData(tapiCallId));
            message["status"] = "OK";
          }
          catch (Exception exception)
          {
            _log.Error(exception, "MAKE a call exception");
            message["status"] = "Error";
          }
          finally
          {
            SendMessage(message);
          }
        }

        // DROP-CALL sends no reply. A parse failure inside DropTapiCall is caught and logged here.
        if (message["cmd"] == "DROP-CALL")
        {
          try
          {
            string tapiCallId = message["callid"];
            DropTapiCall(tapiCallId);
          }
          catch (Exception exception)
          {
            _log.Error(exception, "DROP call exception");
          }
        }
      }, error => { _log.Error(error, "TAPI connection error"); }, () => { _log.Error("TAPI connection FINALIZED"); });

    // Each time call info changes while connected, every mapped call with a status that has a
    // command sends one message.
    ConnectionStateStream
      .SwitchMap(x => x
        ? callsStream
        : Observable.Empty<IEnumerable<TapiCallData>>())
      .Do(profiles =>
      {
        if (profiles != null!)
        {
          foreach (TapiCallData tapiCall in profiles)
          {
            TapiPipeMessage.Command? command = GetTapiCommand(tapiCall.Status);

            if (command != null)
            {
              TapiPipeMessage message = TapiPipeMessage.CreateCommand(tapiCall.Id, command.Value);
              SetPartiesInfo(message, tapiCall);
              SendMessage(message);
            }
          }
        }
      })
      .Subscribe();
  }

  /// <summary>
  /// Sends on the latest client replayed by the stream, or waits until a client appears. Take(1)
  /// ends the subscription after the first send completes.
  /// </summary>
  public void SendMessage(TapiPipeMessage message)
  {
    _tapiClientStream
      .SwitchMap(x => Observable.FromAsync(cancelation => x.SendMessageAsync(message, cancelation)))
      .Take(1)
      .Subscribe(next => { _log.Debug("Message sent {TapiMessage}", message); }, error =>
      {
        _log.Error(error, "TAPI send message error");
      });
  }

  private void ProcessDisconnect(IEnumerable<int> tapiCallsPrev, IEnumerable<int> tapiCallsCurr)
  {
    // Except returns distinct ids, so each ended call is disconnected once per snapshot.
    IEnumerable<int> disconnectedTapiCalls = tapiCallsPrev.Except(tapiCallsCurr);

    foreach (int disconnectedTapiCallId in disconnectedTapiCalls)
    {
      TapiPipeMessage message =
        TapiPipeMessage.CreateCommand(disconnectedTapiCallId, TapiPipeMessage.Command.Disconnect);

      SendMessage(message);
    }
  }

  /// <summary>
  /// Finds the app call id for a TAPI id by searching the latest map for that value. A non-numeric
  /// id throws FormatException to the caller.
  /// </summary>
  private void DropTapiCall(string tapiCallId)
  {
    int callId = int.Parse(tapiCallId);

    _callIdStream
      .Select(x => x.FirstOrDefault(a => a.Value == callId).Key)
      .Take(1)
      .Subscribe(
        next =>
        {
          // When no entry matches, FirstOrDefault returns a default pair whose Key is null, so
          // this check means "not found".
          if (!string.IsNullOrEmpty(next))
          {
            _dialerModel.DeclineCall(next);
            _log.Debug("Drop a call {TapiNext}", next);
          }
          else
          {
            _log.Debug("Drop call failed, Id {TapiCallId} not found", tapiCallId);
          }
        },
        error => { _log.Error(error, "Drop call error {TapiCallId}", tapiCallId); });
  }

  /// <summary>
  /// Statuses with no case here produce no message.
  /// </summary>
  private static TapiPipeMessage.Command? GetTapiCommand(CallStatus callStatus) =>
    callStatus switch
    {
      CallStatus.Dialing => TapiPipeMessage.Command.RingBack,
      CallStatus.Ringing => TapiPipeMessage.Command.Ringing,
      CallStatus.Active => TapiPipeMessage.Command.Connected,
      CallStatus.Initialization => TapiPipeMessage.Command.CallInfo,
      _ => null
    };

  /// <summary>
  /// For outgoing calls the profile is the first party and the remote side is the second. For
  /// incoming calls the order is swapped.
  /// </summary>
  private static void SetPartiesInfo(TapiPipeMessage message, TapiCallData tapiCall)
  {
    if (tapiCall.CallInfo.Direction == Direction.Outgoing)
    {
      message.SetPartiesInfo(tapiCall.Number, tapiCall.Name, tapiCall.CallInfo?.Number, tapiCall.CallInfo?.ResolvedName);
    }
    else
    {
      message.SetPartiesInfo(tapiCall.CallInfo?.Number, tapiCall.CallInfo?.ResolvedName, tapiCall.Number, tapiCall.Name);
    }
  }
}
