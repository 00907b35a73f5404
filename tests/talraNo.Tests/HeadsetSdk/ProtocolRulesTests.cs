/*
 * Checks the headset protocol layers from the bytes up. Actions are written at the SDK end of a
 * pipe and read at the device-connector end. Packets are rebuilt from byte chunks split at
 * arbitrary points. Replies are matched to their request by packet id, and a nack or a missing
 * reply fails the request. A retrying channel retries only some failures. Each test builds its own
 * doubles (a device subject, a dispatcher that answers as it sends, a channel that always fails),
 * so tests share no state.
 */
using System;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using Fenlario.NET.Sdk.DeviceConnector.Protocol;
using Fenlario.NET.Sdk.DeviceConnector.Protocol.Actions;
using Fenlario.NET.Sdk.GNP;
using Fenlario.NET.Sdk.LanvaRen;
using Fenlario.NET.Sdk.LanvaRen.DataTypes;
using Xunit;
using NackException = Fenlario.NET.Sdk.LanvaRen.NackException;

namespace talraNo.Tests.HeadsetSdk;

public class ProtocolRulesTests
{
    [Fact]
    public async Task ActionWrittenAtSdkEndIsReadAtDeviceConnectorEndAndClosingEndsTheReader()
    {
        using var toConnector = new AnonymousPipeServerStream(PipeDirection.Out);
        // The client end opens on the server's handle, so whatever is written to toConnector is
        // read from fromSdk; Stream.Null fills each port's unused direction.
        using var fromSdk = new AnonymousPipeClientStream(PipeDirection.In, toConnector.ClientSafePipeHandle);
        var sdkEnd = new StreamSdkEndPort(Stream.Null, toConnector);
        var connectorEnd = new StreamDeviceConnectorEndPort(fromSdk, Stream.Null);

        // The assertions below show that the payload, including a byte above 127, arrives
        // unchanged.
        await sdkEnd.Write(new ActionGnpOutput { TransportId = "usb-1", CommandData = new byte[] { 1, 2, 250 } });
        var read = Assert.IsType<ActionGnpOutput>(await connectorEnd.Read());

        Assert.Equal("usb-1", read.TransportId);
        Assert.Equal(new byte[] { 1, 2, 250 }, read.CommandData);
        // Closing the writing end before the second Read is what makes that read fail with
        // OtherEndClosedStreamException instead of waiting for more data.
        toConnector.Dispose();
        await Assert.ThrowsAsync<OtherEndClosedStreamException>(() => connectorEnd.Read());
    }

    [Fact]
    public void PacketsAreAssembledFromChunksOfAnySize()
    {
        // Two packets of different kinds: a reply carrying a UTF-8 string, then an Ack. The
        // concatenated stream therefore holds two distinct packets.
        var first = Packet.CreateReadPacket(IdentSubcommand.SerialNumber, Address.Base).CreateReply(new Utf8String("SN-0001"));
        var second = Packet.CreateWritePacket(IdentSubcommand.Type, Address.Base).Ack();
        var bytes = first.GetBytes().Concat(second.GetBytes()).ToArray();
        var chunks = new Subject<byte[]>();
        // A Subject does not buffer, so Replay is connected before any chunk is pushed; packets
        // assembled during OnNext are kept for the Take(2) below.
        var assembled = new PacketAssembler(chunks).Packets.Replay();
        assembled.Connect();

        // The first chunk ends inside the header, the second holds the rest of one packet and the
        // start of the next.
        chunks.OnNext(bytes[..3]);
        chunks.OnNext(bytes[3..15]);
        chunks.OnNext(bytes[15..]);
        // Take(2) completes after two packets, so Wait returns even though the chunk subject never
        // completes.
        var packets = assembled.Take(2).ToList().Wait();

        // Equal full bytes show that the header and payload split across chunks were joined
        // exactly.
        Assert.Equal(first.GetBytes(), packets[0].GetBytes());
        Assert.Equal("SN-0001", Utf8String.From(packets[0].Data).Value);
        Assert.Equal(Command.Ack, packets[1].Command);
    }

    /// <summary>
    /// Pushing into Packets delivers packets to the dispatcher base as if a device had sent them.
    /// </summary>
    private sealed class FakeDevice : IPacketListener
    {
        public readonly Subject<Packet> Packets = new();
        public IObservable<Packet> ReceivedPackets => Packets;
    }

    /// <summary>
    /// Hands each request to a fake device, which first sends a stray reply with another packet id
    /// and then the given answer (none when null).
    /// </summary>
    private sealed class LoopbackDispatcher : PacketDispatcherBase
    {
        private readonly FakeDevice device;
        private readonly Func<Packet, Packet> answer;

        public LoopbackDispatcher(FakeDevice device, Func<Packet, Packet> answer) : base(device)
        {
            this.device = device;
            this.answer = answer;
        }

