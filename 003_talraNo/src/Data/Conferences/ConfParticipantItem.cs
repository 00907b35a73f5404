using _talraNo.Controls;
using _talraNo.Data.Contacts;
using _talraNo.Data.Shared;
using _talraNo.Data.Util;
using _talraNo.Data.Util.DebugTools;
using DynamicData.Binding;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using System;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace _talraNo.Data.Conferences;

/// <summary>
/// View model for one conference participant; every derived property is recomputed from the latest
/// participant pushed through Update, and Dispose ends all of the subscriptions.
/// </summary>
public sealed class ConfParticipantItem : ReactiveObject, IConfParticipantItem, INotifyPropertyChanged, IDisposable
{
    private readonly CompositeDisposable _subscriptions = new();
    private readonly BehaviorSubject<ConfParticipant> _participantSubj;
    private readonly InstanceCounter<ConfParticipantItem> _counter = new();
    private readonly ILocalizationService _localizationService;

    // readonly calculations
    [ObservableAsProperty] public SelectedParticipant SelectedParticipant { get; }
    [ObservableAsProperty] public string ConferenceParticipantNumber { get; }
    [ObservableAsProperty] public UserPictureState UserPicture { get; }
    [ObservableAsProperty] public string Title { get; }
    [ObservableAsProperty] public string Subtitle { get; }
    [ObservableAsProperty] public ConfParticipantState State { get; }

    // read only properties
    public ConfParticipantId? ConferenceParticipantId { get; }

    public ConfParticipantItem(
        string profileGuid,
        ConfParticipant confParticipant,
        ILoggerFactory loggerFactory,
        IUserPictureService userPictureService,
        IContactResolver contactResolver,
        INameFormatService nameFormatService,
        ILocalizationService localizationService)
    {
        _localizationService = localizationService;
        var logger = loggerFactory.GetForInstance(_counter);
        _counter.DisposeWith(_subscriptions);

        // BehaviorSubject holds the current participant so that IsMe can read it synchronously and
        // new subscribers get it at once.
        _participantSubj = new(confParticipant);
        ConferenceParticipantId = confParticipant.Id;
        // Replay(1).RefCount shares one number stream between the property, the contact lookup,
        // the title and the selection, so each number is emitted once.
        var numberObs = _participantSubj
            .Select(p => p.Number)
            .DistinctUntilChanged()
            .Replay(1)
            .RefCount();

        numberObs.ToPropertyEx(this, item => item.ConferenceParticipantNumber)
            .DisposeWith(_subscriptions);

        // SwitchMap drops a pending lookup when the number changes; an empty number yields no
        // contact, and a failed lookup is logged and completes without clearing the current
        // contact.
        numberObs.SwitchMap(number => string.IsNullOrEmpty(number) ? Observable.Return((Contact?)null) : contactResolver.ResolveNumber(profileGuid, number).OnErrorComplete(e => logger.Error(e, "Failed to resolve the contact for {ContactNumber}", number)))
            .ToPropertyEx(this, item => item.Contact)
            .DisposeWith(_subscriptions);

        var contactObs = this
            .WhenValueChanged(item => item.Contact)
            .Replay(1)
            .RefCount();

        // The title takes the contact's name, then the participant's display name, then the
        // number. For example, with no contact and an empty display name, "+4912" becomes the
        // title.
        var titleObs = nameFormatService.IsFamilyNameFirstStream
            .CombineLatest(
                contactObs,
                _participantSubj.Select(p => p.DisplayName).DistinctUntilChanged(),
                numberObs,
                (isFamilyNameFirst, contact, displayName, number) => (contact?.GetDisplayName(isFamilyNameFirst) ?? displayName).IfEmpty(number))
            .StartWith(confParticipant.DisplayName.IfEmpty(confParticipant.Number))
            .DistinctUntilChanged()
            .Replay(1)
            .RefCount();

        titleObs
            .ToPropertyEx(this, item => item.Title)
            .DisposeWith(_subscriptions);

        _participantSubj
            .WhereNotNull()
            .Select(p => (Number: p.Number, Status: p.Status))
            .DistinctUntilChanged()
            .CombineLatest(
                titleObs,
                (numAndStatus, title) =>
                {
                    var (number, status) = numAndStatus;
                    var statusStr = GetStatusText(status);
                    // The number is not repeated when it is already the title. For example,
                    // "+4912" with the title "Ann" gives "+4912, Connected".
                    var subtitle = number == title
                        ? statusStr
                        : number + ", " + statusStr;
                    return subtitle;
                })
            .ToPropertyEx(this, item => item.Subtitle)
            .DisposeWith(_subscriptions);

        // The initial-value flag on this ToPropertyEx controls whether the picture can be set from
        // the subscription before the constructor returns.
        contactObs
            .SwitchMap(contact => userPictureService.GetForContact(contact))
            .ToPropertyEx(this, item => item.UserPicture, true)
            .DisposeWith(_subscriptions);

        numberObs
            .CombineLatest(
                contactObs,
                (number, contact) =>
                {
                    // The contact's entry matching this exact number is chosen; when there is no
                    // contact or no match, a bare entry of type Other holding the number is used
                    // with no contact.
                    var ci = contact?.CommunicationItems.FirstOrDefault(ci => ci.Value == number);
                    if (ci != null)
                        return new SelectedParticipant(contact, ReadOnlyList<CommunicationItem>.Create(ci));
                    else
                        return new SelectedParticipant(null, ReadOnlyList<CommunicationItem>.Create(new CommunicationItem(CommunicationType.Other, number)));
                })
            .ToPropertyEx(this, item => item.SelectedParticipant)
            .DisposeWith(_subscriptions);

        _participantSubj.WhereNotNull()
            .Select(p => GetState(p.Status, p.IsMe))
            .DistinctUntilChanged()
            .ToPropertyEx(this, item => item.State)
            .DisposeWith(_subscriptions);
    }
    [ObservableAsProperty] private Contact? Contact { get; }

