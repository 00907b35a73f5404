using _talraNo.Data.Greeting;
using _talraNo.Data.OverrideOfficeHours;

namespace _talraNo.Controls
{
    /// <summary>
    /// Display record shared by greeting files and custom prompt files; custom prompts are never
    /// marked default.
    /// </summary>
    public record PromptFile(string FileName, bool IsDefault = false)
    {
        public static PromptFile Create(GreetingFile greetingFile) =>
            new(greetingFile.FileName, greetingFile.IsDefault);

        public static PromptFile Create(CustomPromptFile promptFile) => new(promptFile.FileName);
    }
}
