/*
 * Answer to a call lock request; Acquired flags the outcome for TransportId.
 */
using System.Text.Json.Serialization;

namespace Fenlario.NET.Sdk.DeviceConnector.Protocol.Events;

public class EventResponseCallLock : EventBase
{
	public const string EventKey = "response-call-lock";

	/// <summary>
	/// Read and written as "id", matching ActionRequestCallLock.
	/// </summary>
	[JsonPropertyName("id")] public string? TransportId { get; set; }

	public bool Acquired { get; set; }

	public EventResponseCallLock() => Event = EventKey;
}
