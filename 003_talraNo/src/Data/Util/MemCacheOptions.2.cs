using System;

namespace _talraNo.Data.Util;

public record MemCacheOptions(TimeSpan Duration)
{
    /// <summary>
    /// Entries stay cached for one hour unless a caller supplies its own duration.
    /// </summary>
    public static MemCacheOptions Default() => new MemCacheOptions(TimeSpan.FromHours(1));
}
