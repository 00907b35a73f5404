/*
 * Exposes one recording file's download status as bindable properties. The constructor subscribes
 * Status to the file manager's status stream for the given profile, recording id and start date.
 * Unsuccessful results fall back to ReadyForDownloading. Three flags are then derived from Status,
 * each true for one status value. Dispose ends the status subscription.
 */
using System;
using System.Reactive.Linq;
using _talraNo.Data.Util.Wrappers;
using DynamicData.Binding;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace _talraNo.Data.Recordings.UI;

public sealed class RecordingFileVm : ReactiveObject, IDisposable
{
    private readonly IDisposable? _disposableStream;
    private readonly IRecordingFileManager _recordingFileManager;

    [ObservableAsProperty] public RecordingFileStatus Status { get; }
    [ObservableAsProperty] public bool IsReadyForDownloading { get; }
    [ObservableAsProperty] public bool IsDownloading { get; }
    [ObservableAsProperty] public bool IsDownloaded { get; }

    public RecordingFileVm(RecordingProfileInfo profileInfo, int recordingId,
        DateTime recordingStartDate, IRecordingFileManager recordingFileManager)
    {
        _recordingFileManager = recordingFileManager;

        ArgumentNullException.ThrowIfNull(profileInfo);
        ArgumentNullException.ThrowIfNull(recordingFileManager);

        _disposableStream = ObserveFileStatus(profileInfo, recordingId, recordingStartDate);
        ReflectStatusChanges();
    }

    public void Dispose()
    {
        _disposableStream?.Dispose();
    }

    /// <summary>
    /// The subscription returned by ToPropertyEx is kept in _disposableStream so Dispose can stop
    /// listening to the file manager.
    /// </summary>
    private IDisposable? ObserveFileStatus(RecordingProfileInfo profileInfo, int recordingId, DateTime recordingStartDate)
    {
        return _recordingFileManager
            .GetFileStatusStream(new RecordingDownloadRequest(profileInfo, recordingId, recordingStartDate))
            .UnwrapSuccessfulOrDefault(RecordingFileStatus.ReadyForDownloading)
            .ToPropertyEx(this, file => file.Status);
    }

    /// <summary>
    /// At most one flag is true at a time, since each compares Status to a different value. If
    /// Status holds any other value, all three flags are false.
    /// </summary>
    private void ReflectStatusChanges()
    {
        this.WhenValueChanged(file => file.Status)
            .Select(status => status == RecordingFileStatus.ReadyForDownloading)
            .ToPropertyEx(this, file => file.IsReadyForDownloading);
        
        this.WhenValueChanged(file => file.Status)
            .Select(status => status == RecordingFileStatus.Downloaded)
            .ToPropertyEx(this, file => file.IsDownloaded);
        
        this.WhenValueChanged(file => file.Status)
            .Select(status => status == RecordingFileStatus.Downloading)
            .ToPropertyEx(this, file => file.IsDownloading);
    }
}
