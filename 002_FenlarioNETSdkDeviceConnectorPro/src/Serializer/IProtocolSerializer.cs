/*
 * Parses strings into TRead and turns TWrite into strings, so each direction has its own type.
 */
namespace Fenlario.NET.Sdk.DeviceConnector.Protocol.Serializer
{
    public interface IProtocolSerializer<TRead, TWrite>
    {
        TRead Deserialize(string input);

        string Serialize(TWrite input);
    }
}
