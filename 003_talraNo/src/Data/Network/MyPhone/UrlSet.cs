/*
 * Groups the base, MyPhone request and channel addresses of a session.
 */
namespace _talraNo.Data.Network.MyPhone;

public record UrlSet(
    string BaseUrl,
    string MyPhoneUrl,
    string ChannelUrl
);
