/*
 * Reads event messages by their "event" tag: each known tag maps to a factory for its event type,
 * and an unknown tag yields EventUnknown with the message JSON.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using Fenlario.NET.Sdk.DeviceConnector.Protocol.Events;

namespace Fenlario.NET.Sdk.DeviceConnector.Protocol.Serializer;

internal class JsonEventDeserializer : SwitchDeserializer<EventBase>
{
	/// <summary>
	/// Keys come from each type's EventKey; lookup is case-sensitive, so "Ready" becomes
	/// EventUnknown.
	/// </summary>
	private static readonly Dictionary<string, Func<EventBase>> EventMakers = new()
	{
		{ EventReady.EventKey, () => new EventReady() },
		{ EventAttach.EventKey, () => new EventAttach() },
		{ EventDetach.EventKey, () => new EventDetach() },
		{ EventHidInput.EventKey, () => new EventHidInput() },
		{ EventGnpInput.EventKey, () => new EventGnpInput() },
		{ EventResponseCallLock.EventKey, () => new EventResponseCallLock() },
		{ EventResponseGnpLock.EventKey, () => new EventResponseGnpLock() },
		{ EventResponseHidFeature.EventKey, () => new EventResponseHidFeature() },
		{ EventSoftphoneInFocus.EventKey, () => new EventSoftphoneInFocus() },
		{ EventLog.EventKey, () => new EventLog() },
		{ EventPowerModeChange.EventKey, () => new EventPowerModeChange() }
	};

	/// <summary>
	/// Passes "event" as the key to look for in each incoming object.
	/// </summary>
	public JsonEventDeserializer() : base("event", EventMakers) { }

	/// <summary>
	/// Receives the tag and the whole object serialized again.
	/// </summary>
	protected override EventBase MakeDefault(string key, string jsonString) => new EventUnknown(key, jsonString);
}
