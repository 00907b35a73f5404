/*
 * Maps a media device to a selector item with its descriptor and name, marked selected only when a
 * non-null selected device has the same descriptor.
 */
using _talraNo.Data.Settings.UI;
using _talraNo.Telephony;
using System;

namespace _talraNo.Data.Settings.Extensions;

public static class MediaDeviceExtensions
{
    public static MediaDeviceSelectorItem MapToSelectorItem(this MediaDevice mediaDevice, MediaDevice? selectedDevice)
    {
        ArgumentNullException.ThrowIfNull(mediaDevice, nameof(mediaDevice));

        return new MediaDeviceSelectorItem(mediaDevice.Descriptor, mediaDevice.Name, selectedDevice != null && selectedDevice.Descriptor == mediaDevice.Descriptor);
    }
}
