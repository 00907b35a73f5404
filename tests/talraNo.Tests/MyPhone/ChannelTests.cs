/*
 * Feeds MyPhoneHttpClient.CreateChannel a fixed response body through an HTTP client double and
 * collects the events up to the channel's terminating error. The bodies show the wire format the
 * reader accepts: a START line, ADDP keep-alive lines, blank lines, and a decimal length line
 * followed by that many protobuf bytes of a GenericMessage. Malformed lines and truncated frames
 * end the channel with distinct exception types.
 */
using System.Reactive.Linq;
using System.Text;
using _talraNo.Data.Network.Http;
using _talraNo.Data.Network.MyPhone;
using Microsoft.Extensions.Logging.Abstractions;
using MyPhone.Notifications;
using MyPhone.Notifications.Extensions;
using ProtoBuf;
using Xunit;

namespace talraNo.Tests.MyPhone;

public class ChannelTests
{
    /// <summary>Answers every request with the given bytes as an open response stream.</summary>
    private sealed class StreamHttpClient(byte[] body) : IHttpClient
    {
        public Request LastRequest { get; private set; }
        public HttpClientSettings Settings { get; set; }

        public IObservable<IResponse> PerformRequest(Request request, System.Reactive.Concurrency.IScheduler scheduler)
        {
            LastRequest = request;
            // Every request gets a new MemoryStream over the same body and no headers, and the
            // last request is kept for inspection.
            return Observable.Return<IResponse>(new StreamResponse([], new MemoryStream(body)));
        }

        public IObservable<DownloadProgress> Download(Request request, string outFilePath, System.Reactive.Concurrency.IScheduler scheduler) => throw new NotSupportedException();
        public IObservable<DownloadProgress> Upload(Request request, System.Reactive.Concurrency.IScheduler scheduler) => throw new NotSupportedException();
        public IObservable<DownloadProgress> UploadFromFile(Request request, string fileName, System.Reactive.Concurrency.IScheduler scheduler) => throw new NotSupportedException();
        public void Dispose() { }
    }

    /// <summary>
    /// Wait blocks until the channel ends. Events seen before the failure are kept by Do, and the
    /// failure itself is caught and returned alongside them.
    /// </summary>
    private static (List<IChannelEvent> events, Exception error, StreamHttpClient http) ReadChannel(byte[] body)
    {
        var http = new StreamHttpClient(body);
        var client = new MyPhoneHttpClient(http, NullLogger<MyPhoneHttpClient>.Instance);
        var events = new List<IChannelEvent>();
        Exception error = null;
        try
        {
            client.CreateChannel(new Uri("http://127.0.0.1/MyPhone/channel"), "sid1", "pw", TimeSpan.FromSeconds(5), null)
                .Do(events.Add).Wait();
        }
        catch (Exception ex)
        {
            error = ex;
        }
        return (events, error, http);
    }

    [Fact]
    public void StartKeepAliveAndFramedMessagesAreRead()
    {
        using var frame = new MemoryStream();
        Serializer.Serialize(frame, new RequestUnblockPhoneNumber { Number = "5551234" }.ToGm());
        // START, a keep-alive, a blank line, the frame's length in decimal, the frame bytes, then
        // another keep-alive, after which the stream ends.
        var body = Encoding.ASCII.GetBytes("START\r\nADDP\r\n\r\n" + frame.Length + "\r\n")
            .Concat(frame.ToArray()).Concat(Encoding.ASCII.GetBytes("ADDP\r\n")).ToArray();

        var (events, error, http) = ReadChannel(body);

        Assert.True(http.LastRequest.IsLongRunning);
        Assert.Contains("sessionId=sid1", http.LastRequest.Url.Query);
        Assert.IsType<IChannelEvent.Start>(events[0]);
        var message = Assert.IsType<IChannelEvent.Message>(events[1]);
        Assert.Equal("5551234", message.gm.UnblockPhoneNumber.Number);
        // Two events only: keep-alives and blank lines produce none.
        Assert.Equal(2, events.Count);
        // The server closing the stream ends the channel with an error the session reconnects on.
        Assert.IsType<IOException>(error);
    }

    [Theory]
    [InlineData("START\r\nHELLO\r\n")]
    [InlineData("START\r\n12x\r\n")]
    [InlineData("START\r\nADDP\rX")]
    public void MalformedLineFailsTheChannel(string text)
    {
        var (events, error, _) = ReadChannel(Encoding.ASCII.GetBytes(text));

        Assert.IsType<IChannelEvent.Start>(Assert.Single(events));
        Assert.IsType<InvalidDataException>(error);
    }

    [Fact]
    public void FrameCutShortFailsTheChannel()
    {
        // The length line promises 40 bytes but only 3 follow; without a START line no event is
        // produced before the IOException.
        var (events, error, _) = ReadChannel(Encoding.ASCII.GetBytes("40\r\nabc"));

        Assert.Empty(events);
        Assert.IsType<IOException>(error);
    }
}
