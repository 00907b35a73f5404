/*
 * Converts a byte array to and from JSON: one byte as a bare number, any other count as a number
 * array.
 */
using System;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;

namespace Fenlario.NET.Sdk.DeviceConnector.Protocol.Serializer;

public class SingleOrArrayConverter : JsonConverter<object>
{
	public override bool CanConvert(Type typeToConvert)
	{
		return typeToConvert == typeof(byte) || typeToConvert == typeof(byte[]);
	}

	public override object? Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
	{
		// Parses the current value into a node, whether it is a number or an array.
		var token = JsonNode.Parse(ref reader);
		if (token is JsonArray asArray)
			return asArray.Select(i => (byte)i.AsValue()).ToArray();
		// A bare number is wrapped: 5 becomes [5], while [1,2] gives two bytes.
		return new[] { (byte)token.AsValue() };
	}

	public override void Write(Utf8JsonWriter writer, object value, JsonSerializerOptions options)
	{
		var bytes = value as byte[];
		// So [7] is written as 7 and reads back as [7]; an empty array is written as [].
		if (bytes.Length == 1)
		{
			writer.WriteNumberValue(bytes[0]);
		}
		else
		{
			writer.WriteStartArray();
			for (var i = 0; i < bytes.Length; i++)
				writer.WriteNumberValue(bytes[i]);
			writer.WriteEndArray();
		}
	}
}
