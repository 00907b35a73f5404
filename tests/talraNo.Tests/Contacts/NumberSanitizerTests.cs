/*
 * Exercises NumberSanitizerImpl directly, built over an in-memory settings service and Constants,
 * whose MaxUserInputLength of 20 caps sanitized input. The cases cover cleaning typed input,
 * cleaning stored contact numbers, the several validity checks with their error kinds, and the
 * plus replacement that reads two dial settings.
 */
using System.Reactive.Linq;
using _BRIVOLIA.Client.Platform;
using _talraNo.Data.Dialer;
using _talraNo.Data.Settings;
using _talraNo.Data.Util;
using BoolSettingDescriptor = _talraNo.Data.Settings.BoolSettingDescriptor;
using StringSettingDescriptor = _talraNo.Data.Settings.StringSettingDescriptor;
using Xunit;

namespace talraNo.Tests.Contacts;

public class NumberSanitizerTests
{

    /// <summary>The app reads MaxUserInputLength from its XAML resources; here it is fixed.</summary>
    internal sealed class Constants : IConstantProvider
    {
        public string AppName => "talraNo";
        public string AppDisplayName => "talraNo";
        public string UserAgentAppName => "talraNo";
        public string Version => "1.0.0.0";
        public string MarketingVersion => "1.0";
        public string BuildNumber => "1";
        public string UserAgent => "talraNo";
        public bool MustAcceptLicense => true;
        public bool IsBeta => false;
        /// <summary>
        /// The limit behind the truncation case: 24 typed digits keep their first 20.
        /// </summary>
        public int MaxUserInputLength => 20;
    }

    /// <summary>
    /// xUnit makes a new test object per test, so the dial settings saved by one test never reach
    /// another.
    /// </summary>
    private readonly SettingsServiceImpl _settings = new(new MemoryStorage());
    /// <summary>
    /// A new sanitizer on each access, all sharing _settings, so a setting saved before the call is
    /// the one it reads.
    /// </summary>
    private NumberSanitizerImpl Sanitizer => new(_settings, new Constants());

    /// <summary>
    /// Digits, '+', '#' and '*' survive while spaces, brackets and letters go: "+1 (555) 12#*x"
    /// becomes "+155512#*". Empty input stays empty.
    /// </summary>
    [Theory]
    [InlineData("+1 (555) 12#*x", "+155512#*")]
    [InlineData("123456789012345678901234", "12345678901234567890")]
    [InlineData("", "")]
    public void SanitizeInputKeepsDialableSymbolsWithinTheLimit(string input, string expected)
        => Assert.Equal(expected, Sanitizer.SanitizeInput(input));

    /// <summary>
    /// Contact numbers keep spaces, brackets and '-', collapse repeated spaces, are trimmed, and
    /// lose any '+' after the first character: "12+3" becomes "123".
    /// </summary>
    [Theory]
    [InlineData(" +1 (555) 12+3", "+1 (555) 123")]
    [InlineData("555  12-3x", "555 12-3")]
    [InlineData("   ", "")]
    public void SanitizeContactNumberKeepsOnlyALeadingPlus(string input, string expected)
        => Assert.Equal(expected, Sanitizer.SanitizeContactNumber(input));

    /// <summary>
    /// "+1-23" has only three digits and fails, and a single letter fails the whole number.
    /// </summary>
    [Theory]
    [InlineData("+1 (555) 123", true)]
    [InlineData("+1-23", false)]
    [InlineData("12a4", false)]
    [InlineData("", false)]
    public void PhoneNumberNeedsFourDigitsOfAllowedSymbols(string input, bool valid)
        => Assert.Equal(valid, Sanitizer.IsValidPhoneNumber(input));

    /// <summary>
    /// One leading '+' is allowed and a second one fails; three digits are too few, and 21 digits
    /// fail as well.
    /// </summary>
    [Theory]
    [InlineData("+1 234", true)]
    [InlineData("++1234", false)]
    [InlineData("123", false)]
    [InlineData("123456789012345678901", false)]
    public void ContactNumberAllowsOneLeadingPlus(string input, bool valid)
        => Assert.Equal(valid, Sanitizer.IsValidContactNumber(input));

    /// <summary>
    /// Null means the number fits, with spaces, brackets and '-' allowed; a 0 right after '+' is
    /// Invalid, and 16 digits after '+' is TooLong.
    /// </summary>
    [Theory]
    [InlineData("+1 (555) 123-4567", null)]
    [InlineData("+0123", NumberValidationError.Invalid)]
    [InlineData("+1234567890123456", NumberValidationError.TooLong)]
    public void E164PatternReportsWhyANumberFails(string input, NumberValidationError? expected)
        => Assert.Equal(expected, Sanitizer.IsE164Pattern(input));

    /// <summary>
    /// On success the number comes back without separators; on any error the number is null.
    /// "1+234" is Invalid because '+' may only come first, and 17 digits are TooLong.
    /// </summary>
    [Theory]
    [InlineData("+44 1223 344553", null, "+441223344553")]
    [InlineData("12", NumberValidationError.Invalid, null)]
    [InlineData("1+234", NumberValidationError.Invalid, null)]
    [InlineData("12345678901234567", NumberValidationError.TooLong, null)]
    public void ValidateAndSanitizeGivesTheStrippedNumberOnlyOnSuccess(string input, NumberValidationError? error, string number)
    {
        var (validationError, sanitizedNumber) = Sanitizer.ValidateAndSanitizeNumberOnSuccess(input);
        Assert.Equal(error, validationError);
        Assert.Equal(number, sanitizedNumber);
    }

    /// <summary>
    /// Length is counted on the raw input: "+44 (0) 1223 3445" has 17 characters, including spaces
    /// and brackets, and is TooLong, while the 13-character "+44 1223-3445" passes and comes back
    /// stripped.
    /// </summary>
    [Theory]
    [InlineData("+44 (0) 1223 3445", NumberValidationError.TooLong, null)]
    [InlineData("+44 1223-3445", null, "+4412233445")]
    [InlineData("1+234", NumberValidationError.Invalid, null)]
    public void CanSendSmsCountsTheRawInputLength(string input, NumberValidationError? error, string number)
        => Assert.Equal((error, number), Sanitizer.CanSendSms(input));

    /// <summary>
    /// The plus is replaced only when the setting is on and only when it leads; the replacement is
    /// set to "011" so it differs from the descriptor's "00".
    /// </summary>
    [Theory]
    [InlineData(false, "+4912", "+4912")]
    [InlineData(true, "+4912", "0114912")]
    [InlineData(true, "4912", "4912")]
    public async Task ReplacePlusFollowsTheDialSetting(bool enabled, string number, string expected)
    {
        await _settings.Save(new BoolSettingDescriptor("app.dial.replace_plus_enabled", false), enabled);
        await _settings.Save(new StringSettingDescriptor("app.dial.replace_plus_with", "00"), "011");
        Assert.Equal(expected, await Sanitizer.ReplacePlus(number));
    }
}
