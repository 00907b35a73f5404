/*
 * Presents all of a device's GNP-capable connections as one channel. Every request, property read
 * and event send looks up the preferred connection again through GetPreferredChannel, which ranks
 * the connections' channel addresses with AddressPriorityComparer. Consecutive calls can therefore
 * land on different connections as the device's connections change. Events works differently: it
 * follows the device's connection list and republishes the merged events of every GNP-capable
 * connection, not only the preferred one. When no GNP-capable connection is present, the lookups
 * throw DeviceDisconnectedException.
 */
using System;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Fenlario.NET.Sdk.Core;
using Fenlario.NET.Sdk.Core.Types;
using Fenlario.NET.Sdk.LanvaRen;

namespace Fenlario.NET.Sdk.GNP
{
    /// <summary>
    /// Represents a combined GNP channel on a device, automatically using the preferred connection.
    /// </summary>
    /// <remarks>
    /// The preferred connection is the connection with the highest prioritized GNP address.
    /// </remarks>
    public class DefaultDeviceGnpChannel : IDefaultGnpChannel
    {
        private readonly IDevice device;

        /// <summary>
        /// Initializes a new instance of the <see cref="DefaultDeviceGnpChannel"/> class.
        /// </summary>
        /// <param name="device">The device.</param>
        public DefaultDeviceGnpChannel(IDevice device)
        {
            this.device = device;
        }

        /// <inheritdoc />
        public TimeSpan DefaultTimeout
        {
            get { return GetPreferredChannel().DefaultTimeout; }
        }

        /// <inheritdoc />
        public Address Address
        {
            get { return GetPreferredChannel().Address; }
        }

        /// <inheritdoc />
        public IObservable<Packet> Events
        {
            get
            {
                // Each emission of the connection list replaces the previous subscription through
                // Switch, so events from connections that left the list stop flowing. Within one
                // list, the events of all GNP-capable connections are merged and delivered on the
                // thread pool. A new pipeline is built on every read of this property.
                return device.ConnectionList
                             .Select(connections => connections.Where(connection => connection.HasGnpSupport()).Select(connection => connection.GetChannel<IDefaultGnpChannel>().Events).Merge())
                             .Switch()
                             .ObserveOn(ThreadPoolScheduler.Instance);
            }
        }

        /// <inheritdoc />
        public string Description
        {
            get { return GetPreferredChannel().Description; }
        }

        /// <inheritdoc />
        public Task<PacketData> Read(Subcommand subcommand, PacketData packetData, TimeSpan timeout)
        {
            return GetPreferredChannel().Read(subcommand, packetData, timeout);
        }

        /// <inheritdoc />
        public Task Write(Subcommand subcommand, PacketData packetData, TimeSpan timeout)
        {
            return GetPreferredChannel().Write(subcommand, packetData, timeout);
        }

        /// <inheritdoc />
        public void SendEvent(Subcommand subcommand, PacketData packetData)
        {
            GetPreferredChannel().SendEvent(subcommand, packetData);
        }

        private IDefaultGnpChannel GetPreferredChannel()
        {
            // Sorts in descending order with the priority comparer and takes the first, so the
            // highest-priority address wins. On a tie the earlier connection is kept, because
            // OrderByDescending is a stable sort.
            var channel = device.CurrentConnections
                                .Where(c => c.HasGnpSupport())
                                .Select(c => c.GetChannel<IDefaultGnpChannel>())
                                .OrderByDescending(c => c.Address, new AddressPriorityComparer())
                                .FirstOrDefault();
            if (channel == null)
            {
                throw new DeviceDisconnectedException();
            }

            return channel;
        }

        /// <inheritdoc />
        public Task<PacketData> Read(Address destination, Subcommand subcommand, PacketData packetData, TimeSpan timeout)
        {
            // This cast exposes the addressed overload on the preferred channel. It throws
            // InvalidCastException if that channel does not implement IGnpCommunicationChannel.
            return ((IGnpCommunicationChannel)GetPreferredChannel()).Read(destination, subcommand, packetData, timeout);
        }

        /// <inheritdoc />
        public Task Write(Address destination, Subcommand subcommand, PacketData packetData, TimeSpan timeout)
        {
            return ((IGnpCommunicationChannel)GetPreferredChannel()).Write(destination, subcommand, packetData, timeout);
        }

        /// <inheritdoc />
        public void SendEvent(Address destination, Subcommand subcommand, PacketData packetData)
        {
            ((IGnpCommunicationChannel)GetPreferredChannel()).SendEvent(destination, subcommand, packetData);
        }
    }
}
