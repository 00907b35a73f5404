using System;
using System.Collections.Generic;

namespace Fenlario.NET.Sdk.LanvaRen
{
    /// <summary>
    /// Queue of received byte chunks; a packet may span chunks and a chunk may hold the start of the
    /// next packet.
    /// </summary>
    internal class PacketChunkCollection
    {
        private readonly List<byte[]> chunks = new List<byte[]>();

        public int DataSize { get; private set; }

        public void Add(byte[] chunk)
        {
            chunks.Add(chunk);
            DataSize += chunk.Length;
        }

        public byte GetByte(int index)
        {
            foreach (var chunk in chunks)
            {
                if (index < chunk.Length)
                    return chunk[index];
                index -= chunk.Length;
            }
            throw new ArgumentOutOfRangeException(nameof(index));
        }

        /// <summary>
        /// Takes the first length bytes off the queue; a chunk that holds more is split and its rest
        /// stays first in the queue.
        /// </summary>
        public List<byte[]> RemoveChunksForPacketLength(int length)
        {
            var taken = new List<byte[]>();
            while (length > 0)
            {
                var chunk = chunks[0];
                if (chunk.Length <= length)
                {
                    taken.Add(chunk);
                    chunks.RemoveAt(0);
                    length -= chunk.Length;
                    DataSize -= chunk.Length;
                }
                else
                {
                    taken.Add(chunk[..length]);
                    chunks[0] = chunk[length..];
                    DataSize -= length;
                    length = 0;
                }
            }
            return taken;
        }
    }
}
