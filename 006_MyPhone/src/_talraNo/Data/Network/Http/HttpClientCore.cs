/*
 * All traffic goes through one shared HttpClient: PerformRequest runs SendAsync, which either
 * buffers the whole body under a 10-second limit or, for long-running requests, hands back the
 * still-open response stream, while Download and UploadFromFile stream a file and push
 * DownloadProgress values as bytes move. Every path builds its message with CreateMessage, so the
 * current Settings user agent and the request's headers apply when each request is sent, and every
 * response passes EnsureSuccess before any body is read. Argument checks throw at call time; every
 * later failure reaches subscribers through OnError.
 */
using System.Buffers;
using System.Net.Http;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Text;

namespace _talraNo.Data.Network.Http;

/// <summary>
/// The IHttpClient on top of System.Net.Http. Requests run when subscribed; unsubscribing cancels them.
/// Results are delivered on the given scheduler.
/// </summary>
public sealed class HttpClientCore : IHttpClient
{
    /// <summary>
    /// Serves as the connect limit, the idle-connection limit and the whole-request limit in
    /// SendAsync for requests that are not long-running.
    /// </summary>
    private static readonly TimeSpan _httpTimeout = TimeSpan.FromSeconds(10);

    /// <summary>
    /// One client serves every call and is disposed only in Dispose; with cookies off, no cookie
    /// state carries over between requests.
    /// </summary>
    private readonly HttpClient _client = new(
        new SocketsHttpHandler
        {
            UseCookies = false,
            ConnectTimeout = _httpTimeout,
            PooledConnectionIdleTimeout = _httpTimeout,
        })
    {
        // Long-running channel reads are bounded by the caller's read timeout, not by the client.
        Timeout = Timeout.InfiniteTimeSpan
    };

    private HttpClientSettings _settings = new(string.Empty);

    public HttpClientSettings Settings
    {
        get => _settings;
        // Null is rejected so CreateMessage can read _settings.UserAgent without a check.
        set
        {
            ArgumentNullException.ThrowIfNull(value);
            _settings = value;
        }
    }

    public IObservable<IResponse> PerformRequest(Request request, IScheduler scheduler)
    {
        ArgumentNullException.ThrowIfNull(request);

        // FromAsync runs SendAsync once per subscription, so two subscribers send two separate
        // requests.
        IObservable<IResponse> src = Observable.FromAsync(token => SendAsync(request, token));
        // With no scheduler, values arrive on whichever thread finishes the HTTP work.
        return scheduler != null ? src.ObserveOn(scheduler) : src;
    }

    public IObservable<DownloadProgress> Download(Request request, string outFilePath, IScheduler scheduler)
    {
        ArgumentNullException.ThrowIfNull(request);
        ArgumentException.ThrowIfNullOrEmpty(outFilePath);

        // Headers are read first so the body streams straight to disk; a failed status throws at
        // EnsureSuccess before the FileStream is opened, so the target file is not touched then.
        IObservable<DownloadProgress> src = Observable.Create<DownloadProgress>(async (observer, token) =>
        {
            using HttpRequestMessage requestMsg = CreateMessage(request);
            using HttpResponseMessage responseMsg = await _client.SendAsync(requestMsg, HttpCompletionOption.ResponseHeadersRead, token).ConfigureAwait(false);
            EnsureSuccess(responseMsg);

            // Without a Content-Length the total is 0, so reports count bytes upward against a
            // total of 0, e.g. 4096 of 0.
            long total = responseMsg.Content.Headers.ContentLength ?? 0;
            await using Stream httpStream = await responseMsg.Content.ReadAsStreamAsync(token).ConfigureAwait(false);
            await using (FileStream fileStream = new(outFilePath, FileMode.Create, FileAccess.Write))
            {
                // The pooled buffer goes back in finally, even when a read, a write or an observer
                // callback throws.
                byte[] buffer = ArrayPool<byte>.Shared.Rent(81920);
                try
                {
                    long done = 0;
                    // A first report of 0 bytes goes out before any data, so even an empty body
                    // yields one progress value before completion.
                    observer.OnNext(new DownloadProgress(done, total));
                    int read;
                    while ((read = await httpStream.ReadAsync(buffer.AsMemory(), token).ConfigureAwait(false)) != 0)
                    {
                        await fileStream.WriteAsync(buffer.AsMemory(0, read), token).ConfigureAwait(false);
                        done += read;
                        observer.OnNext(new DownloadProgress(done, total));
                    }
                }
                finally
                {
                    ArrayPool<byte>.Shared.Return(buffer);
                }
            }
            // Completion follows the end of the using block, so the file stream is already closed
            // when observers see it.
            observer.OnCompleted();
        });
        return scheduler != null ? src.ObserveOn(scheduler) : src;
    }

