namespace _talraNo.Data.Monitoring;

/// <summary>
/// Represents a call quality report.
/// </summary>
/// <param name="Summary">The summary of the report.</param>
/// <param name="Score">The score of the report.</param>
public record CallQualityReport(string Summary, string Score);
