using System;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Fenlario.NET.Sdk.LanvaRen;

namespace Fenlario.NET.Sdk.GNP
{
    /// <summary>
    /// A <see cref="IGnpCommunicationChannel"/> decorator, which filters incoming GNP event packets.
    /// </summary>
    internal class FilteredGnpCommunicationChannel : IGnpCommunicationChannel
    {
        private readonly IGnpCommunicationChannel innerChannel;
        private readonly Func<Packet,bool> eventFilter;
        private readonly PacketTransforms.IEventAddressRemapper eventAddressRemapper;

        /// <summary>
        /// Initializes a new instance of the <see cref="FilteredGnpCommunicationChannel"/> class.
        /// </summary>
        /// <param name="innerChannel">The inner channel.</param>
        /// <param name="eventFilter">The event filter.</param>
        /// <param name="eventAddressRemapper">The event address remapper.</param>
        public FilteredGnpCommunicationChannel(IGnpCommunicationChannel innerChannel, Func<Packet, bool> eventFilter, PacketTransforms.IEventAddressRemapper eventAddressRemapper)
        {
            this.innerChannel = innerChannel;
            this.eventFilter = eventFilter;
            this.eventAddressRemapper = eventAddressRemapper;
        }

        /// <inheritdoc />
        public TimeSpan DefaultTimeout => innerChannel.DefaultTimeout;

        /// <inheritdoc />
        public IObservable<Packet> Events => innerChannel.Events.Select(eventAddressRemapper.RemapAddress).Where(eventFilter);
        
        /// <inheritdoc />
        public string Description => innerChannel.Description;

        /// <inheritdoc />
        public Task<PacketData> Read(Address destination, Subcommand subcommand, PacketData packetData, TimeSpan timeout) =>
            innerChannel.Read(destination, subcommand, packetData, timeout);

        /// <inheritdoc />
        public void SendEvent(Address destination, Subcommand subcommand, PacketData packetData) =>
            innerChannel.SendEvent(destination, subcommand, packetData);

        /// <inheritdoc />
        public Task Write(Address destination, Subcommand subcommand, PacketData packetData, TimeSpan timeout) =>
            innerChannel.Write(destination, subcommand, packetData, timeout);
    }
}
