using System;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;

namespace Fenlario.NET.Sdk.DeviceConnector.Protocol.Serializer;

/// <summary>
/// Lets a byte sequence be written as a bare number when it has one element. The value [7] is
/// written as 7, and [1,2] as [1,2].
/// </summary>
public class SingleOrArrayConverter : JsonConverter<object>
{
	public override bool CanConvert(Type typeToConvert)
	{
		return typeToConvert == typeof(byte) || typeToConvert == typeof(byte[]);
	}

	public override object? Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
	{
		var token = JsonNode.Parse(ref reader);
		if (token is JsonArray asArray)
			return asArray.Select(i => (byte)i.AsValue()).ToArray();
		return new[] { (byte)token.AsValue() };
	}

	public override void Write(Utf8JsonWriter writer, object value, JsonSerializerOptions options)
	{
		var value1 = value as byte[];
		if (value1.Length == 1)
		{
			writer.WriteNumberValue(value1[0]);
		}
		else
		{
			writer.WriteStartArray();
			for (var i = 0; i < value1.Length; i++)
				writer.WriteNumberValue(value1[i]);
			writer.WriteEndArray();
		}
	}
}
