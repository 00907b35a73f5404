using Fenlario.NET.Sdk.Core.Types;
using Fenlario.NET.Sdk.LanvaRen;
using System;
using System.Reactive.Linq;
using System.Threading.Tasks;

namespace Fenlario.NET.Sdk.GNP
{

    /// <summary>
    /// A wrapper class for GnpChannels  delegating all subcommands to the apphost. The <see cref="ComponentAddress"/> will
    /// usually point at a <see cref="Types.GnpAddress.ApphostAddr"/> or a <see cref="Types.GnpAddress.FwUpgradeAddr"/> depending on 
    /// the nature of the device connection. 
    /// 
    /// For Wired and Cradle connections the device connected over USB will export
    /// ApphostAddr and FwUpgradeAddr as components. 
    /// 
    /// For Bluetooth connections the Base device which is ultimately connected over USB will export
    /// ApphostAddr and FwUpgradeAddr on behalf of the Headset device, and the Headset will only export "Subset8dAddr"
    /// 
    /// This class is internal, you must not depend on it.
    /// </summary>
    internal class GnpComponentChannel : IGnpComponentChannel
    {
        private readonly IGnpCommunicationChannel deviceChannel;

        /// <summary>
        /// Every request goes to componentAddress over the shared device channel.
        /// </summary>
        public GnpComponentChannel(IGnpCommunicationChannel channel, Address componentAddress)
        {
            deviceChannel = channel;
            ComponentAddress = componentAddress;
        }

        public TimeSpan DefaultTimeout => deviceChannel.DefaultTimeout;
        public Address ComponentAddress { get; }

        /// <summary>
        /// Only events whose source is this component are passed on; events from other addresses on
        /// the same device channel are dropped.
        /// </summary>
        public IObservable<Packet> Events => deviceChannel.Events.Where(e => e.Source == ComponentAddress);

        public string Description => $"GNP Component {ComponentAddress}";

        public Task<PacketData> Read(Subcommand subcommand, PacketData packetData, TimeSpan timeout)
            => deviceChannel.Read(ComponentAddress, subcommand, packetData, timeout);

        public Task Write(Subcommand subcommand, PacketData packetData, TimeSpan timeout)
            => deviceChannel.Write(ComponentAddress, subcommand, packetData, timeout);

        /// <summary>
        /// Events go to the component address and, unlike Read and Write, return nothing to await.
        /// </summary>
        public void SendEvent(Subcommand subcommand, PacketData packetData)
             => deviceChannel.SendEvent(ComponentAddress, subcommand, packetData);
    }
}
