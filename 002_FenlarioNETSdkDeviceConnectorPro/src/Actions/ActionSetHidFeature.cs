/*
 * Action message that sets one integer HID feature Value at the given usage page and usage for
 * device Id.
 */
namespace Fenlario.NET.Sdk.DeviceConnector.Protocol.Actions;

public class ActionSetHidFeature : ActionBase
{
	public const string ActionKey = "set-hid-feature";

	public string? Id { get; set; }
	public int UsagePage { get; set; }
	public int Usage { get; set; }
	public int Value { get; set; }

	public ActionSetHidFeature() => Action = ActionKey;
}
