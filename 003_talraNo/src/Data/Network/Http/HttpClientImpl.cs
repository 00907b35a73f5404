/*
 * Wraps one shared HttpClient behind IHttpClient, turning requests into observables or tasks whose
 * results arrive on a scheduler. PerformRequest and PerformTaskRequestAsync build the message and
 * apply a ten-second cancellation. They then either hand back the open response stream or go
 * through PerformRegularRequestAsync, which encodes the payload, checks the status and buffers the
 * body. Download and Upload stream a body into or out of a file and emit DownloadProgress values
 * as bytes move. Failed statuses become HttpException and timeouts become TimeoutException;
 * cancellation by the subscriber is caught rather than reported in PerformRequest and Upload.
 */
using System.Buffers;
using System.Net.Http;

using _talraNo.Data.Util;

using Windows.Storage;
using ILogger = Serilog.ILogger;

namespace _talraNo.Data.Network.Http;

public class HttpClientImpl : IHttpClient
{
    private readonly ISchedulerProvider _schedulerProvider;
    private readonly ILogger _logger;

    /// <summary>
    /// One client and handler serve every call on this instance, so pooled connections are reused.
    /// Cookies are off, so no cookie is stored or replayed automatically, and the connect,
    /// keep-alive ping and idle-pool limits all use _httpTimeout.
    /// </summary>
    private readonly HttpClient _client = new(
        new SocketsHttpHandler
        {
            UseCookies = false,
            KeepAlivePingTimeout = _httpTimeout,
            KeepAlivePingDelay = _httpTimeout,
            ConnectTimeout = _httpTimeout,
            PooledConnectionIdleTimeout = _httpTimeout,
        }
    );

    /// <summary>
    /// Static, so it is already set when the instance initializer of _client reads it.
    /// </summary>
    private static readonly TimeSpan _httpTimeout = TimeSpan.FromSeconds(10);

    public HttpClientImpl(ISchedulerProvider schedulerProvider, IConstantProvider constantProvider, ILoggerFactory loggerFactory)
    {
        _schedulerProvider = schedulerProvider;
        _logger = loggerFactory.Get<HttpClientImpl>();

        // Requests ask for HTTP/2, and with RequestVersionOrHigher the handler does not fall back
        // below the requested version.
        _client.DefaultVersionPolicy = HttpVersionPolicy.RequestVersionOrHigher;
        _client.DefaultRequestVersion = new Version(2, 0);
        // A null UserAgent from the provider is sent as an empty header value.
        _client.DefaultRequestHeaders.Add("User-Agent", constantProvider.UserAgent ?? string.Empty);
        _client.Timeout = Timeout.InfiniteTimeSpan; // transfers may run long; regular requests are cancelled explicitly after _httpTimeout
    }

    public IObservable<IResponse> PerformRequest(Request request)
    {
        // FromAsync passes in a token that is cancelled when the subscriber disposes, which lets
        // the two catches below tell a timeout from an unsubscribe.
        return Observable.FromAsync<IResponse?>(async token =>
        {
            try
            {
                var response = await PerformTaskRequestAsync(request, token);
                return response;
            }
            catch (TaskCanceledException ex) when (!token.IsCancellationRequested)
            {
                // Reached when the request was cancelled but not by the subscriber, as when the
                // linked ten-second source in PerformTaskRequestAsync fires; the caller sees a
                // TimeoutException instead.
                throw new TimeoutException("Http request timeout", ex);
            }
            catch (OperationCanceledException)
            {
                // Subscriber-driven cancellation yields null, which WhereNotNull drops, so neither
                // a value nor an error is emitted.
                return null;
            }
        })
        .WhereNotNull()
        .ObserveOn(_schedulerProvider.Main);
    }

    public async Task<IResponse> PerformTaskRequestAsync(Request request, CancellationToken token)
    {
        // Links the caller's token to a source that cancels after _httpTimeout, and every step
        // below uses the linked token, so whichever fires first aborts the call. The source is
        // disposed when this method returns.
        using var timeoutCts = CancellationTokenSource.CreateLinkedTokenSource(token);
        timeoutCts.CancelAfter(_httpTimeout);
        token = timeoutCts.Token;

        var method = GetMethod(request.Method);
        using var requestMessage = new HttpRequestMessage(method, request.Url);
        // Headers go through the validating Add, so a content header such as Content-Type or an
        // invalid value throws here before anything is sent.
        foreach (var (key, value) in request.Headers)
        {
            requestMessage.Headers.Add(key, value);
        }

        // Stream requests return the open response stream wrapped in StreamResponse for the caller
        // to read; all other requests are fully buffered.
        if(request.IsStream)
        {
            var responseStream = await _client.GetStreamAsync(request.Url, token);
            return new StreamResponse(responseStream);
        }
        else
        {
            return await PerformRegularRequestAsync(request, requestMessage, token);
        }
    }

