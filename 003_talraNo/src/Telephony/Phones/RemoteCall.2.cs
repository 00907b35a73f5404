/*
 * Represents a call on a remote phone session and drives it by calling the local connection
 * service with the connection id it was given. Public command methods only push values into
 * subjects. The constructor wires each subject to a pipeline that reads the call's local
 * connection from one shared, replayed connection-data stream. Call state comes from that stream
 * plus a disconnect stream built from drop requests and timers, and the first Disconnected state
 * invokes the disconnect callback with the call's Id. All wiring is held in one
 * CompositeDisposable, which Dispose releases.
 */
using System.Diagnostics.CodeAnalysis;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using ReactiveUI;
using Serilog;
using _talraNo.Data.RxExt;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Network.MyPhone.Notifications;
using _talraNo.Data.Recordings;
using _talraNo.Data.Util;
using _talraNo.Data.Util.DebugTools;
using _talraNo.Telephony.Core;

namespace _talraNo.Telephony.Phones;

public sealed class RemoteCall : ICall
{
	private readonly InstanceCounter<RemoteCall> _instanceCounter = new();
	private readonly CompositeDisposable _subscriptions = new();
	private readonly Subject<CommandSource> _dropSubj = new();
	private readonly Subject<Unit> _initSubj = new();
	private readonly Subject<Unit> _activateSubj = new();
	private readonly Subject<string> _transferSubj = new();
	/// <summary>
	/// Starts as null and holds the partner call chosen through SelectForAttTransfer; the
	/// attended-transfer pipeline and the capabilities stream both read it.
	/// </summary>
	private readonly BehaviorSubject<RemoteCall?> _mergeCallSubj = new(null);
	private readonly Subject<Unit> _commitAttTransferSubj = new();
	private readonly Subject<Unit> _toggleRecordingSubj = new();
	private readonly Subject<ICall> _confCallSubj = new();
	private readonly Subject<string> _divertSubj = new();
	/// <summary>
	/// Holds the latest init data; AttachedData reads its current value, and the constructor turns
	/// it into outgoing call info.
	/// </summary>
	private readonly BehaviorSubject<CallInitData?> _initCallDataSubj = new(null);

	private readonly ILogger _logger;
	private readonly string? _profileGuid;
	private readonly Action<string> _onDisconnect;
	private readonly IConnectableObservable<CallState> _stateStream;
	private readonly IConnectableObservable<CallInfo> _infoStream;
	private readonly IConnectableObservable<CallCapabilities> _capabilitiesStream;
	private readonly IObservable<LocConnection?> _lcStream;
	private readonly CallInitData? _callInitData;
	private readonly string? _deviceContact;
	private readonly ILocalConnectionService? _lcService;
	private readonly ISchedulerProvider _schedulerProvider;
	private readonly IRecordingService _recodingService;
	private readonly IPhoneControlService _phoneControlService;
	private readonly IMyPhoneManager _myPhoneMgr;

	/// <summary>
	/// The initializer value is replaced by a fresh Guid in the constructor before any stream is
	/// built.
	/// </summary>
	public string Id { get; } = Guid.Empty.ToString();
	public int? InitialLcId { get; }
	public ICallAttachedData? AttachedData => _initCallDataSubj.Value?.AttachedData;

	public DateTime CreatedTime { get; } = DateTime.UtcNow;
	public IObservable<DateTime?> ActivationTimeStream { get; }
	public IObservable<LocConnection?> LcStream { get; }
	public IObservable<SignalLevel?> SignalLevelStream { get; } = Observable.Return((SignalLevel?)null);
	public IObservable<string?> PrivateConferenceCallIdStream { get; }
	public IObservable<CommandSource> DropSourceStream { get; }


