/*
 * Base for event messages: Event holds the tag that names the message kind.
 */
namespace Fenlario.NET.Sdk.DeviceConnector.Protocol.Events;

public abstract class EventBase
{
	/// <summary>
	/// The setter is protected, so JSON reading leaves the constructor's value in place.
	/// </summary>
	public string? Event { get; protected set; }

	protected EventBase() { }
}
