using _talraNo.Data.Contacts;
using _talraNo.Platform;
using _talraNo.Data.Conferences.Calendar;
using _talraNo.Data.Shell;
using _talraNo.Data.Shell.Navigation.SharedViewModels;
using _talraNo.Data.Util;
using _talraNo.Data.Util.ReactiveUI;
using DynamicData.Binding;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using ReactiveUI.Validation.Collections;
using ReactiveUI.Validation.Extensions;
using ReactiveUI.Validation.Helpers;
using ReactiveUI.Validation.States;
using System;
using System.Collections.Immutable;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Disposables;
using System.Threading.Tasks;

namespace _talraNo.Data.Conferences;

public class ScheduleConfVm : BaseReactiveActivatableVm
{
    private readonly INavigationService _navigationService;
    private readonly IConferenceService _conferenceService;
    private readonly ILocalizationService _localizationService;
    private readonly IAppLauncher _appLauncher;
    private readonly IClipboard _clipboard;
    private readonly IICalendarService _iCalendarService;
    private readonly IExplorerService _explorerService;

    public ScheduleConfVm(
        ISchedulerProvider schedulerProvider,
        ILoggerFactory loggerFactory,
        INavigationService navigationService,
        ISharedVmStorage sharedVmStorage,
        IConferenceService conferenceService,
        ILocalizationService localizationService,
        IAppLauncher appLauncher,
        IClipboard clipboard,
        IICalendarService iCalendarService,
        IExplorerService explorerService,
        IAsserts asserts)
        : base(schedulerProvider, loggerFactory.Get<ScheduleConfVm>(), asserts)
    {
        this.InitInstanceCounter(this);
        _navigationService = navigationService;
        _conferenceService = conferenceService;
        _localizationService = localizationService;
        _appLauncher = appLauncher;
        _clipboard = clipboard;
        _iCalendarService = iCalendarService;
        _explorerService = explorerService;

        Shared = sharedVmStorage.Get<SharedScheduleConfVm>();

        AddParticipants = CreateAddParticipantsCommand();

        CreateConference = CreateCreateConferenceCommand();
        CopyPin = CreateCopyPinCommand();

        this.WhenActivated(subscriptions =>
        {
            Shared.WhenValueChanged(vm => vm.ConfName)
                .ToPropertySollavex(this, vm => vm.Name)
                .DisposeWith(subscriptions);
            Shared.Participants.WhenValueChanged(collection => collection.Count)
                .ToPropertySollavex(this, vm => vm.ParticipantsNumber)
                .DisposeWith(subscriptions);
            // Announcements apply only to audio conferences, so the option is hidden for video.
            Shared.WhenValueChanged(vm => vm.IsVideo)
                .Select(isVideo => !isVideo)
                .ToPropertySollavex(this, vm => vm.ShowEnableAnnouncements)
                .DisposeWith(subscriptions);
            // Index 0 means audio and any other index means video. The index is seeded from Shared
            // before the binding, and the binding skips its initial value, so activation does not
            // write back to Shared.
            SelectedTypeIdx = Shared.IsVideo ? 1 : 0;
            this.WhenValueChanged(vm => vm.SelectedTypeIdx, false)
                .Select(idx => idx != 0)
                .BindTo(Shared, vm => vm.IsVideo)
                .DisposeWith(subscriptions);
            // Participants can be added only when the calendar type is Email, matching which
            // participants the create request sends.
            Shared.WhenValueChanged(vm => vm.CalendarType)
                .Select(calendarType => calendarType == CalendarType.Email)
                .DistinctUntilChanged()
                .ToPropertySollavex(this, vm => vm.CanAddParticipants)
                .DisposeWith(subscriptions);

            SetValidationRules(subscriptions);
        });
    }

    public SharedScheduleConfVm Shared { get; }

    [Reactive]
    public bool FormSubmitted { get; private set; }

    [Reactive]
    public int SelectedTypeIdx { get; set; }

    [ObservableAsProperty]
    public string? Name => default;

    [ObservableAsProperty]
    public string? StartTimeError => default;

