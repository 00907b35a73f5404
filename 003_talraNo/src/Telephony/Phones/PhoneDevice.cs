/*
 * Declares immutable records, with value equality, for a phone device's attributes and for a Dn
 * and CallerId pair.
 */
using FontAwesome6;

namespace _talraNo.Telephony.Phones;

public record PhoneDevice(
    string ProfileGuid,
    int Id,
    string UserAgent,
    string? Contact,
    string? Ip,
    bool UaCSTA,
    bool IsSelf,
    string Name,
    PhoneDeviceType Type
);

public record CorrelationId(string Dn, string CallerId);
