/*
 * Defines the exceptions raised for GNP failures: invalid payloads, missing replies and negative
 * acknowledgements. All of them derive from DeviceException through GnpException.
 * NackException.Create maps a NACK subcommand to the most specific subtype, and the subtypes built
 * from a subcommand keep it in SubCommand.
 */
using System;
using Fenlario.NET.Sdk.Core;
using Fenlario.NET.Sdk.GNP.Types;

namespace Fenlario.NET.Sdk.GNP
{
    internal abstract class GnpException : DeviceException
    {
        protected GnpException(string message) : base(message) { }
        protected GnpException(string message, Exception innerException) : base(message, innerException) { }
    }

    internal class InvalidPayloadException : GnpException
    {
        internal InvalidPayloadException(string reason)
            : base("Invalid GNP payload. " + reason)
        {
        }

        internal InvalidPayloadException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }

    internal class NackException : GnpException
    {
        public NackSubcommand SubCommand { get; }

        /// <summary>
        /// When no message is given, the text names the NACK subcommand.
        /// </summary>
        protected NackException(NackSubcommand nackSubCommand, string message = null)
            : base(message ?? $"Got Nack response. Reason: {nackSubCommand}.")
        {
            SubCommand = nackSubCommand;
        }

        /// <summary>
        /// This overload does not set SubCommand, so it keeps the enum's default value.
        /// </summary>
        protected NackException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// BadState and IllegalParam map to their own exception types. UnknownCmd and UnknownSubCmd
        /// both map to UnsupportedRequestException, which keeps the original subcommand. Any other
        /// value becomes a plain NackException. The message is passed through whether or not it is
        /// null.
        /// </summary>
        public static NackException Create(NackSubcommand nack, string message = null)
        {
            switch (nack)
            {
                case NackSubcommand.BadState:
                    return new BadStateException(message);
                case NackSubcommand.IllegalParam:
                    return new IllegalParamException(message);
                case NackSubcommand.UnknownCmd:
                    return new UnsupportedRequestException(nack, message);
                case NackSubcommand.UnknownSubCmd:
                    return new UnsupportedRequestException(nack, message);
                default:
                    return new NackException(nack, message);
            }
        }
    }

    internal class NoReplyException : GnpException
    {
        private static string MakeMessage(GnpCommand cmd, GnpSubCommand subCmd, TimeSpan timeout)
        {
            // Formats the command and subcommand as two-digit hex bytes and the timeout in
            // milliseconds; for a 1.5 s timeout the message ends with "within 1500 ms."
            return string.Format("No GNP reply to request 0x{0:X2}-0x{1:X2} received within {2} ms.",
                (byte)cmd, (byte)subCmd, timeout.TotalMilliseconds);
        }

        internal NoReplyException(GnpCommand command, GnpSubCommand subCommand, TimeSpan timeout)
            : base(MakeMessage(command, subCommand, timeout))
        {            
        }

        protected NoReplyException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }

    internal sealed class BadStateException : NackException
    {
        internal BadStateException(string message = null)
            : base(NackSubcommand.BadState, message)
        {
        }

        internal BadStateException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }

    internal sealed class IllegalParamException : NackException
    {
        internal IllegalParamException(string message = null)
            : base(NackSubcommand.IllegalParam, message)
        {
        }

        internal IllegalParamException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }


    internal sealed class UnsupportedRequestException : NackException
    {
        /// <summary>
        /// Without a message, the text says the feature is not implemented instead of naming the
        /// subcommand.
        /// </summary>
        internal UnsupportedRequestException(NackSubcommand nack, string message = null)
            : base(nack, message ?? "The device doesn't implement this feature")
        {
        }

        internal UnsupportedRequestException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
