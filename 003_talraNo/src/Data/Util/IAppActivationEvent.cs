/*
 * Models the events that can activate the app as sealed records nested in one interface, so a
 * consumer can switch on the concrete type. Activate carries no data and is shared as a single
 * instance.
 */
using System;
using System.Collections.Generic;
using Destructurama.Attributed;

namespace _talraNo.Data.Util;

public interface IAppActivationEvent
{
    public sealed record ProvisioningUrl(Uri Url) : IAppActivationEvent
    {
        /// <summary>
        /// Masked when Serilog destructures the record with attribute support, which
        /// LoggerFactoryImpl turns on.
        /// </summary>
        [LogMasked]
        public Uri Url { get; init; } = Url;
    }

    public sealed record PhoneNumber(string Number) : IAppActivationEvent
    {
        public string Number { get; init; } = Number;
    }

    public sealed record File(IReadOnlyList<string> FilesPaths) : IAppActivationEvent
    {
        public IReadOnlyList<string> FilesPaths { get; init; } = FilesPaths;
    }

    public sealed record Activate : IAppActivationEvent
    {
        public static readonly Activate Instance = new Activate();
    }
}
