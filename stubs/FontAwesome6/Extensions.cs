// Stand-in for FontAwesome6 (not served): an icon's style and glyph code, read from its value (see EFontAwesomeIcon).
namespace FontAwesome6.Extensions
{
    public static class EFontAwesomeIconExtensions
    {
        public static EFontAwesomeStyle GetStyle(this EFontAwesomeIcon icon) => (EFontAwesomeStyle)((int)icon >> 24);

        public static bool IsDuotone(this EFontAwesomeIcon icon) => icon.GetStyle() == EFontAwesomeStyle.Duotone;
    }
}

namespace FontAwesome6.Fonts.Extensions
{
    public static class EFontAwesomeIconExtensions
    {
        /// <summary>The icon's glyph as a string; empty for None.</summary>
        public static string GetUnicode(this EFontAwesomeIcon icon) =>
            icon == EFontAwesomeIcon.None ? string.Empty : char.ConvertFromUtf32((int)icon & 0xFFFFFF);
    }
}
