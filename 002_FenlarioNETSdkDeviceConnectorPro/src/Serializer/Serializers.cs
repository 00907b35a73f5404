/*
 * Provides the two ends' serializers: SdkEndSerializer reads events and writes actions, and
 * DeviceConnectorEndSerializer reads actions and writes events.
 */
using Fenlario.NET.Sdk.DeviceConnector.Protocol.Actions;
using Fenlario.NET.Sdk.DeviceConnector.Protocol.Events;

namespace Fenlario.NET.Sdk.DeviceConnector.Protocol.Serializer;

public static class Serializers
{
	/// <summary>
	/// Built from the event converter, for StreamSdkEndPort.
	/// </summary>
	public static readonly IProtocolSerializer<EventBase, ActionBase> SdkEndSerializer =
		new ProtocolSerializer<EventBase, ActionBase>(JsonSerializers.EventDeserializer);

	/// <summary>
	/// Built from the action converter, for StreamDeviceConnectorEndPort.
	/// </summary>
	public static readonly IProtocolSerializer<ActionBase, EventBase> DeviceConnectorEndSerializer =
		new ProtocolSerializer<ActionBase, EventBase>(JsonSerializers.ActionDeserializer);
}
