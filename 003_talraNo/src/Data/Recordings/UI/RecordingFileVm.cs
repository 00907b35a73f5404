/*
 * Exposes the live download status of one recording file to the UI. The constructor builds a
 * download request from the profile info and recording id, then binds the file manager's status
 * stream for that request to Status. Three boolean flags are then derived from Status through
 * change notifications. Dispose ends the status subscription.
 */
using _talraNo.Data.FileManager;
using _talraNo.Data.Network.Downloads;
using _talraNo.Data.Util.Wrappers;
using DynamicData.Binding;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Serilog;
using System;
using System.Reactive.Linq;

namespace _talraNo.Data.Recordings.UI
{
    public sealed class RecordingFileVm : ReactiveObject, IDisposable
    {
        private readonly ILogger _logger;
        /// <summary>
        /// Holds the subscription that feeds Status from the file manager; Dispose releases only
        /// this one.
        /// </summary>
        private readonly IDisposable _disposableStream;
        private readonly IFileManager _recordingFileManager;
        private readonly IPathProvider _pathProvider;

        /// <inheritdoc cref="DownloadFileStatus"/>
        [ObservableAsProperty] public DownloadFileStatus Status { get; }

        /// <summary>
        /// True if the file can be downloaded.
        /// </summary>
        [ObservableAsProperty] public bool IsReadyForDownloading { get; }

        /// <summary>
        /// True if the file is being downloaded.
        /// </summary>
        [ObservableAsProperty] public bool IsDownloading { get; }

        /// <summary>
        /// True if the file has been downloaded.
        /// </summary>
        [ObservableAsProperty] public bool IsDownloaded { get; }

        public RecordingFileVm(ILogger logger, IPathProvider pathProvider, RecordingProfileInfo profileInfo, int recordingId, IFileManager recordingFileManager)
        {
            _logger = logger;
            _recordingFileManager = recordingFileManager;
            _pathProvider = pathProvider;
            ArgumentNullException.ThrowIfNull(profileInfo);
            ArgumentNullException.ThrowIfNull(recordingFileManager);

            // Runs after the fields are assigned, because ObserveFileStatus reads _pathProvider
            // and _recordingFileManager.
            _disposableStream = ObserveFileStatus(profileInfo, recordingId);

            ReflectStatusChanges();
        }

        public void Dispose()
        {
            _disposableStream?.Dispose();
        }

        private IDisposable ObserveFileStatus(RecordingProfileInfo profileInfo, int recordingId)
        {
            var downloadRequest = RecordingDownloadRequest.Create(profileInfo, recordingId, _pathProvider);
            // Status follows the manager's stream for this request. The error callback logs with
            // the recording id, and ReadyForDownloading is given as the fallback status.
            return _recordingFileManager
                .GetFileStatusStream(downloadRequest)
                .UnwrapSuccessfulOrDefault(
                    ex => _logger.Error(ex, "Failed to download recording with ID = {Id}.", recordingId),
                    DownloadFileStatus.ReadyForDownloading
                ).ToPropertyEx(this, file => file.Status);
        }

        /// <summary>
        /// Each flag compares Status with one enum value. For example, Status Downloading sets
        /// IsDownloading to true and the other two flags to false.
        /// </summary>
        private void ReflectStatusChanges()
        {
            this.WhenValueChanged(file => file.Status)
                .Select(status => status == DownloadFileStatus.ReadyForDownloading)
                .ToPropertyEx(this, file => file.IsReadyForDownloading);
            this.WhenValueChanged(file => file.Status)
                .Select(status => status == DownloadFileStatus.Downloaded)
                .ToPropertyEx(this, file => file.IsDownloaded);
            this.WhenValueChanged(file => file.Status)
                .Select(status => status == DownloadFileStatus.Downloading)
                .ToPropertyEx(this, file => file.IsDownloading);
        }
    }
}
