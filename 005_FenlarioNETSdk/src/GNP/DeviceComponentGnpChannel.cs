/*
 * Binds a connection-level GNP channel to one GNP address and forwards connection state and
 * disconnect notifications from the connection it was created with.
 */
using System;
using System.Reactive;
using Fenlario.NET.Sdk.Core.Types;
using Fenlario.NET.Sdk.GNP.Types;
using Fenlario.NET.Sdk.ToolsAndHelpers;

namespace Fenlario.NET.Sdk.GNP
{
    internal class DeviceComponentGnpChannel : IDeviceComponentGnpChannel
    {
        private readonly IConnectionInternal connection;

        public IObservable<Unit> OnDisconnect
        {
            get { return connection.OnDisconnect; }
        }

        public IConnectionGnpChannel Channel { get; private set; }

        public GnpAddress Address { get; private set; }
        public bool IsConnected => connection.IsConnected;


        public DeviceComponentGnpChannel(IConnectionGnpChannel channel, GnpAddress address, IConnectionInternal connection)
        {
            this.connection = connection;
            Channel = channel;
            Address = address;
        }

        public bool Equals(IDisconnectable obj)
        {
            return IsEqual(obj);
        }

        /// <summary>
        /// Two instances are equal when both Address and Channel match, with Channel compared by
        /// reference. The connection itself is not compared, and Equals delegates here.
        /// </summary>
        public bool IsEqual(IDisconnectable obj)
        {
            var other = obj as IDeviceComponentGnpChannel;
            return other != null && other.Address == Address && other.Channel == Channel;
        }
    }
}
