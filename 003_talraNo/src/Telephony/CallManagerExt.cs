namespace _talraNo.Telephony;

using System;
using System.Linq;
using System.Reactive.Linq;

using Data.Util;


using Microsoft.Extensions.DependencyInjection;

using Serilog;

using Telephony.Core;


internal static class CallManagerExt
{
    public static IObservable<bool> HasDialingCallStream(this ICallManager callManager)
    {
        // && binds tighter than ||, so a Dialing call counts in either direction, while Initialization
        // counts only when outgoing. An empty list yields false, and repeated values are
        // suppressed.
        return callManager.AllCallInfoStream
            .Select(
                allCallsInfo => allCallsInfo.Any(
                        callInfo =>
                            callInfo.Info.Direction == Direction.Outgoing && callInfo.State.Status == CallStatus.Initialization ||
                            callInfo.State.Status == CallStatus.Dialing)).DistinctUntilChanged();
    }
}
