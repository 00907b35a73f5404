/*
 * Extension methods that turn a pending packet-data task into a typed result by running a
 * deserializer on the awaited bytes. Variants that take a plain function wrap it in a
 * FuncDeserializer.
 */
using System;
using System.Threading.Tasks;
using Fenlario.NET.Sdk.LanvaRen.DataTypes;

namespace Fenlario.NET.Sdk.LanvaRen
{
    public static class GnpDeserializerExtensions
    {
        public static async Task<T> Deserialize<T>(this Task<PacketData> task, IGnpDeserializer<T> deserializer)
        {
            var data = await task;
            return deserializer.Deserialize(data);
        }

        public static async Task<T> DeserializeOr<T>(this Task<PacketData> task, IGnpDeserializer<T> deserializer, Func<T> defaultValue)
        {
            // Only a NackException whose subcommand is UnknownSubCmd becomes defaultValue(); any
            // other NACK, deserializer failure or cancellation still propagates.
            try
            {
                var data = await task;
                return deserializer.Deserialize(data);
            }
            catch (NackException e) when (e.Nack == NackSubcommand.UnknownSubCmd)
            {
                return defaultValue();
            }
        }

        public static Task<T> Deserialize<T>(this Task<PacketData> task, Func<byte[], T> deserialize)
        {
            var fd = new FuncDeserializer<T>(deserialize);
            return Deserialize(task, fd);
        }

        public static Task<T> DeserializeOr<T>(this Task<PacketData> task, Func<byte[], T> deserialize, Func<T> defaultValue)
        {
            var fd = new FuncDeserializer<T>(deserialize);
            return DeserializeOr(task, fd, defaultValue);
        }
    }
}
