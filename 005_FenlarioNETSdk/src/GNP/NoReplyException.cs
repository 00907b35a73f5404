/*
 * Exception for a GNP request that got no reply within its timeout; the command-based constructor
 * builds the message from the command, subcommand and timeout.
 */
using System;
using System.Runtime.Serialization;
using Fenlario.NET.Sdk.GNP.Types;

#pragma warning disable 1591

namespace Fenlario.NET.Sdk.GNP
{
    // Represents a timeout on a GNP request
    [Serializable]
    internal class NoReplyException : GnpException
    {
        public NoReplyException() : this(null) { }

        public NoReplyException(string message) : this(message, null) { }

        public NoReplyException(string message, Exception innerException) : base(message, innerException) { }

        internal NoReplyException(GnpCommand command, GnpSubCommand subCommand, TimeSpan timeout) : this(MakeMessage(command, subCommand, timeout)) { }

        /// <inheritdoc />
        protected NoReplyException(SerializationInfo info, StreamingContext context) : base(info, context) { }

        /// <summary>
        /// Both bytes appear as two hex digits and the timeout in milliseconds, e.g. No GNP reply
        /// to request 0x0A-0x01 received within 500 ms.
        /// </summary>
        private static string MakeMessage(GnpCommand cmd, GnpSubCommand subCmd, TimeSpan timeout)
            => $"No GNP reply to request 0x{((byte)cmd):X2}-0x{((byte)subCmd):X2} received within {timeout.TotalMilliseconds} ms.";
    }
}
