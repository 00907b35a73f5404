/*
 * Binds a communication channel to one fixed address: overloads without a destination send to the
 * stored Address, and overloads with a destination pass it straight through. Timeout, events and
 * all traffic come from the wrapped channel, so Events carries packets from every source, not only
 * Address.
 */
using Fenlario.NET.Sdk.Core.Types;
using Fenlario.NET.Sdk.LanvaRen;
using System;
using System.Threading.Tasks;

namespace Fenlario.NET.Sdk.GNP
{
    /// <summary>
    /// <para>A channel that communicates with the default GNP address of the device.<br/>
    /// When interacting with a headset, this is going to be the base device.</para>
    /// </summary>
    public class DefaultGnpChannel : IDefaultGnpChannel
    {
        private readonly IGnpCommunicationChannel gnpChannel;

        /// <summary>
        /// Neither argument is checked; a null channel fails only when a member that uses it is
        /// first called.
        /// </summary>
        public DefaultGnpChannel(IGnpCommunicationChannel gnpChannel, Address address)
        {
            this.gnpChannel = gnpChannel;
            Address = address;
        }

        /// <summary>
        /// Read from the wrapped channel on each access, so a change there shows through here.
        /// </summary>
        public TimeSpan DefaultTimeout => gnpChannel.DefaultTimeout;

        /// <inheritdoc/>
        public Address Address { get; }

        /// <inheritdoc/>
        public IObservable<Packet> Events => gnpChannel.Events;

        public string Description => $"GNP on {Address}";

        /// <inheritdoc/>
        public Task<PacketData> Read(Subcommand subcommand, PacketData packetData, TimeSpan timeout)
            => gnpChannel.Read(Address, subcommand, packetData, timeout);

        /// <inheritdoc/>
        public Task<PacketData> Read(Address destination, Subcommand subcommand, PacketData packetData, TimeSpan timeout)
            => gnpChannel.Read(destination, subcommand, packetData, timeout);

        /// <inheritdoc/>
        public void SendEvent(Subcommand subcommand, PacketData packetData)
            => gnpChannel.SendEvent(Address, subcommand, packetData);

        /// <inheritdoc/>
        public void SendEvent(Address destination, Subcommand subcommand, PacketData packetData)
            => gnpChannel.SendEvent(destination, subcommand, packetData);

        /// <inheritdoc/>
        public Task Write(Subcommand subcommand, PacketData packetData, TimeSpan timeout)
            => gnpChannel.Write(Address, subcommand, packetData, timeout);

        /// <inheritdoc/>
        public Task Write(Address destination, Subcommand subcommand, PacketData packetData, TimeSpan timeout)
            => gnpChannel.Write(destination, subcommand, packetData, timeout);
    }

    public static class DefaultGnpChannelExtensions
    {
        /// <summary>
        /// Reads with an empty payload and the channel's default timeout, for subcommands that need
        /// no arguments and a plain wait.
        /// </summary>
        public static Task<PacketData> Read(this IDefaultGnpChannel channel, Subcommand subcommand)
            => channel.Read(subcommand, PacketData.Empty, channel.DefaultTimeout);
    }
}
