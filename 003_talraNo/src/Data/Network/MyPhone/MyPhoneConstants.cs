/*
 * Shared client and protocol version strings, plus the HTTP status codes for unauthorized and
 * blacklisted responses.
 */
namespace _talraNo.Data.Network.MyPhone;

public static class MyPhoneConstants
{
    public static readonly string CLIENT_VERSION = "1.0";
    public static readonly string PROTOCOL_VERSION = "2.4";

    public static readonly int HTTP_CODE_UNAUTHORIZED = 401;
    public static readonly int HTTP_CODE_BLACKLISTED = 403;
}
