using System;

namespace _talraNo.Data.Monitoring
{
    /// <summary>
    /// Disposable, so the owner must dispose it to end the status stream.
    /// </summary>
    public interface ICallMonitoringRepository : IDisposable
    {
        IObservable<QualityMonitoringStatus> StatusStream { get; }
    }
}
