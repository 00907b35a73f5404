using _talraNo.Data.Util.Wrappers;
using System;
using System.Reactive.Concurrency;

namespace _talraNo.Headsets.Poly
{
    /// <summary>
    /// The scheduler is passed by the caller with each request for the stream.
    /// </summary>
    public interface IPolyDevicesService
    {
        IObservable<OperationResult<Data.Util.ReadOnlyList<PolyDevice>>> GetPolyHeadsetsStream(IScheduler scheduler);
    }
}
