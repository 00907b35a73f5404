/*
 * Carries one connection's HID traffic over a shared transport. The constructor builds an Input
 * stream that keeps only EventHidInput events for this transport id, converts them to HidReport,
 * and passes on only reports that carry something new. Output, GetFeatureReport and
 * SetFeatureReport send actions tagged with the same id. Filtering looks up each report's usage in
 * the descriptor and, for absolute values, compares it with cachedSignals, which the stream fills
 * with every report it lets through.
 */
using Fenlario.NET.Sdk.Core.Types;
using Fenlario.NET.Sdk.DeviceConnector.Protocol.Actions;
using Fenlario.NET.Sdk.DeviceConnector.Protocol.Events;
using Fenlario.NET.Sdk.ToolsAndHelpers;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;

namespace Fenlario.NET.Sdk.Comm
{
    /// <summary>Represents an open HID channel transporting raw signals.</summary>
    internal class HidChannel : IHidChannel
    {
        private readonly string transportId;
        private readonly ITransport transport;
        /// <summary>
        /// Last emitted values per (usage page, usage) pair, written only by the Input pipeline
        /// after filtering, so for absolute usages it holds the value subscribers last saw.
        /// </summary>
        private readonly Dictionary<Tuple<int, int>, byte[]> cachedSignals = new();

        /// <summary>HID usages supported by this channel (identified by attach event).</summary>
        public HidDescriptor Descriptor { get; }
        /// <summary> Observable with HID input signals from connection.</summary>
        public IObservable<HidReport> Input { get; }

        public HidChannel(IConnectionId connectionId,
                          IObservable<Unit> onDisconnect,
                          HidDescriptor descriptor,
                          ITransport transport,
                          ILogger logger)
        {
            transportId = connectionId.TransportId;
            this.transport = transport;
            Descriptor   = descriptor;

            // Share runs one pipeline for all subscribers, so the cache is updated once per report
            // rather than once per subscriber. TakeUntil completes the stream for everyone when
            // onDisconnect fires.
            Input = transport.DeviceConnectorEvents
                             .OfType<EventHidInput>()
                             .Where(x => x.Id.Equals(transportId))
                             .Select(HidReport.Deserialize)
                             .Where(
                                    hidReport =>
                                    {
                                        // Reports whose page and usage have no Input entry in the
                                        // descriptor are logged and dropped, even on page 0xFF00.
                                        var descriptor = FindDescriptor(hidReport.UsagePage, hidReport.Usage, ReportType.Input);
                                        if (descriptor is null)
                                        {
                                            logger?.Write($"Unable to find HidValueType in descriptor for UsagePage: {hidReport.UsagePage.ToString("X4", CultureInfo.InvariantCulture)} and Usage: {hidReport.Usage.ToString("X4", CultureInfo.InvariantCulture)}", LogLevel.Error, StackLayer.NetLib);
                                            return false;
                                        }

                                        // A report passes if any filter accepts it: a relative
                                        // usage with a nonzero first byte, an absolute usage whose
                                        // bytes differ from the cached ones, or any report on
                                        // usage page 0xFF00.
                                        return FilterRelativeSignals(hidReport, descriptor) ||
                                               FilterAbsoluteSignals(hidReport, descriptor) ||
                                               FilterInGnpPackets(hidReport);
                                    })
                             .Do(filteredHidReport => cachedSignals[Tuple.Create(filteredHidReport.UsagePage, filteredHidReport.Usage)] = filteredHidReport.Values)
                             .TakeUntil(onDisconnect)
                             .Share();
        }

        public void Output(int   usagePage,
                           int   usage,
                           byte[] values)
        {
            // The method returns once WriteAction returns; no device response is observed.
            var outputEvent = new ActionHidOutput
                              {
                                  Id        = transportId,
                                  UsagePage = usagePage,
                                  Usage     = usage,
                                  Value     = values
                              };

            transport.WriteAction(outputEvent);
        }

        public IObservable<int> GetFeatureReport(int usagePage, int usage)
        {
            // A fresh GUID token per call lets each reply be matched to its own request, even when
            // several requests for the same usage are in flight.
            var token = Guid.NewGuid().ToString();

            var inputEvent = new ActionRequestHidFeature
                             {
                                 Id        = transportId,
                                 Token     = token,
                                 UsagePage = usagePage,
                                 Usage     = usage
                             };

            // The reply filter is built before the request is written, so token matching is in
            // place when the device answers; Take(1) ends the stream after the first matching
            // value.
            var response = transport.DeviceConnectorEvents.OfType<EventResponseHidFeature>()
                                    .Where(e => e.Token == token)
                                    .Select(e => e.Value)
                                    .Take(1)
                                    .ShareLastHot();

            transport.WriteAction(inputEvent);

            return response;
        }

        public void SetFeatureReport(int usagePage,
                                     int usage,
                                     byte value)
        {
            var inputEvent = new ActionSetHidFeature
                             {
                                 Id        = transportId,
                                 UsagePage = usagePage,
                                 Usage     = usage,
                                 Value     = value
                             };
            transport.WriteAction(inputEvent);
        }

        public HidUsage? FindDescriptor(int usagePage, int usage, ReportType type)
        {
            return Descriptor.Find(usagePage, usage, type);
        }

        private static bool FilterRelativeSignals(HidReport report, HidUsage descriptor)
        {
            if (descriptor.HidValueType != HidValueType.Relative)
            {
                return false;
            }

            // Only the first byte is inspected: [0x00, 0x05] is dropped and [0x01, 0x00] passes.
            return report.Values[0] != 0;
        }

        private bool FilterAbsoluteSignals(HidReport report, HidUsage descriptor)
        {
            if (descriptor.HidValueType != HidValueType.Absolute)
            {
                return false;
            }

            // Passes the first report for a usage and any report whose bytes differ from the
            // cached ones: with [0x03] cached, [0x03] is dropped and [0x04] passes.
            return !cachedSignals.TryGetValue(Tuple.Create(report.UsagePage, report.Usage), out var cachedValue) || !cachedValue.SequenceEqual(report.Values);
        }

        private static bool FilterInGnpPackets(HidReport report)
        {
            // Reports on page 0xFF00 pass whatever their value type, so repeated identical packets
            // there are all delivered.
            if (report.UsagePage == 0xFF00)
            {
                return true;
            }

            return false;
        }
    }
}
