/*
 * Sends MyPhone protocol traffic through an injected HTTP client. Requests serialize a
 * GenericMessage with protobuf into an octet-stream POST body and send the session id as a header.
 * The reply is deserialized, and a missing login session id is filled in from the Set-Cookie
 * header. Uploads and downloads pass file transfers through the same client, carrying the session
 * id as a header or a query parameter. CreateChannel opens a GET request whose body
 * MyPhoneProtocolParser turns into channel events.
 */
using System.Collections.Immutable;
using System.Net;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using _talraNo.Data.Network.Http;
using _talraNo.Data.Util;
using MyPhone.Notifications;
using ProtoBuf;
using Windows.Storage;
using Serilog;

namespace _talraNo.Data.Network.MyPhone;

public class MyPhoneHttpClientImpl : IMyPhoneHttpClient
{
    private readonly ISchedulerProvider _schedulerProvider;
    private readonly IHttpClient _client;
    private readonly ILogger _logger;
    
    private const string SET_COOKIE_HEADER = "Set-Cookie";
    private const string SESSION_ID_HEADER = "MyPhoneSession";
    private const string SESSION_ID_COOKIE_NAME = "MyPhoneSession";

    /// <summary>
    /// Used by the log helpers: indented JSON with null properties left out, so logged messages
    /// show only the fields that are set.
    /// </summary>
    private static readonly JsonSerializerOptions _jsonOptions = new()
    {
        DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull,
        WriteIndented = true,
        AllowTrailingCommas = false
    };
    
    public MyPhoneHttpClientImpl(IHttpClient client, ILoggerFactory loggerFactory, ISchedulerProvider _schedulerProvider)
    {
        this._schedulerProvider = _schedulerProvider;
        _client = client;
        _logger = loggerFactory.Get<MyPhoneHttpClientImpl>();
    }
    
    public IObservable<DownloadProgress> Download(Request request, StorageFile outFile, string? sessionId = null)
    {
        // Without a session id the request goes out unchanged; otherwise a copy of the record gets
        // the id appended as a sessionId query parameter.
        var requestWithSessionId = string.IsNullOrEmpty(sessionId)
            ? request
            : request with
            {
                Url = new Uri(request.Url).AddParameter("sessionId", sessionId).ToString()
            };
        
        return _client.Download(requestWithSessionId, outFile);
    }
    
    public IObservable<GenericMessage> Request(string url, string sessionId, GenericMessage message)
    {
        // Only messages with id 100 may be sent without a session; any other id with an empty
        // session id fails before a request is built.
        if (message.MessageId != 100 && sessionId.Length == 0)
        {
            throw new ArgumentException("Session id must not be empty!");
        }

        var headers = CreateSessionIdHeaders(sessionId);

        var protoMessage = new Request(
            url,
            Http.Request.HttpMethod.Post,
            headers,
            ToPayload(message),
            false
        );
        
        return _client.PerformRequest(protoMessage)
            .Select(response =>
            {
                // The response is disposed once its content has been deserialized, so the raw
                // response cannot be read after this Select.
                using (response)
                {
                    var resp = Serializer.Deserialize<GenericMessage>(response.GetContent());

                    switch (resp.LoginResponse)
                    {
                        // Matches only a non-null LoginResponse whose SessionId is empty; in that
                        // case the id is taken from the Set-Cookie header instead.
                        case { SessionId.Length: 0 }:
                            var sessionIdFromCookie = ExtractSessionId(response);
                            resp.LoginResponse.SessionId = sessionIdFromCookie;
                            break;
                    }

                    return resp;
                }
            });
    }

    public IObservable<DownloadProgress> Upload(
        string url,
        string filePath,
        string sessionId,
        IScheduler? scheduler)
    {
        var headers = CreateSessionIdHeaders(sessionId);
        var uriPath = url;

        var request = new Request(
            uriPath,
            Http.Request.HttpMethod.Post,
            headers,
            new IPayload.File(filePath),
            false
        );

        // Throttle passes a progress value only after 500 ms without a newer one, so rapid updates
        // collapse to the latest. Both operators use the given scheduler or fall back to the main
        // one.
        return _client.Upload(request, scheduler ?? _schedulerProvider.Main)
            .Throttle(TimeSpan.FromMilliseconds(500), scheduler ?? _schedulerProvider.Main);
    }
    
