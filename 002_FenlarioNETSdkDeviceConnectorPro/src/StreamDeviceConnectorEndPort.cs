/*
 * Port for the device connector end: it reads actions and writes events, and "SDK" names the peer
 * in closed-stream errors. With the parameterless constructor, stdout carries the frames, so any
 * other output written to stdout would corrupt the framing.
 */
using System;
using System.IO;
using Fenlario.NET.Sdk.DeviceConnector.Protocol.Actions;
using Fenlario.NET.Sdk.DeviceConnector.Protocol.Events;
using Fenlario.NET.Sdk.DeviceConnector.Protocol.Port;
using Fenlario.NET.Sdk.DeviceConnector.Protocol.Serializer;

namespace Fenlario.NET.Sdk.DeviceConnector.Protocol;

public class StreamDeviceConnectorEndPort : StreamProtocolPort<ActionBase, EventBase>
{
	/// <summary>
	/// Uses DeviceConnectorEndSerializer, whose converter reads only actions.
	/// </summary>
	public StreamDeviceConnectorEndPort(Stream input, Stream output)
		: base(input, output, Serializers.DeviceConnectorEndSerializer, "SDK") { }

	/// <summary>
	/// Creates a port using the executing process stdin and stdout.
	/// </summary>
	public StreamDeviceConnectorEndPort() :
		this(Console.OpenStandardInput(), Console.OpenStandardOutput()) { }
}
