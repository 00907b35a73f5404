using System;
using System.Runtime.Serialization;
using Fenlario.NET.Sdk.Core;

#pragma warning disable 1591

namespace Fenlario.NET.Sdk.GNP
{
    // Represents an exception originating from a failure in
    // the GNP communication with the device. Note that exceptions received through a NACK
    // are classified as NackException
    [Serializable]
    internal abstract class GnpException : DeviceException
    {
        /// <summary>
        /// The shorter constructors chain to the full one, passing null for whatever is missing.
        /// </summary>
        protected GnpException() : this(null) { }

        protected GnpException(string message) : this(message, null) { }

        protected GnpException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <inheritdoc />
        protected GnpException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }

    /// <summary>
    /// The message-only constructor prefixes "Invalid GNP payload."; with a null message only the
    /// prefix and a trailing space remain. The two-argument constructor passes its message on
    /// unprefixed.
    /// </summary>
    [Serializable]
    internal class InvalidPayloadException : GnpException
    {
        public InvalidPayloadException() : this(null) { }

        public InvalidPayloadException(string? message) : this($"Invalid GNP payload. {message}", null) { }

        public InvalidPayloadException(string? message, Exception? innerException) : base(message, innerException)
        {
        }

        /// <inheritdoc />
        protected InvalidPayloadException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
