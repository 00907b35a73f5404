/*
 * Backs the call history page: it turns the active profile into a paged, searchable list of
 * CallHistoryItem objects and exposes commands for calling, contacts, chats and deletion. The list
 * pipeline is built in the constructor but is only subscribed while the view is activated, and it
 * is rebuilt whenever the active profile changes. Search text, the reload subject and LoadMore
 * feed that pipeline, and Delete and DeleteAll push the reload subject once they finish. A
 * converter that picks a brush or icon for each call type sits alongside.
 */
using System.Collections.ObjectModel;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Windows.Input;
using _talraNo.Data.Chats;
using _talraNo.Data.Contacts;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Profiles;
using _talraNo.Data.Shared;
using _talraNo.Data.Shell;
using _talraNo.Data.Util;
using DynamicData;
using DynamicData.Binding;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Media;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Serilog;
using Color = System.Windows.Media.Color;
using Colors = System.Windows.Media.Colors;

namespace _talraNo.Data.CallHistory.UI;

public class CallHistoryPageVm : ReactiveObject, IActivatableViewModel
{
    private readonly ILogger _log;

    /// <summary>
    /// Each emission re-runs the current search from the first page. Delete and DeleteAll push into
    /// it after their observable emits, even when no profile is active.
    /// </summary>
    private readonly Subject<Unit> _reloadSubject = new();

    /// <summary>
    /// Filled through Bind in the constructor, but stays empty until activation subscribes the
    /// stream.
    /// </summary>
    private readonly ReadOnlyObservableCollection<CallHistoryItem> _items;

    public ViewModelActivator Activator { get; } = new();

    [Reactive]
    public string? SearchText { get; set; }

    public ReadOnlyObservableCollection<CallHistoryItem> Items => _items;

    public ICommand MakeCall { get; }

    public ICommand CreateChat { get; }

    public ICommand LeaveVoiceMail { get; }

    public ICommand CreateContact { get; }

    public ICommand EditContact { get; }

    public ICommand ViewContact { get; }

    public ICommand SendEmail { get; }

    public ICommand CopyNumber { get; }

    public ICommand Delete { get; }

    public ICommand DeleteAll { get; }

    /// <summary>
    /// The double argument is ignored, and each execution counts as one more page request in the
    /// items pipeline.
    /// </summary>
    public ReactiveCommand<double, Unit> LoadMore { get; }

