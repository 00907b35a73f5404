/*
 * Describes a media device whose setting key is its Type name when Type is set, otherwise its
 * Guid.
 */
using _talraNo.Platform;

namespace _talraNo.Telephony;

public record MediaDevice(string Guid, string Name, MediaDeviceDirection Direction, MediaDeviceType Type)
{
	public string SettingGuid => Type != default ? Type.ToString() : Guid;

	public MediaDeviceDescriptor Descriptor => MediaDeviceDescriptor.FromSettingGuid(SettingGuid);
}