    public IObservable<DownloadProgress> Download(Request request, StorageFile outFile)
    {
        // Arguments are checked when Download is called, so these exceptions are thrown directly
        // rather than delivered through the sequence.
        if (request.IsStream)
        {
            throw new ArgumentException("Invalid download request", nameof(request));
        }

        if (!outFile.IsAvailable)
        {
            throw new ArgumentException("File not available", nameof(outFile));
        }

        return Observable.Create<DownloadProgress>(async (emitter, token) =>
        {
            try
            {
                var requestMsg = new HttpRequestMessage(GetMethod(request.Method), request.Url);
                using var responseMsg = await _client.SendAsync(requestMsg, token);
                if (!responseMsg.IsSuccessStatusCode)
                {
                    throw new HttpException((int)responseMsg.StatusCode,
                        responseMsg.ReasonPhrase ?? string.Empty,
                        $"Http request failed ({responseMsg.StatusCode})");
                }

                using var httpStream = await responseMsg.Content.ReadAsStreamAsync(token);

                // The file is checked again after the awaits above, because its availability can
                // change while the request is in flight.
                if (!outFile.IsAvailable)
                {
                    throw new ArgumentException("File not available", nameof(outFile));
                }

                using var fileStream = await outFile.OpenStreamForWriteAsync();
                
                // Length is read once and paired with every progress value, so subscribers see a
                // running byte count against a fixed total.
                var fileLength = httpStream.Length;
                void ProgressReporter(int progress)
                {
                    emitter.OnNext(new DownloadProgress(progress, fileLength));
                }

                await CopyToReportingProgressAsync(httpStream, fileStream, ProgressReporter, token);
            }
            catch (TaskCanceledException ex)
            {
                // Unlike PerformRequest, this catch has no token filter, so every
                // TaskCanceledException is rethrown as a TimeoutException.
                throw new TimeoutException("Http request timeout", ex);
            }
            catch (OperationCanceledException ex)
            {
                // Other cancellations are only logged at Verbose level, and the sequence then
                // completes without an error.
                _logger.Verbose(
                    "Download cancelled (requested: {IsCancellationRequested}) - `{ErrorMessage}`",
                    token.IsCancellationRequested,
                    ex.Message
                );
            }
        })
        .ObserveOn(_schedulerProvider.Main);
    }

    public IObservable<DownloadProgress> Upload(Request request, IScheduler? scheduler)
    {
        // Validation runs when Upload is called; the file existence check happens later, on
        // subscription, and is reported as OnError.
        if(request.IsStream)
        {
            throw new ArgumentException("Invalid download request", nameof(request));
        }

        if (request.Payload is not IPayload.File filePayload)
        {
            throw new ArgumentException("Payload must be File");
        }

        return Observable.Create<DownloadProgress>(async (observer, token) =>
        {
            try
            {
                if (!Path.Exists(filePayload.FilePath))
                {
                    throw new IOException($"File \"{filePayload.FilePath}\" does not exist");
                }

                using var fileStream = new FileStream(filePayload.FilePath, FileMode.Open, FileAccess.Read);
                var length = fileStream.Length;

                // Each position reported by PositionReportStream is emitted against the file
                // length read above, so progress follows how far the request body has been read.
                using var positionReportStream = new PositionReportStream(fileStream, position =>
                {
                    observer.OnNext(new DownloadProgress(position, length));
                });

                using var requestMsg = new HttpRequestMessage(GetMethod(request.Method), request.Url);
                foreach (var (key, value) in request.Headers)
                {
                    requestMsg.Headers.Add(key, value);
                }

                // The content wraps the reporting stream, so the reads that SendAsync makes to
                // send the body drive the progress callback.
                using var stream = new StreamContent(positionReportStream);
                requestMsg.Content = stream;

                using var responseMsg = await _client.SendAsync(requestMsg, token);
                if (!responseMsg.IsSuccessStatusCode)
                {
                    throw new HttpException((int)responseMsg.StatusCode,
                        responseMsg.ReasonPhrase ?? string.Empty,
                        $"Http upload request failed ({responseMsg.StatusCode})");
                }

                // One last value with the stream's final position is emitted, and only after a
                // success status.
                observer.OnNext(new DownloadProgress(positionReportStream.Position, length));
            }
            catch (TaskCanceledException ex) when (!token.IsCancellationRequested)
            {
                // A cancellation the subscriber did not request is reported as a timeout. One it
                // did request falls into the empty catch below, and the sequence completes
                // quietly.
                throw new TimeoutException("Http upload request timeout", ex);
            }
            catch (TaskCanceledException _) { }
        })
        .ObserveOn(scheduler ?? _schedulerProvider.Main);
    }

