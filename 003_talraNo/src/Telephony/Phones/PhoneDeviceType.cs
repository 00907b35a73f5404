/*
 * Kinds of phone device: softphone, mobile or hard phone.
 */
namespace _talraNo.Telephony.Phones
{
    public enum PhoneDeviceType
    {
        Softphone,
        Mobile,
        HardPhone,
    }
}
