/*
 * Raised when a received string cannot be read as JSON for the expected message type; it keeps
 * both the raw text and the JsonException.
 */
using System;
using System.Runtime.Serialization;
using System.Text.Json;

namespace Fenlario.NET.Sdk.DeviceConnector.Protocol;

[Serializable]
public class InvalidMessageException : DeviceConnectorProtocolException
{
	public string ProtocolMessage { get; }
	public JsonException JsonException { get; }

	/// <summary>
	/// The exception message embeds the whole raw input, so a long message gives a long exception
	/// message.
	/// </summary>
	public InvalidMessageException(string protocolMessage, JsonException jsonException)
		: base($"The input is not a valid Device Connector Protocol message: '{protocolMessage}'")
	{
		ProtocolMessage = protocolMessage;
		JsonException = jsonException;
	}

	/// <summary>
	/// Reads back the two values that GetObjectData stores, under the same property-name keys.
	/// </summary>
	protected InvalidMessageException(SerializationInfo info, StreamingContext ctx) : base(info, ctx)
	{
		JsonException = (JsonException)info.GetValue(nameof(JsonException), typeof(JsonException));
		ProtocolMessage = (string)info.GetValue(nameof(ProtocolMessage), typeof(string));
	}

	/// <summary>
	/// Adds both values after the base data so the serialization constructor can restore them.
	/// </summary>
	public override void GetObjectData(SerializationInfo info, StreamingContext ctx)
	{
		base.GetObjectData(info, ctx);
		info.AddValue(nameof(JsonException), JsonException);
		info.AddValue(nameof(ProtocolMessage), ProtocolMessage);
	}
}
