/*
 * Reads Address values from JSON strings in the configuration file; Write throws, so these options
 * cannot serialize an Address.
 */
using Fenlario.NET.Sdk.LanvaRen;
using System;
using System.Globalization;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Fenlario.NET.Sdk.Configuration
{
    internal class GnpAddressConverter : JsonConverter<Address>
    {
        public override Address Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            var input = reader.GetString();

            if (string.IsNullOrEmpty(input))
            {
                // A null or empty string yields Address.Pc, matching the GnpConfiguration default.
                return Address.Pc;
            }

            // Only a lowercase prefix selects hex: 0x10 parses as 16 and is looked up with
            // Address.Get, while 0X10 goes on to name matching.
            if (input.StartsWith("0x"))
            {
                return ParseHex(input.Substring(2));
            }

            // A name that matches no address yields the default value instead of an error.
            return Address.GetAll()
                          .FirstOrDefault(address => IsMatch(address, input));
        }

        private bool IsMatch(Address address, string name)
        {
            // Names compare ignoring case, with or without underscores: a name A_B matches a_b or
            // ab.
            return string.Equals(address.Name, name, StringComparison.OrdinalIgnoreCase)
                || string.Equals(address.Name.Replace("_", ""), name, StringComparison.OrdinalIgnoreCase);
        }

        private static Address ParseHex(string input)
        {
            // Invalid hex throws here, and ReadConfiguration turns that into the default
            // configuration.
            var id = int.Parse(input, NumberStyles.HexNumber, CultureInfo.InvariantCulture);

            return Address.Get(id);
        }

        public override void Write(Utf8JsonWriter writer, Address value, JsonSerializerOptions options)
        {
            throw new NotSupportedException();
        }
    }
}
