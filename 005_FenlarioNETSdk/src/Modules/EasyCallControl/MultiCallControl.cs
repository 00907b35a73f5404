/*
 * Keeps the softphone's call state for one HID device and mirrors it onto the device's LEDs. The
 * state lives in behavior subjects exposed through the public observables. App calls such as
 * StartCall or Mute and device button reports both go through the same setters, and every setter
 * ends by writing the LEDs. SignalIncomingCall rings and waits for an answer from the app or from
 * the hook-switch and reject buttons. Teardown stops button handling, optionally clears the LEDs
 * and releases the call lock taken by the factory.
 */
using System;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using Fenlario.NET.Sdk.Comm;
using Fenlario.NET.Sdk.Core.Types;
using Fenlario.NET.Sdk.Modules.CallControl.CallLock;
using Fenlario.NET.Sdk.Modules.EasyCallControl.Types;

namespace Fenlario.NET.Sdk.Modules.EasyCallControl;

/// <summary>
/// HID usages of call control: buttons on the telephony page, lights on the LED page.
/// </summary>
internal static class Telephony
{
    public const int Page = 0x0B;
    public const int HookSwitch = 0x20;
    public const int Flash = 0x21;
    public const int PhoneMute = 0x2F;
    public const int Reject = 0x97;

    public const int LedPage = 0x08;
    public const int LedMute = 0x09;
    public const int LedOffHook = 0x17;
    public const int LedRing = 0x18;
    public const int LedHold = 0x20;
}

internal sealed class MultiCallControl : IMultiCallControl
{
    private readonly IHidChannel hid;
    private readonly IDeviceCallLock callLock;
    /// <summary>
    /// Count of active calls; any value above zero lights the off-hook LED.
    /// </summary>
    private readonly BehaviorSubject<int> ongoingCalls;
    private readonly BehaviorSubject<MuteState> muteState;
    /// <summary>
    /// NOT_SET only while there are no calls: SetCalls moves it to RESUMED when a call starts from
    /// NOT_SET, and back to NOT_SET when the count reaches zero.
    /// </summary>
    private readonly BehaviorSubject<HoldState> holdState;
    private readonly BehaviorSubject<bool> ringState = new(false);
    private readonly Subject<Unit> swapRequest = new();
    private readonly IDisposable inputSubscription;
    /// <summary>
    /// Non-null only while SignalIncomingCall waits. OnButton uses its presence to tell answering a
    /// call from starting one.
    /// </summary>
    private TaskCompletionSource<bool> incomingCall;

    public MultiCallControl(IConnection connection, IHidChannel hid, IDeviceCallLock callLock, MultiInitialState initialState)
    {
        Connection = connection;
        this.hid = hid;
        this.callLock = callLock;
        ongoingCalls = new BehaviorSubject<int>((int)initialState.OngoingCalls);
        muteState = new BehaviorSubject<MuteState>(initialState.IsMuted ? Types.MuteState.Muted : Types.MuteState.NotMuted);
        // With zero calls, hold is NOT_SET whatever IsOnHold says.
        holdState = new BehaviorSubject<HoldState>(initialState.OngoingCalls == 0 ? Types.HoldState.NOT_SET
            : initialState.IsOnHold ? Types.HoldState.HELD : Types.HoldState.RESUMED);
        // The LEDs are set before buttons are listened to, so the device shows the initial state
        // right away.
        ShowState();
        // Only telephony-page reports reach OnButton; all other pages are dropped here.
        inputSubscription = hid.Input.Where(r => r.UsagePage == Telephony.Page).Subscribe(OnButton);
    }

    public IConnection Connection { get; }
    public IObservable<Unit> OnDisconnect => Connection.OnDisconnect;
    public IObservable<int> OngoingCalls => ongoingCalls.AsObservable();
    public IObservable<MuteState> MuteState => muteState.AsObservable();
    public IObservable<HoldState> HoldState => holdState.AsObservable();
    public IObservable<bool> RingState => ringState.AsObservable();
    public IObservable<Unit> SwapRequest => swapRequest.AsObservable();

    public Task StartCall()
    {
        SetCalls(ongoingCalls.Value + 1);
        return Task.CompletedTask;
    }

    public Task EndCall()
    {
        // Clamped at zero, so ending with no calls keeps the count at 0 but still resets mute and
        // hold and refreshes the LEDs.
        SetCalls(Math.Max(0, ongoingCalls.Value - 1));
        return Task.CompletedTask;
    }

    public Task Hold() => SetHold(Types.HoldState.HELD);

    public Task Resume() => SetHold(Types.HoldState.RESUMED);

    public Task Mute() => SetMute(Types.MuteState.Muted);

    public Task Unmute() => SetMute(Types.MuteState.NotMuted);

