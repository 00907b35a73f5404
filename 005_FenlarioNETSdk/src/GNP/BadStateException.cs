/*
 * Exception for a NACK reply whose reason is BadState; each public constructor ends in the base
 * constructor that records NackSubcommand.BadState.
 */
using System;
using System.Runtime.Serialization;
using Fenlario.NET.Sdk.Core;
using Fenlario.NET.Sdk.GNP.Types;

#pragma warning disable 1591

namespace Fenlario.NET.Sdk.GNP
{
    [Serializable]
    internal sealed class BadStateException : NackException
    {
        public BadStateException() : this(null) { }

        public BadStateException(string message) : this(message, null) { }

        /// <summary>
        /// A null message lets the base class build its text from the BadState reason.
        /// </summary>
        public BadStateException(string message, Exception innerException) : base(message, innerException, NackSubcommand.BadState) { }

        /// <inheritdoc />
        private BadStateException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
