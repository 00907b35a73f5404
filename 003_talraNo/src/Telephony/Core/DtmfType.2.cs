/*
 * Ways a DTMF tone can be sent; Rfc2833 is zero, so it is the default value.
 */
namespace _talraNo.Telephony.Core;

public enum DtmfType
{
    Rfc2833 = 0,
    Inband,
    SipInfo
}
