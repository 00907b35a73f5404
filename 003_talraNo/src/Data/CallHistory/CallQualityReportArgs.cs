/*
 * Carries the profile and call-history record id for a call quality report.
 */
namespace _talraNo.Data.CallHistory;

public record CallQualityReportArgs(string ProfileGuid, int CallHistoryRecordId);
