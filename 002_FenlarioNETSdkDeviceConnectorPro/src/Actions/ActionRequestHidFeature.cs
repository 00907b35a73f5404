/*
 * Action message that asks for the HID feature value at a usage page and usage, tagged with an Id
 * and a Token.
 */
namespace Fenlario.NET.Sdk.DeviceConnector.Protocol.Actions;

public class ActionRequestHidFeature : ActionBase
{
	public const string ActionKey = "request-hid-feature";
	public string? Id { get; set; }
	public string? Token { get; set; }
	public int UsagePage { get; set; }
	public int Usage { get; set; }

	public ActionRequestHidFeature() => Action = ActionKey;
}
