/*
 * Converts packet bytes to text and back using UTF-8 encoding.
 */
using System.Text;

namespace Fenlario.NET.Sdk.LanvaRen.DataTypes
{
    /// <summary>
    /// Payload holding UTF-8 text; a trailing zero byte ends the text.
    /// </summary>
    public class Utf8String : PacketData
    {
        public Utf8String(string value)
        {
            Value = value;
        }

        public string Value { get; }

        public static Utf8String From(byte[] bytes)
        {
            // Example: bytes 41 42 00 43 give length 2 and decode to "AB". Without a zero byte,
            // IndexOf returns -1 and the whole array is decoded.
            var length = System.Array.IndexOf(bytes, (byte)0);
            return new Utf8String(Encoding.UTF8.GetString(bytes, 0, length < 0 ? bytes.Length : length));
        }

        public static Utf8String From(PacketData data) => From(data.GetBytes());

        /// <summary>
        /// Emits only the encoded text bytes.
        /// </summary>
        protected override byte[] Serialize() => Encoding.UTF8.GetBytes(Value);
    }
}
