/*
 * Enum converter that uses member names: it reads them case-insensitively and writes them
 * lowercased.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Fenlario.Net.Sdk.DeviceConnector.Protocol.Serializer;

internal class StringEnumConverter<T> : JsonConverter<T> where T : struct, Enum
{
	public override T Read(
		ref Utf8JsonReader reader,
		Type typeToConvert,
		JsonSerializerOptions options)
	{
		var input = reader.GetString();
		// "ABSOLUTE" and "absolute" both give HidValueType.Absolute.
		return (T) Enum.Parse(typeof(T), input, ignoreCase: true);
	}

	/// <summary>
	/// HidValueType.Relative is written as "relative".
	/// </summary>
	public override void Write(
		Utf8JsonWriter writer,
		T value,
		JsonSerializerOptions options) =>
			writer.WriteStringValue(value.ToString().ToLowerInvariant());
}
