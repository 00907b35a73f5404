/*
 * Reports GNP support by whether the connection can provide an IDefaultGnpChannel channel.
 */
using System;
using Fenlario.NET.Sdk.Core.Types;
using Fenlario.NET.Sdk.GNP;

namespace Fenlario.NET.Sdk.Core.Types;

internal static class IConnectionExtensions
{
    public static Boolean HasGnpSupport( this IConnection connection )
    {
        return connection.TryGetChannel<IDefaultGnpChannel>(out _);
    }
}
