/*
 * Frames strings on a pair of streams: each message is a 4-byte length prefix followed by that
 * many UTF-8 bytes. Read takes a prefix and then its payload from input. Write sends the prefix,
 * the payload and a flush to output while holding a lock.
 */
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Fenlario.NET.Sdk.Utilities;

namespace Fenlario.NET.Sdk.DeviceConnector.Protocol.Port;

internal class StreamLengthPrefixedStringPort
{
    private readonly Stream input;
    private readonly Stream output;
    /// <summary>
    /// Lets only one Write at a time use output, so the prefix and payload of two concurrent
    /// messages cannot interleave.
    /// </summary>
    private readonly SemaphoreSlim mutex = new SemaphoreSlim(1);

    public StreamLengthPrefixedStringPort(Stream input, Stream output)
    {
        this.input = input;
        this.output = output;
    }


    /// <summary>
    /// Takes no lock, so only one reader at a time keeps each prefix paired with its own payload.
    /// </summary>
    public async Task<string> Read(CancellationToken cancellationToken)
    {
        var length = await input.ReadLittleEndianIntAsync(cancellationToken);
        // A negative prefix cannot be a length.
        if (length < 0)
            throw new DeviceConnectorProtocolException($"Invalid message length prefix: {length}.");
        var bytes = await input.ReadExactlyAsync(length, cancellationToken);
        return Encoding.UTF8.GetString(bytes);
    }

    public async Task Write(string str, CancellationToken cancellationToken)
    {
        var bytes = Encoding.UTF8.GetBytes(str);
        // Counts bytes, not characters: "é" gives a prefix of 2.
        var length = BitTranslator.WriteLittleEndian(bytes.Length);
        // If cancelled while waiting, nothing has been written yet.
        await mutex.WaitAsync(cancellationToken).ConfigureAwait(false);
        try
        {
            await output.WriteBytesAsync(length, cancellationToken);
            await output.WriteBytesAsync(bytes, cancellationToken);
            // Flushes so the peer receives the frame now and not when a buffer fills.
            await output.FlushAsync(cancellationToken);
        }
        finally
        {
            mutex.Release();
        }
    }
}
