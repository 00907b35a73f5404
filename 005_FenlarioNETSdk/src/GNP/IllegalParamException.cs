/*
 * Exception for a NACK reply with reason IllegalParam; all public constructors end in the base
 * constructor that records that reason.
 */
using System;
using System.Runtime.Serialization;
using Fenlario.NET.Sdk.Core;
using Fenlario.NET.Sdk.GNP.Types;

namespace Fenlario.NET.Sdk.GNP
{
#pragma warning disable 1591

    [Serializable]
    internal sealed class IllegalParamException : NackException
    {
        public IllegalParamException() : this(null) { }

        public IllegalParamException(string? message) : this(message, null) { }

        /// <summary>
        /// A null message makes the base class build its text from the IllegalParam reason.
        /// </summary>
        public IllegalParamException(string message, Exception innerException) : base(message, innerException, NackSubcommand.IllegalParam) { }

        private IllegalParamException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
