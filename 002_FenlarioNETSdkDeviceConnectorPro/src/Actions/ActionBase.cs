/*
 * Base for action messages: Action holds the tag that names the message kind on the wire.
 */
namespace Fenlario.NET.Sdk.DeviceConnector.Protocol.Actions;

public abstract class ActionBase
{
	/// <summary>
	/// The setter is protected, so JSON reading does not fill it and the constructor's value stays.
	/// </summary>
	public string? Action { get; protected set; }

	protected ActionBase() { }
}
