/*
 * Poly SDK wrapper: connect by id, an SDK event stream, mute, and command execution.
 */
using CallControlSDK;

namespace _talraNo.Headsets.Poly;

public interface IPolyHeadsetApi
{
    IObservable<bool> ConnectHeadset(string id);

    IObservable<SdkEvent> PolyEventStream { get; }

    void SetMute(bool isMuted);

    void Execute(PolyCommand command);
}