    /// <summary>
    /// Picks the body encoding from the payload's runtime type. A null payload sends no body, and
    /// any other unknown type throws ArgumentException before sending.
    /// </summary>
    private async Task<Response> PerformRegularRequestAsync(Request request, HttpRequestMessage requestMessage, CancellationToken token)
    {
        switch(request.Payload)
        {
            case IPayload.OctetStream octetStream:
                var octetStreamContent = new ByteArrayContent(octetStream.BinaryData);
                octetStreamContent.Headers.Add("Content-Type", "application/octet-stream");
                requestMessage.Content = octetStreamContent;
                break;

            case IPayload.FormData formData:
                var content = new MultipartFormDataContent();
                // Each (name, value) pair becomes one multipart part holding the value's UTF-8
                // bytes under that name; for example ("grant_type", "refresh_token") adds a
                // 13-byte part named grant_type. An empty list leaves the message without content.
                formData.Data.ForEach(x =>
                {
                    var bytes = Encoding.UTF8.GetBytes(x.Item2);
                    content.Add(new ByteArrayContent(bytes, 0, bytes.Length), x.Item1);
                    requestMessage.Content = content;
                });
                break;

            case IPayload.Json json:
                var jsonContent = new StringContent(json.JsonData, Encoding.UTF8, "application/json");
                requestMessage.Content = jsonContent;
                break;

            default:
                if (request.Payload != null)
                {
                    throw new ArgumentException("Unknown payload type", nameof(request));
                }
                break;
        }

        // The response is disposed on return, so the body is copied into memory first and returned
        // as a byte array together with the response headers.
        using var result = await _client.SendAsync(requestMessage, token);
        var statusCode = (int)result.StatusCode;

        // Non-2xx statuses throw HttpException carrying the numeric code, which TokenService maps
        // to dedicated exceptions for 401 and 403.
        if (!result.IsSuccessStatusCode)
        {
            throw new HttpException(statusCode, result.ReasonPhrase ?? string.Empty,
                $"Http request failed ({statusCode})");
        }

        using var stream = await result.Content.ReadAsStreamAsync(token);
        using var ms = new MemoryStream();
        await stream.CopyToAsync(ms, token);

        return new Response(
            result.Headers.ToDictionary(x => x.Key, x => x.Value),
            ms.ToArray()
        );
    }

    /// <summary>
    /// Calls onProgressCallback with 0 before the first read and with the running total after each
    /// write. If reads return 81920 and then 18080 bytes, the callback sees 0, 81920 and 100000.
    /// </summary>
    private static async Task CopyToReportingProgressAsync(Stream source, Stream destination, Action<int> onProgressCallback, CancellationToken cancellationToken)
    {
        int bufferSize = 1024 * 80; // CopyToAsync default bufferSize

        // Rent may return an array longer than bufferSize, and the whole array is used as the read
        // window. The array goes back to the pool in finally, even on failure or cancellation.
        byte[] buffer = ArrayPool<byte>.Shared.Rent(bufferSize);
        try
        {
            int bytesRead;
            int bytesReadTotal = 0;
            onProgressCallback(bytesReadTotal);
            while ((bytesRead = await source.ReadAsync(buffer.AsMemory(), cancellationToken).ConfigureAwait(false)) != 0)
            {
                await destination.WriteAsync(new ReadOnlyMemory<byte>(buffer, 0, bytesRead), cancellationToken).ConfigureAwait(false);
                bytesReadTotal += bytesRead;
                onProgressCallback(bytesReadTotal);
            }
        }
        finally
        {
            ArrayPool<byte>.Shared.Return(buffer);
        }
    }

    /// <summary>
    /// Only GET and POST are mapped. Any other value throws ArgumentException, which surfaces as an
    /// error of the returned task or sequence.
    /// </summary>
    private static HttpMethod GetMethod(Request.HttpMethod method)
    {
        return method switch
        {
            Request.HttpMethod.Get => HttpMethod.Get,
            Request.HttpMethod.Post => HttpMethod.Post,
            _ => throw new ArgumentException($"Unsupported http method `{method}`")
        };
    }
}
