using _talraNo.Platform;
using System.Text.Json.Serialization;

namespace _talraNo.Data.Settings
{
	[JsonSerializable(typeof(HotKeySetting))]
	[JsonSerializable(typeof(SelectedPhoneDeviceSetting))]
	[JsonSerializable(typeof(MediaDeviceDescriptor))]
	[JsonSerializable(typeof(string[]), TypeInfoPropertyName = "StringArray")]
	[JsonSerializable(typeof(double[]), TypeInfoPropertyName = "DoubleArray")]
	public partial class SettingsJsonContext : JsonSerializerContext
	{
	}
}
