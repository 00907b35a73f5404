/*
 * Typed message port: Read takes one framed string and deserializes it to TRead, and Write
 * serializes TWrite and sends it as one frame. Errors from deserializing pass through unchanged,
 * and an input that ends turns into OtherEndClosedStreamException naming the peer.
 */
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Fenlario.NET.Sdk.DeviceConnector.Protocol.Serializer;

namespace Fenlario.NET.Sdk.DeviceConnector.Protocol.Port;

public class StreamProtocolPort<TRead, TWrite> : IStreamProtocolPort<TRead, TWrite>
{
	private readonly StreamLengthPrefixedStringPort port;
	private readonly IProtocolSerializer<TRead, TWrite> serializer;
	private readonly string otherEndName;

	public StreamProtocolPort(Stream input, Stream output, IProtocolSerializer<TRead, TWrite> serializer, string otherEndName)
	{
		port = new StreamLengthPrefixedStringPort(input, output);
		this.serializer = serializer;
		this.otherEndName = otherEndName;
	}

	public async Task<TRead> Read(CancellationToken cancellationToken = default)
	{
		try
		{
			var readStr = await port.Read(cancellationToken);
			// Parse errors surface here as InvalidMessageException or MissingMessageTagException.
			return serializer.Deserialize(readStr);
		}
		catch (EndOfStreamException)
		{
			// Thrown when the stream ends, including partway through a frame.
			throw new OtherEndClosedStreamException(
				$"The {otherEndName} has closed its stream. It likely means it has terminated.");
		}
	}

	public Task Write(TWrite input, CancellationToken cancellationToken = default)
	{
		// Serializes before waiting for the write lock, so a serializer failure sends nothing.
		var serialized = serializer.Serialize(input);
		return port.Write(serialized, cancellationToken);
	}
}
