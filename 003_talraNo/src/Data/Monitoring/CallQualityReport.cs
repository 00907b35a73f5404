/*
 * Holds a call quality report as a localized summary and score rating.
 */
namespace _talraNo.Data.Monitoring;

public record CallQualityReport(string Summary, string Score);
