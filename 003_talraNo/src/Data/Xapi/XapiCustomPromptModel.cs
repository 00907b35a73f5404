using System.Text.Json.Serialization;

namespace _talraNo.Data.Xapi;

/// <summary>
/// Property names match the server's JSON exactly. The string fields default to empty so that
/// missing fields never give null.
/// </summary>
public class XapiCustomPromptModel
{
    [JsonPropertyName("CanBeDeleted")]
    public bool CanBeDeleted { get; set; }

    [JsonPropertyName("DisplayName")]
    public string DisplayName { get; set; } = string.Empty;

    [JsonPropertyName("FileLink")]
    public string FileLink { get; set; } = string.Empty;

    [JsonPropertyName("Filename")]
    public string Filename { get; set; } = string.Empty;

    [JsonPropertyName("PromptType")]
    public string PromptType { get; set; } = string.Empty;
}
