/*
 * Provides file helpers: reading and deleting storage files, formatting byte counts, temporary
 * files whose lifetime is bound to an observable subscription, and directory watching that keeps a
 * DynamicData cache of file paths. WithTempFile pairs GetTempFilePath with
 * TempFileResourceRemover, and WithTempStorageFile pairs a created StorageFile with
 * StorageFileResourceRemover, so the file is removed when the subscription ends. GetDirChangeSet
 * and GetDirObserver both go through HandleDirObserver, which loads a recursive listing and then
 * applies batched ObserveFileSystem events through ApplyUpdate.
 */
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using DynamicData;
using Windows.Storage;
using Windows.Storage.Pickers;

namespace _talraNo.Data.Util;

internal static class FileUtils
{
    /// <summary>
    /// Reads the whole file as text through a StreamReader; both the reader and the stream are
    /// disposed before the task completes.
    /// </summary>
    public static async Task<string> GetContentAsync(this IStorageFile file)
    {
        await using Stream stream = await file.OpenStreamForReadAsync();
        using var reader = new StreamReader(stream);
        return await reader.ReadToEndAsync();
    }

    /// <summary>
    /// The check runs synchronously on the file's Path and returns an already completed task.
    /// </summary>
    public static Task<bool> ExistsAsync(this IStorageFile file)
    {
        return Task.FromResult(File.Exists(file.Path));
    }

    /// <summary>
    /// Deletes permanently, bypassing the recycle bin, and returns true only when the file existed
    /// and was deleted.
    /// </summary>
    public static async Task<bool> DeleteIfExistsAsync(this IStorageFile file)
    {
        if (await file.ExistsAsync())
        {
            await file.DeleteAsync(StorageDeleteOption.PermanentDelete);
            return true;
        }
        else
        {
            return false;
        }
    }

    public static string RemoveInvalidCharsFromFilename(string fileName)
    {
        // Drops each character that is invalid in a file name, so on Windows "a:b?.txt" becomes
        // "ab.txt", and an empty name stays empty.
        return string.Concat(fileName.Where(c => !Path.GetInvalidFileNameChars().Contains(c)));
    }

    public static long GetFileSize(string filePath)
    {
        // Length throws FileNotFoundException when no file exists at the path.
        var fileInfo = new FileInfo(filePath);
        return fileInfo.Length;
    }

    /// <summary>
    /// Each subscription gets its own new empty temp file, and mapper receives its path. When the
    /// subscription completes, fails or is disposed, the remover deletes the file, and delete
    /// errors go to errorHandler instead of the observer.
    /// </summary>
    public static IObservable<T> WithTempFile<T>(Func<string, IObservable<T>> mapper, Action<Exception>? errorHandler = null)
    {
        return Observable.Using(() =>
        {
            return new TempFileResourceRemover(GetTempFilePath(), errorHandler);
        }, remover => mapper(remover.File!));
    }

    public static IObservable<T> WithTempStorageFile<T>(Func<StorageFile, IObservable<T>> mapper, Action<Exception>? onError = null)
    {
        return RxExtensions.UsingOnSyncContext(  // keep OS resource (temp file) creation and cleanup on the same thread - STA COM-CTX
            async cancellationToken =>
            {
                // A collision with an existing name yields a unique name instead of failing.
                return new StorageFileResourceRemover(await ApplicationData.Current.TemporaryFolder.CreateFileAsync("tmp-" + Path.GetRandomFileName() + ".tmp", CreationCollisionOption.GenerateUniqueName), onError);
            }, (fileRemover, cancellationToken) =>
            {
                // The mapper's observable is wrapped in an already completed task.
                return Task.FromResult(mapper(fileRemover.File!));
            });
    }

