/*
 * Talks to a phone server over an injected HTTP client. Request posts a protobuf-serialized
 * GenericMessage and deserializes the reply. CreateChannel opens a long-running GET and turns its
 * body into channel events through MyPhoneProtocolParser, which reads CRLF-terminated text
 * commands; a numeric command gives the byte length of a protobuf message that follows. Upload and
 * Download pass the session id as a header or a query parameter. All four operations go through
 * EmulateBlackListingIfEnabled, which reads the current settings once per subscription and fails
 * the observable with WrongCredentialsException when blacklisting emulation is on.
 */
using _talraNo.Data.Network.Http;
using _talraNo.Data.Util;
using Microsoft.Extensions.Logging;
using MyPhone.Notifications;
using MyPhone.Notifications.Extensions;
using ProtoBuf;
using System.Collections.Immutable;
using System.Globalization;
using System.Net;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Text;

namespace _talraNo.Data.Network.MyPhone;

public sealed partial class MyPhoneHttpClient : IMyPhoneHttpClient, IDisposable
{
#pragma warning disable IDE1006		// Naming Styles
	private readonly Http.IHttpClient _client;
	private readonly ILogger<MyPhoneHttpClient> _logger;

	[LoggerMessage(Level = LogLevel.Warning, Message = "REQ: {RequestName} failed.")]
	private partial void LogFailedReq(string requestName, Exception ex);

	[LoggerMessage(Level = LogLevel.Trace, Message = "REQ: {RequestName} -> RESP: {ResponseName}")]
	private partial void LogSucceededReq(string requestName, string responseName);
#pragma warning restore IDE1006		// Naming Styles

	private void LogError(GenericMessage request, Exception error)
		=> LogFailedReq(GmExtensions.GetMsgName(request), error);

	private void LogSuccess(GenericMessage request, GenericMessage response)
		=> LogSucceededReq(GmExtensions.GetMsgName(request), GmExtensions.GetMsgName(response));

	public MyPhoneHttpClient(Http.IHttpClient client, ILogger<MyPhoneHttpClient> logger)
	{
		ArgumentNullException.ThrowIfNull(client);
		ArgumentNullException.ThrowIfNull(logger);

		_client = client;
		_logger = logger;

		// Reads this class's Settings, which at this point still holds the initial value of
		// _settingsSubj; setting Settings later does not change the inner client's settings.
		_client.Settings = new(Settings.UserAgent);
	}

	/// <summary>
	/// Creates a observable that may be used to create a new pbx channel.
	/// The client will emit any events that are received from the server.
	/// </summary>
	public IObservable<IChannelEvent> CreateChannel(Uri url, string sessionId, string pass, TimeSpan streamReadTimeout, IScheduler? scheduler)
	{
		// Session id and pass travel as query parameters on the channel URL, not as headers.
		Uri channelUrl = url.AddParameter(SESSION_ID_GET_PARAM, sessionId)
							.AddParameter(PASS_GET_PARAM, pass);

		// Each HTTP response is mapped to a parser stream over its body, and Switch subscribes to
		// that stream, so events flow for as long as the body is read.
		IObservable<IChannelEvent> src = EmulateBlackListingIfEnabled(() => _client
		.PerformRequest(
			new(channelUrl, Http.Request.HttpMethod.Get, Http.Request.NoHeaders, null, IsLongRunning: true),
			scheduler
		))
		.Select(response => MyPhoneProtocolParser.CreateStream(response.GetContent(), streamReadTimeout))
		.Switch();
		
		if (scheduler != null)
			return src.ObserveOn(scheduler);
		else
			return src;
	}

