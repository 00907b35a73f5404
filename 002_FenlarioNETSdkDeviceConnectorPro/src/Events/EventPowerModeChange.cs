/*
 * Event that reports a new PowerMode.
 */
using System.Text.Json.Serialization;
using Fenlario.Net.Sdk.DeviceConnector.Protocol.Serializer;

namespace Fenlario.NET.Sdk.DeviceConnector.Protocol.Events;

public class EventPowerModeChange : EventBase
{
	public const string EventKey = "power-mode-change";

	/// <summary>
	/// Read case-insensitively from the member name and written lowercased; when the field is
	/// missing the property keeps default PowerMode.
	/// </summary>
	[JsonConverter(typeof(StringEnumConverter<PowerMode>))]
	public PowerMode PowerMode { get; set; }

	public EventPowerModeChange() => Event = EventKey;
}
