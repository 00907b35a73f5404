using _talraNo.Controls.Selectors;
using _talraNo.Telephony.Phones;

namespace _talraNo.Data.Dialer;

/// <summary>
/// Wraps a PhoneDevice so it can be offered as an entry in a dynamic selector.
/// </summary>
public class PhoneDeviceItem : DynamicSelectorItem
{
    public PhoneDevice Device { get; }
}
