/*
 * One translated headset button input: device id, which button, and the button's boolean value.
 */
namespace _talraNo.Headsets.Yealink;

using YealinkUsbSDK;

public record YealinkBtnEvent(int DeviceId, HidInputDef ButtonId, bool Value);
