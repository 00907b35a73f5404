/*
 * Event that carries a HID input value reported for a device Id, usage page and usage.
 */
using System.Text.Json.Serialization;
using Fenlario.NET.Sdk.DeviceConnector.Protocol.Serializer;

namespace Fenlario.NET.Sdk.DeviceConnector.Protocol.Events;

public class EventHidInput : EventBase
{
	public const string EventKey = "hid-input";

	public string? Id { get; set; }
	public int UsagePage { get; set; }
	public int Usage { get; set; }

	/// <summary>
	/// Accepts one number or a number array; both become a byte array.
	/// </summary>
	[JsonConverter(typeof(SingleOrArrayConverter))]
	public byte[]? Value { get; set; }

	public EventHidInput() => Event = EventKey;
}
