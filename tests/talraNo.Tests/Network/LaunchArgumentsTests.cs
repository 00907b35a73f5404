using System.Reactive.Linq;
using System.Reflection;
using _talraNo.Data.Settings;
using Harness = talraNo.Tests.Integrations.Harness;
using Xunit;

namespace talraNo.Tests.Network;

/// <summary>
/// Job 7 through LaunchArgumentsHandler (a startup action App registers), given the command line: the host and
/// the audio options it names are saved (volume and gain as fractions); one bad value, a non-numeric volume or gain
/// too, leaves every setting as it was.
/// </summary>
public class LaunchArgumentsTests
{
    [Theory]
    [InlineData(null, null)]
    [InlineData("--tapi", "maybe")]
    [InlineData("--mic-gain", "loud")]
    [InlineData("--ringer-volume", "x")]
    public async Task LaunchArgumentsSetTheHostAndAudioOptions(string badOption, string badValue)
    {
        var settings = Harness.Settings();
        var options = new Dictionary<string, string> { ["--host"] = "https://pbx.example.com", ["-e"] = "true", ["--ringer-volume"] = "50", ["--mic-gain"] = "200" };
        var withBadValue = badOption != null;
        if (withBadValue) options[badOption] = badValue;
        var args = options.SelectMany(option => new[] { option.Key, option.Value }).ToArray();
        Activator.CreateInstance(typeof(LaunchArgumentsHandler), BindingFlags.NonPublic | BindingFlags.Instance, null,
            [Harness.Logs(), settings, args], null);

        var saved = settings.Get(Harness.Setting<FloatSettingDescriptor>("MicGian")).Where(gain => gain != 1f).Select(_ => true);
        var wait = withBadValue ? Observable.Timer(TimeSpan.FromMilliseconds(500)).Select(_ => false) : Observable.Never<bool>();
        Assert.Equal(!withBadValue, await saved.Amb(wait).FirstAsync().Timeout(TimeSpan.FromSeconds(10)));
        Assert.Equal(withBadValue ? "" : "https://pbx.example.com", await settings.Get(Harness.Setting<StringSettingDescriptor>("DefaultLoginHostUrl")).FirstAsync());
        Assert.Equal(!withBadValue, await settings.Get(Harness.Setting<BoolSettingDescriptor>("EchoCancellation")).FirstAsync());
        Assert.Equal(withBadValue ? 1f : 0.5f, await settings.Get(Harness.Setting<FloatSettingDescriptor>("RingerVolume")).FirstAsync());
    }
}
