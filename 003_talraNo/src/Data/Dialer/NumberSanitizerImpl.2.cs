using System.Text.RegularExpressions;
using _talraNo.Data.UC;
using _talraNo.Data.Util;
using System.Reactive.Linq;
using _talraNo.Data.Settings;

namespace _talraNo.Data.Dialer;

public partial class NumberSanitizerImpl(ISettingsService _settingsService) : INumberSanitizer
{
    public string SanitizeInput(string text)
    {
        // Empty input is returned as is, without running the regex.
        if (text.IsEmpty())
            return text;

        return ProhibitedSymbolsInInput().Replace(text, string.Empty);
    }

    public string SanitizeNumber(string text)
    {
        if (text.IsEmpty())
            return text;

        return ProhibitedSymbolsInNumber().Replace(text, string.Empty);
    }

    public bool IsValidPhoneNumber(string text)
    {
        return IsValidPhoneNumber().IsMatch(text);
    }

    public NumberValidationError? IsE164Pattern(string text)
    {
        var stripped = ExceptPlusAndDigits().Replace(text, string.Empty);
        // Length counts the plus, so 16 allows a plus and 15 digits.
        if (stripped.Length > 16)
            return NumberValidationError.TooLong;
        if (!IsE164Pattern().IsMatch(stripped))
            return NumberValidationError.Invalid;

        return default;
    }

    public IObservable<string> ReplacePlus(string number)
    {
        if (!number.StartsWith('+'))
            return Observable.Return(number);

        // Take(1) on each setting reads the current value once instead of reacting to later
        // setting changes.
        return _settingsService.Get(SettingsRegistry.ReplacePlusEnabled).Take(1).SwitchMap(enabled =>
        {
            if (!enabled)
                return Observable.Return(number);

            return _settingsService.Get(SettingsRegistry.ReplacePlusWith).Take(1).Select(replaceWith =>
            {
                // Only the first character is replaced: with ReplacePlusWith "00", "+4412" becomes
                // "004412".
                return replaceWith + number[1..];
            });
        });
    }

    /// <summary>
    /// Callback routing numbers are E.164 e.g. +441223344553. If we can strip the number such that it looks like an E.164
    /// number and the country code is a reasonable value then we can use it without correction, otherwise 'null' is returned.
    /// </summary>
    public string? CanSendSmsWithoutCorrection(string number)
    {
        var stripped = ExceptPlusAndDigits().Replace(number, string.Empty);

        if (!stripped.StartsWith('+'))
            return null;

        // 5 to 16 characters means a plus with 4 to 15 digits.
        if (stripped.Length < 5 || stripped.Length > 16)
            return null;

        // A leading zero after the plus cannot be a country code.
        if (stripped[1] == '0')
            return null;

        // Stripping can keep a plus from anywhere in the input, so a second plus makes the result
        // invalid.
        if (stripped.IndexOf('+', 1) != -1)
            return null;

        return stripped;
    }

    public (NumberValidationError?, string?) CanSendSms(string number)
    {
        // This check runs on the raw input, so display characters such as spaces count towards the
        // 16.
        if (number.Length > 16)
            return (NumberValidationError.TooLong, null);

        if (!IsValidPhoneNumber().IsMatch(number))
            return (NumberValidationError.Invalid, null);

        // Strip chars only valid for display purposes, they shouldn't affect validity checks or the target
        var stripped = ExceptPlusAndDigits().Replace(number, string.Empty);

        // Minimum length after sanitising, counting the plus sign when present
        var min = stripped.StartsWith('+') ? 5 : 4;

        if (stripped.Length < min)
            return (NumberValidationError.Invalid, null);

        // First character should either be numeric or the plus sign
        if (!char.IsAsciiDigit(stripped[0]) && stripped[0] != '+')
            return (NumberValidationError.Invalid, null);

        // All other characters should be numeric
        if (!stripped.Skip(1).All(char.IsAsciiDigit))
            return (NumberValidationError.Invalid, null);

        return (null, stripped);
    }

    public string StripNonDigitsExceptPlus(string number)
    {
        // The plus is kept only if it is the first non-whitespace character; a plus elsewhere is
        // dropped with the other non-digits, so " +44 (0)1" becomes "+4401".
        var hasPlus = number.AsSpan().TrimStart().Length > 0 && number.AsSpan().TrimStart()[0] == '+';
        var stripped = ExceptDigitsOnly().Replace(number, string.Empty);

        if (hasPlus)
            return "+" + stripped;

        return stripped;
    }

    // E.164-like, routing numbers are actually allowed to be bigger than what this regex matches in terms of country code and the number.
    [GeneratedRegex("^\\+[1-9]\\d{1,14}$")]
    private static partial Regex IsE164Pattern();
    [GeneratedRegex("^([\\+()\\*\\-\\.\\#\\s0-9]*)$")]
    private static partial Regex IsValidPhoneNumber();
    [GeneratedRegex("[^a-zA-Z0-9\\+\\*\\#]")]
    private static partial Regex ProhibitedSymbolsInNumber();
    [GeneratedRegex("[^0-9\\+\\*\\#]")]
    private static partial Regex ProhibitedSymbolsInInput();
    [GeneratedRegex("[^0-9]")]
    private static partial Regex ExceptDigitsOnly();
    [GeneratedRegex("[^0-9\\+]")]
    private static partial Regex ExceptPlusAndDigits();
}
