/*
 * One usage entry in the HID descriptor of an attach event.
 */
using System.Text.Json.Serialization;
using Fenlario.Net.Sdk.DeviceConnector.Protocol.Serializer;

namespace Fenlario.NET.Sdk.DeviceConnector.Protocol.Events;

public class HidUsage
{
	public int UsagePage { get; set; }
	public int Usage { get; set; }

	/// <summary>
	/// Matched case-insensitively by member name and written lowercased.
	/// </summary>
	[JsonConverter(typeof(StringEnumConverter<ReportType>))]
	public ReportType ReportType { get; set; }

	/// <summary>
	/// Uses the JSON name "valueType" and not "hidValueType".
	/// </summary>
	[JsonConverter(typeof(StringEnumConverter<HidValueType>))]
	[JsonPropertyName("valueType")]
	public HidValueType HidValueType { get; set; }

	public int ReportSize { get; set; }

	/// <summary>
	/// Formats every field on one line, so a descriptor entry can be printed directly.
	/// </summary>
	public override string ToString()
	{
		return $"UsagePage: {UsagePage}, Usage: {Usage}, ReportType: {ReportType}, HidValueType: {HidValueType}, ReportSize: {ReportSize}";
	}
}
