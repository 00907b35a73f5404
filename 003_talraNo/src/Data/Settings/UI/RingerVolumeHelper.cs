using System.Collections.Immutable;
using System.Runtime.InteropServices;

namespace _talraNo.Data.Settings.UI;

public static class RingerVolumeHelper
{
    /// <summary>
    /// The only ringer volumes offered, in percent, in ascending order.
    /// </summary>
    public static readonly ImmutableArray<int> SupportedVolumes =
        ImmutableCollectionsMarshal.AsImmutableArray(new[] { 25, 50, 75, 100 });

    /// <summary>
    /// Builds one item per supported volume, keeping the same order.
    /// </summary>
    public static ImmutableArray<RingerVolumeItem> GetRingerVolumeItems()
    {
        return SupportedVolumes.Select(volume => new RingerVolumeItem(volume)).ToImmutableArray();
    }
}
