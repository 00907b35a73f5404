/*
 * Per-profile call quality monitoring: a status stream, SetMonitoring with a nullable TimeSpan
 * period, and a report by call history record id.
 */
namespace _talraNo.Data.Monitoring;

using System;
using _talraNo.Data.Util.Wrappers;

public interface ICallMonitoringService
{
    IObservable<QualityMonitoringStatus> CreateMonitoringEnabledStream(string profileGuid);
    IObservable<OperationResult> SetMonitoring(string profileGuid, TimeSpan? period);
    IObservable<OperationResult<CallQualityReport>> GetReport(string profileGuid, int callHistoryRecordId);
}
