using System.Collections.Immutable;

namespace _talraNo.Data.Network.Http;

/// <summary>
/// One HTTP request. A long-running request (the event channel) hands back the open response
/// stream instead of a buffered body.
/// </summary>
public sealed record Request(
    Uri Url,
    Request.HttpMethod Method,
    ImmutableDictionary<string, string> Headers,
    IPayload Payload = null,
    bool IsLongRunning = false)
{
    public static readonly ImmutableDictionary<string, string> NoHeaders = ImmutableDictionary<string, string>.Empty;

    public enum HttpMethod
    {
        Get,
        Post,
        Delete
    }
}
