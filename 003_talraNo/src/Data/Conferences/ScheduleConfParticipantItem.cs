using _talraNo.Data.Shared;
using _talraNo.Data.Util;
using ReactiveUI;

namespace _talraNo.Data.Conferences
{
public sealed class ScheduleConfParticipantItem : ReactiveUI.ReactiveObject, System.IDisposable, IConfParticipantItem, System.ComponentModel.INotifyPropertyChanged
{
    private readonly System.Reactive.Subjects.BehaviorSubject<SelectedParticipant> _spSubj;
    private readonly System.Reactive.Disposables.CompositeDisposable _subscriptions;
    private readonly _talraNo.Data.Util.DebugTools.InstanceCounter<ScheduleConfParticipantItem> _counter;
    public string Id { get; }

    [ReactiveUI.Fody.Helpers.ObservableAsPropertyAttribute]
    public SelectedParticipant SelectedParticipant { get; }

    [ReactiveUI.Fody.Helpers.ObservableAsPropertyAttribute]
    public _talraNo.Controls.UserPictureState UserPicture { get; }

    [ReactiveUI.Fody.Helpers.ObservableAsPropertyAttribute]
    public string Title { get; }

    [ReactiveUI.Fody.Helpers.ObservableAsPropertyAttribute]
    public string Subtitle { get; }
    public ConfParticipantState State { get; }
    public bool IsMe { get; }

    public ScheduleConfParticipantItem(SelectedParticipant selectedParticipant, bool existingConfIsVideo, System.IObservable<bool> canAddOnlyEmailsStream, _talraNo.Data.Shared.IUserPictureService userPictureService, _talraNo.Data.Contacts.INameFormatService nameFormatService)
    {
        _subscriptions = new System.Reactive.Disposables.CompositeDisposable();
        _counter = new _talraNo.Data.Util.DebugTools.InstanceCounter<ScheduleConfParticipantItem>();
        System.Reactive.Disposables.DisposableMixins.DisposeWith(_counter, _subscriptions);
        _spSubj = new System.Reactive.Subjects.BehaviorSubject<SelectedParticipant>(selectedParticipant);
        Id = selectedParticipant.Id;
        IsMe = selectedParticipant.Contact?.ExtensionInfo?.IsMe ?? false;
        // In a non-video conference only the current user is marked as able to join.
        State = existingConfIsVideo ? ConfParticipantState.Default : ConfParticipantState.Default with { CanJoin = IsMe };
        // Shares one contact stream between the picture and title pipelines; Replay(1) with
        // RefCount lets the second subscriber get the current contact, and DistinctUntilChanged
        // skips a refetch when Update passes the same contact.
        System.IObservable<_talraNo.Data.Contacts.Contact> observable = System.Reactive.Linq.Observable.RefCount(System.Reactive.Linq.Observable.Replay(System.Reactive.Linq.Observable.DistinctUntilChanged(System.Reactive.Linq.Observable.Select(_spSubj, (sp) => sp.Contact)), 1));
        // SwitchMap drops the picture request for the previous contact, so a slow older lookup
        // cannot overwrite the picture of a newer one.
        System.Reactive.Disposables.DisposableMixins.DisposeWith(ReactiveUI.Fody.Helpers.ObservableAsPropertyExtensions.ToPropertyEx(_talraNo.Data.Util.RxExtensions.SwitchMap(observable, (contact) => userPictureService.GetForContact(contact, true)), this, item => item.UserPicture, true, default), _subscriptions);
        System.Reactive.Disposables.DisposableMixins.DisposeWith(ReactiveUI.Fody.Helpers.ObservableAsPropertyExtensions.ToPropertyEx(System.Reactive.Linq.Observable.CombineLatest(observable, nameFormatService.IsFamilyNameFirstStream, (contact, isFamilyNameFirst) =>
        {
            string fullName = contact?.GetDisplayName(isFamilyNameFirst, false, true);

            if (!string.IsNullOrEmpty(fullName))
            {
                return fullName;
            }

            // Title falls back to the first communication item of the participant passed to the
            // constructor, not the latest value from Update.
            _talraNo.Data.Contacts.CommunicationItem contactInfo = System.Linq.Enumerable.ElementAtOrDefault(selectedParticipant.Items, 0);

            if (contactInfo == null)
            {
                return string.Empty;
            }

            if (contactInfo.Type == _talraNo.Data.Contacts.CommunicationType.Email)
            {
                return contactInfo.Value.SubstringBefore('@');
            }

            return string.Empty;
        }), this, item => item.Title, false, default), _subscriptions);
        // Only email items are kept when only email invitations are allowed; the record copy
        // leaves the value in _spSubj unfiltered, so switching the flag back restores every item.
        System.Reactive.Disposables.DisposableMixins.DisposeWith(ReactiveUI.Fody.Helpers.ObservableAsPropertyExtensions.ToPropertyEx(System.Reactive.Linq.Observable.CombineLatest(_spSubj, canAddOnlyEmailsStream, (participant, onlyEmail) =>
        {
            if (!onlyEmail)
            {
                return participant;
            }

            return participant with
            {
                Items = System.Linq.Enumerable.Where(participant.Items, (ci) => ci.Type == _talraNo.Data.Contacts.CommunicationType.Email).ToReadOnlyList()
            };
        }), this, item => item.SelectedParticipant, false, default), _subscriptions);
        // Built from the filtered SelectedParticipant property, so the subtitle lists only the
        // addresses that can be invited.
        System.Reactive.Disposables.DisposableMixins.DisposeWith(ReactiveUI.Fody.Helpers.ObservableAsPropertyExtensions.ToPropertyEx(System.Reactive.Linq.Observable.Select(DynamicData.Binding.NotifyPropertyChangedEx.WhenValueChanged(this, vm => vm.SelectedParticipant, notifyOnInitialValue: true).WhereNotNull(), (selectedCi) =>
        {
            string items = System.Linq.Enumerable.OrderBy(selectedCi.Items, (ci) => ci.Type).JoinToString((ci) => ci.Value, ", ");

            return $"({items})";
        }), this, item => item.Subtitle, false, default), _subscriptions);
    }

    public void Update(IConfParticipant participant)
    {
        if (participant is IConfParticipant.Schedule scheduleParticipant)
        {
            _spSubj.OnNext(scheduleParticipant.Participant);
        }
        else
        {
            // Only schedule participants may update this item; any other kind throws.
            throw new System.ArgumentException("Failed to update ScheduleConfParticipantItem - wrong participant type", nameof(participant));
        }
    }

    public bool IsConfParticipant { get => false; }

    public ConfParticipantId? ConferenceParticipantId { get => ConfParticipantId.Dummy; }

    public string ConferenceParticipantNumber { get => null; }

    public void Dispose()
    {
        // Clear disposes the property helpers and the instance counter but leaves the subject
        // undisposed.
        _subscriptions.Clear();
    }
}
}