    public CallHistoryPageVm(
        ILogger log,
        IContactService contactService,
        INameFormatService nameFormatService,
        ISchedulerProvider schedulerProvider,
        ICallHistoryService callHistoryService,
        IMyPhoneManager myPhoneManager,
        ILocalizationService localizationService,
        IUserPictureService userPictureService,
        CommunicationMenuFactory communicationMenuFactory,
        IAsserts asserts,
        INavigationService navigationService,
        ICreateChatService createChatService,
        IProfileRegistry profileRegistry)
    {
        _log = log;
        
        // For a profile, the pipeline first resets the missed-calls counter if it is non-zero,
        // ignoring failures so the list still loads. It then reads the user's own number once and
        // queries 30 records per page at offset page * 30. After LoadMore runs twice, pages 0, 1
        // and 2 fetch offsets 0, 30 and 60 in order through ConcatMap, and only page 0 is flagged
        // as a fresh start. A failed page is logged and skipped without ending the stream.
        IObservable<IChangeSet<CallHistoryItem>> callHistoryChangeSetStream =
            profileRegistry.GetActiveProfileStreamGuid()
                .SwitchMap(guid =>
                {
                    // With no active profile an empty change set is emitted. SwitchMap also drops
                    // the previous profile's pipeline whenever the guid changes.
                    if (string.IsNullOrEmpty(guid))
                    {
                        return Observable.Return<IChangeSet<CallHistoryItem>>(ChangeSet<CallHistoryItem>.Empty);
                    }

                    // Replay(1).RefCount() lets every item share one upstream subscription and get
                    // the latest value at once. That subscription ends when the last item
                    // unsubscribes, and DisposeMany disposes removed items.
                    var canModifyCompanyBookStream = contactService
                        .CanModifyCompanyPhonebookStream(guid)
                        .Replay(1)
                        .RefCount();
                    var famNameFirst = nameFormatService
                        .CreateIsFamilyFirstStream(guid)
                        .Replay(1)
                        .RefCount();
                    
                    // Search is throttled for 300 ms on the main scheduler and deduplicated. A new
                    // search or reload resubscribes pageStream, and since Scan keeps its count per
                    // subscription, paging restarts at page 0. LoadMore is read inside a lambda
                    // that only runs after subscription, so it is already assigned even though it
                    // is created later in the constructor.
                    var searchTextStream = this
                        .WhenValueChanged(x => x.SearchText)
                        .Throttle(TimeSpan.FromMilliseconds(300), schedulerProvider.Main, false)
                        .DistinctUntilChanged();

                    // On first subscription it builds a count of all viewed pages in acc
                    // So it will always contain the amount of pages that were requested
                    IObservable<int> pageStream = LoadMore
                        .Scan(0, (acc, _) => acc += 1)
                        .StartWith(0);

                    // Reset the missed calls counter when the page is opened
                    return callHistoryService.GetMissedCallsCounterStream(guid)
                        .Take(1)
                        .SwitchMap(counter => (counter == 0
                            ? Observable.Return(Unit.Default)
                            : callHistoryService.ResetMissedCallsCounter(guid)))
                        .OnErrorReturnItem(Unit.Default)
                        .SwitchMap(_ => myPhoneManager.MyInfoOrError(guid).Take(1).Select(myInfo => myInfo.Number))
                        .Select(myNumber =>
                            searchTextStream
                                .CombineLatest(_reloadSubject.StartWith(Unit.Default), (searchText, _) => searchText)
                                .SwitchMap(searchText => pageStream
                                    .ConcatMap(page => callHistoryService
                                        .GetPage(guid, searchText ?? string.Empty, page * 30, 30)
                                        .OnErrorComplete(e => _log.Error(e, "Failed to get the page"))
                                        .Select(result =>
                                            new PageData<CallHistoryRecord>(page == 0, result.Records))))
                                .ToPaginatedChangeSetStream()
                                .Transform(recent => new CallHistoryItem(guid, localizationService, userPictureService, recent,
                                    communicationMenuFactory, famNameFirst, canModifyCompanyBookStream, myNumber))
                                .DisposeMany())
                        .Switch();
                })
                .ObserveOn(schedulerProvider.Main)
                .Do(
                    _ => asserts.AssertMainThread(),
                    e => asserts.NeverHappens(e, "Items stream failed"))
                .Bind(out _items);

        // Disposing on deactivation tears down the whole chain, including the per-profile streams,
        // and the next activation rebuilds it from page 0.
        this.WhenActivated((CompositeDisposable subscriptions) =>
        {
            callHistoryChangeSetStream
                .Subscribe()
                .DisposeWith(subscriptions);
        });

        MakeCall = ReactiveCommand.Create<(string, string)>(numberAndName =>
        {
            var (number, name) = numberAndName;
            navigationService.NavigateToDialer(number, name);
        });
        // Same dialer navigation as MakeCall, with the extra flag set to true.
        LeaveVoiceMail = ReactiveCommand.Create<(string, string)>(numberAndName =>
        {
            var (number, name) = numberAndName;
            navigationService.NavigateToDialer(number, name, true);
        });

        // Reads the active profile once. With no profile it just completes with a Unit; otherwise
        // it navigates to the edit contact page for the number. Errors are logged and swallowed.
        CreateContact = ReactiveCommand.CreateFromObservable<string, Unit>(
            number => profileRegistry.GetActiveProfileStreamGuid()
                .Take(1)
                .SwitchMap(guid =>
                {
                    if (string.IsNullOrEmpty(guid))
                    {
                        return Observable.Return(Unit.Default);
                    }

                    return RxExtensions.EmptyFromAction(() => navigationService.NavigateToEditContactPage(guid, number));
                })
                .OnErrorComplete(e => _log.Error(e, "Failed navigate to edit contact")));

        // EditContact, ViewContact and SendEmail all share this one command instance, so each
        // takes a number string and opens the same page.
        EditContact = CreateContact;
        ViewContact = CreateContact;
        
        // Takes a record id. After deletion, the reload subject re-queries the list from the first
        // page with the current search.
        Delete = ReactiveCommand.CreateFromObservable<int, Unit>(
            id =>
                profileRegistry.GetActiveProfileStreamGuid()
                    .Take(1)
                    .SwitchMap(guid => string.IsNullOrEmpty(guid)
                        ? Observable.Return(Unit.Default)
                        : callHistoryService.Delete(guid, id))
                    .Do(_ => _reloadSubject.OnNext(Unit.Default))
                    .OnErrorComplete(e => _log.Error(e, "Failed to delete recent {CallHistoryRecordId}", id)));

        SendEmail = ViewContact;
        // Takes a tuple of the displayed value and its unformatted form.
        CopyNumber = ReactiveCommand.Create<(string Value, string UnFormatted)>(
            RxExtensions.CopyToClipboardAction);
        
        // Same shape as Delete, but removes every record for the active profile.
        DeleteAll = ReactiveCommand.CreateFromObservable(() =>
            profileRegistry.GetActiveProfileStreamGuid()
                .Take(1)
                .SwitchMap(guid => string.IsNullOrEmpty(guid)
                    ? Observable.Return(Unit.Default)
                    : callHistoryService.DeleteAll(guid))
                .Do(_ => _reloadSubject.OnNext(Unit.Default))
                .OnErrorComplete(e => _log.Error(e, "Failed to delete all recents")));
        
        LoadMore = ReactiveCommand.Create<double>(_ => { });
        
        // Chat creation failures are logged and end the command's observable without an error.
        CreateChat = ReactiveCommand.CreateFromObservable(
                (CreateChatParameters chatParameters) => createChatService
                    .CreateChat(chatParameters)
                    .OnErrorComplete(e => _log.Error(e, "Failed to create a chat conversation")));
    }
}

