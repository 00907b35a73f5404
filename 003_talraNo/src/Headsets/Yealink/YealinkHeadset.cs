/*
 * Immutable records for Yealink headset input: call button changes and dialed numbers, each tied
 * to device and call ids.
 */
using _talraNo.Data.Dialer;
using _talraNo.Data.Util;
using _talraNo.Telephony;
using _talraNo.Telephony.Core;
using YealinkUsbSDK;

namespace _talraNo.Headsets.Yealink
{
    public record YealinkCallBtnEvent(int DeviceId, HidInputDef ButtonId, int CallId, bool Value);

    public record YealinkDialNumEvent(int DeviceId, string DialNum, int CallId);
}
