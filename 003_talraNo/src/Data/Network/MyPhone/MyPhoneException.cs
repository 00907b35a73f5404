/*
 * Exceptions raised by the MyPhone network layer. MyPhoneException has a protected constructor, so
 * only its subclasses are created: a server error carrying an ErrorCodes type and a numeric code,
 * wrong credentials, blacklisting, a version mismatch that keeps the server's Version, and a
 * missing connection. NoProfileException derives from Exception directly, so a catch for
 * MyPhoneException does not catch it. It always carries the same fixed message.
 */
using MyPhone.Notifications;

namespace _talraNo.Data.Network.MyPhone;

public class MyPhoneException : Exception
{
    protected MyPhoneException(string message, Exception reason) : base(message, reason)
    {
    }
}

public class ServerException : MyPhoneException
{
    public ServerException(
        ErrorCodes errorType,
        int code,
        string? message = null,
        Exception? reason = null
    ) : base(message, reason)
    {
        this.Code = code;
        this.Type = errorType;
    }
    
    public ErrorCodes Type { get; }
    public int Code { get; }
}

public class WrongCredentialsException : MyPhoneException
{
    public WrongCredentialsException(string? message = null, Exception? reason = null) : base(message, reason)
    {
    }
}

public class BlacklistedException : MyPhoneException
{
    public BlacklistedException(string? message = null, Exception? reason = null) : base(message, reason)
    {
    }
}

public class VersionException : MyPhoneException
{
    public VersionException(Version serverVersion, string? message = null, Exception? reason = null) : base(message, reason)
    {
        ServerVersion = serverVersion;
    }
    
    private Version ServerVersion { get; }
}

public class NotConnectedException : MyPhoneException
{
    public NotConnectedException(string? message = null, Exception? reason = null) : base(message, reason)
    {
    }
}

public class NoProfileException : Exception
{
    public NoProfileException() : base("There is no active profile")
    {
    }
}