	public RemoteCall(string? profileGuid, CallInitData? callInitData, int? lcId,
		string? deviceContact,
		Action<string> onDisconnect,
		ILoggerFactory loggerFactory,
		ILocalConnectionService lcService, 
		ICallInfoService callInfoService, ISchedulerProvider schedulerProvider, IMyPhoneManager myPhoneMgr,
		IPhoneControlService phoneControlService, IRecordingService recodingService)
	{
		_profileGuid = profileGuid;
		_logger = loggerFactory.GetForInstance<RemoteCall>(_instanceCounter);
		_instanceCounter.DisposeWith(_subscriptions);
		_onDisconnect = onDisconnect;
		_lcService = lcService;
		_callInitData = callInitData;
		_deviceContact = deviceContact;
		_schedulerProvider = schedulerProvider;
		_recodingService = recodingService;
		_phoneControlService = phoneControlService;
		_myPhoneMgr = myPhoneMgr;

		InitialLcId = lcId;
		if (callInitData is not null)
		{
			// Without init data the subject keeps its initial null, so the info pipeline receives
			// a null outgoing info.
			_initCallDataSubj.OnNext(callInitData);
		}

		Id = Guid.NewGuid().ToString();
		_logger.Information("Created - {RemoteCallId}, LcId={RemoteCallLcId}, InitData={CallInit}", Id, lcId, callInitData);

		var initStream = CreateInitStream(lcId);
		// Replay(1) with RefCount shares one session lookup among all pipelines, and Take(1)
		// readers get the latest LcData at once while anything is subscribed.
		var lcDataStream = CreateLcDataStream(initStream)
			.Replay(1)
			.RefCount();

		_lcStream = lcDataStream
				.Select(lcData => lcData.Lc)
				.Do(lc => _logger.Debug("Lc - {RemoteCallLc}", lc))
				.Replay(1)
				.RefCount();
		LcStream = _lcStream;

		// Each Disconnect waits for the first non-null connection, drops it with Busy and then
		// emits the command source. SwitchMap lets a newer request cancel a pending one.
		// OnErrorComplete sits inside, so a failed drop is logged and later requests still work.
		var dropSource = _dropSubj
			.SwitchMap(source => 
			{
				var lcStream = lcDataStream
					.SelectNotNull(lcState => lcState.Lc)
					.Take(1);
				return lcStream
					.SwitchMap(lc => _lcService!.Drop(_profileGuid!, lc.Id, RejectAction.Busy))
					.OnErrorComplete(e => _logger.Error(e, "Failed to drop the call"))
					.Select(_ => source);
			})
			.Publish()
			.RefCount();
		// The published stream is shared by DropSourceStream and the state pipeline, so both see
		// the same drop without a second service call.
		DropSourceStream = dropSource;

		var confInit = callInfoService.CreateConferenceHandlingStream(_profileGuid, Id,
			_confCallSubj, _lcStream, _logger);
		// Kept subscribed so conference handling runs even when nobody reads
		// PrivateConferenceCallIdStream.
		confInit.Subscribe().DisposeWith(_subscriptions);
		PrivateConferenceCallIdStream = confInit.SelectNotNull(conf => conf.GetValue());

		var initDataInfo = _initCallDataSubj
			.DistinctUntilChanged()
			.Select(initData => initData is { }
				? new CoreCallInfo(Direction.Outgoing, initData.Number, initData.Name)
				: null);

		_infoStream = callInfoService.CreateCallInfoStream(profileGuid!, _lcStream, initDataInfo, _logger)
			.Do(info => _logger.Debug("Info - {RemoteCallInfo}", info))
			.Replay(1);

		var dropStream = dropSource.Select(_ => Unit.Default);
		_stateStream = CreateCallStateStream(dropStream, lcDataStream)
			.Do(state => _logger.Debug("State - {RemoteCallState}", state))
			.Replay(1);

		// Connecting makes the replayed state and info streams hot for the call's lifetime; they
		// stop only when _subscriptions is disposed.
		_stateStream.Connect().DisposeWith(_subscriptions);
		_infoStream.Connect().DisposeWith(_subscriptions);

		// Take(1) makes onDisconnect run once, for the first Disconnected state only.
		_stateStream
			.Where(state => state.Status == CallStatus.Disconnected)
			.Take(1)
			.Subscribe(a => onDisconnect(Id))
			.DisposeWith(_subscriptions);

		CreateActivateStream(lcDataStream)
			.Subscribe()
			.DisposeWith(_subscriptions);

		var activationTimeStream = callInfoService.CreateActivationTimeStream(_stateStream).Replay(1);
		activationTimeStream.Connect().DisposeWith(_subscriptions);
		ActivationTimeStream = activationTimeStream;

		CreateTransferStream(lcDataStream)
			.Subscribe()
			.DisposeWith(_subscriptions);

		CreateAttTransferStream()
			.Subscribe()
			.DisposeWith(_subscriptions);

		// Toggling records against the current connection; a null connection makes the request a
		// no-op, and a failure is logged without ending the pipeline.
		_toggleRecordingSubj
			.SwitchMap(a => _lcStream
							.Take(1)
							.SwitchMap(lc =>
							{
								if (lc is null)
									return Observable.Empty<Unit>();
								return _recodingService.ToggleRecordState(profileGuid!, lc)
										.OnErrorComplete(e => _logger.Error(e, "Failed to toggle record"));
							})
			)
			.Subscribe()
			.DisposeWith(_subscriptions);

		// Only non-empty numbers reach this pipeline, because the empty string marks a voicemail
		// divert handled by CreateDivertToVMailStream.
		callInfoService.CreateDivertProcessingStream(_profileGuid, 
				_divertSubj.Where(number => number.IsNotEmpty()), _lcStream, GetCallStateStream(), _logger)
			.Subscribe()
			.DisposeWith(_subscriptions);

		_capabilitiesStream = callInfoService
			.CreateCallCapabilitiesStream(_profileGuid, _mergeCallSubj, _lcStream, _stateStream, true)
			.Do(capabilities => _logger.Debug("Capabilities - {RemoteCallCapabilities}", capabilities))
			.Replay(1);
		_capabilitiesStream.Connect().DisposeWith(_subscriptions);

		CreateDivertToVMailStream()
			.Subscribe()
			.DisposeWith(_subscriptions);
	}


