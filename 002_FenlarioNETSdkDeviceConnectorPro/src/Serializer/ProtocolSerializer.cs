/*
 * JSON serializer for one end of the protocol: reads TRead through a tag-switching converter and
 * writes TWrite with camelCase names.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Fenlario.NET.Sdk.DeviceConnector.Protocol.Serializer;

internal class ProtocolSerializer<TRead, TWrite> : IProtocolSerializer<TRead, TWrite>
{
	private readonly JsonSerializerOptions serializerOptions;

	public ProtocolSerializer(JsonConverter<TRead> deserializer)
	{
		// The one converter handles only TRead; camelCase turns UsagePage into "usagePage", while
		// names set by JsonPropertyName such as "id" stay as given.
		serializerOptions = new JsonSerializerOptions
		{
			Converters =
			{
				deserializer
			},
			PropertyNamingPolicy = JsonNamingPolicy.CamelCase
		};
	}

	public TRead Deserialize(string input)
	{
		try
		{
			return JsonSerializer.Deserialize<TRead>(input, serializerOptions);
		}
		catch (JsonException e)
		{
			// Keeps the raw text for the caller; exceptions that are not JsonException pass
			// through.
			throw new InvalidMessageException(input, e);
		}
	}

	public string Serialize(TWrite input)
	{
		// Uses the runtime type, so a subclass's fields are written and not only Action or Event.
		return JsonSerializer.Serialize(input, input.GetType(), serializerOptions);
	}
}
