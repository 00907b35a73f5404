namespace Fenlario.NET.Sdk.LanvaRen
{
    /// <summary>
    /// Reads a value of type T from a packet's payload.
    /// </summary>
    public interface IGnpDeserializer<out T>
    {
        T Deserialize(PacketData data);
    }
}
