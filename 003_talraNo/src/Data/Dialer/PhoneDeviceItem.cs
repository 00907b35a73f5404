/*
 * Wraps a phone device as a selector item labelled with its name, keeping the device for later
 * retrieval.
 */
using _talraNo.Controls.Selectors;
using _talraNo.Telephony.Phones;

namespace _talraNo.Data.Dialer;

public class PhoneDeviceItem : DynamicSelectorItem
{
    public PhoneDeviceItem(PhoneDevice device, bool isSelected) : base(device.Name, isSelected)
    {
        Device = device;
    }

    public PhoneDevice Device { get; }
}
