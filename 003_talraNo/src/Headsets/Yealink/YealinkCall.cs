/*
 * Mirrors one application call onto a Yealink USB headset and turns headset events back into call
 * commands. The constructor wires every stream. Application call-state changes drive device
 * commands through ProcessCallStateChangeAsync. Headset call events for this device and Id drive
 * application commands through ProcessYealinkEventAsync. Mute changes and button presses are
 * tracked alongside. Each device command goes through a private wrapper that records the resulting
 * YealinkCallState in a BehaviorSubject only on success, and both handlers read that subject to
 * decide whether an action applies. All subscriptions live in one CompositeDisposable released by
 * Dispose.
 */
using _talraNo.Data.Dialer;
using _talraNo.Data.Util;
using _talraNo.Data.Util.DebugTools;
using _talraNo.Telephony;
using _talraNo.Telephony.Core;
using Serilog;
using System;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using YealinkUsbSDK;

namespace _talraNo.Headsets.Yealink;

/// <summary>
/// Represents one call attached to Yealink headset (it's technically possible to have multiple calls per headset).
/// </summary>
internal sealed class YealinkCall : IDisposable
{
    /// <summary>
    /// Shared by every instance and used only when no callId is passed in, so generated Ids run 1,
    /// 2, 3 and so on.
    /// </summary>
    private static int _callIdCounter;
    /// <summary>
    /// Last contact stored by UpdateInfo; HoldCall passes it to the device.
    /// </summary>
    private ContactInfo _contactInfo;
    /// <summary>
    /// Most recent button press on this device, read by the EnterDialing case; null until the first
    /// press arrives.
    /// </summary>
    private YealinkBtnEvent? _lastClickedBtn;
    /// <summary>
    /// Headset-side view of the call, starting Idle; it changes only through SetCallState after a
    /// successful device command.
    /// </summary>
    private readonly BehaviorSubject<YealinkCallState> _yealinkCallStateSubj = new(YealinkCallState.Idle);
    private readonly InstanceCounter<YealinkCall> _instanceCounter = new();
    private readonly CompositeDisposable _subscriptions = new();

    private readonly ILogger _logger;
    private readonly IDevice _device;
    private readonly IDialerModel _dialerModel;
    private readonly ICall _call;
    public int Id { get; }
    public string OriginalCallId { get; }

    public YealinkCall(
        IDevice device,
        IDialerModel dialerModel,
        IDeviceService service,
        ILoggerFactory loggerFactory,
        ISchedulerProvider schedulerProvider,
        ICall call,
        int? callId)
    {
        _logger = loggerFactory.GetForInstance(_instanceCounter);
        _instanceCounter.DisposeWith(_subscriptions);

        // An explicit callId takes precedence; otherwise the shared counter is pre-incremented.
        if (callId != null)
        {
            Id = callId.Value;
        }
        else
        {
            Id = ++_callIdCounter;
        }

        _logger.Debug("Created - id={YealinkCallId}", Id);

        _call = call;
        _dialerModel = dialerModel;
        _device = device;
        OriginalCallId = call.Id;
        _contactInfo = new ContactInfo();

        // When a newer state arrives, SwitchMap drops the previous handler's pending result, but
        // the running task itself is not cancelled.
        call.GetCallStateStream()
            .SwitchMap(state => ProcessCallStateChangeAsync(call, state).ToObservable())
            .Subscribe()
            .DisposeWith(_subscriptions);

        // Contact updates start only after the headset first leaves Idle, so UpdateContact is sent
        // only for a call already announced to the device. From then on, each distinct number and
        // name pair is pushed.
        _yealinkCallStateSubj
            .Where(state => state != YealinkCallState.Idle)
            .Take(1)
            .SwitchMap(_ => call.GetResolvedCallInfoStream())
            .Select(info => (info.Number, info.DisplayName))
            .DistinctUntilChanged()
            .Subscribe(info => UpdateInfo(info.Number, info.DisplayName))
            .DisposeWith(_subscriptions);

        _logger.Debug("Created - YealinkCallId={YealinkCallId}, brivoliaCallId={CallId}", Id, call.Id);

        // Mute is mirrored only when the device supports it; DistinctUntilChanged skips state
        // updates that leave the mute flag as it was.
        if (_device.IsMuteSupported())
        {
            call.GetCallStateStream()
                .Select(state => state.IsMuted)
                .DistinctUntilChanged()
                .Subscribe(muted =>
                {
                    // These calls go to the device directly, so their return codes are not checked
                    // and the headset state subject is untouched.
                    if (muted)
                    {
                        _device.MuteCall(Id);
                    }
                    else
                    {
                        _device.UnmuteCall(Id);
                    }
                })
                .DisposeWith(_subscriptions);
        }

        // Narrows the service-wide event stream to this device and this Id and handles events on
        // the main scheduler. As above, a newer event drops the older handler's pending result.
        service.GetCallEventStream()
            .Where(callEvent => callEvent.DeviceId == _device.DeviceId && callEvent.CallId == Id)
            .ObserveOn(schedulerProvider.Main)
            .SwitchMap(callEvent => ProcessYealinkEventAsync(callEvent.Type).ToObservable())
            .Subscribe()
            .DisposeWith(_subscriptions);

        // Any button on this device updates _lastClickedBtn, including presses not tied to this
        // call.
        service.GetButtonStream()
            .Where(button => button.DeviceId == _device.DeviceId)
            .Replay(bufferSize: 1)
            .RefCount()
            .Subscribe(btn => { _lastClickedBtn = btn; })
            .DisposeWith(_subscriptions);
    }

