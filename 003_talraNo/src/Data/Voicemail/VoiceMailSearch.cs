/*
 * Builds a search value from query text, split into parts on the shared separator; Empty gives no
 * parts and IsEmpty true.
 */
using _talraNo.Data.Util;

namespace _talraNo.Data.Voicemail;

public record VoiceMailSearch(string[] Parts, string FullText, bool IsEmpty = true)
{
    public static VoiceMailSearch Create(string text)
    {
        var parts = text.Split(SearchUtils.Separator, StringSplitOptions.RemoveEmptyEntries);
        // Judged on the raw text, not the parts.
        var isEmpty = string.IsNullOrEmpty(text);
        return new VoiceMailSearch(parts, text, isEmpty);
    }

    public static VoiceMailSearch Empty()
    {
        return new VoiceMailSearch([], "");
    }
};
