/*
 * Event that names a detached device by Id and SerialNumber; the constructor sets Event to
 * "detach".
 */
namespace Fenlario.NET.Sdk.DeviceConnector.Protocol.Events;

public class EventDetach : EventBase
{
	public const string EventKey = "detach";

	public string? Id { get; set; }

	public string? SerialNumber { get; set; }

	public EventDetach() => Event = EventKey;
}
