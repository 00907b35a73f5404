using System;
using System.Collections.Immutable;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using _talraNo.Controls.Selectors;
using _talraNo.Data.FileManager;
using _talraNo.Data.Util;
using _talraNo.Data.Util.DebugTools;
using JetBrains.Annotations;
using ReactiveUI.Fody.Helpers;

namespace _talraNo.Data.Greeting;

[PublicAPI]
public sealed class GreetingItem : DynamicSelectorItem, IDisposable
{
    /// <summary>
    /// Lives as long as the item and is released with the subscriptions.
    /// </summary>
    private readonly InstanceCounter<GreetingItem> _counter = new();
    private readonly CompositeDisposable _subscriptions = new();

    public GreetingFile File { get; }

    public GreetingItem(
        ISchedulerProvider schedulerProvider,
        GreetingFile file,
        bool isSelected,
        IObservable<ImmutableDictionary<GreetingFile, DownloadFileStatus>> filesDownloadedStream)
        : base(file.FileName, isSelected)
    {
        File = file;

        filesDownloadedStream
            .Select(downloadedFiles =>
            {
                // Files absent from the dictionary are shown as ready for downloading, so a new
                // file needs no entry.
                return downloadedFiles.TryGetValue(file, out DownloadFileStatus status) ? status : DownloadFileStatus.ReadyForDownloading;
            })
            .ObserveOn(schedulerProvider.Main)
            .ToPropertyEx(this, vm => vm.FileStatus)
            .DisposeWith(_subscriptions);

        _counter.DisposeWith(_subscriptions);
    }

    [ObservableAsProperty]
    public DownloadFileStatus FileStatus { get; }

    /// <summary>
    /// Disposing stops tracking download state for this file and releases the counter.
    /// </summary>
    public void Dispose()
    {
        _subscriptions.Dispose();
    }
}