    public static string GetTempFilePath()
    {
        var tmpDirPath = ApplicationData.Current.TemporaryFolder;
        // CreateNew throws IOException when the random name already exists, so the loop retries
        // with a fresh name up to 100 times.
        for (int tries = 0; tries < 100; ++tries)
        {
            var tempFile = "tmp-" + Path.GetRandomFileName() + ".tmp";
            var fullPath = Path.Combine(tmpDirPath.Path, tempFile);
            try
            {
                // The handle is closed right away, leaving an empty file that reserves the name.
                // The caller owns it and must delete it.
                using var h = File.OpenHandle(fullPath, FileMode.CreateNew, FileAccess.Write, FileShare.Read, FileOptions.None, 0);
                return fullPath;
            }
            catch (IOException)
            {
                continue;
            }
        }

        throw new IOException("Failed to create a temporary file - exceeded the max number of attempts");
    }

    public static string FormatFileSize(this long sizeInBytes)
    {
        return FormatFileSize((ulong)sizeInBytes);
    }

    public static string FormatFileSize(this ulong sizeInBytes)
    {
        // Integer division truncates and there is no unit above MB: 1536 gives "1 KB", and
        // 5,000,000 gives "4 MB".
        if (sizeInBytes < 1024)
        {
            return $"{sizeInBytes} B";
        }
        else if (sizeInBytes < 1024 * 1024)
        {
            return $"{sizeInBytes / 1024} KB";
        }
        else
        {
            return $"{sizeInBytes / (1024 * 1024)} MB";
        }
    }

    /// <summary>
    /// Publish().RefCount() shares one FileSystemWatcher among concurrent subscribers, creating it
    /// on the first subscription and disposing it after the last one leaves. An empty filter uses
    /// the watcher's default filter.
    /// </summary>
    public static IObservable<FileSystemEventArgs> ObserveFileSystem(string directoryPath, string filter = "", bool includeSubdirectories = true, NotifyFilters? notifyFilters = null, IScheduler? scheduler = null)
    {
        return Observable.Using(() =>
            {
                var fsw = string.IsNullOrEmpty(filter) ? new FileSystemWatcher(directoryPath) : new FileSystemWatcher(directoryPath, filter);
                if (notifyFilters != null)
                {
                    fsw.NotifyFilter = notifyFilters.Value;
                }
                fsw.EnableRaisingEvents = true;
                fsw.IncludeSubdirectories = includeSubdirectories;
                return fsw;
            }, (fsw) =>
            {
                if (scheduler != null)
                {
                    // RenamedEventArgs derives from FileSystemEventArgs, so renames merge into the
                    // same stream, and ApplyUpdate casts them back.
                    return Observable.Merge(
                        Observable.FromEventPattern<FileSystemEventHandler, FileSystemEventArgs>(h => fsw.Created += h, h => fsw.Created -= h, scheduler),
                        Observable.FromEventPattern<FileSystemEventHandler, FileSystemEventArgs>(h => fsw.Changed += h, h => fsw.Changed -= h, scheduler),
                        Observable.FromEventPattern<RenamedEventHandler, FileSystemEventArgs>(h => fsw.Renamed += h, h => fsw.Renamed -= h, scheduler),
                        Observable.FromEventPattern<FileSystemEventHandler, FileSystemEventArgs>(h => fsw.Deleted += h, h => fsw.Deleted -= h, scheduler))
                    .Select(ep => ep.EventArgs);
                }

                return Observable.Merge(
                        Observable.FromEventPattern<FileSystemEventHandler, FileSystemEventArgs>(h => fsw.Created += h, h => fsw.Created -= h),
                        Observable.FromEventPattern<FileSystemEventHandler, FileSystemEventArgs>(h => fsw.Changed += h, h => fsw.Changed -= h),
                        Observable.FromEventPattern<RenamedEventHandler, FileSystemEventArgs>(h => fsw.Renamed += h, h => fsw.Renamed -= h),
                        Observable.FromEventPattern<FileSystemEventHandler, FileSystemEventArgs>(h => fsw.Deleted += h, h => fsw.Deleted -= h))
                    .Select(ep => ep.EventArgs);
            }
        ).Publish().RefCount();
    }

    public static IObservable<IChangeSet<string, string>> GetDirChangeSet(string path, IScheduler scheduler)
    {
        // Each path is its own key, and disposing the change-set subscription disposes the watcher
        // subscription.
        return ObservableChangeSet.Create<string, string>(
            files => HandleDirObserver(path, scheduler, files),
            x => x);
    }

