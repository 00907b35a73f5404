namespace _talraNo.Data.Network.Http;

/// <summary>
/// Bytes moved so far and the total expected (0 when the server sends no length); Finished once
/// the server has accepted an upload.
/// </summary>
public sealed record DownloadProgress(long Downloaded, long Total, bool Finished = false);

/// <summary>
/// Settings the HTTP client applies to every request.
/// </summary>
public sealed record HttpClientSettings(string UserAgent);
