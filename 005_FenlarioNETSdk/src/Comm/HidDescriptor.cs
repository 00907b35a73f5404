/*
 * Holds the HID usages a device announced in its attach event, in their original order. It answers
 * lookups by usage page, usage and report type and also enumerates the entries.
 */
using Fenlario.NET.Sdk.DeviceConnector.Protocol.Events;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Fenlario.NET.Sdk.Comm
{
    /// <summary>This class represents HID descriptor of a specific device (e.g. headset)</summary>
    internal class HidDescriptor : IEnumerable<HidUsage>
    {
        private readonly IReadOnlyList<HidUsage> supportedUsages;

        public HidDescriptor(IReadOnlyList<HidUsage> supportedUsages)
        {
            this.supportedUsages = supportedUsages;
        }

        public static HidDescriptor From(EventAttach attach)
        {
            return new HidDescriptor(attach.Descriptor.Select(HidUsage.Deserialize).ToList());
        }
        
        internal HidUsage? Find(int usagePage, int usage,ReportType type)
        {
            // Returns the first matching entry or null; later duplicates are never returned.
            return supportedUsages.FirstOrDefault(d => d.UsagePage == usagePage &&
                                                       d.Usage == usage &&
                                                       d.ReportType == type);
        }

        public bool SupportsGnp()
        {
            // A device counts as GNP-capable only if it has an Output usage 0x01 on page 0xFF00;
            // an Input entry on that page does not count.
            return Find(0xFF00, 0x01, ReportType.Output) is not null;
        }

        public IEnumerator<HidUsage> GetEnumerator()
        {
            return supportedUsages.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
