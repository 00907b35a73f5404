using System.Text.Json.Serialization;

namespace Fenlario.NET.Sdk.DeviceConnector.Protocol.Actions;

/// <summary>
/// Sends the bytes of a GNP packet to a device. The transport id goes on the wire as "id".
/// </summary>
public class ActionGnpOutput : ActionBase
{
	public const string ActionKey = "gnp-output";

	[JsonPropertyName("id")] public string? TransportId { get; set; }

	public byte[]? CommandData { get; set; }

	public ActionGnpOutput() => Action = ActionKey;
}
