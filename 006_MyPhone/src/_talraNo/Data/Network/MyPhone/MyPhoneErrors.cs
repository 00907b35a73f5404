/*
 * Exception types for the MyPhone network layer. All but NoProfileException derive from a base
 * that carries a settable request id and appends it to ToString output. The subtypes separate
 * server error replies, failed requests, rejected credentials, blacklisting, unsupported server
 * versions and the not-connected state.
 */
using System.Collections.Immutable;
using global::MyPhone.Notifications;

namespace _talraNo.Data.Network.MyPhone;

public class MyPhoneException : Exception
{
    /// <summary>
    /// Protected, so only subclasses create it; callers can catch this type to handle all of its
    /// subclasses together.
    /// </summary>
    protected MyPhoneException(string message, Exception reason)
        : base(message, reason) { }

    /// <summary>
    /// Stays 0 unless a caller or RequestFailedException's constructor sets it, so ToString shows 0
    /// for an unset id.
    /// </summary>
    public int RequestId { get; set; }

    public override string ToString()
    {
        return $"{base.ToString()} [RequestId: {RequestId}]";
    }
}

public class ServerException : MyPhoneException
{
    public ServerException(ErrorCodes errorType, int code, IReadOnlyCollection<string> parameters, string? message = null, Exception? reason = null)
        : base(message, reason)
    {
        Code = code;
        ErrorType = errorType;
        // Copies the parameters, so later changes to the passed collection are not seen through
        // this exception.
        Parameters = parameters.ToImmutableArray();
    }

    public ErrorCodes ErrorType { get; }

    public int Code { get; }

    public ImmutableArray<string> Parameters { get; }
}

public class RequestFailedException : MyPhoneException
{
    public RequestFailedException(int requestId, string? message = null, Exception? reason = null)
        : base(message, reason)
    {
        RequestId = requestId;
    }
}

public class WrongCredentialsException : MyPhoneException
{
    public WrongCredentialsException(string? message = null, Exception? reason = null)
        : base(message, reason) { }
}

public class BlacklistedException : MyPhoneException
{
    public BlacklistedException(string? message = null, Exception? reason = null)
        : base(message, reason) { }
}

public class VersionNotSupportedException : MyPhoneException
{
    /// <summary>
    /// Builds its message from the server version and has no inner exception.
    /// </summary>
    public VersionNotSupportedException(Version serverVersion) : base($"Version {serverVersion} is out of support", null) { }
}

public class NotConnectedException : MyPhoneException
{
    public NotConnectedException(string? message = null, Exception? reason = null)
        : base(message, reason) { }
}

/// <summary>
/// Derives from Exception directly, so catching MyPhoneException does not catch it.
/// </summary>
public class NoProfileException : Exception
{
    public NoProfileException() : base("There is no active profile") { }
}
