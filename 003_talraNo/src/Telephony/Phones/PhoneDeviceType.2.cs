namespace _talraNo.Telephony.Phones;

public enum PhoneDeviceType
{
    /// <summary>
    /// Softphone is zero, so the default device type is the softphone.
    /// </summary>
    Softphone = 0,
    Mobile,
    HardPhone
}
