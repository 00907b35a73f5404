/*
 * Action message that carries a HID output value for a device Id, usage page and usage; the
 * constructor sets Action to "hid-output".
 */
using System.Text.Json.Serialization;
using Fenlario.NET.Sdk.DeviceConnector.Protocol.Serializer;

namespace Fenlario.NET.Sdk.DeviceConnector.Protocol.Actions;

public class ActionHidOutput : ActionBase
{
	public const string ActionKey = "hid-output";

	public string? Id { get; set; }
	public int UsagePage { get; set; }
	public int Usage { get; set; }

	/// <summary>
	/// Written as a bare number when the array holds one byte and as a number array otherwise.
	/// </summary>
	[JsonConverter(typeof(SingleOrArrayConverter))]
	public byte[]? Value { get; set; }

	public ActionHidOutput() => Action = ActionKey;
}
