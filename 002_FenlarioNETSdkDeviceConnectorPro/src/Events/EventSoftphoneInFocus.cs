/*
 * Event whose InFocus flag tells whether the softphone is in focus.
 */
namespace Fenlario.NET.Sdk.DeviceConnector.Protocol.Events;

public class EventSoftphoneInFocus : EventBase
{
	public const string EventKey = "softphone-in-focus";

	public bool InFocus { get; set; }

	public EventSoftphoneInFocus() => Event = EventKey;
}
