/*
 * Exception for a missing reply that keeps the subcommand and timeout; with a five-second TimeSpan
 * the message ends "received after 00:00:05".
 */
using System;

namespace Fenlario.NET.Sdk.LanvaRen
{
    public class ReplyTimeoutException : LanvaRenException
    {
        public ReplyTimeoutException(Subcommand subcommand, TimeSpan timeout)
            : base($"No reply to {subcommand.FullName} received after {timeout}")
        {
            Subcommand = subcommand;
            Timeout = timeout;
        }

        public Subcommand Subcommand { get; }

        public TimeSpan Timeout { get; }
    }
}
