using System;
using System.Linq;
using System.Text.RegularExpressions;
using _talraNo.Data.Util;

namespace _talraNo.Data.CallForwarding.UI.Helpers;

public static partial class CallForwardingValidationHelper
{
    /// <summary>
    /// Allows letters, digits and + * . _ only; at least one character is required.
    /// </summary>
    [GeneratedRegex("^[A-Za-z0-9+*._]+$")]
    private static partial Regex GetExternalNumberRegex();

    /// <summary>
    /// Empty or missing numbers and malformed ones get different messages, checked in that order.
    /// </summary>
    public static ValidationResult ValidateMyMobile(string? currentMobileNumber, ILocalizationService localizationService)
    {
        ArgumentNullException.ThrowIfNull(localizationService);

        if (currentMobileNumber.IsNullOrEmpty())
        {
            return ValidationResult.Failure(
                localizationService.GetString("t_ForwardingToEmptyMyMobile/Text"));
        }

        if (IsInvalidMobileNumber(currentMobileNumber))
        {
            return ValidationResult.Failure(
                localizationService.GetString("t_ForwardingToInvalidMyMobile/Text"));
        }

        return ValidationResult.Success();
    }

    /// <summary>
    /// A missing number fails with no message, so nothing is shown until the user types.
    /// </summary>
    public static ValidationResult ValidateExternalNumber(string? selectedNumber, ILocalizationService localizationService)
    {
        ArgumentNullException.ThrowIfNull(localizationService);

        if (selectedNumber.IsNullOrEmpty())
        {
            return ValidationResult.Failure(null);
        }

        if (IsInvalidExternalNumber(selectedNumber))
        {
            return ValidationResult.Failure(localizationService.GetString("t_InvalidDirectNumber/Text"));
        }

        return ValidationResult.Success();
    }

    /// <summary>
    /// Any non-empty extension passes; only presence is checked.
    /// </summary>
    public static ValidationResult ValidateExtension(string? extension)
    {
        if (extension.IsNullOrEmpty())
        {
            return ValidationResult.Failure(null);
        }

        return ValidationResult.Success();
    }

    /// <summary>
    /// Only spaces, hyphens and braces are rejected; every other character passes.
    /// </summary>
    private static bool IsInvalidMobileNumber(string currentMobileNumber)
    {
        return currentMobileNumber.Any(static n => n is ' ' or '-' or '{' or '}');
    }

    private static bool IsInvalidExternalNumber(string selectedNumber)
    {
        return !GetExternalNumberRegex().IsMatch(selectedNumber);
    }
}
