/*
 * Raised when a JSON object lacks the key that names its message kind, such as "action" or
 * "event"; it keeps that key and the JSON text.
 */
using System;
using System.Runtime.Serialization;

namespace Fenlario.NET.Sdk.DeviceConnector.Protocol;

[Serializable]
public class MissingMessageTagException : DeviceConnectorProtocolException
{
	public string ExpectedMessageTag { get; }
	public string JsonString { get; }

	/// <summary>
	/// tag is the missing key, and jsonString is the compact JSON of the object that lacked it.
	/// </summary>
	public MissingMessageTagException(string message, string tag, string jsonString) : base(message)
	{
		ExpectedMessageTag = tag;
		JsonString = jsonString;
	}

	public MissingMessageTagException(string message, string tag, string jsonString, Exception innerException) : base(
		message,
		innerException)
	{
		ExpectedMessageTag = tag;
		JsonString = jsonString;
	}

	/// <summary>
	/// The keys "tag" and "json" must stay equal to the ones written in GetObjectData, or restoring
	/// fails.
	/// </summary>
	protected MissingMessageTagException(SerializationInfo info, StreamingContext ctx) : base(info, ctx)
	{
		ExpectedMessageTag = info.GetString("tag");
		JsonString = info.GetString("json");
	}

	public override void GetObjectData(SerializationInfo info, StreamingContext ctx)
	{
		base.GetObjectData(info, ctx);
		info.AddValue("tag", ExpectedMessageTag);
		info.AddValue("json", JsonString);
	}

	/// <summary>
	/// Leaves ExpectedMessageTag and JsonString null.
	/// </summary>
	public MissingMessageTagException() { }
}
