/*
 * Action message that asks for the call lock of one transport.
 */
using System.Text.Json.Serialization;

namespace Fenlario.NET.Sdk.DeviceConnector.Protocol.Actions;

public class ActionRequestCallLock : ActionBase
{
	public const string ActionKey = "request-call-lock";

	public ActionRequestCallLock() => Action = ActionKey;

	/// <summary>
	/// Chains to the parameterless constructor so Action is set before TransportId.
	/// </summary>
	public ActionRequestCallLock(string transportId) : this() => TransportId = transportId;

	/// <summary>
	/// Sent and read as "id", the same key EventResponseCallLock uses.
	/// </summary>
	[JsonPropertyName("id")] public string? TransportId { get; set; }
}
