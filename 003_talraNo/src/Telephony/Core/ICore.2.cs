/*
 * Reactive surface of the calling core. It is configured with SetEngineConfig and SetLineConfig
 * and exposes its state and current call list as observable streams. MakeCall, PickupCall and
 * BargeIn each return a stream that yields an ICoreCall. Audio devices are listed through
 * GetMediaDevices and set as a capture and playback pair, and Destroy tears the core down.
 */
using _talraNo.Data.Util;
using System;
using System.Collections.Immutable;
using System.Reactive;

namespace _talraNo.Telephony.Core
{
    public interface ICore
    {
        void SetEngineConfig(VceEngineConfig engineConfig);
        
        void SetLineConfig(ILine.Config lineConfig);

        void Destroy();

        IObservable<CoreState> GetStateStream();

        IObservable<ImmutableList<ICoreCall>> GetCallsStream();

        IObservable<ICoreCall> MakeCall(CallInitData initData);

        IObservable<ICoreCall> PickupCall(PickupInitData initData);

        IObservable<ICoreCall> BargeIn(BargeInInitData initData);

        IObservable<ReadOnlyList<MediaDevice>> GetMediaDevices();

        IObservable<Unit> SelectAudioDevices(VceMediaDevGuid capture, VceMediaDevGuid playback);

        IObservable<string> ReprovisionStream { get; }
    }
}
