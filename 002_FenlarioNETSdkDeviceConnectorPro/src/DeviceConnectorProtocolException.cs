/*
 * Root of the protocol's exceptions; the framing, closed-stream and message-parsing exceptions
 * derive from it, so callers can catch them all through this type.
 */
using System;
using System.Runtime.Serialization;

namespace Fenlario.NET.Sdk.DeviceConnector.Protocol
{
	[Serializable]
	public class DeviceConnectorProtocolException : Exception
	{
		public DeviceConnectorProtocolException(string message) : base(message) { }

		public DeviceConnectorProtocolException(string message, Exception innerException) : base(message, innerException) { }

		/// <summary>
		/// Restores an instance from serialized data.
		/// </summary>
		protected DeviceConnectorProtocolException(SerializationInfo info, StreamingContext ctx) : base(info, ctx) { }

		public DeviceConnectorProtocolException() { }
	}
}
