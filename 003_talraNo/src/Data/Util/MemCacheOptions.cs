/*
 * Entry lifetime settings for MemCache; Default gives one hour.
 */
namespace _talraNo.Data.Util;

public record MemCacheOptions(TimeSpan Duration)
{
    public static MemCacheOptions Default() {
        return new MemCacheOptions(TimeSpan.FromHours(1));
    }
}
