using DynamicData;
using System;

namespace _talraNo.Data.FileManager
{
    /// <summary>
    /// Emits file changes in the folder, keyed by string.
    /// </summary>
    public interface IMonitorFileSystemManager
    {
        IObservable<IChangeSet<string, string>> GetMonitorStream(string dirPath);
    }
}
