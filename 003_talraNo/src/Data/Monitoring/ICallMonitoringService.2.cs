using System;
using _talraNo.Data.Util.Wrappers;

namespace _talraNo.Data.Monitoring
{
    public interface ICallMonitoringService
    {
        IObservable<QualityMonitoringStatus> CreateMonitoringEnabledStream(string profileGuid);
        /// <summary>
        /// The period is nullable; null is passed through as the monitoring period.
        /// </summary>
        IObservable<OperationResult> SetMonitoring(string profileGuid, TimeSpan? period);
        /// <summary>
        /// A report is fetched by call history record id.
        /// </summary>
        IObservable<OperationResult<CallQualityReport>> GetReport(string profileGuid, int callHistoryRecordId);
    }

    /// <summary>
    /// Unknown is the default until a state is known.
    /// </summary>
    public enum QualityMonitoringStatus
    {
        Unknown,
        Disabled,
        Enabled
    }
}
