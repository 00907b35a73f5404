using System.Text.Json.Serialization;

namespace Fenlario.NET.Sdk.DeviceConnector.Protocol.Events;

/// <summary>
/// Carries GNP bytes read from a device, a whole packet or a chunk of one. The transport id goes on
/// the wire as "id".
/// </summary>
public class EventGnpInput : EventBase
{
	public const string EventKey = "gnp-input";

	[JsonPropertyName("id")] public string? TransportId { get; set; }

	public byte[]? CommandData { get; set; }

	public EventGnpInput() => Event = EventKey;
}