    public static IObservable<IObservableCache<string, string>> GetDirObserver(string path, IScheduler scheduler)
    {
        // The cache is emitted while still empty and is then filled, so subscribers receive it
        // before the initial listing is added.
        return Observable.Create<IObservableCache<string, string>>(emitter =>
        {
            var files = new SourceCache<string, string>(x => x);
            emitter.OnNext(files);
            return HandleDirObserver(path, scheduler, files);
        });
    }

    private static IDisposable HandleDirObserver(string path, IScheduler scheduler,
        ISourceCache<string, string> fileTracker)
    {
        // preload files from initial directory listing
        var initial = Directory.EnumerateFiles(path, "*", SearchOption.AllDirectories);
        // The listing is recursive, which matches ObserveFileSystem's default of watching
        // subdirectories.
        fileTracker.AddOrUpdate(initial);

        // Buffer also emits empty lists during quiet 100 ms windows. The Where drops them, and
        // each remaining batch is applied in one Edit, so observers receive one change set per
        // batch.
        return ObserveFileSystem(path, scheduler: scheduler)
            .Buffer(TimeSpan.FromMilliseconds(100), scheduler)   // batch for efficiency 
            .Where(args => args.Count > 0)
            .Subscribe(args =>
            {
                fileTracker.Edit(updater =>
                {
                    foreach (var arg in args)
                    {
                        ApplyUpdate(updater, arg);
                    }
                });
            });
    }

    private static void ApplyUpdate(ISourceUpdater<string, string> editor, FileSystemEventArgs arg)
    {
        // Only path membership is tracked. Renames move the key, content changes are ignored, and
        // the combined Created|Deleted value is a no-op.
        switch (arg.ChangeType)
        {
            case WatcherChangeTypes.Created:
                editor.AddOrUpdate(arg.FullPath);
                break;
            case WatcherChangeTypes.Deleted:
                editor.RemoveKey(arg.FullPath);
                break;
            case WatcherChangeTypes.Renamed:
                var rename = (RenamedEventArgs)arg;
                editor.RemoveKey(rename.OldFullPath);
                editor.AddOrUpdate(rename.FullPath);
                break;
            case WatcherChangeTypes.Created | WatcherChangeTypes.Deleted:
            case WatcherChangeTypes.Changed:
                break;
            default:
                break;
        }
    }
}

/// <summary>
/// Owns a temp file path. Dispose deletes the file if it is still present and passes any failure to
/// the callback instead of throwing.
/// </summary>
internal sealed class TempFileResourceRemover : IDisposable
{
    private readonly string? _file;
    private readonly Action<Exception>? _onRemoveError;

    public TempFileResourceRemover(string file,
        Action<Exception>? onRemoveError)
    {
        _file = file;
        _onRemoveError = onRemoveError;
    }

    public string? File => _file;

    public void Dispose()
    {
        try
        {
            if (Path.Exists(_file))
            {
                System.IO.File.Delete(_file);
            }
        }
        catch (Exception ex)
        {
            _onRemoveError?.Invoke(ex);
        }
    }
}

/// <summary>
/// Owns a StorageFile. Dispose only starts the asynchronous delete and returns before it finishes.
/// </summary>
internal sealed class StorageFileResourceRemover : IDisposable
{
    private readonly StorageFile? _file;
    private readonly Action<Exception>? _onError;

    public StorageFileResourceRemover(StorageFile file, Action<Exception>? onError)
    {
        _file = file;
        _onError = onError;
    }

    public StorageFile? File => _file;

    public void Dispose()
    {
        // StartAsync begins at once, and the empty Subscribe ignores the result. Failures inside
        // the delete reach only _onError.
        Observable.StartAsync(async () =>
        {
            try
            {
                await _file!.DeleteIfExistsAsync();
            }
            catch (Exception ex)
            {
                _onError?.Invoke(ex);
            }
        }).Subscribe();
    }
}
