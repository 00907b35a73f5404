/*
 * Wraps a readable stream and, after every read, passes the inner stream's position to a callback,
 * which HttpClientCore uses as upload progress; writes are refused, and disposing the wrapper
 * closes the inner stream.
 */
namespace _talraNo.Data.Network.Http;

/// <summary>
/// Read-only wrapper that reports the position of the inner stream after each read (upload progress).
/// </summary>
public sealed class PositionReportStream(Stream inner, Action<long> onPosition) : Stream
{
    public override bool CanRead => inner.CanRead;
    public override bool CanSeek => inner.CanSeek;
    public override bool CanWrite => false;
    public override long Length => inner.Length;

    public override long Position
    {
        get => inner.Position;
        set => inner.Position = value;
    }

    public override int Read(byte[] buffer, int offset, int count)
    {
        int read = inner.Read(buffer, offset, count);
        // The callback gets the position, not the byte count: reads of 4096 and then 100 bytes
        // report 4096 and 4196, and a final 0-byte read reports the unchanged position once more.
        onPosition(inner.Position);
        return read;
    }

    public override async ValueTask<int> ReadAsync(Memory<byte> buffer, CancellationToken cancellationToken = default)
    {
        int read = await inner.ReadAsync(buffer, cancellationToken).ConfigureAwait(false);
        onPosition(inner.Position);
        return read;
    }

    /// <summary>
    /// The array overload routes through the Memory overload, so both async paths report progress.
    /// </summary>
    public override Task<int> ReadAsync(byte[] buffer, int offset, int count, CancellationToken cancellationToken)
        => ReadAsync(buffer.AsMemory(offset, count), cancellationToken).AsTask();

    public override void Flush() => inner.Flush();
    public override long Seek(long offset, SeekOrigin origin) => inner.Seek(offset, origin);
    public override void SetLength(long value) => throw new NotSupportedException();
    public override void Write(byte[] buffer, int offset, int count) => throw new NotSupportedException();

    protected override void Dispose(bool disposing)
    {
        if (disposing)
            inner.Dispose();
        base.Dispose(disposing);
    }
}