    public IObservable<DownloadProgress> Upload(Request request, IScheduler scheduler)
    {
        ArgumentNullException.ThrowIfNull(request);
        if (request.Payload is not IPayload.FileData file)
            throw new ArgumentException("Payload must be a file", nameof(request));

        // The payload is cleared, so UploadFromFile falls back to fileName: a FileData path such
        // as C:\tmp\a.wav is read from disk and sent with the file name a.wav.
        return UploadFromFile(request with { Payload = null }, file.FilePath, scheduler);
    }

    public IObservable<DownloadProgress> UploadFromFile(Request request, string fileName, IScheduler scheduler)
    {
        ArgumentNullException.ThrowIfNull(request);
        ArgumentException.ThrowIfNullOrEmpty(fileName);

        IObservable<DownloadProgress> src = Observable.Create<DownloadProgress>(async (observer, token) =>
        {
            // The file read is the payload's (BaseXapiServiceImpl passes the name it is stored under).
            string path = request.Payload is IPayload.FileData file ? file.FilePath : fileName;
            // A missing file fails before any request is built, as an IOException passed to the
            // subscriber.
            if (!File.Exists(path))
                throw new IOException($"File \"{path}\" does not exist");

            await using FileStream fileStream = new(path, FileMode.Open, FileAccess.Read);
            // Length is read once and serves as the total of every report, while positionStream
            // reports the file position after each read the content makes during sending.
            long length = fileStream.Length;
            using PositionReportStream positionStream = new(fileStream, position => observer.OnNext(new DownloadProgress(position, length)));

            using HttpRequestMessage requestMsg = CreateMessage(request);
            // On this path the body is the file stream alone; the request's payload is never
            // passed to CreateContent.
            requestMsg.Content = new StreamContent(positionStream);
            requestMsg.Content.Headers.ContentDisposition = new("attachment") { FileName = Path.GetFileName(fileName) };
            using HttpResponseMessage responseMsg = await _client.SendAsync(requestMsg, token).ConfigureAwait(false);
            EnsureSuccess(responseMsg);

            // Sent only after a successful status; it is the only report that passes true as the
            // third argument.
            observer.OnNext(new DownloadProgress(length, length, true));
            observer.OnCompleted();
        });
        return scheduler != null ? src.ObserveOn(scheduler) : src;
    }

