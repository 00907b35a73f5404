/*
 * Cleans and checks phone-number text typed by the user, taken from contacts, or meant for dialing
 * and SMS. The sanitizers first cut input to the configured maximum length and then delete the
 * characters that each purpose does not allow. The validators combine a regex on the character set
 * with a digit count of at least four and, where it applies, an upper length limit. ReplacePlus is
 * the only member that reads settings, and it returns an observable. All the patterns are
 * source-generated regexes at the end.
 */
using System.Diagnostics.CodeAnalysis;
using System.Text.RegularExpressions;
    using System.Reactive;
    using System.Reactive.Linq;
using _BRIVOLIA.Client.Util.Settings;
using _talraNo.Data.Settings;
    using _talraNo.Data.Util;
namespace _talraNo.Data.Dialer;

public partial class NumberSanitizerImpl : INumberSanitizer
{
    /// <summary>
    /// Comes from the constant provider; the sanitizers cut input to this length, and
    /// IsValidContactNumber uses it as its upper bound.
    /// </summary>
    private readonly int _maxLen;
    private ISettingsService _settingsService;

    public NumberSanitizerImpl(ISettingsService _settingsService, IConstantProvider constantProvider)
    {
        this._settingsService = _settingsService;
        _maxLen = constantProvider.MaxUserInputLength;
    }

    public string SanitizeInput(string text)
    {
        if(text.IsEmpty())
        {
            return text;
        }

        // Text is cut before symbols are removed, so the result can be shorter than _maxLen. For
        // example, with a maximum of 5, "12-345" becomes "12-34" and then "1234".
        text = text.SubstringSafe(0, _maxLen);
        
        return ProhibitedSymbolsInInput().Replace(text, string.Empty);
    }

    public string SanitizeNumber(string text)
    {
        if(text.IsEmpty())
        {
            return text;
        }

        text = text.SubstringSafe(0, _maxLen);
        
        // Unlike SanitizeInput, \w also keeps letters and underscores here.
        return ProhibitedSymbolsInNumber().Replace(text, string.Empty);
    }

    public string SanitizeContactNumber(string text)
    {
        if(string.IsNullOrWhiteSpace(text))
        {
            return string.Empty;
        }

        text = text.SubstringSafe(0, _maxLen);

        var trimmed = text.Trim();
        // The contact pattern deletes every '+', so a leading plus is detected after trimming and
        // put back. For example, " +1 (555)" becomes "+1 (555)".
        var hadPlusPrefix = trimmed.StartsWith('+');
        var sanitized = ProhibitedSymbolsInContactNumber().Replace(trimmed, string.Empty)
            .RemoveSequentialSpaces();
        return hadPlusPrefix ? "+" + sanitized : sanitized;
    }

    public bool IsValidPhoneNumber(string text)
    {
        if(string.IsNullOrEmpty(text))
        {
            return false;
        }

        // Both conditions must hold. For example, "(12) 3" matches the character set but has only
        // 3 digits, so it is rejected.
        bool anyValidSequence = IsValidPhoneNumber().IsMatch(text);

        var digitsOnly = ExceptDigitsOnly().Replace(text, string.Empty);

        bool longNumber = digitsOnly.Length >= 4;

        return anyValidSequence && longNumber;
    }

    public bool IsValidExtensionNumber(string text)
    {
        if(string.IsNullOrEmpty(text))
        {
            return false;
        }

        return DigitsOnly().IsMatch(text);
    }

    public bool IsValidContactNumber(string text)
    {
        // A null string becomes an empty span, has zero digits, and so returns false instead of
        // throwing.
        var span = text.AsSpan().Trim();
        if(span.Length > _maxLen)
        {
            return false;
        }
        // ValidContactPhoneNumber does not allow '+', so only one leading plus is accepted, and
        // any other '+' fails the match.
        if(span.StartsWith('+'))
        {
            span = span[1..];
        }

        int digits = 0;
        foreach(var c in span)
        {
            if(char.IsAsciiDigit(c))
            {
                digits++;
            }
        }
        if(digits < 4)
        {
            return false;
        }

        return ValidContactPhoneNumber().IsMatch(span);
    }

    public NumberValidationError? IsE164Pattern(string text)
    {
        var stripped = ExceptPlusAndDigits().Replace(text, string.Empty);
        // The 16-character limit is '+' plus 15 digits, the longest string the E.164 pattern
        // accepts. Checking length first lets an overlong number report TooLong instead of
        // Invalid.
        if(stripped.Length > 16)
        {
            return NumberValidationError.TooLong;
        }
        if(!IsE164Pattern().IsMatch(stripped))
        {
            return NumberValidationError.Invalid;
        }
        return null;
    }

    public IObservable<string> ReplacePlus(string number)
    {
        if(!number.StartsWith('+'))
        {
            return Observable.Return(number);
        }

        // Each setting is read once through Take(1), and only the leading '+' is replaced. For
        // example, with the replacement "00", "+441" becomes "00441".
        return _settingsService.Get(SettingsRegistry.ReplacePlusEnabled)
            .Take(1)
            .SwitchMap(enabled =>
            {
                if(!enabled)
                {
                    return Observable.Return<string>(number);
                }

                return _settingsService.Get(SettingsRegistry.ReplacePlusWith)
                    .Take(1)
                    .Select(replaceWith => replaceWith + number.Substring(1));
            });
    }

