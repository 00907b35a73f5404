/*
 * Response event "response-gnp-lock", carrying only a Token.
 */
namespace Fenlario.NET.Sdk.DeviceConnector.Protocol.Events;

public class EventResponseGnpLock : EventBase
{
	public const string EventKey = "response-gnp-lock";

	public string? Token { get; set; }

	public EventResponseGnpLock() => Event = EventKey;
}
