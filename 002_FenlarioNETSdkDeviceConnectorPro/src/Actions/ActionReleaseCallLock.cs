/*
 * Action message that releases the call lock held for one transport.
 */
using System.Text.Json.Serialization;

namespace Fenlario.NET.Sdk.DeviceConnector.Protocol.Actions;

public class ActionReleaseCallLock : ActionBase
{
	public const string ActionKey = "release-call-lock";

	public ActionReleaseCallLock() => Action = ActionKey;

	/// <summary>
	/// Chains to the parameterless constructor so Action is set before TransportId.
	/// </summary>
	public ActionReleaseCallLock(string? transportId) : this() => TransportId = transportId;

	/// <summary>
	/// Sent and read as "id" rather than "transportId".
	/// </summary>
	[JsonPropertyName("id")] public string? TransportId { get; set; }
}