	/// <summary>
	/// Sends <paramref name="message"/> to the server and emits the response message.
	/// </summary>
	public IObservable<GenericMessage> Request(Uri url, string sessionId, GenericMessage message, IScheduler? scheduler = null)
	{
		ArgumentNullException.ThrowIfNull(url);
		ArgumentNullException.ThrowIfNull(sessionId);
		ArgumentNullException.ThrowIfNull(message);

		// Only a message whose MessageId is 100 may be sent with an empty session id; any other
		// message throws before anything is sent.
		if (message.MessageId != 100 && sessionId.Length == 0)
			throw new ArgumentException("Session id must not be empty!");

		// The factory runs at subscription, so the request is sent once per subscriber; any
		// failure is wrapped in a RequestFailedException carrying the message id, and the trailing
		// Do logs either the response or that wrapped error.
		return EmulateBlackListingIfEnabled(() =>
		{
			ImmutableDictionary<string, string> headers = CreateSessionIdHeaders(sessionId);

			return _client
			.PerformRequest(new(url, Http.Request.HttpMethod.Post, Headers: headers, Payload: ToPayload(message), false), scheduler)
			.Select(response =>
			{
				// The response is disposed once the body has been deserialized, after the headers
				// it may still need for the session id have been read.
				using (response)
				{
					GenericMessage resp = Serializer.Deserialize<GenericMessage>(response.GetContent());
					LoginInfo? login = resp.LoginResponse;
					// When a login response carries an empty session id, the id is taken from the
					// Set-Cookie header; it stays empty if no matching cookie is found.
					if (login is not null && login.SessionId.Length == 0)
					{
						string sid = ExtractSessionId(response);
						resp.LoginResponse.SessionId = sid;
					}
					return resp;
				}
			});
		})
		.Catch<GenericMessage, Exception>(e => Observable.Defer(() => Observable.Throw<GenericMessage>(new RequestFailedException(message.MessageId, "MyPhone request failed", e))))
		.Do(response => LogSuccess(message, response),
			error => LogError(message, error));
	}


	/// <summary>
	/// Creates an observable that represents the upload progress of a file to the server given an <paramref name="url"/> as endpoint.
	/// </summary>
	public IObservable<DownloadProgress> Upload(Uri url, string filePath, string sessionId, IScheduler scheduler)
	{
		return EmulateBlackListingIfEnabled(() =>
		{
			ImmutableDictionary<string, string> headers = CreateSessionIdHeaders(sessionId);

			Request request = new(url, Http.Request.HttpMethod.Post, headers, new Http.IPayload.FileData(filePath), false);
			return _client.Upload(request, scheduler);
		});
	}

	/// <summary>
	/// Creates an observable that represents the download progress of a file from the server given an <paramref name="request"/>.
	/// The download progress observable will complete once the whole content is downloaded or emit an error in case the download failed.
	/// </summary>
	public IObservable<DownloadProgress> Download(Request request, string outFile, string? sessionId, IScheduler? scheduler = null)
 	{
		ArgumentNullException.ThrowIfNull(request);
		ArgumentNullException.ThrowIfNull(sessionId);
		ArgumentException.ThrowIfNullOrEmpty(outFile);

		return EmulateBlackListingIfEnabled(() =>
		{
			// The id is appended to the URL only when non-empty; the with-expression builds a
			// copy, so the caller's request keeps its URL.
			Request newRequest = !string.IsNullOrEmpty(sessionId) ?
				request with
				{
					Url = request.Url.AddParameter(SESSION_ID_GET_PARAM, sessionId)
				} : request;

			return _client.Download(newRequest, outFile, scheduler);
		});
	}

	#region Header Constants
	private const string SESSION_ID_GET_PARAM = "sessionId";
	private const string PASS_GET_PARAM = "pass";
	private const string SET_COOKIE_HEADER = "Set-Cookie";
	private const string SESSION_ID_HEADER = "MyPhoneSession";
	private const string SESSION_ID_COOKIE_NAME = "MyPhoneSession";
	#endregion

	/// <summary>
	/// Returns the cookie value between "MyPhoneSession=" and the first ';', so
	/// "MyPhoneSession=abc; Path=/" gives "abc"; without a ';' the rest of the cookie is the id.
	/// Returns an empty string when the header or the cookie is missing.
	/// </summary>
	private static string ExtractSessionId(IResponse response)
	{
		// The bool result is ignored; cookies stays null when the header is absent, which leads to
		// the empty-string return.
		response.Headers.TryGetValue(SET_COOKIE_HEADER, out IEnumerable<string>? cookies);
		if (cookies is not null)
		{
			string? sessionCookie = cookies.FirstOrDefault(cookie => cookie.StartsWith(SESSION_ID_COOKIE_NAME, StringComparison.Ordinal));
			// Requires at least one character after the name and '='; "MyPhoneSession=" is 15
			// characters, so it is rejected, while "MyPhoneSession=a" passes.
			if (sessionCookie?.Length > SESSION_ID_COOKIE_NAME.Length + 1)
			{
				var idxOfSemi = sessionCookie.IndexOf(';', StringComparison.Ordinal);
				// For "MyPhoneSession=abc; Path=/", the ';' is at index 18 and the value starts at
				// index 15, giving the slice [15..18].
				if (idxOfSemi > 0 && idxOfSemi < sessionCookie.Length)
				{
					int prefix = SESSION_ID_COOKIE_NAME.Length + 1;
					return sessionCookie[prefix..idxOfSemi];
				}
				return sessionCookie[(SESSION_ID_COOKIE_NAME.Length + 1)..];
			}
		}
		return string.Empty;
	}

