using System;
using System.Reactive;
using System.Threading.Tasks;
using Fenlario.NET.Sdk.Core.Types;

namespace Fenlario.NET.Sdk.Modules.EasyCallControl.Types;

public enum HoldState
{
    NOT_SET,
    HELD,
    RESUMED
}

public enum MuteState
{
    NotMuted,
    Muted
}

/// <summary>
/// The softphone's call state the headset starts from.
/// </summary>
public record MultiInitialState(uint OngoingCalls, bool IsMuted, bool IsOnHold);

/// <summary>
/// Call control of one headset for a softphone that may have several calls: the softphone tells
/// the headset about calls, and the headset's buttons change the observable states.
/// </summary>
public interface IMultiCallControl
{
    IConnection Connection { get; }

    IObservable<Unit> OnDisconnect { get; }

    IObservable<int> OngoingCalls { get; }

    IObservable<MuteState> MuteState { get; }

    IObservable<HoldState> HoldState { get; }

    IObservable<bool> RingState { get; }

    /// <summary>
    /// The headset's flash button while more than one call is ongoing.
    /// </summary>
    IObservable<Unit> SwapRequest { get; }

    Task StartCall();

    Task EndCall();

    Task Hold();

    Task Resume();

    Task Mute();

    Task Unmute();

    /// <summary>
    /// Rings the headset until the call is accepted or rejected there or by the softphone, or the
    /// timeout passes; true when it was accepted.
    /// </summary>
    Task<bool> SignalIncomingCall(int timeoutMs);

    Task AcceptIncomingCall();

    Task RejectIncomingCall();

    /// <summary>
    /// Turns the headset's call lights off (when asked) and gives the call lock back.
    /// </summary>
    Task Teardown(bool resetDevice);
}

public interface IEasyCallControlFactory
{
    bool SupportsEasyCallControl(IDevice device);

    Task<IMultiCallControl> CreateMultiCallControl(IDevice device, MultiInitialState initialState);
}
