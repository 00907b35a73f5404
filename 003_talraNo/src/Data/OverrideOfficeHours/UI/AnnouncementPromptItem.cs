using System.Collections.Immutable;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using _talraNo.Controls.Selectors;
using _talraNo.Data.FileManager;
using _talraNo.Data.Util;
using _talraNo.Data.Util.DebugTools;
using ReactiveUI.Fody.Helpers;

namespace _talraNo.Data.OverrideOfficeHours.UI;

public class AnnouncementPromptItem : DynamicSelectorItem
{
    private readonly InstanceCounter<AnnouncementPromptItem> _counter = new();
    private readonly CompositeDisposable _subscriptions = new CompositeDisposable();
    [ObservableAsProperty]public DownloadFileStatus FileStatus { get; } = DownloadFileStatus.ReadyForDownloading;

    public CustomPromptFile File { get; }

    public AnnouncementPromptItem(ISchedulerProvider schedulerProvider, CustomPromptFile file, 
        IObservable<ImmutableDictionary<CustomPromptFile, DownloadFileStatus>> filesDownloadedStream,
        bool isSelected) : base(file.FileName, isSelected)
    {
        File = file;
        // A file missing from the dictionary reads as ReadyForDownloading, so a status is shown
        // before any download starts; updates are marshalled to the main scheduler because
        // FileStatus is bound to the UI.
        filesDownloadedStream.Select(downloadedFiles => downloadedFiles.TryGetValue(file, out var status) ?
            status : DownloadFileStatus.ReadyForDownloading).ObserveOn(schedulerProvider.Main)
            .ToPropertyEx(this, vm => vm.FileStatus, DownloadFileStatus.ReadyForDownloading).DisposeWith(_subscriptions);

        // The counter is released together with the status subscription, so one Dispose call ends
        // both.
        _counter.DisposeWith(_subscriptions);
    }

    /// <summary>
    /// Only this call ends the status subscription; an item that is never disposed keeps following
    /// the stream.
    /// </summary>
    public void Dispose()
    {
        _subscriptions.Dispose();
    }
}
