/*
 * Keeps one DynamicData source cache of local connections, keyed by connection id, fed by four
 * notification streams: parkings, own extension info, IVRs and local PBX groups. LcCache exposes
 * that cache with each item converted. Each stream keeps its own index of the connection ids it
 * added, grouped by parking, IVR, or group and member, so a full update or deletion of a container
 * removes exactly the connections that container added. Each stream ignores partial changes until
 * its first full update arrives. Every public handler asserts single-threaded use and applies one
 * notification inside one Edit batch.
 */
using System.Collections.Generic;
using System.Linq;
using _talraNo.Telephony;
using _talraNo.Data.Util;
using DynamicData;
using MyPhone.Notifications;
using MyPhone.Notifications.Extensions;
using Serilog;

namespace _talraNo.Data.Network.MyPhone.State;

internal class ConnectionsRegistry
{
    /// <summary>
    /// Each of these four flags becomes true on the first FullUpdate of its stream and is never
    /// reset, so partial changes that arrive before any baseline are dropped.
    /// </summary>
    private bool _hasParkingState;

    private bool _hasMyInfoState;

    private bool _hasIvrsState;

    private bool _hasGroupsState;

    readonly ILogger _logger;
    private readonly IAsserts asserts;

    /// <summary>
    /// Maps a parking id to the ids of the connections it put into the cache; _ivrLc does the same
    /// per IVR id.
    /// </summary>
    readonly Dictionary<int, HashSet<int>> _parkingLc = new Dictionary<int, HashSet<int>>();
    readonly Dictionary<int, HashSet<int>> _ivrLc = new Dictionary<int, HashSet<int>>();
    /// <summary>
    /// Maps a group id to a member id to that member's connection ids.
    /// </summary>
    readonly Dictionary<int, Dictionary<int, HashSet<int>>> _groupsLc = new Dictionary<int, Dictionary<int, HashSet<int>>>();
    readonly HashSet<int> _myLc = [];

    public ConnectionsRegistry(ILoggerFactory loggerFactory, IAsserts _asserts)
    {
        asserts = _asserts;
        _logger = loggerFactory.Get<ConnectionsRegistry>();

        // _sourceCache is already set by its field initializer, because field initializers run
        // before the constructor body.
        LcCache = _sourceCache.Connect().Transform(lc => LocalConnectionServiceImpl.Convert(lc)).AsObservableCache();
    }

    public IObservableCache<LocConnection, int> LcCache { get; }
    /// <summary>
    /// Keyed by connection id, so an id reported by two streams maps to a single cache entry.
    /// </summary>
    readonly SourceCache<LocalConnection, int> _sourceCache = new SourceCache<LocalConnection, int>(lc => lc.Id);

    public void OnParking(Parkings parkings)
    {
        asserts.AssertSingleThread();

        // All changes from one notification go through a single Edit, so subscribers get one
        // change set per notification.
        _sourceCache.Edit(updater =>
        {
            ProcessParkingChanges(updater, parkings);
        });
    }
    public void OnMyInfo(MyExtensionInfo myInfo)
    {
        asserts.AssertSingleThread();
        _sourceCache.Edit(updater =>
        {
            ProcessMyInfoChanges(updater, myInfo);
        });
    }

    public void OnIvr(IVRs ivrs)
    {
        asserts.AssertSingleThread();

        _sourceCache.Edit(udpater =>
        {
            ProcessIvrChanges(udpater, ivrs);
        });
    }

    public void OnGroups(Groups groups)
    {
        asserts.AssertSingleThread();

        _sourceCache.Edit(updater =>
        {
            ProcessGroupChanges(updater, groups);
        });
    }

