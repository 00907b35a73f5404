/*
 * A Plantronics headset's identity, its button and mute state streams, and mute control.
 */
using Interop.Plantronics;

namespace _talraNo.Headsets.Plantronics;

public interface IPlantronicsHeadset
{
    string Id { get; }

    string Name { get; }

    IObservable<DeviceHeadsetButton> DeviceButtonPressedStream { get; }

    IObservable<bool> DeviceMuteStateStream { get; }

    void DoMuteCall(bool mute);
}
