/*
 * Maximum lengths for URL and login input, 255 each.
 */
namespace _talraNo.Data.Profiles.UI;

public static class LoginConstraints
{
    public const int MaxUrlLength = 255;
    public const int MaxLoginLength = 255;
}
