using Fenlario.NET.Sdk.DeviceConnector.Protocol.Events;

namespace Fenlario.NET.Sdk.Comm
{
    /// <summary>Represents a supported signal (usage) on a HID channel, including metadata needed to interpret values transported on a HID channel and possibly send commands to the device.</summary>
    public class HidUsage
    {
        public int UsagePage { get; }
        public int Usage { get; }
        public ReportType ReportType { get; }
        public HidValueType HidValueType { get; }
        public int ReportSize { get; }

        public HidUsage(int usagePage, int usage, ReportType reportType, HidValueType hidValueType, int reportSize)
        {
            UsagePage = usagePage;
            Usage = usage;
            ReportType = reportType;
            HidValueType = hidValueType;
            ReportSize = reportSize;
        }

        public override string ToString()
        {
            return $"UsagePage: {UsagePage}, Usage: {Usage}, ReportType: {ReportType}, HidValueType: {HidValueType}, ReportSize: {ReportSize}";
        }

        /// <summary>
        /// Converts the device connector's descriptor entry into this type field by field.
        /// </summary>
        public static HidUsage Deserialize(DeviceConnector.Protocol.Events.HidUsage dto)
        {
            return new HidUsage(dto.UsagePage, dto.Usage, dto.ReportType, dto.HidValueType, dto.ReportSize);
        }
    }
}