/// <summary>
/// Finds what type of call history icons to use
/// </summary>
internal class CallHistoryTypeToIconConverter : IValueConverter
{
    /// <summary>
    /// The brushes are created once and shared by every conversion.
    /// </summary>
    private static readonly SolidColorBrush red = CreateBrush(Colors.Red);
    private static readonly SolidColorBrush green = CreateBrush(Colors.Green);
    private static readonly SolidColorBrush blue = CreateBrush(Color.FromRgb(35, 163, 215));
    private static readonly SolidColorBrush gray = CreateBrush(Colors.Gray);

    /// <summary>
    /// The parameter must be exactly "brush" or "icon", with case significant. Missed and Received
    /// share an icon and differ only by brush: Missed gives red for "brush" and the missed-call
    /// icon for "icon".
    /// </summary>
    public object Convert(object? value, Type targetType, object? parameter, string language)
    {
        if (value is not CallHistoryRecordType recentCallType)
        {
            throw new ArgumentException("Only CallHistoryRecordType argument is supported", nameof(value));
        }

        if (parameter is not string valueToReturn)
        {
            throw new ArgumentException("Converter's parameter must be set", nameof(parameter));
        }

        if (valueToReturn == "brush")
        {
            return recentCallType switch
            {
                CallHistoryRecordType.Any => gray,
                CallHistoryRecordType.Missed => red,
                CallHistoryRecordType.Received => blue,
                CallHistoryRecordType.Outgoing => green,
                _ => throw new ArgumentException("Unknown call history type", nameof(value)),
            };
        }

        if (valueToReturn == "icon")
        {
            return recentCallType switch
            {
                CallHistoryRecordType.Any => FontAwesome6.EFontAwesomeIcon.None,
                CallHistoryRecordType.Missed or CallHistoryRecordType.Received => FontAwesome6.EFontAwesomeIcon.Solid_PhoneMissed,
                CallHistoryRecordType.Outgoing => FontAwesome6.EFontAwesomeIcon.Solid_PhoneArrowUpRight,
                _ => throw new ArgumentException("Unknown call history type", nameof(value)),
            };
        }

        throw new ArgumentException("Unsupported converter's parameter (allowed values - \"brush\"/\"icon\")");
    }

    public object ConvertBack(object? value, Type targetType, object? parameter, string language)
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// Copies the ARGB channels of a System.Windows.Media color into a Windows.UI color, the type
    /// the WinUI brush constructor takes.
    /// </summary>
    private static SolidColorBrush CreateBrush(Color color)
    {
        return new SolidColorBrush(Windows.UI.Color.FromArgb(color.A, color.R, color.G, color.B));
    }
}