	public void Initialize()
	{
		_initSubj.OnNext(Unit.Default);
	}

	public void Activate()
	{
		_activateSubj.OnNext(Unit.Default);
	}

	public void CommitAttTransfer()
	{
		_commitAttTransferSubj.OnNext(Unit.Default);
	}

	public void CreatePrivateConference(ICall call)
	{
		_logger.Debug("CreatePrivateConference {CallId} => {AnotherCallId}", Id, call.Id);
		_confCallSubj.OnNext(call);
	}

	public void Disconnect(CommandSource commandSource)
	{
		_dropSubj.OnNext(commandSource);
	}

	public void Dispose()
	{
		_logger.Information("Disposed");
		_subscriptions.Dispose();
	}

	public void DivertTo(string number)
	{
		_divertSubj.OnNext(number);
	}

	public void DivertToVoicemail()
	{
		// The empty string is the voicemail marker that CreateDivertToVMailStream filters on.
		_divertSubj.OnNext(string.Empty);
	}

	public IObservable<CallCapabilities> GetCallCapabilities()
	{
		return _capabilitiesStream;
	}

	public IObservable<CallState> GetCallStateStream()
	{
		return _stateStream;
	}

	public IObservable<CallInfo> GetResolvedCallInfoStream()
	{
		return _infoStream;
	}

	public void Hold()
	{
	}

	/// <summary>
	/// Links two calls both ways. For A.SelectForAttTransfer(B), A stores B and calls
	/// B.SelectForAttTransfer(A). B then stores A, sees that A already points at B and stops.
	/// Passing null clears only this call's side. Throws for a non-RemoteCall or for this call
	/// itself.
	/// </summary>
	public void SelectForAttTransfer(ICall? call)
	{
		if (call is not null)
		{
			if (call is not RemoteCall remoteCall)
				throw new ArgumentException("Must be an instance of RemoteCall", nameof(call));
			if (call.Id == Id)
			{
				throw new ArgumentException("Attempt to merge the confStateId with itself");
			}

			_mergeCallSubj.OnNext(remoteCall);
			if (remoteCall._mergeCallSubj?.Value?.Id != Id)
			{
				remoteCall.SelectForAttTransfer(this);
			}
		}
		else
		{
			_mergeCallSubj.OnNext(null);
		}
	}

	public void SendDtmf(char code)
	{
	}

	public void ToggleHold()
	{
	}

	public void ToggleMute()
	{
	}

	public void ToggleRecord()
	{
		_toggleRecordingSubj.OnNext(Unit.Default);
	}

	public void Transfer(string number)
	{
		_transferSubj.OnNext(number);
	}


	/// <summary>
	/// Always succeeds; a missing id becomes 0.
	/// </summary>
	private static IObservable<Result<int>> CreateInitStream(int? lcId)
	{
		// We don't have a special handling of the audio connection.
		return Observable.Return(Result<int>.Success(lcId ?? 0));
	}

