/*
 * Engine contract: initialize with a config, set up a line that is then published on LineStream,
 * manage audio devices, and tear down through Uninitialize or Destroy.
 */
using System.Collections.Immutable;
using _talraNo.Data.Settings;

namespace _talraNo.Telephony.Core;

public interface IVceEngine
{
    void Initialize(VceEngineConfig engineConfig);
    void Uninitialize();
    void Destroy();
    void SetupLine(ILine.Config lineConfig);
    IObservable<ILine> LineStream { get; }
    IObservable<string> ReprovisionStream { get; }
    void SetDevicesConfig(AudioConfig devConfig);
    IObservable<ImmutableList<MediaDevice>> MediaDevicesStream { get; }
    void UpdateDeviceList();
}
