/*
 * Declares the layers of GNP messaging. The public channels work on Packet, Address and Subcommand
 * values: one takes a destination for each request, one is bound to a fixed address, and
 * IDefaultGnpChannel is both. The internal channels take typed command objects and return
 * observables. IGnpChannel adds the device's addresses, and the extensions send reads and writes
 * to its primary address. IDeviceComponentGnpChannel pairs a connection channel with the address
 * it reaches, which is how Device registers them.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Fenlario.NET.Sdk.Comm;
using Fenlario.NET.Sdk.ConnectionDetection;
using Fenlario.NET.Sdk.Core.Types;
using Fenlario.NET.Sdk.GNP.Commands;
using Fenlario.NET.Sdk.GNP.Types;
using Fenlario.NET.Sdk.LanvaRen;

namespace Fenlario.NET.Sdk.GNP
{
    /// <summary>
    /// GNP requests to any address of one connection.
    /// </summary>
    public interface IGnpCommunicationChannel : ICommunicationChannel
    {
        TimeSpan DefaultTimeout { get; }

        IObservable<Packet> Events { get; }

        Task<PacketData> Read(Address destination, Subcommand subcommand, PacketData packetData, TimeSpan timeout);

        Task Write(Address destination, Subcommand subcommand, PacketData packetData, TimeSpan timeout);

        void SendEvent(Address destination, Subcommand subcommand, PacketData packetData);
    }

    /// <summary>
    /// GNP requests to one fixed address.
    /// </summary>
    public interface IGnpComponentChannel : ICommunicationChannel
    {
        TimeSpan DefaultTimeout { get; }

        IObservable<Packet> Events { get; }

        Task<PacketData> Read(Subcommand subcommand, PacketData packetData, TimeSpan timeout);

        Task Write(Subcommand subcommand, PacketData packetData, TimeSpan timeout);

        void SendEvent(Subcommand subcommand, PacketData packetData);
    }

    /// <summary>
    /// The channel to a connection's preferred GNP address.
    /// </summary>
    public interface IDefaultGnpChannel : IGnpComponentChannel, IGnpCommunicationChannel
    {
        Address Address { get; }

        /// <summary>
        /// The new members re-declare what both base interfaces share, so calls through
        /// IDefaultGnpChannel aren't ambiguous. An implementation may still map each base's member
        /// separately.
        /// </summary>
        new TimeSpan DefaultTimeout { get; }

        new IObservable<Packet> Events { get; }
    }

    internal interface IConnectionGnpChannel
    {
        IObservable<GnpPacket> Events { get; }

        void SendEvent<TEvent>(IGnpWriteCommand<TEvent> ev, TEvent value, GnpAddress destination);

        /// <summary>
        /// The default timeout is a constant copied into each call site at compile time, so
        /// changing it needs callers to be rebuilt.
        /// </summary>
        IObservable<TRead> Read<TRead>(IGnpReadCommand<TRead> read, GnpAddress destination, int timeoutMs = ConnectionGnpChannel.DefaultRequestTimeoutMs);

        IObservable<TRead> ReadWithParams<TRead, TWrite>(IGnpReadWriteCommand<TRead, TWrite> readWrite, TWrite value, GnpAddress destination, int timeoutMs = ConnectionGnpChannel.DefaultRequestTimeoutMs);

        IObservable<bool> Write<TWrite>(IGnpWriteCommand<TWrite> write, TWrite value, GnpAddress destination, int timeoutMs = ConnectionGnpChannel.DefaultRequestTimeoutMs);
    }

    /// <summary>
    /// A device's GNP channel over all its connections.
    /// </summary>
    internal interface IGnpChannel : IConnectionGnpChannel
    {
        GnpAddress PrimaryAddress { get; }

        IEnumerable<GnpAddress> Addresses { get; }
    }

    internal static class GnpChannelExtensions
    {
        /// <summary>
        /// Both extensions read PrimaryAddress on every call and use the default request timeout.
        /// </summary>
        public static IObservable<TRead> Read<TRead>(this IGnpChannel channel, IGnpReadCommand<TRead> read)
            => channel.Read(read, channel.PrimaryAddress);

        public static IObservable<bool> Write<TWrite>(this IGnpChannel channel, IGnpWriteCommand<TWrite> write, TWrite value)
            => channel.Write(write, value, channel.PrimaryAddress);
    }

    internal interface IDeviceComponentGnpChannel : IDisconnectable
    {
        IConnectionGnpChannel Channel { get; }

        GnpAddress Address { get; }
    }

    internal interface IGnpLock
    {
        /// <summary>
        /// Completes with the context object; the context lasts until it is disposed.
        /// </summary>
        Task<IDisposable> CreateGnpLockContext(string transportId);
    }

    internal interface IGnpChannelFactory
    {
        /// <summary>
        /// Wraps an existing public communication channel in the internal typed interface.
        /// </summary>
        IConnectionGnpChannel CreateLegacyGnpChannel(IGnpCommunicationChannel innerChannel);

        /// <summary>
        /// Builds a public channel for one transport id on top of a HID channel and that
        /// connection's disconnect monitor.
        /// </summary>
        IGnpCommunicationChannel CreateGnpChannel(string transportId, IHidChannel hidChannel, IDisconnectMonitor disconnectMonitor);
    }
}
