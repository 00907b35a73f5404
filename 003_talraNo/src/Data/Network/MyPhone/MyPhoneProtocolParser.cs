/*
 * Reads the MyPhone channel protocol from a stream and reports each frame to an event handler.
 * Frames start with a text line ended by CR LF. A line of digits gives the byte length of a
 * protobuf GenericMessage that follows. START, ADDP and NOT AUTH are bare commands, and any other
 * text is a protocol error. CreateStream wraps the parser in an observable that owns it, so
 * unsubscribing disposes the parser and its stream.
 */
using System.Reactive.Linq;
using MyPhone.Notifications;
using ProtoBuf;

namespace _talraNo.Data.Network.MyPhone;

public sealed class MyPhoneProtocolParser(Stream stream, TimeSpan messageReadTimeout) : IDisposable
{
    private const int BUFFER_SIZE = 16384;
    /// <summary>
    /// Set by Dispose; the read loops check it between reads so they stop quietly instead of
    /// reading a closed stream.
    /// </summary>
    private bool _disposed;

    /// <summary>
    /// Every method has an empty default body, so handlers implement only the events they care
    /// about.
    /// </summary>
    public interface IEventHandler
    {
        void OnMessage(GenericMessage msg)
        {
        }

        void OnStart()
        {
        }

        void OnAddp()
        {
        }

        void OnNotAuth()
        {
        }
    }

    public async Task ReadAsync(IEventHandler handler, CancellationToken token)
    {
        var buffer = new byte[BUFFER_SIZE];
        try
        {
            // The stream is disposed when reading ends, whether through an error, a cancellation
            // or _disposed.
            using var _ = stream;
            while (stream.CanRead && !_disposed)
            {
                // Each command line must arrive within messageReadTimeout; otherwise WaitAsync
                // throws a TimeoutException that leaves this method.
                var command = await GetCommandAsync(stream, buffer, token)
                    .WaitAsync(messageReadTimeout, token);
                // An empty line or a disposal during the read returns an empty string and is
                // skipped.
                if (command == string.Empty) continue;
                if (char.IsDigit(command.First()))
                {
                    var messageLen = int.Parse(command);
                    var totalRead = 0;
                    while (totalRead < messageLen)
                    {
                        // The buffer grows only when full, doubling but never beyond the message
                        // length. For 40000 bytes it goes 16384, 32768, 40000. It keeps its size
                        // for later messages.
                        if (totalRead == buffer.Length)
                            Array.Resize(ref buffer, (int)Math.Min(messageLen, (long)buffer.Length * 2));
                        var memory = buffer.AsMemory(totalRead, Math.Min(messageLen, buffer.Length) - totalRead);
                        if (_disposed)
                            return;
                        var read = await stream.ReadAsync(memory, token).AsTask().WaitAsync(messageReadTimeout, token);
                        // A zero-byte read means the peer closed mid-message.
                        if (read <= 0)
                            throw new IOException("data stream is no longer valid");
                        totalRead += read;
                    }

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
                    throw new InvalidDataException(
                        $"Unknown myphone protocol command `{command}`");
                }
            }
        }
        catch (TaskCanceledException)
        {
        }
    }

    private async Task<string> GetCommandAsync(Stream stream, byte[] buffer,
        CancellationToken token)
    {
        var idx = 0;
        while (true)
        {
            if (_disposed)
                return string.Empty;
            // The line is read one byte at a time so that no payload bytes after CR LF are
            // consumed.
            var chars_read = await stream.ReadAsync(buffer.AsMemory(idx, 1), token);
            if (chars_read <= 0)
                throw new IOException("data stream is no longer valid");
            // A CR must be followed directly by LF, and the CR is overwritten, so the text
            // excludes both.
            if (buffer[idx] == '\r')
            {
                if (_disposed)
                    return string.Empty;
                await stream.ReadAsync(buffer.AsMemory(idx, 1), token);
                if (buffer[idx] == '\n')
                    break;
                throw new InvalidDataException("myphone protocol violation");
            }

            idx++;
        }

        if (idx == 0) return string.Empty;
        return System.Text.Encoding.UTF8.GetString(buffer, 0, idx);
    }

    private static GenericMessage ParseMessage(byte[] buffer, int messageLen)
    {
        return Serializer.Deserialize<GenericMessage>(buffer.AsMemory(0, messageLen));
    }

    public void Dispose()
    {
        // Setting the flag first lets the read loops exit on their next check rather than fail on
        // the disposed stream.
        _disposed = true;
        stream.Dispose();
    }

    public static IObservable<IChannelEvent> CreateStream(Stream stream, TimeSpan streamReadTimeout)
    {
        // Observable.Using ties the parser's lifetime to the subscription, and the cancellation
        // token passed to ReadAsync stops reading on unsubscribe.
        return Observable.Using(
            () => new MyPhoneProtocolParser(stream, streamReadTimeout),
            parser => Observable.Create<IChannelEvent>((emitter, token) =>
                parser.ReadAsync(
                    new DefaultEventHandler(gm => emitter.OnNext(gm)), token)));
    }
}
