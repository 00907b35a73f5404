/*
 * Reads action messages by their "action" tag: each known tag maps to a factory for its action
 * type, and an unknown tag yields ActionUnknown with the message JSON.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using Fenlario.NET.Sdk.DeviceConnector.Protocol.Actions;

namespace Fenlario.NET.Sdk.DeviceConnector.Protocol.Serializer;

internal class JsonActionDeserializer : SwitchDeserializer<ActionBase>
{
	/// <summary>
	/// Keys come from each type's ActionKey; lookup is case-sensitive, so "HID-OUTPUT" becomes
	/// ActionUnknown.
	/// </summary>
	private static readonly Dictionary<string, Func<ActionBase>> ActionMakers = new()
	{
		{ ActionHidOutput.ActionKey, () => new ActionHidOutput() },
		{ ActionGnpOutput.ActionKey, () => new ActionGnpOutput() },
		{ ActionReleaseGnpLock.ActionKey, () => new ActionReleaseGnpLock() },
		{ ActionReleaseCallLock.ActionKey, () => new ActionReleaseCallLock() },
		{ ActionRequestCallLock.ActionKey, () => new ActionRequestCallLock() },
		{ ActionRequestGnpLock.ActionKey, () => new ActionRequestGnpLock() },
		{ ActionRequestHidFeature.ActionKey, () => new ActionRequestHidFeature() },
		{ ActionSetHidFeature.ActionKey, () => new ActionSetHidFeature() },
		{ ActionSetSoftphoneInfo.ActionKey, () => new ActionSetSoftphoneInfo() }
	};

	/// <summary>
	/// Passes "action" as the key to look for in each incoming object.
	/// </summary>
	public JsonActionDeserializer() : base("action", ActionMakers) { }

	/// <summary>
	/// Receives the tag and the whole object serialized again.
	/// </summary>
	protected override ActionBase MakeDefault(string key, string jsonString) => new ActionUnknown(key, jsonString);
}
