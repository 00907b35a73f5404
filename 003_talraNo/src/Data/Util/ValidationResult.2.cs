namespace _talraNo.Data.Util;

public record struct ValidationResult(bool IsSuccess, string? ValidationMessage = null)
{
    /// <summary>
    /// Derived from IsSuccess, so the two flags cannot disagree.
    /// </summary>
    public readonly bool IsFailure => !IsSuccess;

    public static ValidationResult Success() => new ValidationResult(true, null);

    public static ValidationResult Failure(string? validationMessage = null) => new ValidationResult(false, validationMessage);
}
