/*
 * Builds the list of group filters for the connected phone session and publishes it as a stream
 * that replays the latest list. The constructor connects the stream at once, so it follows session
 * changes until Dispose. Each list starts with the default "all" filter, then one filter per group
 * with members across every bridge. Without a session, the list holds only the default filter.
 * GrpSetComparer compares group lists only by their GroupId sequence.
 */
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using _talraNo.Data.Network.MyPhone;
using MyExtensionInfo = global::MyPhone.Notifications.MyExtensionInfo;
using _talraNo.Data.Network.MyPhone.State;
using _talraNo.Data.Profiles;
using _talraNo.Data.Util;

namespace _talraNo.Data.Extensions;

public record GroupFilterId(string BridgeNumber, int GroupId)
{
    /// <summary>
    /// Sentinel id for the default filter, paired with GroupFilterType.All rather than with a real
    /// bridge group.
    /// </summary>
    public static readonly GroupFilterId AllFilter = new(string.Empty, -1);
}

public record GroupFilter(GroupFilterId FilterId, string DisplayName, GroupFilterType Type);

public sealed class GroupFilterItemSource : IDisposable
{
    private readonly IMyPhoneManager manager;
    private readonly IProfileRegistry profileRegistry;
    private readonly ISchedulerProvider schedulerProvider;
    private readonly ILocalizationService _localizationService;
    private readonly IAsserts asserts;
    private readonly System.Reactive.Disposables.CompositeDisposable _subscriptions = new();

    public GroupFilterItemSource(
        IMyPhoneManager manager,
        IProfileRegistry profileRegistry,
        ISchedulerProvider schedulerProvider,
        ILocalizationService localizationService,
        IAsserts asserts)
    {
        this.manager = manager;
        this.profileRegistry = profileRegistry;
        this.schedulerProvider = schedulerProvider;
        this._localizationService = localizationService;
        this.asserts = asserts;
        DefaultFilter = new GroupFilter(GroupFilterId.AllFilter, localizationService.GetString("t_GroupsAll/Text"),
            GroupFilterType.All);
        // Replay(1) plus this Connect keeps one upstream subscription alive and caches the last
        // list for later subscribers; disposing _subscriptions ends it.
        IConnectableObservable<ReadOnlyList<GroupFilter>> filters = CreateFiltersStream();
        filters.Connect().DisposeWith(_subscriptions);
        FiltersStream = filters;
    }

    private IConnectableObservable<ReadOnlyList<GroupFilter>> CreateFiltersStream()
    {
        // SwitchMap drops the inner streams of the previous session whenever the connected session
        // changes.
        return
            profileRegistry.ConnectedSessionOrNullStream(manager)
                .SwitchMap(session =>
                {
                    // No connected session yields a list holding only DefaultFilter.
                    if (session == null)
                    {
                        return Observable.Return(ReadOnlyList<GroupFilter>.Create(DefaultFilter));
                    }

                    // Take(1) reads only the first MyInfo, so the favorites name stays fixed for
                    // the session's lifetime, while bridge updates keep rebuilding the list.
                    return session.State.MyInfoStream.Take(1)
                        .SwitchMap<MyExtensionInfo, ReadOnlyList<GroupFilter>>(myInfo =>
                        {
                            // For extension number 201 this gives "___FAVORITES___201", which
                            // CreateGroupInfo matches against group names.
                            string favoritesGroupName = "___FAVORITES___" + myInfo.Number;

                            return session.State.BridgesInfoStream
                                .Select(bridges =>
                                {
                                    return bridges.SelectMany(bridge =>
                                        {
                                            return CreateFilters(bridge, favoritesGroupName);
                                        })
                                        .Prepend(DefaultFilter)
                                        .ToReadOnlyList();
                                });
                        });
                })
                .DistinctUntilChanged()
                .DoOnError(
                    e => asserts.NeverHappens(e, "Filters stream failed"))
                .Replay(1);
    }

    public IObservable<ReadOnlyList<GroupFilter>> FiltersStream { get; }

    public GroupFilter DefaultFilter { get; }

    public void Dispose() => _subscriptions.Dispose();

    /// <summary>
    /// Groups without members produce no filter.
    /// </summary>
    private IEnumerable<GroupFilter> CreateFilters(BridgeInfo bridge, string favoritesGroupName)
    {
        return
            from @group in bridge.Groups where @group.HasMembers select CreateGroupInfo(bridge, @group, favoritesGroupName);
    }

    private GroupFilter CreateGroupInfo(BridgeInfo bridge, GroupInfo group, string favoritesGroupName)
    {
        string displayName = group.GroupName;
        GroupFilterType filterType = GroupFilterType.Group;
        // The favorites group gets a localized name and the Favorites type; the bridge prefix
        // below is still applied to it.
        if (displayName == favoritesGroupName)
        {
            displayName = _localizationService.GetString("t_Favorites/Text");
            filterType = GroupFilterType.Favorites;
        }

        // With bridge name Main and group Sales, the display name becomes Main\Sales.
        if (group.BridgeName.IsNotEmpty())
        {
            // fmt: `bridgeName\\groupName`
            displayName = group.BridgeName + "\\" + displayName;
        }

        // The id combines the bridge number with the group id, so groups with the same id on
        // different bridges stay distinct.
        var filterId = new GroupFilterId(bridge.BridgeNumber, group.GroupId);

        return new GroupFilter(filterId, displayName, filterType);
    }
}

/// <summary>
/// Lists are equal when they have the same count and the same GroupId at each position, so order
/// matters and names are ignored; two nulls are equal, one null is not.
/// </summary>
internal sealed class GrpSetComparer : IEqualityComparer<ReadOnlyList<GroupInfo>>
{
    public static readonly GrpSetComparer Instance = new();

    public bool Equals(ReadOnlyList<GroupInfo> x, ReadOnlyList<GroupInfo> y)
    {
        if (x == null && y == null)
        {
            return true;
        }

        if (x != null && y != null)
        {
            if (x.Count != y.Count)
            {
                return false;
            }

            for (int i = 0; i < y.Count; i++)
            {
                if (x[i].GroupId != y[i].GroupId)
                {
                    return false;
                }
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// The hash adds GroupIds in order, matching Equals; null hashes to 0.
    /// </summary>
    public int GetHashCode(ReadOnlyList<GroupInfo> obj)
    {
        if (obj == null)
        {
            return 0;
        }

        var hash = new HashCode();
        for (int i = 0; i < obj.Count; i++)
        {
            hash.Add(obj[i].GroupId);
        }

        return hash.ToHashCode();
    }
}
