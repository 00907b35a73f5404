/*
 * Phone number cleanup and checks. The Sanitize and Strip variants return new strings, and the
 * validity checks return bool or NumberValidationError. The SMS checks pair an error with a
 * sanitized number, and ReplacePlus alone returns an observable.
 */
namespace _talraNo.Data.Dialer;

using System;

/// <summary>
///     Type of number validation error.
/// </summary>
public enum NumberValidationError
{
    Invalid,
    TooLong
}

public interface INumberSanitizer
{
    /// <summary>
    /// Interface constants, read as INumberSanitizer.MaxSmsNumberLength and MinSmsNumberLength
    /// without any instance.
    /// </summary>
    public const int MaxSmsNumberLength = 16;
    public const int MinSmsNumberLength = 4;

    string SanitizeInput(string text);
    string SanitizeNumber(string text);
    string SanitizeContactNumber(string text);
    NumberValidationError? IsE164Pattern(string text);
    bool IsValidPhoneNumber(string text);
    bool IsValidExtensionNumber(string text);
    bool IsValidContactNumber(string text);
    IObservable<string> ReplacePlus(string number);

    bool CanSendSmsWithoutCorrection(string number);
    (NumberValidationError? validationError, string sanitizedNumber) ValidateAndSanitizeNumberOnSuccess(string number);
    string StripNonDigitsExceptLeadingPlus(string number);
    string StripNonDigitsExceptAllPluses(string number);
    (NumberValidationError?, string) CanSendSms(string number);
    string StripNonDigitsExceptPlus(string number);
}
