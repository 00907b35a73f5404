/*
 * Number sanitizing and validation contract for dialing and SMS, with SMS length bounds of 4 to 16
 * held as interface constants. Errors come as a nullable NumberValidationError, either Invalid or
 * TooLong.
 */
namespace _talraNo.Data.Dialer;

public interface INumberSanitizer
{
    public const int MaxSmsNumberLength = 16;
    public const int MinSmsNumberLength = 4;
    string SanitizeInput(string text);
    string SanitizeNumber(string text);

    NumberValidationError? IsE164Pattern(string text);
    bool IsValidPhoneNumber(string text);

    IObservable<string> ReplacePlus(string number);
    string CanSendSmsWithoutCorrection(string number);
    (NumberValidationError?, string) CanSendSms(string number);
    string StripNonDigitsExceptPlus(string number);
}

public enum NumberValidationError
{
    Invalid,
    TooLong
}
