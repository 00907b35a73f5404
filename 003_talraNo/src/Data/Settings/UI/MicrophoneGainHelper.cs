using System.Collections.Immutable;
using System.Linq;

namespace _talraNo.Data.Settings.UI;

public static class MicrophoneGainHelper
{
    /// <summary>
    /// Gain percentages in ascending order; 100 is the first entry and the smallest.
    /// </summary>
    public static readonly ImmutableArray<int> SupportedGains = [100, 150, 200, 250, 300, 350, 400];

    public static ImmutableArray<MicrophoneGainItem> GetMicrophoneGainItems() => SupportedGains.Select(volume => new MicrophoneGainItem(volume)).ToImmutableArray();
}
