/*
 * Builds GNP channels for connections: a HID-backed channel whose dispatcher takes a GNP lock over
 * the shared transport, and a legacy wrapper that binds an existing channel to the configured
 * source address. Both methods return null instead of throwing when their input cannot be used.
 */
using Fenlario.NET.Sdk.Comm;
using Fenlario.NET.Sdk.Configuration;
using Fenlario.NET.Sdk.DeviceConnector.Protocol.Events;
using Fenlario.NET.Sdk.ConnectionDetection;
using Fenlario.NET.Sdk.GNP.Types;
using Fenlario.NET.Sdk.LanvaRen;

namespace Fenlario.NET.Sdk.GNP
{
    internal class GnpChannelFactory : IGnpChannelFactory
    {
        private readonly GnpConfiguration configuration;
        private readonly ITransport transport;

        public GnpChannelFactory(GnpConfiguration configuration, ITransport transport)
        {
            this.configuration = configuration;
            this.transport = transport;
        }

        public IConnectionGnpChannel CreateLegacyGnpChannel(IGnpCommunicationChannel innerChannel)
        {
            // A null inner channel yields null instead of a wrapper.
            if (innerChannel == null)
            {
                return null;
            }

            var deviceAddress = Address.Get((byte)configuration.SourceAddress);
            return new ConnectionGnpChannel(deviceAddress, innerChannel);
        }

        public IGnpCommunicationChannel CreateGnpChannel(string transportId, IHidChannel hidChannel, IDisconnectMonitor disconnectMonitor)
        {
            var config = new GnpCommunicationChannelConfig(Address.Get((byte)configuration.SourceAddress));
            var gnpListener = new HidGnpListener(hidChannel);

            var usage = hidChannel.FindDescriptor(0xff00, 0x01, ReportType.Output);
            // Without the matching HID output descriptor there is no report to dispatch through.
            // No channel is built, null is returned, and the listener created above is left
            // unused.
            if (usage == null)
            {
                return null;
            }
            
            var gnpDispatcher = new HidGnpDispatcher(transportId, hidChannel, usage, new GnpLock(transport), gnpListener);
            return new GnpCommunicationChannel(config, disconnectMonitor, gnpListener, gnpDispatcher);
        }    
    }
}
