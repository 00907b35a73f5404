using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using _talraNo.Data.Util;
using NSubstitute;
using talraNo.Tests.Network;

namespace talraNo.Tests.Presence;

/// <summary>
/// What the presence and colleague tests share beside CallsHarness (App's container, signed in on its login page):
/// the stand-in's team setting, the text resources as their keys, and the shared wait.
/// </summary>
internal static class PresenceHarness
{
    /// <summary>The stand-in's setting for a PBX with a team, its calls, parkings and queue (stubs/pbx/Presence.cs).</summary>
    internal const string Team = "--Pbx:Team=on";

    internal static readonly ILocalizationService Keys = KeyLocalization();

    private static ILocalizationService KeyLocalization()
    {
        var loc = Substitute.For<ILocalizationService>();
        loc.GetString(Arg.Any<string>()).Returns(call => call.Arg<string>());
        loc.GetString(Arg.Any<string>(), Arg.Any<object[]>()).Returns(call => call.Arg<string>());
        return loc;
    }

    internal static readonly TimeSpan Wait = SignInTests.Wait;

    /// <summary>The first value of the stream that passes the check, within the wait.</summary>
    internal static Task<T> Until<T>(IObservable<T> stream, Func<T, bool> check) => stream.FirstAsync(check).Timeout(Wait).ToTask();
}
