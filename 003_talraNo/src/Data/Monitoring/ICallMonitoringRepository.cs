/*
 * Disposable holder of a QualityMonitoringStatus stream.
 */
namespace _talraNo.Data.Monitoring;

using System;

public interface ICallMonitoringRepository : IDisposable
{
    IObservable<QualityMonitoringStatus> StatusStream { get; }
}
