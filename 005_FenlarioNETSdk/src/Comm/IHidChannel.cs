/*
 * Abstracts a HID connection: its descriptor, a stream of input reports, output and feature-report
 * access by usage page and usage, and usage lookup in the descriptor.
 */
using System;
using Fenlario.NET.Sdk.DeviceConnector.Protocol.Events;

namespace Fenlario.NET.Sdk.Comm;

internal interface IHidChannel
{
    HidDescriptor Descriptor { get; }

    IObservable<HidReport> Input { get; }

    void Output(int usagePage, int usage, byte[] values);

    IObservable<int> GetFeatureReport(int usagePage, int usage);

    void SetFeatureReport(int usagePage, int usage, byte value);

    HidUsage FindDescriptor(int usagePage, int usage, ReportType type);
}
