/*
 * Telephony core contract: takes engine, line and audio settings, starts calls, and publishes
 * state, the call list, media devices and reprovision data as observable streams.
 */
using System.Collections.Immutable;

namespace _talraNo.Telephony.Core;

public interface ICore
{
    void SetEngineConfig(VceEngineConfig engineConfig);
    void SetLineConfig(ILine.Config lineConfig);
    void Destroy();
    IObservable<CoreState> GetStateStream();
    IObservable<ImmutableList<ICoreCall>> GetCallsStream();
    IObservable<ICoreCall> MakeCall(CallInitData initData);

    IObservable<ImmutableList<MediaDevice>> MediaDevicesStream { get; }

    void SetDeviceConfig(Data.Settings.AudioConfig deviceConfig);
    void ForceUpdateDevicesList();
    IObservable<string> ReprovisionStream { get; }
}
