/*
 * Logger that discards every event, shared through one static instance.
 */
using Fenlario.NET.Sdk.Core;

namespace Fenlario.NET.Sdk.Logging;

internal sealed class NullLogger : IApiLogger
{
    private NullLogger()
    {
    }

    public void Write( LogEvent logEvent )
    {
    }

    /// <summary>
    /// The private constructor makes this the only instance.
    /// </summary>
    public static readonly IApiLogger Instance = new NullLogger();
}
