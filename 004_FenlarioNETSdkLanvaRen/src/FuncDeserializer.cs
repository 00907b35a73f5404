/*
 * Adapts a function over a packet's payload bytes into an IGnpDeserializer, and the generic Create
 * helper infers T from that function.
 */
using System;

namespace Fenlario.NET.Sdk.LanvaRen
{
    /// <summary>
    /// A deserializer made from a function over the payload bytes.
    /// </summary>
    public class FuncDeserializer<T> : IGnpDeserializer<T>
    {
        private readonly Func<byte[], T> deserialize;

        public FuncDeserializer(Func<byte[], T> deserialize)
        {
            this.deserialize = deserialize;
        }

        /// <summary>
        /// Each call reads the payload through GetBytes and passes it to the function; anything the
        /// function throws reaches the caller.
        /// </summary>
        public T Deserialize(PacketData data) => deserialize(data.GetBytes());
    }

    public static class FuncDeserializer
    {
        /// <summary>
        /// Constructors cannot infer type arguments, so Create(bytes =&gt; bytes.Length) yields a
        /// FuncDeserializer&lt;int&gt; without naming int.
        /// </summary>
        public static FuncDeserializer<T> Create<T>(Func<byte[], T> deserialize) => new FuncDeserializer<T>(deserialize);
    }
}
