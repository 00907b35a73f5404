/*
 * Signals that the peer's stream has ended; StreamProtocolPort.Read throws it in place of
 * EndOfStreamException, with the peer's name in the message.
 */
using System;
using System.Runtime.Serialization;
using System.Text.Json;

namespace Fenlario.NET.Sdk.DeviceConnector.Protocol;

[Serializable]
public class OtherEndClosedStreamException : DeviceConnectorProtocolException
{
	public OtherEndClosedStreamException(string message) : base(message) { }
	public OtherEndClosedStreamException(string message, Exception innerException) : base(message, innerException) { }

	protected OtherEndClosedStreamException(SerializationInfo info, StreamingContext ctx) : base(info, ctx) { }

	public OtherEndClosedStreamException() { }
}
