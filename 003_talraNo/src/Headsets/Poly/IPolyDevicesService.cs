/*
 * Streams Poly headset lists wrapped in OperationResult, using a scheduler supplied by the caller.
 */
using System.Reactive.Concurrency;
using _talraNo.Data.Util;
using _talraNo.Data.Util.Wrappers;

namespace _talraNo.Headsets.Poly;

public interface IPolyDevicesService
{
    IObservable<OperationResult<ReadOnlyList<PolyDevice>>> GetPolyHeadsetsStream(IScheduler scheduler);
}
