/*
 * Base exception for NACK replies. It carries the NACK reason as SubCommand and keeps it across
 * serialization as an int under the key subcommand. Create maps a reason to its matching subclass
 * and falls back to a plain NackException for any other reason.
 */
using System;
using System.Runtime.Serialization;
using Fenlario.NET.Sdk.Core;
using Fenlario.NET.Sdk.GNP.Types;

#pragma warning disable 1591

namespace Fenlario.NET.Sdk.GNP
{
    [Serializable]
    internal class NackException : GnpException, ISerializable
    {
        public NackSubcommand SubCommand { get; }

        public NackException() : this(null) { }

        public NackException(string message) : this(message, null) { }

        public NackException(string message, Exception innerException) : this(message, innerException, NackSubcommand.NoErrorCode) { }

        /// <summary>
        /// With a null message the text is built from the reason, e.g. Got Nack response. Reason:
        /// BadState.
        /// </summary>
        protected NackException(string message, Exception innerException, NackSubcommand nackSubCommand) : base(message ?? $"Got Nack response. Reason: {nackSubCommand}.", innerException) => SubCommand = nackSubCommand;

        /// <inheritdoc />
        protected NackException(SerializationInfo info, StreamingContext context) : base(info, context) => SubCommand = (NackSubcommand) info.GetValue("subcommand", typeof(int));

        /// <summary>
        /// UnknownCmd and UnknownSubCmd both map to UnsupportedRequestException, which keeps the
        /// given reason; when message is null each subclass supplies its own default text.
        /// </summary>
        public static NackException Create(NackSubcommand nack, string message = null) =>
            nack switch
            {
                NackSubcommand.BadState => new BadStateException(message),
                NackSubcommand.IllegalParam => new IllegalParamException(message),
                NackSubcommand.UnknownCmd => new UnsupportedRequestException(message, null, nack),
                NackSubcommand.UnknownSubCmd => new UnsupportedRequestException(message, null, nack),
                _ => new NackException(message, null, nack)
            };

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("subcommand", (int) SubCommand);
        }
    }
}
