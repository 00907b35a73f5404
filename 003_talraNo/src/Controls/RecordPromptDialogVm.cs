using System;
using System.Globalization;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Windows.Media.Core;
using Windows.Media.Playback;
using Windows.Storage;
using _talraNo.Data.Greeting.UI;
using _talraNo.Data.Profiles;
using _talraNo.Data.Util;
using _talraNo.Data.Util.ReactiveUI;
using _talraNo.Platform;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using ReactiveUI.Validation.Extensions;

namespace _talraNo.Controls;

/// <summary>
///     RecordPromptDialogVm class combining widely used Greeting UI VMs and audio capturing presentation separately
///     FileNameValidationVm handles name validation
///     PromptWizardVm follow the recording/listening/uploading
///     IAudioCapturer manages recording
///     Such integration is required to wait activation of all dependent components and combine the work.
/// </summary>
public class RecordPromptDialogVm : BaseReactiveActivatableVm
{
    private readonly IPromptUploadService _recordPromptUploadService;
    private readonly ILocalizationService _localizationService;
    private readonly IProfileRegistry _profileRegistry;

    private readonly IObservable<IAudioCapturerState> _capturerStatusStream;
    private readonly IObservable<IAudioCapturerState.Stop> _captureFinishedStream;
    private readonly IObservable<Unit> _uploadRecordStream;
    private readonly IObservable<Unit> _stopRecordStream;
    private readonly IObservable<Unit> _startRecordStream;
    private readonly IObservable<string> _errorMessageStream;
    private readonly IObservable<bool> _isNextStepAvailableStream;

    public readonly FileNameValidationVm FileValidationVm;
    public readonly PromptWizardVm PromptWizardVm;

    private readonly Subject<Exception> _errorSubject = new();

    public RecordPromptDialogVm(
        ISchedulerProvider schedulerProvider,
        ILocalizationService localizationService,
        ILoggerFactory loggerFactory,
        IAsserts asserts,
        IAudioCapturer audioCapturer,
        IPromptUploadService promptUploadService,
        IProfileRegistry profileRegistry,
        FileNameValidationVm fileNameValidationVm,
        PromptWizardVm promptWizardVm
    ) : base(schedulerProvider, loggerFactory.Get<RecordPromptDialogVm>(), asserts)
    {
        InitInstanceCounter(this);
        _localizationService = localizationService;
        _recordPromptUploadService = promptUploadService;
        _profileRegistry = profileRegistry;
        FileValidationVm = fileNameValidationVm;
        PromptWizardVm = promptWizardVm;
        // manually register vm dependencies to the lifecycle of this vm
        this.CoActivate(FileValidationVm, PromptWizardVm);

        // DistinctUntilChanged keeps a repeated step from restarting or stopping the capturer
        // twice; Replay(1).RefCount shares one subscription among the three trigger streams, so
        // each sees the latest step.
        var nextStepStream = promptWizardVm.NextStep.DistinctUntilChanged().Replay(1).RefCount();
        _startRecordStream = TriggerStreamOn(nextStepStream, PromptRecordStep.Record);
        _stopRecordStream = TriggerStreamOn(nextStepStream, PromptRecordStep.Listen);
        _uploadRecordStream = TriggerStreamOn(nextStepStream, PromptRecordStep.Upload);

        // Capturer status is moved to the main scheduler before anything binds to it, and the
        // latest state is replayed to each late subscriber.
        _capturerStatusStream = audioCapturer.CapturerStatus
            .ObserveOn(schedulerProvider.Main)
            .Replay(1)
            .RefCount();

        _captureFinishedStream = _capturerStatusStream
            .Where(status => status is IAudioCapturerState.Stop)
            .Cast<IAudioCapturerState.Stop>();

        CloseDialogStream = CreateUploadAndSaveStream();
        _errorMessageStream = CreateErrorMessageStream();
        _isNextStepAvailableStream = CreateNextStepAvailableStream();

        this.WhenActivated(subscriptions =>
        {
            // SwitchMap drops a pending file lookup when a newer recording stops, so playback
            // always points at the latest file.
            _captureFinishedStream
                .SwitchMap(stopStatus => Observable.FromAsync(() => StorageFile.GetFileFromPathAsync(stopStatus.filePath).AsTask(),
                        new TaskObservationOptions(SchedulerProvider.Main, false))
                   .OnErrorReturnItem(null, e => {
                        _errorSubject.OnNext(e);
                        Logger.Error(e, "Failed to play a prompt"); 
                    })
                )
                .Where(file => file != null)
                .Select(MediaSource.CreateFromStorageFile)
                .Select(source => new MediaPlaybackItem(source))
                .ToPropertySollavex(this, vm => vm.RecordingPath)
                .DisposeWith(subscriptions);

            // Each Recording state restarts the timer from zero; SwitchMap disposes the previous
            // timer. Ticks are seconds, e.g. tick 75 shows "01:15".
            _capturerStatusStream
                .Where(status => status is IAudioCapturerState.Recording)
                .SwitchMap(_ => Observable.Timer(TimeSpan.Zero, TimeSpan.FromSeconds(1), scheduler: SchedulerProvider.Main))
                .Select(TimeSpan.FromSeconds)
                .Select(timeSpan => timeSpan.ToString("mm\\:ss", CultureInfo.InvariantCulture))
                .ToPropertySollavex(this, vm => vm.RecordingTime)
                .DisposeWith(subscriptions);

            // Stop is issued when the wizard enters the Listen step, Start when it enters Record.
            _stopRecordStream
                .Do(_ => audioCapturer.Stop())
                .Subscribe()
                .DisposeWith(subscriptions);

            _startRecordStream
                .Do(_ => audioCapturer.Start())
                .Subscribe()
                .DisposeWith(subscriptions);

            _errorMessageStream.ToPropertySollavex(this, vm => vm.ErrorMessage)
                .DisposeWith(subscriptions);
            _isNextStepAvailableStream.ToPropertySollavex(this, vm => vm.IsNextStepAvailable)
                .DisposeWith(subscriptions);
        });
    }

