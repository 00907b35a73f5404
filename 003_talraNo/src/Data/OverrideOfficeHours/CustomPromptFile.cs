namespace _talraNo.Data.OverrideOfficeHours;

/// <summary>
/// Represents a custom prompt file entity.
/// </summary>
/// <param name="FileName">The name of the file.</param>
/// <param name="DownloadLink">The link from where the file can be downloaded.</param>
/// <param name="CanBeDeleted">Whether the file can be deleted.</param>
/// <param name="IsSelected">Whether the file is selected.</param>
public record CustomPromptFile(string FileName, string DownloadLink, bool CanBeDeleted, bool IsSelected);
