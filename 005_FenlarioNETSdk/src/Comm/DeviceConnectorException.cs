/*
 * Exception for device-connector failures; both internal constructors tag it as
 * ErrorType.UnexpectedError, with or without an inner exception.
 */
using System;
using Fenlario.NET.Sdk.ToolsAndHelpers;

namespace Fenlario.NET.Sdk.Comm;

[Serializable]
public class DeviceConnectorException : FenlarioException
{
    internal DeviceConnectorException(string message)
        : base(message, ErrorType.UnexpectedError)
    {
    }

    internal DeviceConnectorException(string message, Exception innerException)
        : base(message, innerException, ErrorType.UnexpectedError)
    {
    }
}
