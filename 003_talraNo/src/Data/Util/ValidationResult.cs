/*
 * Holds a validation outcome, success or failure with an optional message, built through the
 * Success and Failure factories.
 */
namespace _talraNo.Data.Util;

public record struct ValidationResult(bool IsSuccess, string? ValidationMessage = null)
{
    public bool IsFailure => !IsSuccess;

    public static ValidationResult Success()
    {
        return new ValidationResult(true);
    }

    public static ValidationResult Failure(string? validationMessage = null)
    {
        return new ValidationResult(false, validationMessage);
    }
}
