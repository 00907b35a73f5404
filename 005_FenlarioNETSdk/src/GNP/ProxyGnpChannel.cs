using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using Fenlario.NET.Sdk.GNP.PacketTransforms;
using Fenlario.NET.Sdk.GNP.Types;
using Fenlario.NET.Sdk.ToolsAndHelpers;

namespace Fenlario.NET.Sdk.GNP
{
    /// <summary>
    /// The outward facing channel that integration testing will go through rather
    /// than using the channel directly.
    ///
    /// The ProxyChannel makes it easier to test against a device that's undergoing
    /// handover or other disconnect/reconnect related changes. It will transparently
    /// route the same requests to the new device channel.
    /// </summary>
    internal class ProxyGnpChannel : IGnpChannel
    {
        private readonly IObservableCollection<IDeviceComponentGnpChannel> channels;
        private readonly IEventAddressRemapper eventAddressRemapper;
        private readonly Func<GnpPacket, bool> eventFilter;

        public ProxyGnpChannel(
            IObservableCollection<IDeviceComponentGnpChannel> channels,
            IEventAddressRemapper eventAddressRemapper,
            Func<GnpPacket, bool> eventFilter)
        {
            this.channels = channels;
            this.eventAddressRemapper = eventAddressRemapper;
            this.eventFilter = eventFilter;
        }

        /// <summary>
        /// Return the address of the first channel in the list
        /// It should be GnpAddress.BaseAddr or GnpAddress.HsBtUsbAddr.
        /// </summary>
        public GnpAddress PrimaryAddress
        {
            get
            {
                return Addresses
                    .OrderBy(GetAddressPriority)
                    .First();
            }
        }

        /// <summary>
        /// A list of addresses for all device channels in our list of channels.
        /// </summary>
        public IEnumerable<GnpAddress> Addresses =>
            GetCurrentChannels().Select(c => c.Address);

        /// <summary>
        /// Whenever the channel list changes, Switch drops the subscriptions to the old channels
        /// and merges events from the new ones.
        /// </summary>
        public IObservable<GnpPacket> Events =>
            channels.ItemList.Select(items =>
            {
                // Several component entries can share one channel; Distinct keeps each channel's
                // events from being merged more than once.
                var distinctChannels = items.Select(ch => ch.Channel).Distinct();
                var allEvents = distinctChannels.Select(ch => ch.Events).Merge();
                return allEvents
                    .Select(eventAddressRemapper.RemapAddress)
                    .Where(eventFilter);
            })
            .Switch()
            .ObserveOn(ThreadPoolScheduler.Instance);

        /// <summary>
        /// Read a value over GNP from a command / destination that returns a value.
        /// </summary>
        public IObservable<TRead> Read<TRead>(IGnpReadCommand<TRead> read, GnpAddress destination, int timeoutMs = ConnectionGnpChannel.DefaultRequestTimeoutMs)
        {
            // Channel selection runs inside FailAsync, so a disconnected device surfaces as an
            // observable error rather than a synchronous throw.
            return RxHelpers.FailAsync(() =>
            {
                var channel = SelectChannel(destination);
                return channel.Read(read, destination, timeoutMs);
            });
        }

        /// <summary>
        /// Same as Read but the GNP command/destination is parameterized with an extra parameters.
        /// </summary>
        public IObservable<TRead> ReadWithParams<TRead, TParam>(IGnpReadWriteCommand<TRead, TParam> readWrite, TParam value, GnpAddress destination, int timeoutMs = ConnectionGnpChannel.DefaultRequestTimeoutMs)
        {
            // Unlike Read, channel selection here throws synchronously when there are no channels.
            var channel = SelectChannel(destination);
            return channel.ReadWithParams(readWrite, value, destination, timeoutMs);
        }

        /// <summary>
        /// Sends an event over GNP to the destination / command.
        /// </summary>
        public void SendEvent<TEvent>(IGnpWriteCommand<TEvent> ev, TEvent value, GnpAddress destination)
        {
            var channel = SelectChannel(destination);
            channel.SendEvent(ev, value, destination);
        }

        /// <summary>
        /// Writes a value to the command / destination.
        /// </summary>
        public IObservable<bool> Write<TWrite>(IGnpWriteCommand<TWrite> write, TWrite value, GnpAddress destination, int timeoutMs = ConnectionGnpChannel.DefaultRequestTimeoutMs)
        {
            var channel = SelectChannel(destination);
            return channel.Write(write, value, destination, timeoutMs);
        }

        /// <summary>
        /// Earlier entries win when choosing PrimaryAddress.
        /// </summary>
        private static readonly GnpAddress[] RelevantAddressesPriority =
        {
            GnpAddress.BaseAddr, // Address for Base and also for direct connections
            GnpAddress.HsBtUsbAddr,
            GnpAddress.Hs1Addr,
            GnpAddress.HsCradleAddr,
        };

        /// <summary>
        /// Get the priorty of the GNP address.
        /// The index of the address in the <see cref="RelevantAddressesPriority"/> array.
        /// If not found then length of <see cref="RelevantAddressesPriority"/> array.
        /// </summary>
        /// <param name="addr">Type of the addreess.</param>
        /// <returns>The priority of the address.</returns>
        private static int GetAddressPriority(GnpAddress addr)
        {
            var index = Array.IndexOf(RelevantAddressesPriority, addr);
            if (index != -1)
            {
                return index;
            }

            return RelevantAddressesPriority.Length;
        }

        /// <summary>
        /// Get the list of channels to communicate with the device.
        /// If this contains 0 channels, throw a DeviceDisconnnectedException
        /// because the device must be shutting down or have otherwise removed
        /// all of its interfaces.
        /// </summary>
        private List<IDeviceComponentGnpChannel> GetCurrentChannels()
        {
            var channelList = channels.GetValue();
            if (channelList.Count == 0)
            {
                throw new Core.DeviceDisconnectedException();
            }

            return channelList;
        }

        /// <summary>
        /// Select the channel to communicate with the device.
        /// </summary>
        /// <param name="destination">The address of the component the user wants to communicate with.</param>
        /// <returns>The channel that has the component or address specified.</returns>
        private IConnectionGnpChannel SelectChannel(GnpAddress destination)
        {
            var currentChannels = GetCurrentChannels();

            // Find the channel that destination refers to
            // otherwise return base which is guaranteed at the top of the list.
            var componentChannel = currentChannels.FirstOrDefault(c => c.Address == destination) ?? currentChannels[0];
            return componentChannel.Channel;
        }
    }
}
