using _talraNo.Data.Util;

namespace _talraNo.Data.Voicemail
{
    /// <summary>
    /// Parts is marked obsolete so that callers who touch the mutable array get a warning. A
    /// record's equality does not compare array contents.
    /// </summary>
    public record VoiceMailSearch([property: Obsolete("Disallow array mutation for a record")]
                                  string[] Parts,
                                  string FullText,
                                  bool IsEmpty = true)
    {
        /// <summary>
        /// Factory method to create a <see cref="VoiceMailSearch"/> from a string.
        /// </summary>
        public static VoiceMailSearch Create(string text)
        {
            // Empty fragments from repeated separators are dropped, so whitespace-only text can
            // give no Parts while IsEmpty stays false.
            return new(text.Split(SearchUtils.Separator, StringSplitOptions.RemoveEmptyEntries),
                       text,
                       string.IsNullOrEmpty(text));
        }

        /// <summary>
        /// Relies on the IsEmpty default of true.
        /// </summary>
        public static VoiceMailSearch Empty()
        {
            return new(Array.Empty<string>(),
                       "");
        }
    }
}
