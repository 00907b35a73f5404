namespace _talraNo.Data.Network.Http;

/// <summary>
/// Bytes moved so far and the total expected (0 when the server sends no length).
/// </summary>
public sealed record DownloadProgress(long Downloaded, long Total);

/// <summary>
/// Settings the HTTP client applies to every request.
/// </summary>
public sealed record HttpClientSettings(string UserAgent);
