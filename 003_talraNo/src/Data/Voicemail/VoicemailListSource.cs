/*
 * Builds the voicemail list for the active profile as a DynamicData change set of
 * VoicemailListItem rows, and forwards play, delete and heard-status actions to the voicemail
 * service for that profile. The list pipeline takes the repository's records and keeps those of
 * the active profile. It then applies the current search filter, sorts and pages the results, and
 * moves to the main scheduler. Finally it turns each record into an item that is updated in place
 * and disposed on removal. SetSearchText and LoadMore feed search text and page size into the
 * pipeline through two subjects. Each action reads the active profile once, completes without a
 * value when there is none, and logs failures.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using _talraNo.Data.Chats;
using _talraNo.Data.Contacts;
using _talraNo.Data.Extensions;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Profiles;
using _talraNo.Data.Shared;
using _talraNo.Data.Util;
using DynamicData;
using DynamicData.Binding;
using ReactiveUI;
using Serilog;

namespace _talraNo.Data.Voicemail;

public sealed class VoicemailListSource
{
    public IObservable<IChangeSet<VoicemailListItem, int>> VoicemailStream { get; }

    private readonly ISchedulerProvider _schedulerProvider;
    private readonly IProfileRegistry _profileRegistry;
    private readonly ILogger _log;
    private readonly IVoicemailService _voicemailService;
    private readonly IAsserts _asserts;

    /// <summary>
    /// Sorts newest received first and breaks ties by higher Id; virtualization takes its page from
    /// the top of this order.
    /// </summary>
    private readonly IComparer<VoicemailRecord> _vmComparer = SortExpressionComparer<VoicemailRecord>
        .Descending(vmail => vmail.ReceivedAt)
        .ThenByDescending(vmail => vmail.Id);

    /// <summary>
    /// A BehaviorSubject, so each new list pipeline starts with the latest search. The initial
    /// empty search matches every record.
    /// </summary>
    private readonly BehaviorSubject<VoiceMailSearch> _searchTextSubj =
        new(VoiceMailSearch.Empty());

    private readonly ISubject<int> _loadMore = new Subject<int>();

    public VoicemailListSource(ISchedulerProvider schedulerProvider, IProfileRegistry profileRegistry,
        IMyPhoneManager myPhoneManager, IVoicemailService voicemailService, ILoggerFactory loggerFactory,
        IUserPictureService userPictureService, INameFormatService nameFormatService,
        ILocalizationService localizationService,
        IVoicemailFileManager voicemailFileManager, IVoicemailRepository voicemailRepository,
        IExtensionsService extensionsService, IContactResolver contactResolver,
        CommunicationMenuFactory communicationMenuFactory, IAsserts asserts)
    {
        _schedulerProvider = schedulerProvider;
        _profileRegistry = profileRegistry;
        _voicemailService = voicemailService;
        _asserts = asserts;

        _log = loggerFactory.Get<VoicemailListSource>();

        var filterStream = _searchTextSubj.Select(searchText => new Func<VoicemailRecord, bool>(vmailRecord =>
            Filter(searchText, vmailRecord)));

        // Page size grows by 30 per LoadMore call. Scan does not emit its seed, so StartWith
        // supplies the first request. Example: two LoadMore calls give requests for 30, then 60,
        // then 90 items from index 0. The value passed to OnNext is ignored. Each new
        // subscription, as after a profile switch, starts again at 30.
        var virtualRequestStream = _loadMore
            .Scan(30, (acc, value) => acc + 30)
            .Select(count => new VirtualRequest(0, count))
            .StartWith(new VirtualRequest(0, 30));

        VoicemailStream = _profileRegistry.GetActiveProfileStream()
            .SwitchMap(currentProfile =>
            {
                // No profile maps to a tuple of nulls, which the next stage turns into an empty
                // list.
                if (currentProfile is null)
                {
                    return Observable.Return<(string? guid, string? phoneNumber, bool canUseDetailedTemplate, string
                        vmailMenuNumber)>((null, null, false, string.Empty));
                }

                // A session connecting or dropping changes only the detailed-template flag;
                // DistinctUntilChanged then skips rebuilding the list when the whole tuple is
                // unchanged.
                return myPhoneManager.ConnectedSessionOrNullStream(currentProfile.Guid).Select<IMyPhoneSession?,
                    (string guid, string phoneNumber, bool canUseDetailedTemplate, string vmailMenuNumber
                        )>(session => (currentProfile.Guid, currentProfile.Number,
                        session?.Capabilities.CanUseDetailedItemTemplate ?? false,
                        currentProfile.VoicemailNumber));
            })
            .DistinctUntilChanged()
            .Select(
                combinedParams =>
                {
                    if (combinedParams.guid is null || combinedParams.phoneNumber is null)
                        return Observable.Empty<IChangeSet<VoicemailListItem, int>>();

                    // Switch disposes the previous pipeline when the profile parameters change.
                    // DisposeMany then disposes its items along with each item removed from the
                    // page. ObserveOn runs before the transform, so items are created and updated
                    // on the main scheduler.
                    return voicemailRepository.Voicemails
                        .FilterImmutable(vmailRecord => vmailRecord.ProfileGuid == combinedParams.guid)
                        .Filter(filterStream)
                        .SortAndVirtualize(_vmComparer, virtualRequestStream)
                        .ObserveOn(schedulerProvider.Main)
                        .TransformWithInlineUpdate(voicemail => new VoicemailListItem(voicemail, _log, userPictureService,
                                voicemailFileManager, localizationService, extensionsService, contactResolver,
                                nameFormatService.IsFamilyNameFirstStream, combinedParams.vmailMenuNumber, combinedParams.phoneNumber,
                                combinedParams.canUseDetailedTemplate,
                                communicationMenuFactory),
                            (item, voicemail) => item.Update(voicemail))
                        .DisposeMany();
                })
            .Switch();
    }

    /// <summary>
    /// Each new search re-filters all of the profile's records through filterStream.
    /// </summary>
    public void SetSearchText(string searchText) => _searchTextSubj.OnNext(VoiceMailSearch.Create(searchText));

    public IObservable<Unit> Play(int voicemailId,
        IInteraction<string, InteractionResult> errorDisplayingInteraction)
    {
        return _profileRegistry.GetActiveProfileStream()
            .Take(1)
            .SwitchMap(profile =>
            {
                if (profile == null!)
                {
                    return Observable.Empty<Unit>();
                }

                // The voicemail is marked heard only after the play request emits. SwitchMap
                // cancels a pending mark if the play request emits again.
                return _voicemailService.RequestPlayVoiceMail(profile.Guid, voicemailId)
                    .SwitchMap(_ => _voicemailService.MarkAsHeard(profile.Guid, voicemailId, true));
            })
            .OnErrorReturnObservable(ex =>
            {
                _log.Error(ex, "Failed to play the voicemail.");

                // Only server errors are shown to the user, with their message, on the main
                // scheduler; other errors are only logged.
                if (ex is ServerException)
                {
                    return errorDisplayingInteraction.HandleOn(ex.Message, _schedulerProvider.Main).SelectUnit();
                }

                return Observable.Return(Unit.Default);
            })
            .Do(_ => { _asserts.AssertMainThread(); });
    }

    /// <summary>
    /// Asks for 30 more rows; virtualRequestStream accumulates the count.
    /// </summary>
    public void LoadMore() => _loadMore.OnNext(30);

    public IObservable<Unit> Delete(int voiceMailId)
    {
        return _profileRegistry.GetActiveProfileStream()
            .Take(1)
            .SwitchMap(profile =>
            {
                if (profile?.Guid == null)
                {
                    return Observable.Empty<Unit>();
                }

                // A failed delete is logged and still mapped to Unit, so callers see no error.
                return _voicemailService.DeleteVoicemails(profile.Guid, [voiceMailId]).ToResult()
                    .Select(result =>
                    {
                        if (result.IsFailure())
                        {
                            _log.Error(result.GetError(), "Failed to remove the voicemail");
                        }

                        return Unit.Default;
                    });
            });
    }

    /// <summary>
    /// Errors from marking are logged and replaced by a single Unit; with no active profile the
    /// stream completes empty.
    /// </summary>
    public IObservable<Unit> ToggleIsHeardStatus(VoicemailToggleParameters parameters)
    {
        return _profileRegistry.GetActiveProfileStream()
            .Take(1)
            .SwitchMap(profile =>
                profile?.Guid != null
                    ? _voicemailService.MarkAsHeard(profile.Guid, parameters.Id, parameters.IsNew)
                    : Observable.Empty<Unit>()).OnErrorReturnItem(Unit.Default,
                e => _log.Error(e, "Failed to mark vmail as heard"));
    }

    private static bool Filter(VoiceMailSearch search, VoicemailRecord vmailRecord)
    {
        // An empty search matches every record.
        if (search.IsEmpty) return true;

        var comparison = StringComparison.InvariantCultureIgnoreCase;

        // A record matches if SplitSearch accepts the parts against its SearchHeap, or if every
        // part is found, ignoring case, in either the transcription or the caller id. Example:
        // parts "ann" and "42" match a record whose transcription contains "Ann" and whose caller
        // id is "0421".
        return SearchUtils.SplitSearch(search.Parts, vmailRecord.SearchHeap)
               || search.Parts.All(part =>
                   vmailRecord.Transcription.Contains(part, comparison)
                   || vmailRecord.CallerId.Contains(part, comparison));
    }
}
