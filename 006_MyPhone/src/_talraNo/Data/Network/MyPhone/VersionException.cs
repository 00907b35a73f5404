/*
 * Exception that carries the server's Version along with an optional message and inner exception,
 * which are passed on to MyPhoneException.
 */
namespace _talraNo.Data.Network.MyPhone;

public class VersionException : MyPhoneException
{
    public VersionException(Version serverVersion, string? message = null, Exception? reason = null)
        : base(message, reason)
    {
        ServerVersion = serverVersion;
    }

    private Version ServerVersion { get; }
}
