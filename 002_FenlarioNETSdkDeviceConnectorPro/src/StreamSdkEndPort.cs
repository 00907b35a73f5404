/*
 * Port for the SDK end: it reads events and writes actions, and "device connector" names the peer
 * in closed-stream errors.
 */
using System.Diagnostics;
using System.IO;
using Fenlario.NET.Sdk.DeviceConnector.Protocol.Actions;
using Fenlario.NET.Sdk.DeviceConnector.Protocol.Events;
using Fenlario.NET.Sdk.DeviceConnector.Protocol.Port;
using Fenlario.NET.Sdk.DeviceConnector.Protocol.Serializer;

namespace Fenlario.NET.Sdk.DeviceConnector.Protocol;

public class StreamSdkEndPort : StreamProtocolPort<EventBase, ActionBase>
{
	/// <summary>
	/// Uses SdkEndSerializer, whose converter reads only events.
	/// </summary>
	public StreamSdkEndPort(Stream input, Stream output)
		: base(input, output, Serializers.SdkEndSerializer, "device connector") { }

	/// <summary>
	/// Reads the child's standard output and writes to its standard input, so both must be
	/// redirected when the process starts.
	/// </summary>
	public StreamSdkEndPort(Process deviceConnectorSubProcess) :
		this(deviceConnectorSubProcess.StandardOutput.BaseStream, deviceConnectorSubProcess.StandardInput.BaseStream) { }
}