	private static ImmutableDictionary<string, string> CreateSessionIdHeaders(string sessionId)
	{
		// An empty session id yields no header at all rather than a header with an empty value.
		return sessionId.Length > 0 ? ImmutableDictionary.CreateRange([KeyValuePair.Create(SESSION_ID_HEADER, sessionId)])
									: ImmutableDictionary<string, string>.Empty;
	}

	/// <summary>
	/// Holds the current settings and hands its latest value to each new subscriber; the initial
	/// value has blacklisting emulation off.
	/// </summary>
	private readonly BehaviorSubject<MyPhoneHttpClientSettings> _settingsSubj = new(new(string.Empty, EmulateBlacklisting: false));

	public MyPhoneHttpClientSettings Settings
	{
		get => _settingsSubj.Value;
		set
		{
			ArgumentNullException.ThrowIfNull(value);

			// Only observables subscribed after this call see the new value, because each one
			// reads the settings once, at subscription.
			_settingsSubj.OnNext(value);
		}
	}

	/// <summary>
	/// Serializes the whole message into a byte array that becomes the POST body.
	/// </summary>
	private static IPayload.BinaryData ToPayload(GenericMessage gm)
	{
		using MemoryStream os = new();
		Serializer.Serialize(os, gm);
		return new(os.ToArray());
	}

	/// <summary>
	/// Disposes the injected HTTP client as well, so this instance owns it.
	/// </summary>
	public void Dispose()
	{
		_client.Dispose();
		_settingsSubj.Dispose();
	}

	/// <summary>
	/// Take(1) reads the current settings once per subscription; an exception thrown inside Select
	/// reaches the subscriber as OnError, and source() is never called in that case.
	/// </summary>
	private IObservable<T> EmulateBlackListingIfEnabled<T>(Func<IObservable<T>> source)
	{
		return _settingsSubj
		.Take(1) // only read it one time
		.Select(settings =>
		{
			if (settings.EmulateBlacklisting)
				throw new WrongCredentialsException("Emulated blacklisting");

			return source();
		}).Switch();
	}
}

/// <summary>
/// Forwards only start and message events; ADDP and NOT AUTH fall back to the interface's empty
/// default methods and are dropped.
/// </summary>
internal sealed class DefaultEventHandler(Action<IChannelEvent> action) : MyPhoneProtocolParser.IEventHandler
{
	public void OnStart() => action(new IChannelEvent.Start());
	public void OnMessage(GenericMessage gm) => action(new IChannelEvent.Message(gm));
}

internal sealed class MyPhoneProtocolParser : IDisposable
{
	private const int BUFFER_SIZE = 16384;

	/// <summary>
	/// Default bodies let an implementer override only the commands it cares about.
	/// </summary>
	internal interface IEventHandler
	{
		public void OnMessage(GenericMessage msg) { }

		public void OnStart() { }

		public void OnAddp() { }

		public void OnNotAuth() { }
	}

	private readonly TimeSpan _messageReadTimeout;

	private readonly Stream _stream;
	/// <summary>
	/// Set by Dispose and checked between reads, so a pending loop stops quietly instead of reading
	/// a disposed stream.
	/// </summary>
	private bool _disposed;

	public MyPhoneProtocolParser(Stream stream, TimeSpan messageReadTimeout)
	{
		_stream = stream;
		_messageReadTimeout = messageReadTimeout;
	}

