/*
 * Pairs a phone device with whether it is currently selected.
 */
using _talraNo.ObjectModel;
using _talraNo.Telephony.Phones;


namespace _talraNo.Data.Dialer;

public record PhoneDeviceItem(PhoneDevice Device, bool IsSelected);
