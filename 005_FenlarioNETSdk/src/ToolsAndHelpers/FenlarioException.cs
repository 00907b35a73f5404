using System;

namespace Fenlario.NET.Sdk.ToolsAndHelpers;

/// <summary>
/// What kind of fault an SDK exception reports.
/// </summary>
public enum ErrorType
{
    UnexpectedError,
    SdkUsageError,
    DeviceError,
    DeviceDisconnected,
    FeatureNotSupported
}

/// <summary>
/// Base of every exception the SDK hands to its caller.
/// </summary>
[Serializable]
public class FenlarioException : Exception
{
    public ErrorType ErrorType { get; }

    public FenlarioException(string message, ErrorType errorType) : base(message)
    {
        ErrorType = errorType;
    }

    public FenlarioException(string message, Exception innerException, ErrorType errorType) : base(message, innerException)
    {
        ErrorType = errorType;
    }
}
