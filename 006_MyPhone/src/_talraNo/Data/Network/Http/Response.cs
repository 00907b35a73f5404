namespace _talraNo.Data.Network.Http;

/// <summary>
/// A fully read response body, kept in memory.
/// </summary>
public sealed class Response(Dictionary<string, IEnumerable<string>> headers, byte[] content) : IResponse
{
    public Dictionary<string, IEnumerable<string>> Headers { get; } = headers;

    public Stream GetContent() => new MemoryStream(content, writable: false);

    public void Dispose() { }

    public ValueTask DisposeAsync() => ValueTask.CompletedTask;
}

/// <summary>
/// A response whose body is still being read from the connection; disposing it closes the stream.
/// </summary>
public sealed class StreamResponse(Dictionary<string, IEnumerable<string>> headers, Stream content) : IResponse
{
    public Dictionary<string, IEnumerable<string>> Headers { get; } = headers;

    public Stream GetContent() => content;

    public void Dispose() => content.Dispose();

    public ValueTask DisposeAsync() => content.DisposeAsync();
}