    private async Task<IResponse> SendAsync(Request request, CancellationToken token)
    {
        using HttpRequestMessage requestMsg = CreateMessage(request);
        requestMsg.Content = CreateContent(request.Payload);

        // Long-running requests return as soon as headers arrive and get no time limit beyond the
        // connect limit, so only the subscriber's token ends them.
        if (request.IsLongRunning)
        {
            // Not disposed on success because disposing the response would close the stream handed
            // to StreamResponse; on a failed status it is disposed before rethrowing.
            HttpResponseMessage streamMsg = await _client.SendAsync(requestMsg, HttpCompletionOption.ResponseHeadersRead, token).ConfigureAwait(false);
            try
            {
                EnsureSuccess(streamMsg);
            }
            catch
            {
                streamMsg.Dispose();
                throw;
            }
            Stream stream = await streamMsg.Content.ReadAsStreamAsync(token).ConfigureAwait(false);
            return new StreamResponse(ToHeaders(streamMsg), stream);
        }

        using CancellationTokenSource timeout = CancellationTokenSource.CreateLinkedTokenSource(token);
        timeout.CancelAfter(_httpTimeout);
        try
        {
            using HttpResponseMessage responseMsg = await _client.SendAsync(requestMsg, timeout.Token).ConfigureAwait(false);
            EnsureSuccess(responseMsg);
            byte[] body = await responseMsg.Content.ReadAsByteArrayAsync(timeout.Token).ConfigureAwait(false);
            return new Response(ToHeaders(responseMsg), body);
        }
        catch (OperationCanceledException ex) when (!token.IsCancellationRequested)
        {
            throw new TimeoutException("Http request timeout", ex);
        }
    }

    private HttpRequestMessage CreateMessage(Request request)
    {
        HttpRequestMessage message = new(GetMethod(request.Method), request.Url);
        if (_settings.UserAgent.Length > 0)
            message.Headers.TryAddWithoutValidation("User-Agent", _settings.UserAgent);
        // These go on the request headers, where TryAddWithoutValidation returns false for content
        // header names such as Content-Type, and that result is not checked.
        foreach ((string key, string value) in request.Headers ?? Request.NoHeaders)
            message.Headers.TryAddWithoutValidation(key, value);
        return message;
    }

    private static HttpContent CreateContent(IPayload payload)
    {
        switch (payload)
        {
            case null:
                return null;
            case IPayload.BinaryData binary:
                ByteArrayContent bytes = new(binary.Data);
                bytes.Headers.TryAddWithoutValidation("Content-Type", "application/octet-stream");
                return bytes;
            case IPayload.FormData form:
                MultipartFormDataContent parts = new();
                // Each value is UTF-8 encoded into its own part under its name, e.g. ("id", "42")
                // becomes a part named id holding the two bytes of 42.
                foreach ((string name, string value) in form.Data)
                    parts.Add(new ByteArrayContent(Encoding.UTF8.GetBytes(value)), name);
                return parts;
            case IPayload.JsonData json:
                return new StringContent(json.Json, Encoding.UTF8, "application/json");
            case IPayload.FileData file:
                // The file opens when the content is built and closes with it when the request
                // message is disposed at the end of SendAsync.
                return new StreamContent(File.OpenRead(file.FilePath));
            default:
                throw new ArgumentException("Unknown payload type", nameof(payload));
        }
    }

    private static void EnsureSuccess(HttpResponseMessage responseMsg)
    {
        // The status code goes into HttpException, e.g. a 404 gives the message Http request
        // failed (404) along with the reason phrase.
        if (!responseMsg.IsSuccessStatusCode)
        {
            int code = (int)responseMsg.StatusCode;
            throw new HttpException(code, responseMsg.ReasonPhrase ?? string.Empty, $"Http request failed ({code})");
        }
    }

    /// <summary>
    /// Merged so that content headers such as Content-Type can be looked up alongside the response
    /// headers.
    /// </summary>
    private static Dictionary<string, IEnumerable<string>> ToHeaders(HttpResponseMessage responseMsg)
        => responseMsg.Headers.Concat(responseMsg.Content.Headers).ToDictionary(x => x.Key, x => x.Value);

    /// <summary>
    /// Only GET, POST and DELETE are mapped; any other method throws while the message is being
    /// built.
    /// </summary>
    private static HttpMethod GetMethod(Request.HttpMethod method) => method switch
    {
        Request.HttpMethod.Get => HttpMethod.Get,
        Request.HttpMethod.Post => HttpMethod.Post,
        Request.HttpMethod.Delete => HttpMethod.Delete,
        _ => throw new ArgumentException($"Unsupported http method `{method}`")
    };

    public void Dispose() => _client.Dispose();
}