        /// <summary>
        /// Both packets are pushed synchronously inside DoSend, before the returned task completes.
        /// The stray one comes first, so taking the first reply would return the wrong packet.
        /// </summary>
        protected override Task DoSend(Packet packet)
        {
            // Same addresses and subcommand as the request, but the id is PacketId.Next() and the
            // data is the single byte 9, which differs from any answer used below.
            device.Packets.OnNext(new Packet(packet.Source, packet.Destination, packet.PacketId.Next(), PacketType.Reply, packet.Subcommand, new Raw(new byte[] { 9 })));
            var reply = answer?.Invoke(packet);
            if (reply != null)
                device.Packets.OnNext(reply);
            return Task.CompletedTask;
        }
    }

    [Fact]
    public async Task ReplyIsMatchedToItsRequestByPacketId()
    {
        var dispatcher = new LoopbackDispatcher(new FakeDevice(), request => request.CreateReply(new Raw(new byte[] { 0, 1 })));

        var reply = await dispatcher.SendAndWaitForReply(Packet.CreateReadPacket(IdentSubcommand.Type, Address.Base));

        // Had the stray reply been taken, the data would be { 9 } instead of { 0, 1 }.
        Assert.Equal(new byte[] { 0, 1 }, reply.Data.GetBytes());
    }

    [Fact]
    public async Task NackReplyAndMissingReplyFailTheRequest()
    {
        var nacking = new LoopbackDispatcher(new FakeDevice(), request => request.Nack(NackSubcommand.BadState));
        // With a null answer only the stray reply arrives. The 50 ms ReplyTimeout bounds how long
        // the test waits for the timeout.
        var silent = new LoopbackDispatcher(new FakeDevice(), null) { ReplyTimeout = TimeSpan.FromMilliseconds(50) };

        var nack = await Assert.ThrowsAsync<NackException>(() => nacking.SendAndWaitForReply(Packet.CreateWritePacket(IdentSubcommand.Type, Address.Base)));
        var timeout = await Assert.ThrowsAsync<ReplyTimeoutException>(() => silent.SendAndWaitForReply(Packet.CreateReadPacket(IdentSubcommand.Type, Address.Base)));

        // The nack exception carries the nack's subcommand, and the timeout carries the subcommand
        // of the request that got no answer.
        Assert.Equal(NackSubcommand.BadState, nack.Nack);
        Assert.Equal(IdentSubcommand.Type, timeout.Subcommand);
    }

    /// <summary>
    /// A channel whose every read fails with the given exception, counting the attempts.
    /// </summary>
    private sealed class FailingChannel(Exception failure) : IGnpCommunicationChannel
    {
        /// <summary>
        /// Incremented on every Read and every Write, because Write forwards to Read.
        /// </summary>
        public int Attempts;
        public string Description => "failing";
        public TimeSpan DefaultTimeout => TimeSpan.FromMilliseconds(10);
        public IObservable<Packet> Events => Observable.Never<Packet>();
        public Task<PacketData> Read(Address destination, Subcommand subcommand, PacketData packetData, TimeSpan timeout)
        {
            Attempts++;
            // The failure is returned as a faulted task rather than thrown, so it surfaces only
            // when the caller awaits.
            return Task.FromException<PacketData>(failure);
        }
        public Task Write(Address destination, Subcommand subcommand, PacketData packetData, TimeSpan timeout) => Read(destination, subcommand, packetData, timeout);
        public void SendEvent(Address destination, Subcommand subcommand, PacketData packetData) { }
    }

    [Theory]
    [InlineData("timeout", 3)]
    [InlineData("transmit-failed", 3)]
    [InlineData("bad-state", 1)]
    public async Task TimeoutsAndFailedTransmitsAreRetriedThenTheLastFailureIsThrown(string failure, int attempts)
    {
        // Timeout and TransmitFailed are expected to be retried, BadState not. The attempts column
        // gives the resulting total calls.
        Exception exception = failure switch
        {
            "timeout" => new ReplyTimeoutException(IdentSubcommand.Type, TimeSpan.FromMilliseconds(10)),
            "transmit-failed" => new NackException(NackSubcommand.TransmitFailed),
            _ => new NackException(NackSubcommand.BadState)
        };
        var channel = new FailingChannel(exception);

        // Per the theory data, a strategy of 2 allows 3 attempts for retried failures (the first
        // try plus two more). The 1 ms delay keeps the test short.
        var thrown = await Assert.ThrowsAnyAsync<Exception>(() =>
            channel.WithRetry(new NoReplyRetryStrategy(2, TimeSpan.FromMilliseconds(1))).Read(Address.Base, IdentSubcommand.Type));

        // Assert.Same requires the exact exception object from the last attempt, not a wrapper
        // around it.
        Assert.Same(exception, thrown);
        Assert.Equal(attempts, channel.Attempts);
    }
}
