using _talraNo.Telephony.Phones;

namespace _talraNo.Data.Dialer.UI;

/// <summary>
/// Because this is a record, two instances with equal Name and Type compare equal.
/// </summary>
public record PhoneDeviceInfo(string Name, PhoneDeviceType Type);
