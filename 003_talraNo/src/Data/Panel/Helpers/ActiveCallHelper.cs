using System;
using System.Linq;
using _talraNo.Data.Util;
using _talraNo.Telephony;

namespace _talraNo.Data.Panel.Helpers;

public static class ActiveCallHelper
{
    public static bool IsAttendedTransferAllowed(ReadOnlyList<AllCallInfo> callInfoList, LocConnection locConnection)
    {
        ArgumentNullException.ThrowIfNull(callInfoList);
        ArgumentNullException.ThrowIfNull(locConnection);

        // SingleOrDefault throws if more than one call shares the connection id; no match gives
        // null.
        AllCallInfo callInfo = callInfoList.SingleOrDefault(call => call.Info.LcId == locConnection.Id);
        // A missing call or any status other than Active returns false.
        return callInfo?.State.Status == CallStatus.Active;
    }
}