    void ProcessGroupChanges(ISourceUpdater<LocalConnection, int> updater, Groups groups)
    {
        // Group notifications that are not from the local PBX are ignored, even full updates.
        if (!groups.FromLocalPbx) { return; }

        if (groups.Action == ActionType.FullUpdate)
        {
            _hasGroupsState = true;

            // Removes the cached entries those ids pointed to before clearing tracking.
            var lcIds = _groupsLc.Values.SelectMany(m => m.Values).SelectMany(ids => ids);
            // The id query is lazy, so RemoveKeys must enumerate it before the clear below;
            // clearing first would remove nothing.
            updater.RemoveKeys(lcIds);
            _groupsLc.Clear();

        }
        // A full update does not return here; its items are applied next to the now-empty index.
        if (!_hasGroupsState) { return; }
        if (groups.Items == null)
        {
            return;
        }

        foreach (var group in groups.Items)
        {
            // A deleted group that still carries members is rebuilt below with a fresh, empty
            // member index, and those members are then re-added.
            if (group.Action == ActionType.Deleted)
            {
                DeleteGroupConnections(updater, group.Id);
            }
            if (group.Members == null)
            {
                continue;
            }
            // Dropping the whole member list removes all of the group's connections; an empty
            // index for the group is then created again.
            if (group.Members.Action == ActionType.Deleted)
            {
                DeleteGroupConnections(updater, group.Id);
            }

            var members = _groupsLc.GetValueOrDefault(group.Id);
            if (members == null)
            {
                members = [];
                _groupsLc.Add(group.Id, members);
            }

            foreach (var member in group.Members.Items)
            {
                ProcessGroupMember(updater, member, members);
            }
        }
    }

    /// <summary>
    /// If the member is unknown, or its connections come as a FullUpdate, its tracked ids are
    /// removed from the cache and reset before the items are applied. For example, an unknown
    /// member 7 whose connections are marked Updated gets a new empty set, and its Updated items
    /// are then merged only into connections already in the cache.
    /// </summary>
    private static void ProcessGroupMember(ISourceUpdater<LocalConnection, int> updater, GroupMember member, Dictionary<int, HashSet<int>> grpMemberConns)
    {
        if (member.Connections == null)
        {
            return;
        }

        var memberLcs = grpMemberConns.GetValueOrDefault(member.Id);

        if (member.Connections.Action == ActionType.FullUpdate || memberLcs == null)
        {
            if (memberLcs != null)
            {
                updater.RemoveKeys(memberLcs);
                memberLcs.Clear();
            }
            else
            {
                memberLcs = [];
                grpMemberConns.Add(member.Id, memberLcs);
            }
        }

        OnAddOrUpdate(updater, member.Connections.Items, memberLcs);
    }

    void DeleteGroupConnections(ISourceUpdater<LocalConnection, int> updater, int grpId)
    {
        // If the group was never tracked, members is null and nothing is removed.
        _groupsLc.Remove(grpId, out var members);
        if (members != null)
        {
            foreach (var member in members)
            {
                updater.RemoveKeys(member.Value);
            }
        }
    }

    void ProcessParkingChanges(ISourceUpdater<LocalConnection, int> updater, Parkings parkings)
    {
        asserts.AssertSingleThread();

        if (parkings.Action == ActionType.FullUpdate)
        {
            _hasParkingState = true;

            IEnumerable<int> lcIds = _parkingLc.Values.SelectMany(ids => ids);
            updater.RemoveKeys(lcIds);

            _parkingLc.Clear();
        }

        if (!_hasParkingState) { return; }

        if (parkings.Items == null) { return; }

        foreach (var info in parkings.Items)
        {
            // A FullUpdate or Deleted parking first drops every connection it added earlier.
            if (info.Action is ActionType.FullUpdate or ActionType.Deleted)
            {
                var lcIds = _parkingLc.GetValueOrDefault(info.Id);
                if (lcIds != null)
                {
                    updater.RemoveKeys(lcIds);
                    _parkingLc.Remove(info.Id);
                }
            }
            // Deleted stops here; only FullUpdate and Updated go on to rebuild or extend the
            // parking's set.
            if (info.Action is not (ActionType.FullUpdate or ActionType.Updated)) { continue; }

            var lcs = _parkingLc.GetValueOrDefault(info.Id);
            if (lcs == null)
            {
                lcs = [];
                _parkingLc.Add(info.Id, lcs);
            }

            // The parking stays registered even without waiting calls, so later updates can find
            // its set.
            if (info.WaitingCalls == null)
            {
                continue;
            }

            OnAddOrUpdate(updater, info.WaitingCalls.Items, lcs);
        }
    }

