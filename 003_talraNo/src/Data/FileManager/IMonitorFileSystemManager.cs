/*
 * Emits string-keyed DynamicData change sets for one directory path.
 */
namespace _talraNo.Data.FileManager;

using System;
using DynamicData;

public interface IMonitorFileSystemManager
{
    IObservable<IChangeSet<string, string>> GetMonitorStream(string dirPath);
}
