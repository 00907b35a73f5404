// Stand-in for CommunityToolkit.Common (not served): the string Truncate extension.
namespace CommunityToolkit.Common;

public static class StringExtensions
{
    /// <summary>Cuts value to length characters; with ellipsis the last of them becomes "...".</summary>
    public static string Truncate(this string value, int length, bool ellipsis = false)
    {
        if (value == null || value.Length <= length)
        {
            return value;
        }
        return ellipsis && length > 3 ? value[..(length - 3)] + "..." : value[..length];
    }
}