	public async Task ReadAsync(IEventHandler handler, CancellationToken token)
	{
		try
		{
			byte[] buffer = new byte[BUFFER_SIZE];

#pragma warning disable IDE0063  // Use simple 'using' statement
			using (Stream stream = _stream)
#pragma warning restore IDE0063 // Use simple 'using' statement
			await using (stream.ConfigureAwait(false))
			{
				while (_stream.CanRead && !_disposed)
				{
					// An empty command means that the server stopped communication
					string command = await GetCommandAsync(stream, buffer, token).WaitAsync(_messageReadTimeout, token).ConfigureAwait(false);
					// Empty lines are skipped; GetCommandAsync also returns empty after disposal,
					// and the loop condition then ends reading.
					if (command.Length == 0)
						continue;

					// NumberStyles.None rejects signs, spaces and separators, so a line such as
					// "12a" or "-5" raises InvalidDataException.
					if (char.IsDigit(command.First()))
					{
						// A binary message is following
						if (!int.TryParse(command, NumberStyles.None, CultureInfo.InvariantCulture.NumberFormat, out int messageLen)
							|| messageLen > Array.MaxLength)
						{
							throw new InvalidDataException("MyPhone protocol violation");
						}

						// Example with messageLen 40000: the first reads fill 16384 bytes, the
						// buffer then grows to 32768, and finally to 40000, never beyond the
						// message length.
						int totalRead = 0;
						while (totalRead < messageLen)
						{
							// resize if necessary, growing along with the data actually received
							if (totalRead == buffer.Length)
							{
								Array.Resize(ref buffer, (int)Math.Min(buffer.Length * 2L, messageLen));
							}

							// The slice is capped at messageLen, so a buffer left larger by an
							// earlier message never reads bytes belonging to the next command.
							Memory<byte> msgBuffer = buffer.AsMemory(totalRead, Math.Min(messageLen, buffer.Length) - totalRead);
							if (_disposed)
								return;

							// Each read has its own timeout; a TimeoutException is not caught
							// below and reaches the observer as an error.
							int read = await _stream.ReadAsync(msgBuffer, token).AsTask().WaitAsync(_messageReadTimeout, token).ConfigureAwait(false);
							if (read <= 0)
								throw new IOException("data stream is no longer valid");

							totalRead += read;
						}

						// Only the first messageLen bytes are parsed; the rest of the buffer may
						// hold stale data from earlier messages.
						var gm = ParseMessage(buffer, messageLen);

						handler.OnMessage(gm);
					}
					else if (command == "START")
					{
						handler.OnStart();
					}
					else if (command == "ADDP")
					{
						handler.OnAddp();
					}
					else if (command == "NOT AUTH")
					{
						handler.OnNotAuth();
					}
					else
					{
						// Any other text ends the stream with an error rather than being skipped.
						throw new InvalidDataException($"Unknown MyPhone protocol command `{command}`");
					}
				}
			}
		}
		catch (TaskCanceledException)
		{
			// Ignore. The observer/subject has been disposed, which is
			// perfectly ok, if the client closes the connection.
		}
	}

	/// <summary>
	/// Reads one byte at a time so nothing past the CRLF is consumed; a CR followed by any byte
	/// other than LF is a protocol violation, and the bytes before the CR are decoded as UTF-8.
	/// </summary>
	private async Task<string> GetCommandAsync(Stream stream, byte[] buffer, CancellationToken token)
	{
		int idx = 0;
		for (; ; idx++)
		{
			if (_disposed)
				return string.Empty;

			if (await stream.ReadAsync(buffer.AsMemory(idx, 1), token).ConfigureAwait(false) <= 0)
				throw new IOException("data stream is no longer valid");

			if (buffer[idx] == '\r')
			{
				if (_disposed)
					return string.Empty;

				// ReadExactlyAsync throws if the stream ends right after the CR.
				await stream.ReadExactlyAsync(buffer.AsMemory(idx, 1), token).ConfigureAwait(false);
				if (buffer[idx] == '\n')
					break;

				throw new InvalidDataException("MyPhone protocol violation");
			}
		}
		int length = idx;
		if (length == 0)
			return string.Empty;

		return Encoding.UTF8.GetString(buffer, 0, length);
	}

	private static GenericMessage ParseMessage(byte[] buffer, int messageLen)
	{
		return Serializer.Deserialize<GenericMessage>(buffer.AsMemory(0, messageLen));
	}

	public void Dispose()
	{
		// The flag is set before disposing the stream so the loops see it on their next check.
		_disposed = true;
		_stream.Dispose();
	}

	/// <summary>
	/// Observable.Using creates the parser at subscription and disposes it on unsubscription, which
	/// disposes the stream and ends reading; normal completion calls OnCompleted, and any other
	/// exception goes to OnError.
	/// </summary>
	public static IObservable<IChannelEvent> CreateStream(Stream stream, TimeSpan streamReadTimeout)
	{
		return Observable.Using(() => new MyPhoneProtocolParser(stream, streamReadTimeout),
								parser =>
								{
									return Observable.Create<IChannelEvent>(async (emitter, token) =>
									{
										try
										{
											await parser.ReadAsync(new DefaultEventHandler(gm => emitter.OnNext(gm)), token).ConfigureAwait(false);
											emitter.OnCompleted();
										}
										catch (Exception ex)
										{
											emitter.OnError(ex);
										}
									});
								});
	}
}
