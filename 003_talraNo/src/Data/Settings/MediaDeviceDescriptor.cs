using _talraNo.Telephony;

namespace _talraNo.Data.Settings;

/// <summary>
/// A saved audio device choice: the system's Default or Communication device, or a Normal device by its engine GUID.
/// </summary>
public record MediaDeviceDescriptor(VceMediaDevGuid VceGuid, MediaDeviceType Type = MediaDeviceType.Normal)
{
    public static readonly MediaDeviceDescriptor Default = new(default(VceMediaDevGuid), MediaDeviceType.Default);

    public static readonly MediaDeviceDescriptor Communication = new(default(VceMediaDevGuid), MediaDeviceType.Communication);
}