    /// <summary>
    /// Translates a headset action into application commands, guarded by the current headset state.
    /// The headset wrapper runs first, then the application command. Because wrappers only log
    /// failures, the application command still runs when the device command fails.
    /// </summary>
    private async Task ProcessYealinkEventAsync(CallAction callAction)
    {
        // Take(1) on a BehaviorSubject completes at once with the current value.
        var yealinkState = await _yealinkCallStateSubj.Take(1);
        _logger.Debug("ProcessYealinkEventAsync - callAction={YealinkCallAction}, state={YealinkCallState}", callAction, yealinkState);

        switch (callAction)
        {
            case CallAction.Accept:
            {
                if (yealinkState == YealinkCallState.Incoming)
                {
                    AnswerCall();
                    _dialerModel.AnswerCall(_call.Id);
                }
                else
                {
                    _logger.Warning("Failed answer incoming call - the headset has unexpected state - {YealinkState}", yealinkState);
                }

                break;
            }

            case CallAction.End:
            {
                // An End arriving while Idle or RingBack is ignored.
                if (yealinkState is YealinkCallState.Active or YealinkCallState.Dialing or YealinkCallState.Hold or YealinkCallState.Incoming)
                {
                    TerminateCall();
                    _call.Disconnect(CommandSource.Headset);
                }
                break;
            }

            case CallAction.Hold:
            {
                if (yealinkState is YealinkCallState.Active or YealinkCallState.Dialing)
                {
                    HoldCall();
                    _call.Hold();
                }
                break;
            }

            case CallAction.ReturnFromHold:
            {
                if (yealinkState == YealinkCallState.Hold)
                {
                    ResumeCall();
                    // The call is selected in the dialer before it is activated.
                    _dialerModel.SelectCall(_call.Id);
                    _call.Activate();
                }
                break;
            }

            case CallAction.Reject:
            {
                // Only an incoming call is terminated on the headset, yet the application call is
                // disconnected in every state.
                if (yealinkState == YealinkCallState.Incoming)
                {
                    TerminateCall();
                }

                _call.Disconnect(CommandSource.Headset);
                break;
            }

            case CallAction.RingBack:
            {
                RingBackCall();
                break;
            }

            case CallAction.EnterDialing:
            {
                // DTMF is forwarded only when the last press on this device maps to a DTMF key.
                if (_lastClickedBtn != null && _lastClickedBtn.ButtonId.IsDtmfKey())
                {
                    _call.SendDtmf(_lastClickedBtn.ButtonId.GetDtmf());
                }
                break;
            }

            case CallAction.Mute:
            {
                // The application mute is toggled only when its flag disagrees, so a repeated Mute
                // leaves it muted rather than flipping it back. The resulting state change also
                // reaches the constructor's mute subscription, which sends MuteCall to the device
                // again.
                MuteCall();
                var state = await _call.GetCallStateStream().Take(1);
                if (!state.IsMuted)
                {
                    _call.ToggleMute();
                }

                break;
            }

            case CallAction.UnMute:
            {
                UnmuteCall();
                var state = await _call.GetCallStateStream().Take(1);
                if (state.IsMuted)
                {
                    _call.ToggleMute();
                }

                break;
            }

            default:
                break;
        }
    }

    /// <summary>
    /// Drives the headset from application call status. Ringing and Dialing first read the current
    /// number and display name, because the device commands for a new call take contact info.
    /// </summary>
    private async Task ProcessCallStateChangeAsync(ICall call, CallState callState)
    {
        switch (callState.Status)
        {
            case CallStatus.Ringing:
            {
                var info = await call.GetResolvedCallInfoStream().Take(1);
                IncomingCall(info.Number, info.DisplayName);
                break;
            }

            case CallStatus.Active:
            {
                var info = await call.GetResolvedCallInfoStream().Take(1);
                // Active counts as an answer only for an incoming call the headset still shows as
                // Incoming, for example one answered in the application. Any other Active
                // transition, such as leaving hold, becomes a resume.
                if (info.Direction == Direction.Incoming && _yealinkCallStateSubj.Value == YealinkCallState.Incoming)
                {
                    AnswerCall();
                }
                else
                {
                    ResumeCall();
                }

                break;
            }

            case CallStatus.OnHold:
            {
                HoldCall();
                break;
            }

            // Both hold statuses put the headset in Hold.
            case CallStatus.OnHoldAndHeld:
            {
                HoldCall();
                break;
            }

            case CallStatus.Disconnected:
            {
                TerminateCall();
                break;
            }

            case CallStatus.Dialing:
            {
                var info = await call.GetResolvedCallInfoStream().Take(1);
                OutgoingCall(info.Number, info.DisplayName);
                break;
            }

            default:
                break;
        }
    }

