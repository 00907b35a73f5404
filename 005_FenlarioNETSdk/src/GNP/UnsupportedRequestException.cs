/*
 * NACK exception for requests the device does not implement; NackException.Create uses it for the
 * UnknownCmd and UnknownSubCmd reasons.
 */
using System;
using System.Runtime.Serialization;
using Fenlario.NET.Sdk.Core;
using Fenlario.NET.Sdk.GNP.Types;

namespace Fenlario.NET.Sdk.GNP
{
#pragma warning disable 1591

    [Serializable]
    internal sealed class UnsupportedRequestException : NackException
    {
        public UnsupportedRequestException() : this(null) { }

        public UnsupportedRequestException(string? message) : this(message, null) { }

        public UnsupportedRequestException(string message, Exception innerException) : this(message, innerException, NackSubcommand.NoErrorCode) { }

        /// <summary>
        /// A null message is replaced by a fixed text here, so the base never builds its
        /// reason-based message; the reason defaults to NoErrorCode unless one is given.
        /// </summary>
        public UnsupportedRequestException(string message, Exception innerException, NackSubcommand nack) : base(message ?? "The device doesn't implement this feature", innerException, nack) { }

        private UnsupportedRequestException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
