/*
 * Wraps a lower-level GNP channel so typed commands can be sent as events, reads and writes
 * addressed by GnpAddress. Each request is turned into a LanvaRen address, subcommand and
 * serialized payload, and the task returned by the lower channel becomes an observable. Timeouts
 * and nacks from the lower layer are rethrown as this layer's NoReplyException and NackException.
 * Read replies are wrapped in a GnpPacket before the command deserializes them.
 */
using System;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using Fenlario.NET.Sdk.LanvaRen;
using Fenlario.NET.Sdk.LanvaRen.DataTypes;
using Fenlario.NET.Sdk.GNP.Commands;
using Fenlario.NET.Sdk.GNP.Types;
using Fenlario.NET.Sdk.ToolsAndHelpers;
using Address = Fenlario.NET.Sdk.LanvaRen.Address;
using NackSubcommand = Fenlario.NET.Sdk.GNP.Types.NackSubcommand;
using PacketType = Fenlario.NET.Sdk.GNP.Types.PacketType;

namespace Fenlario.NET.Sdk.GNP;

internal class ConnectionGnpChannel : IConnectionGnpChannel
{
    public const int DefaultRequestTimeoutMs = 2500;
    private readonly Address sourceAddress;
    private readonly IGnpCommunicationChannel gnp;

    /// <summary>
    /// Each raw event is converted with GnpPacket.Map; every read of this property builds a new
    /// Select pipeline over gnp.Events.
    /// </summary>
    public IObservable<GnpPacket> Events => gnp.Events.Select(GnpPacket.Map);

    public ConnectionGnpChannel(Address sourceAddress, IGnpCommunicationChannel gnp)
    {
        this.sourceAddress = sourceAddress;
        this.gnp = gnp;
    }

    /// <summary>
    /// Looks up the numeric command and subcommand of the typed command in the LanvaRen Command
    /// table to get the subcommand object the lower channel expects.
    /// </summary>
    private Subcommand GetSubcommand(IGnpCommandAndSubCommand command)
        => Command.Get((int)command.Command).GetSubcommand((int)command.SubCommand);

    private static Raw Serialize<TWrite>(IGnpWriteCommand<TWrite> write, TWrite value)
    {
        return new Raw(write.Serialize(value));
    }

    public void SendEvent<TEvent>(IGnpWriteCommand<TEvent> ev, TEvent value, GnpAddress destination)
    {
        // Fire-and-forget: no reply is awaited, and the destination is turned into a LanvaRen
        // Address by its byte value.
        gnp.SendEvent(Address.Get((byte)destination), GetSubcommand(ev), Serialize(ev, value));
    }

    public IObservable<TRead> Read<TRead>(IGnpReadCommand<TRead> read, GnpAddress destination, int timeoutMs = DefaultRequestTimeoutMs) =>
        ReadWithParams(new GnpReadWriteCommand<TRead, TRead>(read, _ => Array.Empty<byte>()), default!, destination, timeoutMs);

    public IObservable<TRead> ReadWithParams<TRead, TWrite>(IGnpReadWriteCommand<TRead, TWrite> readWrite,
        TWrite value, GnpAddress destination, int timeoutMs = DefaultRequestTimeoutMs)
    {
        return RxHelpers.FailAsync(() =>
            gnp
                .Read(Address.Get((byte)destination), GetSubcommand(readWrite), Serialize(readWrite, value), TimeSpan.FromMilliseconds(timeoutMs))
                .ToObservable()
                .Catch((ReplyTimeoutException ex) =>
                {
                    throw new NoReplyException((GnpCommand)readWrite.Command, (GnpSubCommand)readWrite.SubCommand, ex.Timeout);
                })
                .Catch((LanvaRen.NackException ex) =>
                {
                    throw NackException.Create((NackSubcommand)ex.Nack.Id);
                })
                .Select(reply =>
                {
                    // Deserializers read from a GnpPacket, so the raw reply bytes are wrapped with
                    // the request's command and subcommand and marked as a reply.
                    var gnpPacket = new GnpPacket((GnpAddress)sourceAddress.Id, destination, PacketType.Reply,
                        readWrite.Command, readWrite.SubCommand,
                        reply.GetBytes());
                    return readWrite.Deserialize(gnpPacket);
                }));
    }

    public IObservable<bool> Write<TWrite>(IGnpWriteCommand<TWrite> write, TWrite value, GnpAddress destination, int timeoutMs = DefaultRequestTimeoutMs)
    {
        return RxHelpers.FailAsync(() =>
            gnp
                .Write(Address.Get((byte)destination), GetSubcommand(write), Serialize(write, value), TimeSpan.FromMilliseconds(timeoutMs))
                .ToObservable()
                .Catch((ReplyTimeoutException ex) =>
                {
                    throw new NoReplyException((GnpCommand)write.Command, (GnpSubCommand)write.SubCommand, ex.Timeout);
                })
                .Catch((LanvaRen.NackException ex) =>
                {
                    throw NackException.Create((NackSubcommand)ex.Nack.Id);
                })
                .Select(reply =>
                {
                    // Any reply that is neither a timeout nor a nack counts as success; the reply
                    // payload is not inspected.
                    return true;
                }));
    }
}
