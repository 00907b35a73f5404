using _talraNo.Telephony;

namespace _talraNo.Platform;

/// <summary>
/// The saved choice of an audio device: the system Default or Communication role, or one device by
/// its guid (Normal). Role descriptors carry no guid, so a saved role follows the system's device.
/// </summary>
public sealed record MediaDeviceDescriptor(VceMediaDevGuid Guid, MediaDeviceType Type)
{
    public static readonly MediaDeviceDescriptor Default = new(default, MediaDeviceType.Default);

    public static readonly MediaDeviceDescriptor Communication = new(default, MediaDeviceType.Communication);

    public MediaDeviceDescriptor(VceMediaDevGuid guid) : this(guid, MediaDeviceType.Normal)
    {
    }

    [System.Text.Json.Serialization.JsonIgnore]
    public string VceGuid => Guid.Value;

    /// <summary>
    /// Reads a MediaDevice.SettingGuid: a role's name, or else a device guid.
    /// </summary>
    public static MediaDeviceDescriptor FromSettingGuid(string settingGuid) =>
        settingGuid == nameof(MediaDeviceType.Default) ? Default
        : settingGuid == nameof(MediaDeviceType.Communication) ? Communication
        : new MediaDeviceDescriptor(new VceMediaDevGuid(settingGuid));
}
