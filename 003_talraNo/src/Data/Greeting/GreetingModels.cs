using JetBrains.Annotations;

namespace _talraNo.Data.Greeting;

[PublicAPI]
public record GreetingFile(string FileName, bool IsDefault = false)
{
    /// <summary>
    /// The default greeting has an empty name; IsDefault distinguishes it from named files.
    /// </summary>
    public static GreetingFile CreateDefault() => new(string.Empty, IsDefault: true);
}

[PublicAPI]
public record Greetings(string Available, string Away, string Custom1, string Custom2, string Default, string OutOfOffice);
