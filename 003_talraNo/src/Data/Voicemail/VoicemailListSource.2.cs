/*
 * Keeps a live, searchable, newest-Id-first list of voicemail items for whichever profile is
 * active, and runs play, delete and heard-toggle actions against the voicemail service. The
 * constructor builds two pipelines: active profile changes feed voicemail snapshots into a keyed
 * cache, and the cache is filtered by search text, sorted, turned into list items and bound to
 * Items. Each action reads the current profile once, calls the service, and logs failures instead
 * of erroring. Dispose stops both pipelines and then disposes the items.
 */
using System.Collections.Immutable;
using System.Collections.ObjectModel;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.PlatformServices;
using System.Reactive.Subjects;
using _talraNo.Data;
using _talraNo.Data.Contacts;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Profiles;
using _talraNo.Data.Shared;
using _talraNo.Data.Util;
using DynamicData;
using DynamicData.Binding;
using ReactiveUI;
using Serilog;

namespace _talraNo.Data.Voicemail;

public sealed class VoicemailListSource : IDisposable
{
    private readonly ISchedulerProvider _schedulerProvider;
    private readonly IProfileRegistry _profileRegistry;
    private readonly ILogger _log;
    private readonly IVoicemailService _voicemailService;
    private readonly IUserPictureService _userPictureService;
    private readonly IAsserts _asserts;
    private readonly ReadOnlyObservableCollection<VoicemailListItem> _items;
    private readonly CompositeDisposable _subscriptions = new();
    /// <summary>
    /// Keyed by Id, so a snapshot record with an existing Id replaces the cached one instead of
    /// adding a duplicate.
    /// </summary>
    private readonly SourceCache<VoicemailRecord, int> _records = new(record => record.Id);
    /// <summary>
    /// Holds the latest search text; the filter reads its Value synchronously whenever the filter
    /// is reapplied.
    /// </summary>
    private readonly BehaviorSubject<string> _searchTextSubj = new(string.Empty);
    /// <summary>
    /// Set when a profile arrives and read when each list item is created, so an item keeps the
    /// number current at its creation.
    /// </summary>
    private string _myNumber = string.Empty;

    public VoicemailListSource(
        ISchedulerProvider schedulerProvider,
        IProfileRegistry profileRegistry,
        IVoicemailService voicemailService,
        ILoggerFactory loggerFactory,
        ISchedulerProvider scheduleProvider,
        IUserPictureService userPictureService,
        INameFormatService nameFormatService,
        ILocalizationService localizationService,
        IVoicemailFileManager voicemailFileManager,
        CommunicationMenuFactory communicationMenuFactory,
        IAsserts asserts)
    {
        _schedulerProvider = schedulerProvider;
        _profileRegistry = profileRegistry;
        _voicemailService = voicemailService;
        _userPictureService = userPictureService;
        _asserts = asserts;
        _log = loggerFactory.Get<VoicemailListSource>();

        // SwitchMap drops the previous profile's voicemail stream as soon as another profile is
        // emitted.
        profileRegistry.GetActiveProfileStream()
            .SwitchMap(
                profile =>
                {
                    if (profile == null)
                    {
                        // A null profile yields an empty snapshot, which EditDiff turns into
                        // removal of every cached record.
                        return Observable.Return(ReadOnlyList<VoicemailRecord>.Empty);
                    }

                    _myNumber = profile.Number;
                    // DistinctUntilChanged skips consecutive snapshots that compare equal,
                    // avoiding needless diffs.
                    return _voicemailService.GetVoicemailsStream(profile.GUID, string.Empty)
                        .Select(voicemails => voicemails.ToReadOnlyList())
                        .DistinctUntilChanged();
                })
            .Subscribe(records =>
            {
                // Diffs by Id using record value equality: with cache {1, 2} and snapshot {2', 3},
                // 1 is removed, 2 is updated only if 2' differs, and 3 is added.
                _records.EditDiff(records, (x, y) => x == y);
            })
            .DisposeWith(_subscriptions);

        // Every search text change becomes a signal that makes the filter re-evaluate all cached
        // records.
        var searchTextObservable = _searchTextSubj.Select(_ => Unit.Default);

        // The predicate is emitted once and never replaced; re-evaluation sees new text only
        // because it reads the subject's current Value.
        var recordFilter = Observable.Return<Func<VoicemailRecord, bool>>(record => Filter(_searchTextSubj.Value, record));

        _records.Connect()
            .Filter(recordFilter, searchTextObservable)
            .SortBy(
                item => item.Id,
                SortDirection.Descending,
                SortOptimisations.ComparesImmutableValuesOnly)
            .TransformWithInlineUpdate(
                voicemail => new VoicemailListItem(
                    voicemail,
                    _userPictureService,
                    voicemailFileManager,
                    localizationService,
                    nameFormatService.IsFamilyNameFirstStream,
                    _myNumber,
                    communicationMenuFactory),
                (item, voicemail) =>
                {
                    item.Update(voicemail);
                })
            .Bind(out _items, resetThreshold: 25)
            .Subscribe()
            .DisposeWith(_subscriptions);
    }

