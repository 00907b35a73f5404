using CallControlSDK;
using System;

namespace _talraNo.Headsets.Poly
{
    /// <summary>
    /// Connection success is reported as a bool stream.
    /// </summary>
    public interface IPolyHeadsetApi
    {
        IObservable<bool> ConnectHeadset(string id);
        IObservable<SdkEvent> PolyEventStream { get; }
        void SetMute(bool isMuted);
        void Execute(PolyCommand command);
    }
}
