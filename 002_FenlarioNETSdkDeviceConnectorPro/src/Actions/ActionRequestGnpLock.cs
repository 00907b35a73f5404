/*
 * Action message "request-gnp-lock" with an Id and a Token; the constructor sets Action.
 */
namespace Fenlario.NET.Sdk.DeviceConnector.Protocol.Actions;

public class ActionRequestGnpLock : ActionBase
{
	public const string ActionKey = "request-gnp-lock";
	public string? Id { get; set; }
	public string? Token { get; set; }

	public ActionRequestGnpLock() => Action = ActionKey;
}
