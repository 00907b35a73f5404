/*
 * Action message that gives the softphone's Id and Name; the constructor sets Action to
 * "set-softphone-info".
 */
namespace Fenlario.NET.Sdk.DeviceConnector.Protocol.Actions;

public class ActionSetSoftphoneInfo : ActionBase
{
	public const string ActionKey = "set-softphone-info";

	public string? Id { get; set; }
	public string? Name { get; set; }

	public ActionSetSoftphoneInfo() => Action = ActionKey;

	/// <summary>
	/// Chains to the parameterless constructor so Action is set before Id and Name.
	/// </summary>
	public ActionSetSoftphoneInfo(string id, string name) : this() { Id = id; Name = name; }

	/// <summary>
	/// Readable form built from the Id and Name fields.
	/// </summary>
	public override string ToString()
	{
		return "id: " + Id + ", Name: " + Name;
	}
}
