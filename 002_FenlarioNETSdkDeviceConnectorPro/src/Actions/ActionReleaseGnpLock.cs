/*
 * Action message "release-gnp-lock" with an Id and a Token; the constructor sets Action.
 */
namespace Fenlario.NET.Sdk.DeviceConnector.Protocol.Actions;

public class ActionReleaseGnpLock : ActionBase
{
	public const string ActionKey = "release-gnp-lock";

	public string? Id { get; set; }

	public string? Token { get; set; }

	public ActionReleaseGnpLock() => Action = ActionKey;
}