    public bool IsMe => _participantSubj.Value.IsMe;

    public bool IsConfParticipant => true;

    /// <summary>
    /// Throws ArgumentException unless the update is the Conference case.
    /// </summary>
    public void Update(IConfParticipant participantItem)
    {
        if (participantItem is not IConfParticipant.Conference confParticipantItem)
        {
            throw new ArgumentException($"Incompatible update type", nameof(participantItem));
        }

        _participantSubj.OnNext(confParticipantItem.Participant);
    }

    /// <summary>
    /// Throws ArgumentOutOfRangeException for any status that has no mapped key, so a newly added
    /// status needs a key here.
    /// </summary>
    private string GetStatusText(ConfParticipantStatus status)
    {
        // NOTE: the statuses can be checked for states via extension functions:
        // - ConfExtensions.IsJoined(status), or
        // - ConfExtensions.IsActive(status), ...
        var key = status switch
        {
            ConfParticipantStatus.Disconnected => "t_DisConnected/Text",
            ConfParticipantStatus.FailedToReach => "t_FailedToReach/Text",
            ConfParticipantStatus.Joining => "t_Joining/Text",
            ConfParticipantStatus.HeldByConference => "t_HeldByConference/Text",
            ConfParticipantStatus.HeldByParticipant => "t_HeldByParticipant/Text",
            ConfParticipantStatus.Connected => "t_Connected/Text",
            ConfParticipantStatus.Muted => "t_Muted/Text",
            _ => throw new ArgumentOutOfRangeException(nameof(status), $"Unknown participant status {status}")
        };
        return _localizationService.GetString(key);
    }

    private static ConfParticipantState GetState(ConfParticipantStatus status, bool isMe)
    {
        var isActive = status.IsActive();
        var isJoined = status.IsJoined();
        // Muted counts only when the status also reports as joined.
        var isMuted = isJoined && status == ConfParticipantStatus.Muted;
        // Only the local user can join; other participants are dialled instead, and only while
        // they are not active.
        var canJoin = isMe && !isJoined;
        var canDrop = isActive;
        var canMute = isJoined && !isMuted;
        var canDial = !isActive && !isMe;
        return new ConfParticipantState(
            IsActive: isActive,
            CanJoin: canJoin,
            IsJoined: isJoined,
            CanDrop: canDrop,
            CanMute: canMute,
            IsMuted: isMuted,
            CanDial: canDial,
            CanDelete: false);
    }

    public void Dispose()
    {
        _subscriptions.Dispose();
    }
}
