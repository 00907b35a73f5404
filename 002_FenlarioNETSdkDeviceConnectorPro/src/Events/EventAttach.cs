/*
 * Event that reports an attached device with its transport id, SerialNumber, Vid, Pid, Name and a
 * descriptor of HID usages.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Fenlario.NET.Sdk.DeviceConnector.Protocol.Events;

public class EventAttach : EventBase
{
	public const string EventKey = "attach";

	/// <summary>
	/// Read and written as "id" rather than "transportId".
	/// </summary>
	[JsonPropertyName("id")] public string? TransportId { get; set; }

	public string? SerialNumber { get; set; }
	public int Vid { get; set; }
	public int Pid { get; set; }
	public string? Name { get; set; }
	/// <summary>
	/// One HidUsage per usage; stays null when the message has no descriptor.
	/// </summary>
	public IReadOnlyList<HidUsage>? Descriptor { get; set; }

	public EventAttach() => Event = EventKey;

	public override string ToString()
	{
		// Descriptor is formatted through the list's own ToString.
		return $"TransportId: {TransportId}, SerialNumber: {SerialNumber}, Vid: {Vid}, Pid: {Pid}, Name: {Name}, Descriptor: {Descriptor}";
	}
}
