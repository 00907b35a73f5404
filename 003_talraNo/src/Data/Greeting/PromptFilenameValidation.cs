using System.Text.RegularExpressions;
using _talraNo.Data.Util;
using ReactiveUI.Validation.Contexts;
using ReactiveUI.Validation.States;

namespace _talraNo.Data.Greeting;

public partial class PromptFilenameValidation
{
    /// <summary>
    /// Accepts one or more characters, none of them &lt; &gt; : " / \ ? or |. An empty string
    /// fails, and so does a name made only of such characters.
    /// </summary>
    [GeneratedRegex(@"^[^<>:""\/\\?|]+$")]
    public static partial Regex ValidFileName();

    /// <summary>
    /// Required-check runs first so an empty name reports "required" rather than "invalid
    /// characters".
    /// </summary>
    public static IValidationState ValidateFileName(string? fileName, ILocalizationService locService)
    {
        if (string.IsNullOrEmpty(fileName))
        {
            return new ValidationState(
                isValid: false,
                message: locService.GetString("t_FileNameIsRequired/Text"));
        }

        if (!ValidFileName().IsMatch(fileName))
        {
            return new ValidationState(
                isValid: false,
                message: locService.GetString("t_FileNameCannotContainFollowingCharacters/Text"));
        }

        return new ValidationState(isValid: true, message: string.Empty);
    }
}