    public bool CanSendSmsWithoutCorrection(string number)
    {
        var stripped = ExceptPlusAndDigits().Replace(number, string.Empty);

        bool hadPlus = stripped.StartsWith('+');
        int minLen = hadPlus ? 5 : 4; // "+" + 4 digits = 5 chars
        if(stripped.Length < minLen)
        {
            return false;
        }

        int maxLen = hadPlus ? 17 : 16; // "+" + 16 digits = 17 chars
        if(stripped.Length > maxLen)
        {
            return false;
        }

        // Any '+' after the first position makes the number unusable for SMS as it is.
        if(stripped.IndexOf('+', 1) != -1)
        {
            return false;
        }

        return true;
    }

    public (NumberValidationError? validationError, string sanitizedNumber) ValidateAndSanitizeNumberOnSuccess(string number)
    {
        // Unlike CanSendSmsWithoutCorrection, the whole input must first use only dial and display
        // characters, so letters are rejected here instead of being stripped.
        if(!IsValidPhoneNumber().IsMatch(number))
        {
            return (NumberValidationError.Invalid, null);
        }

        var stripped = ExceptPlusAndDigits().Replace(number, string.Empty);

        bool hadPlus = stripped.StartsWith('+');
        int minLen = hadPlus ? 5 : 4; // "+" + 4 digits = 5 chars
        if(stripped.Length < minLen)
        {
            return (NumberValidationError.Invalid, null);
        }

        int maxLen = hadPlus ? 17 : 16; // "+" + 16 digits = 17 chars
        if(stripped.Length > maxLen)
        {
            return (NumberValidationError.TooLong, null);
        }

        // This catches a '+' that appears after the first character, which the length checks above
        // let through.
        var digitsOnly = hadPlus ? stripped.Skip(1) : stripped;
        if(!digitsOnly.All(char.IsAsciiDigit))
        {
            return (NumberValidationError.Invalid, null);
        }

        return (null, stripped);
    }

    public string StripNonDigitsExceptLeadingPlus(string number)
    {
        // Leading whitespace is ignored when the plus is detected, and every other '+' is dropped
        // along with non-digits.
        bool hadPlus = number.TrimStart().StartsWith('+');
        var digits = ExceptDigitsOnly().Replace(number, string.Empty);
        return hadPlus ? "+" + digits : digits;
    }

    public string StripNonDigitsExceptAllPluses(string number)
    {
        return ExceptPlusAndDigits().Replace(number, string.Empty);
    }

    public (NumberValidationError?, string) CanSendSms(string number)
    {
        // The raw length is checked before stripping, so formatting characters count toward
        // MaxSmsNumberLength.
        if(number.Length > INumberSanitizer.MaxSmsNumberLength)
        {
            return (NumberValidationError.TooLong, null);
        }

        if(!IsValidPhoneNumber().IsMatch(number))
        {
            return (NumberValidationError.Invalid, null);
        }

        // Strip chars only valid for display purposes, they shouldn't affect validity checks or the target
        var stripped = ExceptPlusAndDigits().Replace(number, string.Empty);

        // Minimum length after sanitising, counting the plus sign when present
        var min = stripped.StartsWith('+') ? 5 : 4;

        if(stripped.Length < min)
        {
            return (NumberValidationError.Invalid, null);
        }

        // First character should either be numeric or the plus sign
        if(!char.IsAsciiDigit(stripped[0]) && stripped[0] != '+')
        {
            return (NumberValidationError.Invalid, null);
        }

        // All other characters should be numeric
        if(!stripped.Skip(1).All(char.IsAsciiDigit))
        {
            return (NumberValidationError.Invalid, null);
        }

        return (null, stripped);
    }

    public string StripNonDigitsExceptPlus(string number)
    {
        // The Length check stops an empty or all-whitespace string from being indexed.
        var hasPlus = number.AsSpan().TrimStart().Length > 0 && number.AsSpan().TrimStart()[0] == '+';
        var stripped = ExceptDigitsOnly().Replace(number, string.Empty);

        if(hasPlus)
        {
            return "+" + stripped;
        }

        return stripped;
    }

    [GeneratedRegex("[^0-9\\+]")]
    private static partial Regex ExceptPlusAndDigits();

    [GeneratedRegex("^[0-9]+$")]
    private static partial Regex DigitsOnly();

    [GeneratedRegex("[^0-9]")]
    private static partial Regex ExceptDigitsOnly();

    [GeneratedRegex("[^0-9\\+\\*\\#]")]
    private static partial Regex ProhibitedSymbolsInInput();

    [GeneratedRegex("[^\\w\\+\\*\\#]")]
    private static partial Regex ProhibitedSymbolsInNumber();

    /// <summary>
    /// '+' is left out on purpose; SanitizeContactNumber deletes it and then puts back a leading
    /// plus.
    /// </summary>
    [GeneratedRegex("[^()\\.\\*\\-\\#\\s0-9]")]
    private static partial Regex ProhibitedSymbolsInContactNumber();
    
    [GeneratedRegex("^[()\\.\\*\\-\\#\\s0-9]+$")]
    private static partial Regex ValidContactPhoneNumber();

    /// <summary>
    /// The * quantifier means an empty string also matches; callers rely on their own digit or
    /// length checks to reject it.
    /// </summary>
    [GeneratedRegex("^([\\+()\\*\\-\\.\\#\\s0-9]*)$")]
    private static partial Regex IsValidPhoneNumber();

    [GeneratedRegex(@"^\+[1-9]\d{1,14}$")]
    private static partial Regex IsE164Pattern();
}
