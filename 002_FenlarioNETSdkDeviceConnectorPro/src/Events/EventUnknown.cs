/*
 * Holds an event whose tag matched no known type.
 */
namespace Fenlario.NET.Sdk.DeviceConnector.Protocol.Events;

public class EventUnknown : EventBase
{
	/// <summary>
	/// The whole message, serialized again in compact form.
	/// </summary>
	public string JsonString { get; }

	public EventUnknown(string eventKey, string jsonString)
	{
		Event = eventKey;
		JsonString = jsonString;
	}
}
