using System.Reactive.Linq;
using System.Reflection;
using _talraNo.Data.Settings;
using Harness = talraNo.Tests.Integrations.Harness;
using Xunit;

namespace talraNo.Tests.Network;

/// <summary>
/// Job 7 through LaunchArgumentsHandler (a startup action App registers), given the command line: the host and
/// the audio options it names are saved (volume and gain as fractions); one bad value leaves every setting as it was.
/// </summary>
public class LaunchArgumentsTests
{
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public async Task LaunchArgumentsSetTheHostAndAudioOptions(bool withBadValue)
    {
        var settings = Harness.Settings();
        string[] args = ["--host", "https://pbx.example.com", "-e", "true", "--ringer-volume", "50", "--mic-gain", "200"];
        if (withBadValue) args = [.. args, "--tapi", "maybe"];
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
