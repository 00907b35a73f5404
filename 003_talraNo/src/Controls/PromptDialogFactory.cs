using _talraNo.Data.Greeting;
using _talraNo.Data.Greeting.UI;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.OverrideOfficeHours;
using _talraNo.Data.Profiles;
using _talraNo.Data.Util;
using _talraNo.Platform;
using System.Reactive.Disposables;

namespace _talraNo.Controls;

public interface IPromptDialogFactory
{
    RecordPromptDialogVm CreateGreetingDialogVm(GreetingProfileType profileType);

    CallPromptDialogVm CreateGreetingCallPromptDialogVm(GreetingProfileType profileType);

    RecordPromptDialogVm CreateOverrideOfficeHoursDialogVm();

    CallPromptDialogVm CreateOverrideOfficeHoursCallPromptDialogVm();
}

/// <summary>
/// Every view model it creates is tied to this factory's lifetime and is disposed only when the
/// factory is disposed. Callers must not expect one to be released earlier.
/// </summary>
public sealed class PromptDialogFactory : IPromptDialogFactory, IDisposable
{
    private readonly CompositeDisposable _disposables;

    private readonly ISchedulerProvider _schedulerProvider;
    private readonly ILocalizationService _localizationService;
    private readonly ILoggerFactory _loggerFactory;
    private readonly IAsserts _asserts;
    private readonly IAudioCapturer _audioCapturer;
    private readonly IGreetingService _greetingService;
    private readonly IProfileRegistry _profileRegistry;
    private readonly IMyPhoneManager _myPhoneManager;
    private readonly IOverrideOfficeHoursService _overrideOfficeHoursService;
    private readonly PromptWizardVm _promptWizardVm;

    public PromptDialogFactory(
        ISchedulerProvider _schedulerProvider,
        ILocalizationService _localizationService,
        ILoggerFactory _loggerFactory,
        IAsserts _asserts,
        IAudioCapturer _audioCapturer,
        IGreetingService _greetingService,
        IProfileRegistry _profileRegistry,
        IMyPhoneManager _myPhoneManager,
        IOverrideOfficeHoursService _overrideOfficeHoursService,
        PromptWizardVm _promptWizardVm)
    {
        this._schedulerProvider = _schedulerProvider;
        this._localizationService = _localizationService;
        this._loggerFactory = _loggerFactory;
        this._asserts = _asserts;
        this._audioCapturer = _audioCapturer;
        this._greetingService = _greetingService;
        this._profileRegistry = _profileRegistry;
        this._myPhoneManager = _myPhoneManager;
        this._overrideOfficeHoursService = _overrideOfficeHoursService;
        this._promptWizardVm = _promptWizardVm;

        // Created last so that each method can register what it creates here.
        _disposables = new CompositeDisposable();
    }

    public RecordPromptDialogVm CreateGreetingDialogVm(GreetingProfileType profileType)
    {
        // A new upload service is made on every call, so dialogs never share upload state.
        IPromptUploadService myPhonePromptUploadService = CreatePromptUploadGreetingService(profileType);

        // The validation view model receives the same upload service as the dialog, so file names
        // are checked against the target they are uploaded to.
        return new RecordPromptDialogVm(_schedulerProvider, _localizationService, _loggerFactory, _asserts, _audioCapturer, myPhonePromptUploadService, _profileRegistry, CreateFileNameValidationVm(myPhonePromptUploadService), _promptWizardVm)
            .DisposeWith(_disposables);
    }

    public CallPromptDialogVm CreateGreetingCallPromptDialogVm(GreetingProfileType profileType)
    {
        IPromptUploadService myPhonePromptUploadService = CreatePromptUploadGreetingService(profileType);

        // This dialog uses the greeting service directly. The upload service only feeds file-name
        // validation.
        return new CallPromptDialogVm(_schedulerProvider, _loggerFactory, _asserts, _greetingService, _profileRegistry, _localizationService, CreateFileNameValidationVm(myPhonePromptUploadService))
            .DisposeWith(_disposables);
    }

    public RecordPromptDialogVm CreateOverrideOfficeHoursDialogVm()
    {
        // Office-hours prompts use their own upload service and take no profile type.
        IPromptUploadService myPhonePromptUploadService = new PromptUploadOverrideOfficeHoursService(_overrideOfficeHoursService);

        return new RecordPromptDialogVm(_schedulerProvider, _localizationService, _loggerFactory, _asserts, _audioCapturer, myPhonePromptUploadService, _profileRegistry, CreateFileNameValidationVm(myPhonePromptUploadService), _promptWizardVm)
            .DisposeWith(_disposables);
    }

    public CallPromptDialogVm CreateOverrideOfficeHoursCallPromptDialogVm()
    {
        IPromptUploadService myPhonePromptUploadService = new PromptUploadOverrideOfficeHoursService(_overrideOfficeHoursService);

        // The office-hours service is passed here in the same position the greeting service takes
        // in the greeting call dialog.
        return new CallPromptDialogVm(_schedulerProvider, _loggerFactory, _asserts, _overrideOfficeHoursService, _profileRegistry, _localizationService, CreateFileNameValidationVm(myPhonePromptUploadService))
            .DisposeWith(_disposables);
    }

    private PromptUploadGreetingService CreatePromptUploadGreetingService(GreetingProfileType profileType)
    {
        return new PromptUploadGreetingService(_greetingService, profileType);
    }

    private FileNameValidationVm CreateFileNameValidationVm(IPromptUploadService uploadService)
    {
        // Registered separately from its dialog, so it is disposed together with the factory.
        return new FileNameValidationVm(_schedulerProvider, uploadService, _myPhoneManager, _loggerFactory, _profileRegistry, _asserts, _localizationService)
            .DisposeWith(_disposables);
    }

    public void Dispose()
    {
        _disposables.Dispose();
    }
}
