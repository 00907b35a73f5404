/*
 * Stream helpers for the framing layer: an exact-length read, a 4-byte integer read built on it,
 * and a write of a whole buffer.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Fenlario.NET.Sdk.Utilities;

namespace Fenlario.NET.Sdk.DeviceConnector.Protocol.Port;

internal static class StreamExtensions
{
	private const int ReadChunkSize = 81920;

	public static async Task<byte[]> ReadExactlyAsync(this Stream stream, int size, CancellationToken cancellationToken)
	{
		if (size < 0) throw new ArgumentOutOfRangeException(nameof(size));
		// The buffer is never larger than 81920 bytes; a size of 0 skips the loop and returns an
		// empty array.
		var chunk = new byte[Math.Min(size, ReadChunkSize)];
		using var collected = new MemoryStream();
		var remaining = size;
		while (remaining > 0)
		{
			// A read can return fewer bytes than asked: size 100000 may take one read of 81920 and
			// then one of 18080, or more.
			var readBytes = await stream.ReadAsync(chunk, 0, Math.Min(remaining, chunk.Length), cancellationToken);
			// Zero bytes means the stream ended before size bytes arrived.
			if (readBytes == 0) throw new EndOfStreamException();
			collected.Write(chunk, 0, readBytes);
			remaining -= readBytes;
		}
		return collected.ToArray();
	}

	public static async Task<int> ReadLittleEndianIntAsync(this Stream stream, CancellationToken cancellationToken)
	{
		var bytes = await stream.ReadExactlyAsync(4, cancellationToken);
		// Decodes the four bytes into the message length prefix.
		return BitTranslator.ReadLittleEndianInt(bytes, 0);
	}

	public static Task WriteBytesAsync(this Stream stream, byte[] bytes, CancellationToken cancellationToken)
	{
		return stream.WriteAsync(bytes, 0, bytes.Length, cancellationToken);
	}
}