    public async Task<bool> SignalIncomingCall(int timeoutMs)
    {
        // RunContinuationsAsynchronously keeps the rest of this method from running inside
        // TrySetResult, which may be called from OnButton or from AcceptIncomingCall.
        var answer = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
        incomingCall = answer;
        SetRing(true);
        // Example: with timeoutMs 30000 and the hook switch pressed after 5 s, the answer task
        // wins with true. If nothing answers within 30 s, the delay wins and the call counts as
        // declined.
        var finished = await Task.WhenAny(answer.Task, Task.Delay(timeoutMs));
        incomingCall = null;
        SetRing(false);
        // Result is read only when the answer task finished first, so it never blocks.
        var accepted = finished == answer.Task && answer.Task.Result;
        if (accepted)
            SetCalls(ongoingCalls.Value + 1);
        return accepted;
    }

    public Task AcceptIncomingCall()
    {
        // Does nothing when no call is ringing, and TrySetResult ignores a second answer to the
        // same call.
        incomingCall?.TrySetResult(true);
        return Task.CompletedTask;
    }

    public Task RejectIncomingCall()
    {
        incomingCall?.TrySetResult(false);
        return Task.CompletedTask;
    }

    public Task Teardown(bool resetDevice)
    {
        // Buttons are disconnected first so that a press during teardown can't change state or
        // LEDs.
        inputSubscription.Dispose();
        // A pending SignalIncomingCall completes as declined.
        incomingCall?.TrySetResult(false);
        // With resetDevice false the LEDs keep their last state, including the ring LED.
        if (resetDevice)
        {
            Light(Telephony.LedOffHook, false);
            Light(Telephony.LedMute, false);
            Light(Telephony.LedHold, false);
            Light(Telephony.LedRing, false);
        }
        // Released whether or not the device was reset.
        callLock.ReleaseCallLock();
        return Task.CompletedTask;
    }

    /// <summary>
    /// Hook switch off-hook answers a ringing call (or starts one), on-hook ends one; reject
    /// declines a ringing call; mute toggles mute; flash swaps between calls or toggles hold.
    /// </summary>
    private void OnButton(HidReport report)
    {
        // A non-zero first value byte means pressed; an empty report counts as released.
        var pressed = report.Values.Length > 0 && report.Values[0] != 0;
        // Usages without a case, and cases whose when-clause fails, are ignored.
        switch (report.Usage)
        {
            // While a call rings, only an off-hook press matters and it answers the call.
            // Releasing the hook switch during ringing ends no call.
            case Telephony.HookSwitch when incomingCall != null:
                if (pressed)
                    incomingCall.TrySetResult(true);
                break;
            // Otherwise each off-hook press starts a call and each on-hook release ends one, never
            // going below zero.
            case Telephony.HookSwitch:
                if (pressed)
                    SetCalls(ongoingCalls.Value + 1);
                else if (ongoingCalls.Value > 0)
                    SetCalls(ongoingCalls.Value - 1);
                break;
            case Telephony.Reject when pressed:
                incomingCall?.TrySetResult(false);
                break;
            // Mute toggles only during a call; an idle press is ignored.
            case Telephony.PhoneMute when pressed && ongoingCalls.Value > 0:
                SetMute(muteState.Value == Types.MuteState.Muted ? Types.MuteState.NotMuted : Types.MuteState.Muted);
                break;
            // Example: with 2 calls, flash emits a swap request for the app to handle. With 1 call
            // it toggles between HELD and RESUMED. With no calls nothing happens.
            case Telephony.Flash when pressed && ongoingCalls.Value > 1:
                swapRequest.OnNext(Unit.Default);
                break;
            case Telephony.Flash when pressed && ongoingCalls.Value == 1:
                SetHold(holdState.Value == Types.HoldState.HELD ? Types.HoldState.RESUMED : Types.HoldState.HELD);
                break;
        }
    }

    private void SetCalls(int count)
    {
        // Example: going from 0 to 1 call publishes 1, changes hold from NOT_SET to RESUMED and
        // lights the off-hook LED. Going back to 0 also clears mute and hold, so those LEDs go off
        // too.
        ongoingCalls.OnNext(count);
        if (count == 0)
        {
            muteState.OnNext(Types.MuteState.NotMuted);
            holdState.OnNext(Types.HoldState.NOT_SET);
        }
        else if (holdState.Value == Types.HoldState.NOT_SET)
        {
            holdState.OnNext(Types.HoldState.RESUMED);
        }
        ShowState();
    }

    private Task SetHold(HoldState state)
    {
        holdState.OnNext(state);
        ShowState();
        return Task.CompletedTask;
    }

    private Task SetMute(MuteState state)
    {
        muteState.OnNext(state);
        ShowState();
        return Task.CompletedTask;
    }

    private void SetRing(bool ringing)
    {
        ringState.OnNext(ringing);
        // Ringing is not part of ShowState, so only SetRing and Teardown touch the ring LED.
        Light(Telephony.LedRing, ringing);
    }

    private void ShowState()
    {
        Light(Telephony.LedOffHook, ongoingCalls.Value > 0);
        Light(Telephony.LedMute, muteState.Value == Types.MuteState.Muted);
        Light(Telephony.LedHold, holdState.Value == Types.HoldState.HELD);
    }

    /// <summary>
    /// Each LED is one output on the LED page with a single byte: 1 for on, 0 for off.
    /// </summary>
    private void Light(int usage, bool on) => hid.Output(Telephony.LedPage, usage, new[] { on ? (byte)1 : (byte)0 });
}