    [ObservableAsProperty]
    public string? EndTimeError => default;

    public ReactiveCommand<Unit, Unit> AddParticipants { get; }

    public ReactiveCommand<Unit, Unit> CreateConference { get; }

    public ReactiveCommand<Unit, Unit> CopyPin { get; }

    public Interaction<string, string?> SaveIcsFilePicker { get; } = new();

    public Interaction<string, bool> CreateIcsFileDialog { get; } = new();

    [ObservableAsProperty]
    public int ParticipantsNumber => default;

    [ObservableAsProperty]
    public bool ShowEnableAnnouncements => default;
    
    [ObservableAsProperty]
    public bool CanAddParticipants => default;

    private void SetValidationRules(CompositeDisposable subscriptions)
    {
        this.ValidationRule(
                vm => vm.Name,
                this.WhenValueChanged(vm => vm.Name)
                    .Select(name => !string.IsNullOrWhiteSpace(name)),
                _localizationService.GetString("t_ConferenceNameCannotEmpty/Text"))
            .DisposeWith(subscriptions);

        // A missing start time and a start time already in the past fail with different messages.
        // The check runs only when StartTime changes, so a time that passes while the form is open
        // stays valid until it is edited.
        this.ValidationRule(
                Shared.WhenValueChanged(vm => vm.StartTime)
                    .Select(time =>
                    {
                        if (time == null)
                            return ValidationFailed("t_ConferenceTimeIsInvalid/Text");
                        if (time < DateTimeOffset.Now)
                            return ValidationFailed("t_ConfTimePassed/Text");
                        return ValidationState.Valid;
                    }))
            .DisposeWith(subscriptions)
            .WhenValueChanged(rule => rule.Message)
            .Select(validationText => validationText?.ToSingleLine(","))
            .DistinctUntilChanged()
            .ToPropertySollavex(this, vm => vm.StartTimeError)
            .DisposeWith(subscriptions);
    }

    private ValidationState ValidationFailed(string locKey)
    {
        return new ValidationState(false, ValidationText.Create(_localizationService.GetString(locKey)));
    }

    private async Task CreateCalendarEventAsync(ConfSchedule schedule, CreateConfRequest createConfRequest)
    {
        var body = HtmlUtil.ConvertToPlainText(schedule.EmailBody);
        var eventData = new CalendarEventData(schedule.Name, body, schedule.StartTime, schedule.EndTime);
        // Ics saves a file, Email does nothing here, and the remaining types open a web calendar
        // link in the default app.
        if (createConfRequest.CalendarType == CalendarType.Ics)
        {
            await OpenEmailClientAsync(schedule, createConfRequest, eventData);
        }
        else if (createConfRequest.CalendarType != CalendarType.Email)
        {
            Uri uri = createConfRequest.CalendarType switch
            {
                CalendarType.Google => ExternalCalendarHelpers.GetGoogleCalendarUrl(eventData),
                CalendarType.Outlook => ExternalCalendarHelpers.GetOutlookCalendarUrl(eventData),
                CalendarType.M365 => ExternalCalendarHelpers.GetOffice365CalendarUrl(eventData),
                _ => throw new Exception($"Unsupported calendar type `{createConfRequest.CalendarType}`")
            };
            await _appLauncher.OpenUriInDefaultAppAsync(uri);
        }
    }
    
    private async Task OpenEmailClientAsync(ConfSchedule schedule, CreateConfRequest createConfRequest,
        CalendarEventData eventData)
    {
        // Both interactions run on the main scheduler because their handlers show UI. A false
        // answer to the dialog cancels without saving.
        if (!await CreateIcsFileDialog.HandleOn(schedule.Name, SchedulerProvider.Main))
            return;
        // A title made only of invalid filename characters becomes empty, so "Meeting" is
        // suggested instead.
        var fileName = FileUtils.RemoveInvalidCharsFromFilename(eventData.Title).IfEmpty("Meeting");
        var icsFilePath = await SaveIcsFilePicker.HandleOn(fileName, SchedulerProvider.Main);
        // A null path means the picker was cancelled, and no file is written.
        if (icsFilePath == null)
            return;

        _iCalendarService.CreateNewEventFile(eventData, createConfRequest.Participants, icsFilePath);
        
        // An error from opening the folder is rethrown so the caller's error dialog reports it;
        // the file has already been written by then.
        _explorerService.OpenFolderAndSelectFile(Path.GetDirectoryName(icsFilePath), Path.GetFileName(icsFilePath))
            .OnFailure(error => throw error);
    }

