/*
 * Holds an action whose tag matched no known type, keeping the tag and the whole message text.
 */
namespace Fenlario.NET.Sdk.DeviceConnector.Protocol.Actions;

public class ActionUnknown : ActionBase
{
	public string? JsonString { get; }

	public ActionUnknown(string actionKey, string jsonString)
	{
		Action = actionKey;
		JsonString = jsonString;
	}
}
