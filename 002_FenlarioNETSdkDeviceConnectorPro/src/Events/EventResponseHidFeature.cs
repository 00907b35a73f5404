/*
 * Response event "response-hid-feature" with a Token and an integer feature Value.
 */
namespace Fenlario.NET.Sdk.DeviceConnector.Protocol.Events;

public class EventResponseHidFeature : EventBase
{
	public const string EventKey = "response-hid-feature";

	public string? Token { get; set; }
	public int Value { get; set; }

	public EventResponseHidFeature() => Event = EventKey;
}
