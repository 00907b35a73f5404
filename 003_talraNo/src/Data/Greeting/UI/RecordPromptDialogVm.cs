/*
 * Drives a dialog that records an audio prompt, plays it back and uploads it under the active
 * profile. Wizard steps from PromptWizardVm start and stop the audio capturer and trigger the
 * upload. Capturer status updates feed playback, a running timer and error text. Each capture stop
 * sets up one upload that waits for the Upload step, reads the active profile guid once and
 * reports success or failure on CloseDialogStream. Failures from file loading and uploading go
 * through a shared error subject that both the error message and the next-step flag listen to.
 */
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive;
using System.Reactive.Concurrency;
using _talraNo.Controls;
using _talraNo.Data.Profiles;
using _talraNo.Data.Util.ReactiveUI;
using _talraNo.Data.Util;
using _talraNo.Platform;
using ReactiveUI.Fody.Helpers;
using ReactiveUI.Validation.Extensions;
using ReactiveUI;
using System;
using System.Globalization;
using System.Reactive.Disposables;
using Windows.Media.Core;
using Windows.Media.Playback;
using Windows.Storage;

namespace _talraNo.Data.Greeting.UI;

public class RecordPromptDialogVm : BaseReactiveActivatableVm
{
    public IObservable<bool> CloseDialogStream { get; }
    public readonly FileNameValidationVm FileValidationVm;
    private readonly IPromptUploadService _promptUploadService;
    private readonly IProfileRegistry _profileRegistry;
    private readonly ILocalizationService _localizationService;
    private readonly IObservable<IAudioCapturerState> _capturerStatusStream;
    private readonly IObservable<IAudioCapturerState.Stop> _captureFinishedStream;
    private readonly IObservable<Unit> _uploadRecordStream;
    private readonly IObservable<Unit> _stopRecordStream;
    private readonly IObservable<Unit> _startRecordStream;
    private readonly IObservable<string> _errorMessageStream;
    private readonly IObservable<bool> _isNextStepAvailableStream;
    public readonly PromptWizardVm PromptWizardVm;
    /// <summary>
    /// Created once per instance, so errors pushed here reach the error message and next-step
    /// streams across activations.
    /// </summary>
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
        PromptWizardVm promptWizardVm) : base(schedulerProvider, loggerFactory.Get<RecordPromptDialogVm>(), asserts)
    {
        _promptUploadService = promptUploadService;
        _profileRegistry = profileRegistry;
        _localizationService = localizationService;
        FileValidationVm = fileNameValidationVm;
        PromptWizardVm = promptWizardVm;
        this.CoActivate(FileValidationVm);
        this.CoActivate(PromptWizardVm);

        // A repeated step value does not fire a trigger again. Replay(1).RefCount() lets the three
        // trigger streams share one wizard subscription and gives each late subscriber the current
        // step.
        var nextStepStream = promptWizardVm
            .NextStep
            .DistinctUntilChanged()
            .Replay(1)
            .RefCount();
        _startRecordStream = TriggerStreamOn(nextStepStream, PromptRecordStep.Record);
        _stopRecordStream = TriggerStreamOn(nextStepStream, PromptRecordStep.Listen);
        _uploadRecordStream = TriggerStreamOn(nextStepStream, PromptRecordStep.Upload);

        // The last status is replayed, so every status consumer shares one capturer subscription
        // and a new subscriber sees the current state at once.
        _capturerStatusStream = audioCapturer
            .CapturerStatus
            .ObserveOn(schedulerProvider.Main)
            .Replay(1)
            .RefCount();
        _captureFinishedStream = _capturerStatusStream.Where(status => status is IAudioCapturerState.Stop).Cast<IAudioCapturerState.Stop>();

        CloseDialogStream = CreateUploadAndSaveStream();
        _errorMessageStream = CreateErrorMessageStream();
        _isNextStepAvailableStream = CreateNextStepAvailableStream();
        this.WhenActivated(subscriptions =>
            {
                // For each Stop, loads the recorded file on the main scheduler and wraps it in a
                // playback item, with SwitchMap moving to the newest Stop. A load failure goes to
                // _errorSubject and becomes null, which clears RecordingPath.
                _captureFinishedStream
                    .SwitchMap(stopStatus => Observable
                        .FromAsync(
                            () => StorageFile.GetFileFromPathAsync(stopStatus.filePath).AsTask(),
                            new TaskObservationOptions(SchedulerProvider.Main, false))
                        .OnErrorReturnItem(
                            null,
                            e =>
                            {
                                _errorSubject.OnNext(e);
                                Logger.Error(e, "Failed to play a prompt");
                            }))
                    .Select(file => file == null ? null : MediaSource.CreateFromStorageFile(file))
                    .Select(source => source == null ? null : new MediaPlaybackItem(source))
                    .ToPropertySollavex(this, vm => vm.RecordingPath)
                    .DisposeWith(subscriptions);

                // Each Recording status restarts a one-second timer from zero. Tick n becomes n
                // seconds in mm:ss, so tick 75 shows 01:15.
                _capturerStatusStream
                    .Where(status => status is IAudioCapturerState.Recording)
                    .SwitchMap(_ => Observable.Timer(TimeSpan.Zero, TimeSpan.FromSeconds(1), SchedulerProvider.Main))
                    .Select(TimeSpan.FromSeconds)
                    .Select(static timeSpan => timeSpan.ToString("mm\\:ss", CultureInfo.InvariantCulture))
                    .ToPropertySollavex(this, vm => vm.RecordingTime)
                    .DisposeWith(subscriptions);

                // Because steps are de-duplicated, going Record, Listen, Record starts capture
                // twice, but two Record values in a row start it only once.
                _stopRecordStream
                    .Do(_ => audioCapturer.Stop())
                    .Subscribe()
                    .DisposeWith(subscriptions);

                _startRecordStream
                    .Do(_ => audioCapturer.Start())
                    .Subscribe()
                    .DisposeWith(subscriptions);

                _errorMessageStream
                    .ToPropertySollavex(this, vm => vm.ErrorMessage)
                    .DisposeWith(subscriptions);

                _isNextStepAvailableStream
                    .ToPropertySollavex(this, vm => vm.IsNextStepAvailable)
                    .DisposeWith(subscriptions);
            }
        );
    }

    private static IObservable<Unit> TriggerStreamOn(IObservable<PromptRecordStep> nextStepStream, PromptRecordStep promptRecordStep)
    {
        return nextStepStream
            .Where(step => step == promptRecordStep)
            .SelectUnit();
    }

    /// <summary>
    /// Each capture stop replaces any pending upload with one for the new file, so only the latest
    /// recording is uploaded. The last result is replayed to late subscribers.
    /// </summary>
    private IObservable<bool> CreateUploadAndSaveStream()
    {
        return _captureFinishedStream
            .SwitchMap(OnAudioCapturerStop)
            .Replay(1)
            .RefCount();
    }

    /// <summary>
    /// Waits for the first Upload step, then reads the profile guid once. Since the step stream
    /// replays its last value, a Stop that arrives while the wizard is already on Upload uploads at
    /// once.
    /// </summary>
    private IObservable<bool> OnAudioCapturerStop(IAudioCapturerState.Stop stopStatus)
    {
        return _uploadRecordStream
            .Take(1)
            .SwitchMap(_ => _profileRegistry
                .GetActiveProfileGuidStream()
                .Take(1)
                .SwitchMap(OnActiveProfileGuid)
            );

        IObservable<bool> OnActiveProfileGuid(string guid)
        {
            // An empty file name is thrown inside the selector rather than turned into false or
            // passed to _errorSubject.
            if (string.IsNullOrEmpty(FileValidationVm.FileName))
            {
                throw new ArgumentException("FileName is empty");
            }

            // No active profile yields false with no upload and no error message.
            if (string.IsNullOrEmpty(guid))
            {
                return Observable.Return(false);
            }

            // Every value from the upload maps to true. A failure is logged, shown through
            // _errorSubject and mapped to false.
            return _promptUploadService
                .CreateUploadAndSaveStream(guid, stopStatus.filePath, FileValidationVm.FileName)
                .Select(static _ => true)
                .OnErrorReturnItem(
                    false,
                    e =>
                    {
                        _errorSubject.OnNext(e);
                        Logger.Error(e, "Failed to upload a file");
                    });
        }
    }

    private IObservable<string> CreateErrorMessageStream()
    {
        // Capturer errors and subject exceptions share one mapping. UnauthorizedAccessException
        // gets the microphone permission text, and any other exception gets its localized error
        // text.
        return _capturerStatusStream
            .Where(status => status is IAudioCapturerState.Error)
            .Cast<IAudioCapturerState.Error>()
            .Select(static x => x.ex)
            .Merge(_errorSubject)
            .Select(ex => ex is UnauthorizedAccessException
                ? _localizationService.GetString("t_NeedsPermissionMicrophone/Text")
                : _localizationService.GetErrorText(ex))
            .ObserveOn(SchedulerProvider.Main);
    }

    private IObservable<bool> CreateNextStepAvailableStream()
    {
        // The error part starts true and afterwards only emits false, so after the first capturer
        // or upload error the next step stays unavailable even with a valid file name.
        // CombineLatest emits nothing until IsValid() has produced a value.
        return _capturerStatusStream
            .Where(status => status is IAudioCapturerState.Error)
            .Select(_ => false)
            .Merge(_errorSubject.Select(_ => false))
            .StartWith(true)
            .CombineLatest(
                FileValidationVm.IsValid(),
                (hasNoErrors, isValid) => hasNoErrors && isValid)
            .ObserveOn(SchedulerProvider.Main);
    }

    /// <summary>
    /// These are filled by the streams bound with ToPropertySollavex during activation.
    /// </summary>
    [ObservableAsProperty]
    public bool IsNextStepAvailable { get; }
    [ObservableAsProperty]
    public string RecordingTime { get; }
    [ObservableAsProperty]
    public MediaPlaybackItem RecordingPath { get; }
    [ObservableAsProperty]
    public string ErrorMessage { get; }
}
