/*
 * Theme choice; Auto is the zero default, and Light and Dark are fixed.
 */
namespace _talraNo.Themes
{
    public enum SelectedTheme
    {
        Auto,
        Light,
        Dark,
    }
}