    /// <summary>
    /// Uses the same rules as parking handling, applied to IVR waiting calls and _ivrLc.
    /// </summary>
    void ProcessIvrChanges(ISourceUpdater<LocalConnection, int> updater, IVRs ivrs)
    {
        if (ivrs.Action == ActionType.FullUpdate)
        {
            _hasIvrsState = true;

            var lcIds = _ivrLc.Values.SelectMany(ids => ids);
            updater.RemoveKeys(lcIds);

            _ivrLc.Clear();
        }
        if (!_hasIvrsState) { return; }

        if (ivrs.Items == null) { return; }


        foreach (var info in ivrs.Items)
        {
            if (info.Action is ActionType.FullUpdate or ActionType.Deleted)
            {
                var lcIds = _ivrLc.GetValueOrDefault(info.Id);
                if (lcIds != null)
                {
                    updater.RemoveKeys(lcIds);

                    _ivrLc.Remove(info.Id);
                }
            }
            if (info.Action is not (ActionType.FullUpdate or ActionType.Updated)) { continue; }

            var lcs = _ivrLc.GetValueOrDefault(info.Id);
            if (lcs == null)
            {
                lcs = [];
                _ivrLc.Add(info.Id, lcs);
            }

            if (info.WaitingCalls == null)
            {
                continue;
            }

            OnAddOrUpdate(updater, info.WaitingCalls.Items, lcs);
        }
    }

    private void ProcessMyInfoChanges(ISourceUpdater<LocalConnection, int> updater, MyExtensionInfo myInfo)
    {
        if (myInfo.Action == ActionType.FullUpdate)
        {
            _hasMyInfoState = true;


            // The set itself is passed to RemoveKeys and enumerated there, before it is cleared.
            updater.RemoveKeys(_myLc);

            _myLc.Clear();
        }
        if (!_hasMyInfoState) { return; }

        if (myInfo.Connections == null) { return; }

        OnAddOrUpdate(updater, myInfo.Connections.Items, _myLc);
    }

    /// <summary>
    /// The set is passed with in, which only stops the reference from being reassigned; callees
    /// still add ids to it and remove ids from it.
    /// </summary>
    private static void OnAddOrUpdate(ISourceUpdater<LocalConnection, int> updater, IEnumerable<LocalConnection> lcs, in HashSet<int> lcIds)
    {
        foreach (var lc in lcs)
        {
            OnAddOrUpdate(updater, lc, lcIds);
        }
    }


    /// <summary>
    /// FullUpdate adds or replaces the connection and tracks its id, and Deleted removes both.
    /// Updated merges into the cached entry and does not touch lcIds. An Updated connection whose
    /// id is not in the cache is ignored, because Lookup returns no value and nothing is added.
    /// </summary>
    private static void OnAddOrUpdate(ISourceUpdater<LocalConnection, int> updater, LocalConnection lc, in HashSet<int> lcIds)
    {
        if (lc.Action == ActionType.FullUpdate)
        {
            updater.AddOrUpdate(lc);
            lcIds.Add(lc.Id);
        }
        else if (lc.Action == ActionType.Deleted)
        {
            updater.RemoveKey(lc.Id);
            lcIds.Remove(lc.Id);
        }
        else if (lc.Action == ActionType.Updated)
        {
            var optional = updater.Lookup(lc.Id);
            if (optional.HasValue)
            {
                var merged = optional.Value.Merge(lc);
                updater.AddOrUpdate(merged);
            }
        }
    }
}
