/*
 * Contract for the telephony core: pass in engine and line configuration, observe calls and
 * connection state, start call operations and choose audio devices, with results delivered as
 * observables.
 */
using System;
using System.Collections.Immutable;
using System.Reactive;
using _talraNo.Data.Util;

namespace _talraNo.Telephony.Core;

public interface ICore
{
    public void SetEngineConfig(VceEngineConfig engineConfig);

    public void SetLineConfig(ILine.Config lineConfig);

    public IObservable<ImmutableList<ICoreCall>> GetCallsStream();

    public IObservable<CoreState> GetStateStream();

    public IObservable<ICoreCall> MakeCall(CallInitData initData);

    public IObservable<ICoreCall> PickupCall(PickupInitData initData);

    public IObservable<ICoreCall> BargeIn(BargeInInitData initData);

    public void Destroy();

    public IObservable<ReadOnlyList<MediaDevice>> GetMediaDevices();

    /// <summary>
    /// When a caller omits a device, it gets the type's default value.
    /// </summary>
    public IObservable<Unit> SelectAudioDevices(
        VceMediaDevGuid capture = default,
        VceMediaDevGuid playback = default);

    public IObservable<string> ReprovisionStream { get; }
}