    /// <summary>
    /// Stores the contact so HoldCall can send it later, then pushes it to the device; a failure is
    /// only logged.
    /// </summary>
    private void UpdateInfo(string number, string name)
    {
        _contactInfo = new ContactInfo
        {
            Number = number,
            Name = name
        };

        var code = _device.UpdateContact(Id, _contactInfo);
        if (code != CallReturn.Success)
        {
            CheckCode("UpdateContact", code);
        }
    }

    /// <summary>
    /// Shared pattern of the command wrappers: call the device with this Id, and on Success record
    /// the matching headset state. Otherwise, log through CheckCode and leave the state unchanged.
    /// </summary>
    private void RingBackCall()
    {
        var code = _device.RingBackCall(Id);
        if (code == CallReturn.Success)
        {
            SetCallState(YealinkCallState.RingBack);
        }
        else
        {
            CheckCode("RingBackCall", code);
        }
    }

    private void EnterDialCall()
    {
        var code = _device.EnterDialCall(Id);
        if (code == CallReturn.Success)
        {
            SetCallState(YealinkCallState.Dialing);
        }
        else
        {
            CheckCode("EnterDialCall", code);
        }
    }

    private void IncomingCall(string number, string name)
    {
        var code = _device.IncomingCall(Id, new ContactInfo { Number = number, Name = name });
        if (code == CallReturn.Success)
        {
            SetCallState(YealinkCallState.Incoming);
        }
        else
        {
            CheckCode("IncomingCall", code);
        }
    }

    private void OutgoingCall(string number, string name)
    {
        var code = _device.OutgoingCall(Id, new ContactInfo { Number = number, Name = name });
        if (code == CallReturn.Success)
        {
            // A successful outgoing call moves the headset straight to Active.
            SetCallState(YealinkCallState.Active);
        }
        else
        {
            CheckCode("OutgoingCall", code);
        }
    }

    private void TerminateCall()
    {
        var code = _device.TerminateCall(Id);
        if (code == CallReturn.Success)
        {
            SetCallState(YealinkCallState.Idle);
        }
        else
        {
            CheckCode("TerminateCall", code);
        }
    }

    private void AnswerCall()
    {
        var code = _device.AnswerCall(Id);
        if (code == CallReturn.Success)
        {
            SetCallState(YealinkCallState.Active);
        }
        else
        {
            CheckCode("AnswerCall", code);
        }
    }

    private void HoldCall()
    {
        var code = _device.HoldCall(Id, _contactInfo);
        if (code == CallReturn.Success)
        {
            SetCallState(YealinkCallState.Hold);
        }
        else
        {
            CheckCode("HoldCall", code);
        }
    }

    private void ResumeCall()
    {
        var code = _device.ResumeCall(Id);
        if (code == CallReturn.Success)
        {
            SetCallState(YealinkCallState.Active);
        }
        else
        {
            CheckCode("ResumeCall", code);
        }
    }

    /// <summary>
    /// The mute wrappers never change the headset state subject.
    /// </summary>
    private void MuteCall()
    {
        var code = _device.MuteCall(Id);
        if (code != CallReturn.Success)
        {
            CheckCode("MuteCall", code);
        }
    }

    private void UnmuteCall()
    {
        var code = _device.UnmuteCall(Id);
        if (code != CallReturn.Success)
        {
            CheckCode("UnmuteCall", code);
        }
    }

    /// <summary>
    /// This is the only place the headset state changes. Its subscribers include the contact-update
    /// chain that waits for the first non-Idle value.
    /// </summary>
    private void SetCallState(YealinkCallState eState)
    {
        _logger.Debug("SetCallState {YealinkCallState}", eState);
        _yealinkCallStateSubj.OnNext(eState);
    }

    /// <summary>
    /// Only logs; callers carry on as if the command had been applied.
    /// </summary>
    private void CheckCode(string action, CallReturn result)
    {
        _logger.Error("Request {YealinkAction} failed - {YealinkCallReturn}", action, result);
    }

    public void Dispose()
    {
        // Runs while the subscriptions still exist, so Idle is published before they are released.
        // The logger's instance counter is disposed together with them.
        TerminateCall();

        _subscriptions.Dispose();
        _logger.Debug("Dispose");
    }
}
