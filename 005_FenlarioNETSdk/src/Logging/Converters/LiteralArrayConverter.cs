/*
 * JSON converter for logs that writes byte arrays as one quoted string of uppercase hex pairs
 * separated by spaces. For example, bytes 0x0A and 0xFF become "0A FF". Reading is not supported.
 */
using System;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Fenlario.NET.Sdk.Logging.Converters;

internal class LiteralArrayConverter : JsonConverter<Object>
{
    public override Boolean CanConvert( Type typeToConvert )
    {
        return typeToConvert == typeof(Byte[]);
    }

    public override Object? Read( ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options )
    {
        // Deserialising is refused because this output is only for logs.
        throw new NotSupportedException( "The converter should only be used for logging" );
    }

    public override void Write( Utf8JsonWriter writer, Object? value, JsonSerializerOptions options )
    {
        var bytes = (Byte[])value!;
        var sb = new StringBuilder();

        sb.Append( '\"' );

        sb.Append( String.Join( " ", bytes.Select( b => b.ToString( "X2" ) ) ) );

        sb.Append( '\"' );

        // The built text is already a complete JSON string literal, so it is written as a raw
        // value.
        writer.WriteRawValue( sb.ToString(), true );
    }
}
