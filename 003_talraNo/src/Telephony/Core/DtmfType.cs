/*
 * How DTMF tones are sent: as RFC 2833 events, as in-band audio, or as SIP INFO.
 */
namespace _talraNo.Telephony.Core
{
    public enum DtmfType
    {
        Rfc2833,
        Inband,
        SipInfo,
    }
}