    public IObservable<bool> CloseDialogStream { get; }

    private static IObservable<Unit> TriggerStreamOn(IObservable<PromptRecordStep> nextStepStream, PromptRecordStep promptRecordStep) =>
        nextStepStream
            .Where(step => step == promptRecordStep)
            .SelectUnit();

    /// <summary>
    /// Upload waits for a finished recording, then for the first Upload step after it. A newer
    /// recording cancels a pending upload through SwitchMap.
    /// </summary>
    private IObservable<bool> CreateUploadAndSaveStream() =>
        _captureFinishedStream.SwitchMap(stopStatus =>
                _uploadRecordStream.Take(1)
                    .SwitchMap(_ =>
                        _profileRegistry.GetActiveProfileGuidStream()
                            .Take(1)
                            .SwitchMap(guid => string.IsNullOrEmpty(guid)
                                ? Observable.Return(false)
                                : _recordPromptUploadService
                                    .CreateUploadAndSaveStream(guid, stopStatus.filePath, FileValidationVm.FileName)
                                    .Select(_ => true))
                    )
            )
            .OnErrorReturnItem(false, e => {
                _errorSubject.OnNext(e);
                Logger.Error(e, "Failed to upload a file");
            })
            .Replay(1).RefCount();

    /// <summary>
    /// Capturer errors and errors pushed to the subject share one message; a denied microphone gets
    /// its own permission text.
    /// </summary>
    private IObservable<string> CreateErrorMessageStream() =>
        _capturerStatusStream
            .Where(status => status is IAudioCapturerState.Error)
            .Cast<IAudioCapturerState.Error>()
            .Select(x => x.ex)
            .Merge(_errorSubject)
            .Select(ex => ex is UnauthorizedAccessException
                ? _localizationService.GetString("t_NeedsPermissionMicrophone/Text")
                : _localizationService.GetErrorText(ex))
            .ObserveOn(SchedulerProvider.Main);

    /// <summary>
    /// Any error turns the flag false for the rest of the session, since nothing emits true again
    /// after StartWith; it also needs a valid file name.
    /// </summary>
    private IObservable<bool> CreateNextStepAvailableStream() =>
        _capturerStatusStream
            .Where(status => status is IAudioCapturerState.Error)
            .Select(_ => false)
            .Merge(_errorSubject.Select(_ => false))
            .StartWith(true)
            .CombineLatest(FileValidationVm.IsValid(), (hasNoErrors, isValid) => hasNoErrors && isValid)
            .ObserveOn(SchedulerProvider.Main);

    [ObservableAsProperty]
    public bool IsNextStepAvailable { get; }

    [ObservableAsProperty]
    public string RecordingTime { get; }

    [ObservableAsProperty]
    public MediaPlaybackItem RecordingPath { get; }

    [ObservableAsProperty]
    public string ErrorMessage { get; }
}