    public void SetSearchText(string searchText) => _searchTextSubj.OnNext(searchText);

    public ReadOnlyObservableCollection<VoicemailListItem> Items => _items;

    public IObservable<Unit> Play(int voicemailId, IInteraction<string, Unit> errorDisplayingInteraction)
    {
        // Take(1) reads the active profile once; with no profile the result completes without
        // emitting.
        return _profileRegistry.GetActiveProfileStream().Take(1)
            .SwitchMap(profile =>
        {
            if (profile == null)
            {
                return Observable.Empty<Unit>();
            }

            // Marking as heard starts only after the play request emits, and restarts for each
            // further emission.
            return _voicemailService.RequestPlayVoiceMail(profile.GUID, voicemailId)
                .SwitchMap(_ => _voicemailService.MarkAsHeard(profile.GUID, voicemailId, true));
        })
            .OnErrorReturnObservable(ex =>
            {
                _log.Error(ex, "Failed to play the voicemail.");
                // Only ServerException messages are shown to the user, through the interaction on
                // the main scheduler; other errors are logged and turned into a single Unit.
                if (ex is ServerException)
                {
                    return errorDisplayingInteraction.HandleOn(ex.Message, _schedulerProvider.Main);
                }

                return Observable.Return(Unit.Default);
            })
            .Do(_ =>
            {
                // Checks that each emitted value arrives on the main thread.
                _asserts.AssertMainThread();
            });
    }

    public IObservable<Unit> Delete(int voiceMailId)
    {
        return _profileRegistry.GetActiveProfileStream()
            .Take(1)
            .SwitchMap(profile =>
            {
                if (profile?.GUID == null)
                {
                    return Observable.Empty<Unit>();
                }

                // ToResult turns a failing delete into a result value, so the failure is logged
                // and the caller still gets Unit rather than an error.
                return _voicemailService.DeleteVoicemails(profile.GUID, ImmutableList.Create(voiceMailId))
                    .ToResult()
                    .Select(result =>
                    {
                        if (result.IsFailure())
                        {
                            _log.Error(result.GetError(), "failed to remote the voicemail");
                        }

                        return Unit.Default;
                    });
            });
    }

    public IObservable<Unit> ToggleIsHeardStatus(int voicemailId)
    {
        return _profileRegistry.GetActiveProfileStream()
            .Take(1)
            .SwitchMap(profile =>
            {
                if (profile?.GUID == null)
                {
                    return Observable.Empty<Unit>();
                }

                // Searches the filtered, bound Items, so a voicemail hidden by the current search
                // is not found; the resulting exception is turned into Unit by the handler below.
                var vm = Items.FirstOrDefault(vmail => vmail.Id == voicemailId) ?? throw new Exception("The specified voicemail is not found");
                // Passing IsNew as the heard flag toggles the state: a new voicemail is marked
                // heard, a heard one is marked not heard.
                return _voicemailService.MarkAsHeard(profile.GUID, voicemailId, vm.IsNew);
            })
            .OnErrorReturnItem(
                Unit.Default,
                e =>
                {
                    _log.Error("failed to mark vmail as heard");
                });
    }

    public void Dispose()
    {
        // Subscriptions are disposed first so no further changes reach the items being disposed
        // next.
        _subscriptions.Dispose();
        _items.DisposeAll();
    }

    /// <summary>
    /// Case-insensitive invariant-culture match, tried in order against caller name, caller id,
    /// both contact name orderings, and finally the transcription.
    /// </summary>
    private static bool Filter(string text, VoicemailRecord vmailRecord)
    {
        if (vmailRecord.CallerName.Contains(text, StringComparison.InvariantCultureIgnoreCase) ||
            vmailRecord.CallerId.Contains(text, StringComparison.InvariantCultureIgnoreCase))
        {
            return true;
        }

        if (vmailRecord.Contact != null)
        {
            // Both name orders are tested so the search matches whichever order the user types.
            var displayNameFirstLast = DidNumberTools.OrderFirstLastName(vmailRecord.CallerId, vmailRecord.CallerName, vmailRecord.Contact, reversed: true);
            if (displayNameFirstLast.Contains(text, StringComparison.InvariantCultureIgnoreCase))
            {
                return true;
            }

            var displayNameLastFirst = DidNumberTools.OrderFirstLastName(vmailRecord.CallerId, vmailRecord.CallerName, vmailRecord.Contact, reversed: false);
            if (displayNameLastFirst.Contains(text, StringComparison.InvariantCultureIgnoreCase))
            {
                return true;
            }
        }

        return vmailRecord.Transcription.Contains(text, StringComparison.InvariantCultureIgnoreCase);
    }
}

/// <summary>
/// Record value equality is what the EditDiff comparer and DistinctUntilChanged rely on to detect
/// changed voicemails.
/// </summary>
public record VoicemailRecord(
    string ProfileGuid,
    int Id,
    string CallerName,
    string CallerId,
    Contact? Contact,
    string ReceivedAt,
    string Duration,
    bool IsNew,
    string Transcription,
    string Filename);