	/// <summary>
	/// Maps each state to LcData: a failed init gives (false, false, null), no connected session
	/// gives (true, false, null), and otherwise the connection with the id is watched as (true,
	/// true, lc or null). A new session replaces the old watch, and results are delivered on the
	/// main scheduler.
	/// </summary>
	private IObservable<LcData> CreateLcDataStream(IObservable<Result<int>> initStream)
	{
		return initStream
			.SwitchMap(initResult =>
			{
				if (initResult.IsFailure())
					return Observable.Return(new LcData(false, false, null));
				return _myPhoneMgr
					.ConnectedSessionOrNullStream(_profileGuid)
					.SwitchMap(session =>
					{
						if (session == null)
							return Observable.Return(new LcData(true, false, null));
						return session.State.LocalConnections
							.WatchNullable(initResult.GetValue())
							.Select(lc => new LcData(true, true, lc));
					});
			})
			.ObserveOn(_schedulerProvider.Main);
	}

	/// <summary>
	/// Fires once, on a drop request or when HandleDisconnect's timer ends, whichever comes first.
	/// TakeUntil passes the failed-init update and then completes. In Scan, HadLc is true if the
	/// previous or current update had a connection. Example: (true, true, true) gives HadLc and
	/// HasLc true, then (true, true, false) gives HadLc true and HasLc false, which selects the
	/// 1-second timer.
	/// </summary>
	IObservable<Unit> CreateDisconnectStream(IObservable<Unit> dropCallStream, IObservable<LcData> lcDataStream)
	{
		return lcDataStream
			.Select(conn2lc => (conn2lc.InitSuccess, conn2lc.Connected, conn2lc.Lc is not null))
			.DistinctUntilChanged()
			.TakeUntil(x => !x.InitSuccess)
			.Scan(new ConnState(true, false, false, false), (state, upd) => new ConnState(
				upd.InitSuccess, upd.Connected, state.HasLc || upd.Item3, upd.Item3))
			.SwitchMap(HandleDisconnect)
			.Merge(dropCallStream)
			.Take(1);
	}

	/// <summary>
	/// Answers only when the connection is ringing and its owner's Dn equals this profile's own
	/// number; otherwise the request does nothing. Errors are logged and the next Activate still
	/// works.
	/// </summary>
	private IObservable<Unit> CreateActivateStream(IObservable<LcData> lcDataStream)
	{
		return _activateSubj
			.SwitchMap(_ => _myPhoneMgr
				.MyInfoOrError(_profileGuid)
				.Take(1)
				.SwitchMap(myInfo => lcDataStream.Take(1)
					.SwitchMap(lcData =>
					{
						var lc = lcData.Lc;
						if (lc is not null &&
							lc.Owner.Dn == myInfo.Number &&
							lc.ConnectionStatus == LocConnection.Status.Ringing)
						{
							return _lcService!.AnswerCall(_profileGuid!, lc.Id);
						}

						return Observable.Empty<Unit>();
					}))
				.OnErrorComplete(e => _logger.Error(e, "Failed to activate")));
	}

	/// <summary>
	/// A newer Transfer cancels a pending one, and with no connection the request is ignored.
	/// </summary>
	private IObservable<Unit> CreateTransferStream(IObservable<LcData> lcDataStream)
	{
		return _transferSubj
			.SwitchMap((string number) =>
			{
				return lcDataStream.Take(1)
					.SwitchMap(lcData =>
					{
						if (lcData.Lc is null)
							return Observable.Empty<Unit>();

						return _lcService
							.Transfer(_profileGuid, lcData.Lc.Id, number, false)
							.OnErrorComplete(e => _logger.Error(e, "Failed to transfer to {TransferNumber}", number));
					});
			});
	}

	/// <summary>
	/// With no partner selected the thrown exception is logged. Otherwise it waits until both calls
	/// have a connection, joins them once, and gives up after 10 seconds.
	/// </summary>
	private IObservable<Unit> CreateAttTransferStream()
	{
		return _commitAttTransferSubj
			.SwitchMap(_ => _mergeCallSubj
				.Take(1)
				.SwitchMap(mergeCall =>
				{
					if (mergeCall == null)
						throw new Exception("No other call");
					return _lcStream
						.WhereNotNull()
						.CombineLatest(mergeCall!._lcStream.WhereNotNull(), (lc, otherLc) =>
						{
							return _lcService.Join(_profileGuid, lc.Id, otherLc.Id, _deviceContact);
						})
						.Take(1)
						.Switch()
						.Timeout(TimeSpan.FromSeconds(10), _schedulerProvider.Main)
						;
				})
				.OnErrorComplete(e => _logger.Error(e, "Att. transfer failed")));
	}

