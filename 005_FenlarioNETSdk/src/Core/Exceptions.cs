/*
 * Defines the SDK's public exception types. Each passes one fixed ErrorType to its base class, so
 * callers can branch on the error category as well as on the class.
 */
using System;
using System.Runtime.Serialization;
using Fenlario.NET.Sdk.ToolsAndHelpers;

namespace Fenlario.NET.Sdk.Core;

/// <summary>
/// A failure reported by or about a device.
/// </summary>
[Serializable]
public class DeviceException : FenlarioException
{
    public DeviceException(string message) : base(message, ErrorType.DeviceError) { }

    public DeviceException(string message, Exception innerException) : base(message, innerException, ErrorType.DeviceError) { }

    /// <summary>
    /// Rebuilds only the message from the serialized data, always tagged DeviceError. An inner
    /// exception is not restored.
    /// </summary>
    protected DeviceException(SerializationInfo info, StreamingContext context) : base(info.GetString("Message"), ErrorType.DeviceError) { }
}

[Serializable]
public class DeviceDisconnectedException : FenlarioException
{
    /// <summary>
    /// The parameterless form supplies a default message.
    /// </summary>
    public DeviceDisconnectedException() : this("The device is disconnected.") { }

    public DeviceDisconnectedException(string message) : base(message, ErrorType.DeviceDisconnected) { }
}

[Serializable]
public class FeatureNotSupportedException : FenlarioException
{
    /// <summary>
    /// Thrown for instance when a device has no usable call control.
    /// </summary>
    public FeatureNotSupportedException(string message) : base(message, ErrorType.FeatureNotSupported) { }

    public FeatureNotSupportedException(string message, Exception innerException) : base(message, innerException, ErrorType.FeatureNotSupported) { }
}

[Serializable]
public class UnexpectedException : FenlarioException
{
    public UnexpectedException(string message) : base(message, ErrorType.UnexpectedError) { }

    public UnexpectedException(string message, Exception innerException) : base(message, innerException, ErrorType.UnexpectedError) { }
}

[Serializable]
public class SdkUsageException : FenlarioException
{
    /// <summary>
    /// Raised for caller-side conditions, such as a call lock that another softphone already holds.
    /// </summary>
    public SdkUsageException(string message) : base(message, ErrorType.SdkUsageError) { }
}
