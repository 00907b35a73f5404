namespace _talraNo.Data.Network.Http;

/// <summary>
/// The body of a request: raw bytes (octet stream), form fields, JSON text or a file read from disk.
/// </summary>
public interface IPayload
{
    public sealed record BinaryData(byte[] Data) : IPayload;

    public sealed record FormData(List<(string, string)> Data) : IPayload;

    public sealed record JsonData(string Json) : IPayload;

    public sealed record FileData(string FilePath) : IPayload;
}
