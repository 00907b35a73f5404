using System;
using System.Collections.Generic;
using _talraNo.Controls.Selectors;
using _talraNo.Platform;
using _talraNo.Telephony;
using ReactiveUI;

namespace _talraNo.Data.Settings.UI;

public sealed class MediaDeviceSelectorItem : DynamicSelectorItem
{
    /// <summary>
    /// Sorts by device type first, then alphabetically by name within a type.
    /// </summary>
    public static readonly IComparer<MediaDeviceSelectorItem> Comparer = OrderedComparer<MediaDeviceSelectorItem>
        .OrderBy(x => x.Descriptor.Type)
        .ThenBy(x => x.Name);

    public MediaDeviceDescriptor Descriptor { get; }

    /// <summary>
    /// Both arguments are required; a null throws instead of producing an item without a device.
    /// </summary>
    public MediaDeviceSelectorItem(MediaDeviceDescriptor devDescriptor, string name, bool isSelected) : base(name, isSelected)
    {
        ArgumentNullException.ThrowIfNull(devDescriptor);
        ArgumentNullException.ThrowIfNull(name);
        Descriptor = devDescriptor;
    }
}