	/// <summary>
	/// StartWith(false) lets the state follow the connection data until the disconnect stream
	/// fires. After that, SwitchMap replaces it with one Disconnected state.
	/// </summary>
	private IObservable<CallState> CreateCallStateStream(IObservable<Unit> dropStream, IObservable<LcData> lcDataStream)
	{
		var disconnectStream = CreateDisconnectStream(dropStream, lcDataStream)
			.Select(_ => true)
			.StartWith(false);

		return disconnectStream.SwitchMap(disconnected =>
		{
			if (disconnected)
			{
				return Observable.Return(new CallState(CallStatus.Disconnected, false, false));
			}

			return lcDataStream
				.Select(conn2lc =>
				{
					var lc = conn2lc.Lc;
					// A null connection reports Initialization.
					return lc is { } 
						? ToCallState(lc) 
						: new CallState(CallStatus.Initialization, false, false);
				});
		});
	}

	/// <summary>
	/// Diverts the current connection to this profile's own number. A missing connection or my-info
	/// error is logged, and later requests are still handled.
	/// </summary>
	private IObservable<Unit> CreateDivertToVMailStream()
	{
		return _divertSubj
			.Where(number => number.IsEmpty())
			.SwitchMap(_ =>
			{
				return _myPhoneMgr
					.MyInfoOrError(_profileGuid)
					.Take(1)
					.SwitchMap(myInfo =>
					{
						return _lcStream
							.Take(1)
							.SwitchMap(lc =>
							{
								if (lc is null)
									throw new Exception("Local connection is not available");
								return _lcService!.Divert(_profileGuid, lc, myInfo.Number, true);
							});
					})
					.OnErrorComplete(e => _logger.Error(e, "Failed to divert call to VMail"));
			});
	}

	/// <summary>
	/// Three connection statuses map to Active, and any status not listed throws.
	/// </summary>
	private static CallState ToCallState(LocConnection lc)
	{
		var status = lc.ConnectionStatus switch
		{
			LocConnection.Status.Unknown => CallStatus.Initialization,
			LocConnection.Status.Ringing => CallStatus.Ringing,
			LocConnection.Status.Dialing => CallStatus.Dialing,
			LocConnection.Status.Connected => CallStatus.Active,
			LocConnection.Status.WaitingForNewParty => CallStatus.Active,
			LocConnection.Status.TryingToTransfer => CallStatus.Active,
			_ => throw new Exception($"Unknown lc status {lc.ConnectionStatus}")
		};

		return new CallState(status, false, false);
	}

	/// <summary>
	/// The checks run in order, and SwitchMap on each new ConnState cancels any running timer. A
	/// failed init disconnects at once. A lost connection waits 1 second, a connected session with
	/// none seen waits 10 seconds, and no session waits 60 seconds. A connection that is present
	/// never disconnects here.
	/// </summary>
	private IObservable<Unit> HandleDisconnect(ConnState connState)
	{
		if (!connState.InitSuccess)
		{
			return Observable.Return(Unit.Default);
		}

		if (connState.Connected && connState.HadLc && !connState.HasLc)
		{
			return Observable
				.Timer(TimeSpan.FromSeconds(1), _schedulerProvider.Main)
				.Select(_ => Unit.Default);
		}

		if (connState.Connected && !connState.HadLc)
		{
			return Observable
				.Timer(TimeSpan.FromSeconds(10), _schedulerProvider.Main)
				.Select(_ => Unit.Default);
		}

		if (!connState.Connected)
		{
			return Observable
				.Timer(TimeSpan.FromSeconds(60), _schedulerProvider.Main)
				.Select(_ => Unit.Default);
		}

		return Observable.Never<Unit>();
	}

	/// <summary>
	/// Replaces the init data; an equal record is ignored by DistinctUntilChanged downstream.
	/// </summary>
	public void SetInitCallData(CallInitData initData)
	{
		_initCallDataSubj.OnNext(initData);
	}

	/// <summary>
	/// Snapshot of init outcome, session availability and the watched connection.
	/// </summary>
	private record LcData(bool InitSuccess, bool Connected, LocConnection? Lc);

	/// <summary>
	/// Accumulator for CreateDisconnectStream; HadLc is set from the previous HasLc or the current
	/// update.
	/// </summary>
	private record struct ConnState(bool InitSuccess, bool Connected, bool HadLc, bool HasLc);
}
