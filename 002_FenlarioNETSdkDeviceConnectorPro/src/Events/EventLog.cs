/*
 * Log event with a Message, Level and Layer.
 */
namespace Fenlario.NET.Sdk.DeviceConnector.Protocol.Events;

public class EventLog : EventBase
{
	public const string EventKey = "log";

	public string? Message { get; set; }
	public string? Level { get; set; }
	public string? Layer { get; set; }

	public EventLog()
	{
		Event = EventKey;
		// Kept when the JSON has no layer field; a layer field in the message replaces it.
		Layer = "native-console";
	}
}