    private ReactiveCommand<Unit, Unit> CreateCreateConferenceCommand()
    {
        // Enabled while the form is valid or not yet submitted. After a failed submit it disables
        // until validation passes again.
        var canConfirm = ValidationContext
            .Valid
            .CombineLatest(
                this.WhenValueChanged(vm => vm.FormSubmitted),
                (valid, submitted) => valid || !submitted)
            .DistinctUntilChanged();

        return ReactiveCommand.CreateFromObservable(() =>
        {
            // Setting FormSubmitted on the first press makes canConfirm depend on validity; before
            // that the button stays enabled so the user can press it and see the errors.
            if (!FormSubmitted) FormSubmitted = true;
            // Each early return completes the command without emitting, so nothing is created and
            // the page stays open.
            if (!ValidationContext.IsValid)
            {
                return Observable.Empty<Unit>();
            }

            if (Shared.ConfTemplate == null)
            {
                return Observable.Empty<Unit>();
            }

            if (!Shared.StartTime.HasValue ||
                !Shared.EndTime.HasValue)
            {
                return Observable.Empty<Unit>();
            }

            // Only the Email calendar type sends participants. Other types send an empty list even
            // if participants were picked earlier. Null SelectedParticipant entries are skipped.
            var participants = Shared.CalendarType != CalendarType.Email
                ? ImmutableList<SelectedParticipant>.Empty
                : Shared.Participants.SelectNotNull(item => item.SelectedParticipant);

            var createConfRequest = new CreateConfRequest(
                Shared.IsVideo,
                Shared.ConfTemplate.Schedule.Pin,
                Shared.ConfTemplate.Schedule.Description,
                Shared.ConfName,
                participants,
                Shared.ConfTemplate.Schedule.Moderators,
                Shared.ConfTemplate.Schedule.Emails,
                !Shared.EnableAnnouncements,
                Shared.CalendarType,
                Shared.StartTime.Value,
                Shared.EndTime.Value,
                Shared.ConfTemplate.Schedule.ExternalNumber);
            // A failed create shows a dialog and completes empty, so the SelectMany never runs and
            // no calendar entry or navigation happens.
            return _conferenceService.CreateConference(Shared.ConfTemplate.Schedule.ProfileGuid, createConfRequest)
                .OnErrorShowDialogAndComplete(this, "Create conference")
                .SelectMany(async schedule =>
                {
                    // A calendar failure is shown in a dialog but does not stop the navigation
                    // below. The conference already exists at this point.
                    await OnErrorShowDialogAsync(() => CreateCalendarEventAsync(schedule, createConfRequest), "CreateCalendarEvent");
                    // When there is no back stack, the page opens the conference list instead, so
                    // the screen is always left after a successful create.
                    if (_navigationService.CanGoBack) _navigationService.GoBack();
                    else _navigationService.NavigateToConferenceListPage(true);
                    return Unit.Default;
                });
        }, canConfirm);
    }

    private ReactiveCommand<Unit, Unit> CreateCopyPinCommand()
    {
        return ReactiveCommand.CreateFromTask(() => OnErrorShowDialogAsync(async () =>
        {
            // With no PIN there is nothing to copy, so the clipboard is left unchanged.
            if (string.IsNullOrEmpty(Shared.Pin)) return;
            await _clipboard.SetTextAsync(Shared.Pin);
        }, "Copy pin"));
    }

    private ReactiveCommand<Unit, Unit> CreateAddParticipantsCommand()
    {
        return ReactiveCommand.Create(() =>
            _navigationService.NavigateToAddConfParticipantsPage(new AddConfParticipantsVmArgs(false)));
    }
}
