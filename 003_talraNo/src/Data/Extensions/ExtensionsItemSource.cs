/*
 * Builds the active profile's extension items and fills a keyed cache with them. The path goes
 * from the active profile to its connected session, then to the user's own number, and finally to
 * the session's extension list. Each change at any level switches the whole inner change set, so
 * the items of the old profile, session or number are removed and disposed. Within one list
 * stream, each new list snapshot is diffed by unique id. Existing items are updated in place, new
 * ones are created, and those that are gone are removed. A separate method turns the sort-order
 * setting into a comparer.
 */
using System.Reactive.Linq;
using DynamicData;
using DynamicData.Binding;
using ReactiveUI;
using _BRIVOLIA.Client.Util.Settings;
using _talraNo.Data.Contacts;
using _talraNo.Data.Extensions.Enums;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Network.MyPhone.State;
using _talraNo.Data.Profiles;
using _talraNo.Data.Settings;
using _talraNo.Data.Shared;
using _talraNo.Data.Util;

namespace _talraNo.Data.Extensions;

/// <summary>
/// The colleagues of the active profile's session as list items, shared by the team page and the team
/// hierarchy (App registers one). An extension's later snapshots update its item in place; the items of
/// a profile or session that is left are disposed.
/// </summary>
public sealed class ExtensionsItemSource : IDisposable
{
    private readonly ISettingsService _settingsService;
    private readonly IDisposable _connection;

    public ExtensionsItemSource(IProfileRegistry profileRegistry,
        IMyPhoneManager myPhoneManager,
        IExtensionsService extensionsService,
        IUserPictureService userPictureService,
        INameFormatService nameFormatService,
        ISettingsService settingsService,
        ISchedulerProvider schedulerProvider,
        CommunicationMenuFactory communicationMenuFactory)
    {
        _settingsService = settingsService;

        // Returning an empty change set, rather than an empty stream, when there is no profile or
        // no session still emits once, and SwitchChangeSet then clears the previous items.
        var items = profileRegistry.GetActiveProfileGuidStream()
            .ObserveOn(schedulerProvider.Single)
            .Select(profileGuid => profileGuid == null
                ? Observable.Return(ChangeSet<ExtensionItem, UniqueExtensionId>.Empty)
                : myPhoneManager.ConnectedSessionOrNullStream(profileGuid)
                    .ObserveOn(schedulerProvider.Single)
                    .Select(session => session == null
                        ? Observable.Return(ChangeSet<ExtensionItem, UniqueExtensionId>.Empty)
                        : session.State.MyInfoStream
                            .WhereNotNull()
                            .Select(info => info.Number)
                            .DistinctUntilChanged()
                            .Select(myNumber => CreateItems(profileGuid, myNumber, session))
                            .SwitchChangeSet())
                    .SwitchChangeSet())
            .SwitchChangeSet();

        // One item per extension: Update reuses the item for a new snapshot of the same extension.
        IObservable<IChangeSet<ExtensionItem, UniqueExtensionId>> CreateItems(string profileGuid, string myNumber, IMyPhoneSession session)
        {
            // Shared by every item of this session, so the items do not each subscribe to the
            // system parameters; it emits again only when one of the two names changes.
            var fwProfileNamesStream = session.State.SystemParametersStream
                .WhereNotNull()
                .Select(sysParams => (sysParams.Custom1Name, sysParams.Custom2Name))
                .DistinctUntilChanged()
                .Replay(1)
                .RefCount();
            var isFamilyNameFirstStream = nameFormatService.IsFamilyNameFirstStream.Replay(1).RefCount();

            // EditDiff compares each full list with the previous one and yields only the adds,
            // updates and removals, so an item is disposed only when its extension leaves the
            // list.
            return extensionsService.GetExtensionsStream(profileGuid)
                .EditDiff(ext => ext.UniqueId)
                .TransformWithInlineUpdate(ext => new ExtensionItem(profileGuid, ext, myNumber, userPictureService, extensionsService,
                        fwProfileNamesStream, isFamilyNameFirstStream, communicationMenuFactory),
                    (item, ext) => item.Update(ext))
                .DisposeMany();
        }

        // The cache is filled from the items stream, keyed by each item's Key.
        var cache = new SourceCache<ExtensionItem, UniqueExtensionId>(item => item.Key);
        ItemSource = cache.AsObservableCache();
        // The cache keeps following the active profile until Dispose ends this connection.
        _connection = items.PopulateInto(cache);
    }

    public IObservableCache<ExtensionItem, UniqueExtensionId> ItemSource { get; }

    /// <summary>The order the settings ask for: by number, or by name and then number.</summary>
    public IObservable<IComparer<ExtensionItem>> GetComparerStream()
    {
        // Emits a new comparer each time the setting changes. A sort order other than the two
        // handled ones throws inside Select, which fails the stream.
        return _settingsService.Get(SettingsRegistry.ExtensionsOrder)
            .DistinctUntilChanged()
            .Select(sortOrder => sortOrder switch
            {
                ItemSortOrder.NumberAscending => (IComparer<ExtensionItem>)OrderedComparer<ExtensionItem>.OrderBy(item => item.Number),
                ItemSortOrder.NameAscending => OrderedComparer<ExtensionItem>.OrderBy(item => item.Name).ThenBy(item => item.Number),
                _ => throw new ArgumentOutOfRangeException(nameof(sortOrder), sortOrder, null)
            });
    }

    /// <summary>
    /// Stops filling the cache; the items already in it are not cleared.
    /// </summary>
    public void Dispose() => _connection.Dispose();
}
