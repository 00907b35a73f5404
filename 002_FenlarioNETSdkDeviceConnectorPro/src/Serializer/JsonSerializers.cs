/*
 * Shared converter instances for action and event messages, from which Serializers builds the
 * serializer for each end.
 */
using System.Text.Json;
using System.Text.Json.Serialization;
using Fenlario.NET.Sdk.DeviceConnector.Protocol.Actions;
using Fenlario.NET.Sdk.DeviceConnector.Protocol.Events;

namespace Fenlario.NET.Sdk.DeviceConnector.Protocol.Serializer;

internal static class JsonSerializers
{
	public static JsonConverter<ActionBase> ActionDeserializer = new JsonActionDeserializer();

	public static JsonConverter<EventBase> EventDeserializer = new JsonEventDeserializer();
}