    /// <summary>
    /// Logs the request as JSON at error level, together with the exception's type name and
    /// message.
    /// </summary>
    private void LogError(GenericMessage request, Exception error)
    {
        var reqStr = JsonSerializer.Serialize(request, _jsonOptions);
        var logMessage = "[" + error.GetType().Name + "] " + error.Message;
        _logger.Error("REQ:\n{MyphoneRequest}\n\nERROR:\n{MyphoneResponseError}\n", reqStr, logMessage);
    }
    
    /// <summary>
    /// Logs the request and the response as JSON at verbose level.
    /// </summary>
    private void LogSuccess(GenericMessage request, GenericMessage response)
    {
        var reqStr = JsonSerializer.Serialize(request, _jsonOptions);
        var respStr = JsonSerializer.Serialize(response, _jsonOptions);
        _logger.Verbose("REQ:\n{MyphoneRequest}\n\nRESP: {MyphoneResponse}\n", reqStr, respStr);
    }

    public IObservable<IChannelEvent> CreateChannel(string url, string sessionId, string pass, TimeSpan streamReadTimeout)
    {
        var requestUrl = url + "?sessionId=" + sessionId + "&pass=" + pass;

        return _client.PerformRequest(new Request(requestUrl, Http.Request.HttpMethod.Get, Http.Request.NoHeaders, null, true))
            .SwitchMap(response =>
            {
                // SwitchMap moves to the parser stream of the latest response and drops any
                // earlier one; the read timeout is passed on to the parser.
                var stream = response.GetContent();

                return MyPhoneProtocolParser.CreateStream(stream, streamReadTimeout);
            });
    }

    /// <summary>
    /// Example: for the Set-Cookie value MyPhoneSession=abc; Path=/, the ';' is at index 18, so the
    /// characters from index 15 (name length 14 plus '=') up to it give abc.
    /// </summary>
    private static string ExtractSessionId(IResponse response)
    {
        response.Headers.TryGetValue(SET_COOKIE_HEADER, out var values);

        // A missing header yields an empty string, as does a missing or valueless cookie below;
        // either way the login session id stays empty.
        if (values == null) return string.Empty;

        var sessionCookie = values.FirstOrDefault(cookie => cookie.StartsWith(SESSION_ID_COOKIE_NAME));

        // A cookie no longer than the name plus '=' carries no value.
        if (sessionCookie == null || sessionCookie.Length <= SESSION_ID_COOKIE_NAME.Length + 1)
            return string.Empty;

        // Skip key and `=` symbol
        var substr = sessionCookie.IndexOf(';');

        if (substr > 0 && substr < sessionCookie.Length)
        {
            var start = SESSION_ID_COOKIE_NAME.Length + 1;
            return sessionCookie[start..substr];
        }

        // A cookie with no ';' after the value yields everything after the `=` symbol.
        return sessionCookie[(SESSION_ID_COOKIE_NAME.Length + 1)..];
    }
    
    /// <summary>
    /// An empty session id gives no headers at all, rather than a header with an empty value.
    /// </summary>
    private static ImmutableDictionary<string, string> CreateSessionIdHeaders(string sessionId)
    {
        return sessionId.Length != 0
            ? ImmutableDictionary.CreateRange(new[] { KeyValuePair.Create(SESSION_ID_HEADER, sessionId) })
            : ImmutableDictionary<string, string>.Empty;
    }
    
    /// <summary>
    /// Serializes the message with protobuf into a memory buffer and copies the buffer out as the
    /// body bytes.
    /// </summary>
    private static IPayload.OctetStream ToPayload(GenericMessage gm)
    {
        using var stream = new MemoryStream();
        
        Serializer.Serialize(stream, gm);
        
        return new IPayload.OctetStream(stream.ToArray());
    }
}
