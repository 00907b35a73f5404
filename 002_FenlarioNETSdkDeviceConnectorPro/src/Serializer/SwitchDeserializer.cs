/*
 * Base for the converters that read one message family: it finds the tag under SwitchKey, picks
 * the matching factory from Makers, and deserializes the object into that factory's type. An
 * unknown tag goes to MakeDefault, and a missing tag raises MissingMessageTagException. Writing is
 * not supported.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;

namespace Fenlario.NET.Sdk.DeviceConnector.Protocol.Serializer;

internal abstract class SwitchDeserializer<T> : JsonConverter<T>
{
	protected abstract T MakeDefault(string key, string jsonString);

	protected string SwitchKey { get; }

	protected IDictionary<string, Func<T>> Makers { get; }

	public SwitchDeserializer(string switchKey, IDictionary<string, Func<T>> makers)
	{
		SwitchKey = switchKey;
		Makers = makers;
	}

	public override T Read(ref Utf8JsonReader reader, Type objectType, JsonSerializerOptions options)
	{
		// Reads the whole value as a JSON object; a value that is not an object throws.
		var jsonObject = JsonNode.Parse(ref reader).AsObject();

		if (!jsonObject.TryGetValue(SwitchKey, out var nodeValue))
			throw new MissingMessageTagException(
				$"Can't deserialize {SwitchKey}: no '{SwitchKey}' key found. Check letter casing.",
				SwitchKey,
				jsonObject.ToJsonString(jsonSerializerOptions));

		// For a string tag this is its text without quotes.
		var tag = nodeValue.ToString();
		if (!Makers.TryGetValue(tag, out var maker))
			return MakeDefault(tag, JsonSerializer.Serialize(jsonObject));

		// The instance is used only for its runtime type.
		var @default = maker();

		// The converter handles only T itself, so deserializing into the subtype does not call it
		// again.
		return (T) JsonSerializer.Deserialize(jsonObject, @default.GetType(), options);
	}

	/// <summary>
	/// The ports only ever write the other message family, so this is not reached through them.
	/// </summary>
	public override void Write(Utf8JsonWriter writer, T value, JsonSerializerOptions options) =>
		throw new NotImplementedException(typeof(T).Name + " classes should not be serialized.");

	/// <summary>
	/// Compact output for the JSON text stored in MissingMessageTagException.
	/// </summary>
	private static JsonSerializerOptions jsonSerializerOptions = new()
	{
		WriteIndented = false
	};
}
