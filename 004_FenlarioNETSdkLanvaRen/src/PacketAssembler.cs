/*
 * Reassembles packets from byte chunks of arbitrary size arriving on an observable. Each chunk is
 * appended to a shared buffer under a lock. The buffer is then checked repeatedly for a complete
 * packet, whose bytes are removed, parsed with Packet.Read and pushed to subscribers of Packets.
 */
using System;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Fenlario.NET.Sdk.LanvaRen.Utilities;


namespace Fenlario.NET.Sdk.LanvaRen
{
    /// <summary>
    /// Assembles incoming chunks of ackward size into GNP Packets which are pushed to the returned packet observable.
    /// </summary>
    public sealed class PacketAssembler : IPacketAssembler, IDisposable
    {
        private const int IndexOfLength = 3;
        private readonly IDisposable inputSubscription;
        private readonly Subject<Packet> packets;
        private readonly PacketChunkCollection packetChunks = new PacketChunkCollection();
        private object queueLock = new object();

        public PacketAssembler(IObservable<byte[]> input)
        {
            packets = new Subject<Packet>();
            inputSubscription = input.Subscribe(AddPacketChunk);

            packetChunks = new PacketChunkCollection();
        }

        public void Dispose()
        {
            packets.Dispose();
            inputSubscription.Dispose();
        }

        private void AddPacketChunk(byte[] data)
        {
            lock (queueLock)
            {
                packetChunks.Add(data);
            }

            ProcessQueue();
        }

        private void ProcessQueue()
        {
            Packet packet;
            lock (queueLock)
            {
                // Byte 3 holds the length, so at least four bytes must be buffered before the
                // length can be read.
                if (packetChunks.DataSize < 4)
                    return;

                // The low six bits give the total packet length including the header; for example
                // 0x4A gives 10, so ten bytes must be buffered.
                var length = packetChunks.GetByte(IndexOfLength) & 0x3F;
                if (length > packetChunks.DataSize)
                    return;

                var chunksForPacket = packetChunks.RemoveChunksForPacketLength(length);
                var packetData = chunksForPacket.SelectMany(c => c).ToArray();
                packet = Packet.Read(packetData);
            }

            // Published outside the lock so subscribers never run while the buffer is locked; the
            // recursive call then handles any further packet already in the buffer.
            packets.OnNext(packet);

            ProcessQueue();
        }

        public IObservable<Packet> Packets => packets.AsObservable();
    }
}
