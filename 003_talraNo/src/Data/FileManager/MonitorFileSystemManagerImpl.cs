using _talraNo.Data.Util;
using DynamicData;
using System.Reactive.Linq;

namespace _talraNo.Data.FileManager;

/// <summary>
/// Keeps one shared watcher for the most recent folder; asking for another folder replaces it.
/// </summary>
public class MonitorFileSystemManagerImpl : IMonitorFileSystemManager
{
    private ISchedulerProvider _schedulers;
    private (string dirPath, IObservable<IObservableCache<string, string>>)? _monitor;

    public MonitorFileSystemManagerImpl(ISchedulerProvider _schedulerProvider)
    {
        _schedulers = _schedulerProvider;
    }

    public IObservable<IChangeSet<string, string>> GetMonitorStream(string dirPath)
    {
        return Observable.Defer(() =>
        {
            // Defer runs this check at subscribe time, so a new folder is only picked up when a
            // new subscriber arrives.
            if (_monitor == null || _monitor.Value.dirPath != dirPath)
            {
                // Replay(1).RefCount() lets every subscriber share one watcher, gives late
                // subscribers the latest cache, and stops the watcher once the last one
                // unsubscribes.
                _monitor = (dirPath, FileUtils.GetDirObserver(dirPath, _schedulers.Main).Replay(1).RefCount());
            }

            // Switch moves to each new cache's change set and drops the previous one.
            return _monitor.Value.Item2.Select(x => x.Connect()).Switch();
        });
    }
}
