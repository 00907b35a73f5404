/*
 * Holds one keyed cache of local connections fed by four update sources: parkings, the user's own
 * extension, IVRs and groups. For each source item it records which connection ids that item
 * contributed. That lets a full update, or the deletion of a parking, IVR, group or member, remove
 * exactly those connections from the cache. Each public On method asserts single-thread use and
 * applies its whole message inside one Edit call, so LcCache subscribers get one change set per
 * incoming message. Because all sources share one cache keyed by Id, removing an id on behalf of
 * one source removes the entry whichever source listed it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using DynamicData;
using _talraNo.Data.Util;
using MyPhone.Notifications;
using Serilog;
using _talraNo.Telephony;
using MyPhone.Notifications.Extensions;

namespace _talraNo.Data.Network.MyPhone.State
{
    /// <summary>
    /// Receives LC events from MyPhoneSessionState.
    /// Maintains shared state of all LCs.
    /// Exposes the converted LCs through LcCache.
    /// </summary>
    [SuppressMessage("ReSharper", "InconsistentlySynchronizedField"), SuppressMessage("ReSharper", "FieldCanBeMadeReadOnly.Local")]
    internal sealed class ConnectionsRegistry
    {
        /// <summary>
        /// These flags stay false until a FullUpdate arrives for their category. Until then
        /// incremental updates are ignored, because there is no baseline to apply them to.
        /// </summary>
        private bool _hasParkingState;
        private bool _hasMyInfoState;
        private bool _hasIvrsState;
        private bool _hasGroupsState;
        /// <summary>
        /// Keyed by LocalConnection.Id, so a FullUpdate for an id already present replaces the
        /// stored record.
        /// </summary>
        private readonly SourceCache<LocalConnection, int> _sourceCache = new(lc => lc.Id);
        /// <summary>
        /// Maps parking id to the connection ids of its waiting calls.
        /// </summary>
        private readonly Dictionary<int, HashSet<int>> _parkingLc = new();
        /// <summary>
        /// Maps IVR id to the connection ids of its waiting calls.
        /// </summary>
        private readonly Dictionary<int, HashSet<int>> _ivrLc = new();
        /// <summary>
        /// Two levels, group id to member id to connection ids, so one member or the whole group
        /// can be dropped.
        /// </summary>
        private readonly Dictionary<int, Dictionary<int, HashSet<int>>> _groupsLc = new();
        /// <summary>
        /// Connection ids reported through the user's own extension info.
        /// </summary>
        private readonly HashSet<int> _myLc=new();
        private readonly ILogger _logger;
        private readonly IAsserts asserts;


        /// <summary>
        /// LcCache follows _sourceCache and holds each connection after conversion by
        /// LocalConnectionServiceImpl.Convert, updated whenever an Edit batch changes the source.
        /// </summary>
        public ConnectionsRegistry(ILoggerFactory loggerFactory, IAsserts _asserts)
        {
            asserts = _asserts;
            _logger = loggerFactory.Get<ConnectionsRegistry>();
            LcCache = _sourceCache
                .Connect()
                .Transform(LocalConnectionServiceImpl.Convert)
                .AsObservableCache();
        }

        public IObservableCache<LocConnection, int> LcCache { get; }

        public void OnParking(Parkings parkings)
        {
            // The dictionaries and flags are used without locks, so every entry point must run on
            // the single thread that this assert checks.
            asserts.AssertSingleThread();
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
            _sourceCache.Edit(updater =>
            {
                ProcessIvrChanges(updater, ivrs);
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

        private void ProcessGroupChanges(ISourceUpdater<LocalConnection, int> updater, Groups groups)
        {
            // Groups not from the local PBX are skipped entirely, FullUpdate included.
            if (!groups.FromLocalPbx)
            {
                return;
            }

            if (groups.Action == ActionType.FullUpdate)
            {
                // The flag is set before the check below, so the same message's items are applied
                // onto the cleared baseline.
                _hasGroupsState = true;
                // Every connection id of every member of every group is removed from the cache
                // before the group map is cleared.
                var grpLcIds = _groupsLc.Values.SelectMany(members => members.Values).SelectMany(ids => ids);
                updater.RemoveKeys(grpLcIds);
                _groupsLc.Clear();
            }

            if (!_hasGroupsState)
            {
                return;
            }

            if (groups.Items is null)
            {
                return;
            }

            foreach (var grp in groups.Items)
            {
                // A deleted group loses all its tracked connections. If the item still carries
                // members, they are processed below into a new entry.
                if (grp.Action == ActionType.Deleted)
                {
                    DeleteGroupConnections(updater, grp.Id);
                }

                if(grp.Members is not null)
                {
                    if (grp.Members.Action == ActionType.Deleted)
                    {
                        DeleteGroupConnections(updater, grp.Id);
                    }

                    var grpMemberConns = _groupsLc.GetValueOrDefault(grp.Id);
                    if (grpMemberConns is null)
                    {
                        grpMemberConns = new Dictionary<int, HashSet<int>>();
                        _groupsLc.Add(grp.Id, grpMemberConns);
                    }

                    foreach (var member in grp.Members.Items)
                    {
                        ProcessGroupMember(updater, member, grpMemberConns);
                    }
                }
            }
        }

        private static void ProcessGroupMember(ISourceUpdater<LocalConnection, int> updater, GroupMember member, Dictionary<int, HashSet<int>> grpMemberConns)
        {
            // A member without a connections block keeps its tracked ids and cached records
            // unchanged.
            if (member.Connections is null)
            {
                return;
            }
            var conns = grpMemberConns.GetValueOrDefault(member.Id);
            // A FullUpdate or a first sighting of the member discards its previous ids before the
            // listed connections are applied.
            if (member.Connections.Action == ActionType.FullUpdate || conns is null)
            {
                if (conns is not null)
                {
                    updater.RemoveKeys(conns);
                    conns.Clear();
                }
                else
                {
                    conns = new HashSet<int>();
                    grpMemberConns.Add(member.Id, conns);
                }
            }

            // Each listed connection applies its own action to the cache and to this member's id
            // set.
            OnAddOrUpdate(updater, member.Connections.Items, conns);
        }

        private void DeleteGroupConnections(ISourceUpdater<LocalConnection, int> updater, int grpId)
        {
            // An unknown group id leaves the cache untouched.
            if (_groupsLc.Remove(grpId, out var grpLcs))
            {
                foreach (var conn in grpLcs)
                {
                    updater.RemoveKeys(conn.Value);
                }
            }
        }

        private void ProcessParkingChanges(ISourceUpdater<LocalConnection, int> updater, Parkings parkings)
        {
            asserts.AssertSingleThread();
            if (parkings.Action == ActionType.FullUpdate)
            {
                _hasParkingState = true;
                // Waiting calls of every known parking are removed before the map is cleared;
                // items in the same message then rebuild it.
                var lcIds = _parkingLc.Values.SelectMany(ids => ids);
                updater.RemoveKeys(lcIds);
                _parkingLc.Clear();
            }

            if (!_hasParkingState)
            {
                return;
            }

            if (parkings.Items is null)
            {
                return;
            }

            foreach (var parkingInfo in parkings.Items)
            {
                // A per-parking FullUpdate removes the old waiting calls and then re-adds the new
                // ones below. Delete only removes, and Update keeps what is there.
                if (parkingInfo.Action is ActionType.FullUpdate or ActionType.Deleted)
                {
                    var oldParking = _parkingLc.GetValueOrDefault(parkingInfo.Id);
                    if (oldParking is not null)
                    {
                        updater.RemoveKeys(oldParking);
                        _parkingLc.Remove(parkingInfo.Id);
                    }
                }

                if (parkingInfo.Action is ActionType.FullUpdate or ActionType.Updated)
                {
                    // After a per-parking FullUpdate the entry was just removed, so a new set is
                    // created. For Updated the existing set is reused and extended.
                    var newParking = _parkingLc.GetValueOrDefault(parkingInfo.Id);
                    if (newParking is null)
                    {
                        newParking = new HashSet<int>();
                        _parkingLc.Add(parkingInfo.Id, newParking);
                    }

                    if(parkingInfo.WaitingCalls is not null)
                        OnAddOrUpdate(updater, parkingInfo.WaitingCalls.Items, newParking);
                }
            }
        }

        private void ProcessIvrChanges(ISourceUpdater<LocalConnection, int> updater, IVRs ivrs)
        {
            if (ivrs.Action == ActionType.FullUpdate)
            {
                _hasIvrsState = true;
                // Same reset as for parkings: all IVR waiting calls leave the cache before the map
                // is cleared.
                var ivrLcs = _ivrLc.Values.SelectMany(ids => ids);
                updater.RemoveKeys(ivrLcs);
                _ivrLc.Clear();
            }

            if (!_hasIvrsState)
            {
                return;
            }

            if (ivrs.Items is null)
            {
                return;
            }

            foreach (var ivrInfo in ivrs.Items)
            {
                // Same per-item rules as parking: FullUpdate replaces, Delete removes, Update
                // amends.
                if (ivrInfo.Action is ActionType.FullUpdate or ActionType.Deleted)
                {
                    var oldIvr = _ivrLc.GetValueOrDefault(ivrInfo.Id);
                    if (oldIvr is not null)
                    {
                        updater.RemoveKeys(oldIvr);
                        _ivrLc.Remove(ivrInfo.Id);
                    }
                }

                if (ivrInfo.Action is ActionType.FullUpdate or ActionType.Updated)
                {
                    // After a per-IVR FullUpdate this finds no entry and creates a new set; an
                    // Updated IVR keeps adding to its current set.
                    var newIvrLcIds = _ivrLc.GetValueOrDefault(ivrInfo.Id);
                    if (newIvrLcIds is null)
                    {
                        newIvrLcIds = new HashSet<int>();
                        _ivrLc.Add(ivrInfo.Id, newIvrLcIds);
                    }

                    if (ivrInfo.WaitingCalls is not null)
                        OnAddOrUpdate(updater, ivrInfo.WaitingCalls.Items, newIvrLcIds);
                }
            }
        }

        private void ProcessMyInfoChanges(ISourceUpdater<LocalConnection, int> updater, MyExtensionInfo myInfo)
        {
            if (myInfo.Action == ActionType.FullUpdate)
            {
                _hasMyInfoState = true;
                // My-info has no per-item level, so a FullUpdate removes every connection it
                // reported before.
                updater.RemoveKeys(_myLc);
                _myLc.Clear();
            }

            if (!_hasMyInfoState)
            {
                return;
            }

            // A FullUpdate without connections leaves no my-info connections in the cache.
            if (myInfo.Connections is null)
            {
                return;
            }

            OnAddOrUpdate(updater, myInfo.Connections.Items, _myLc);
        }

        /// <summary>
        /// The in modifier only stops the parameter from being reassigned. The set is still changed
        /// in place by the per-connection overload.
        /// </summary>
        private static void OnAddOrUpdate(ISourceUpdater<LocalConnection, int> updater, IEnumerable<LocalConnection> lcs,
            in HashSet<int> lcIds)
        {
            foreach (var lc in lcs)
            {
                OnAddOrUpdate(updater, lc, lcIds);
            }
        }

        /// <summary>
        /// FullUpdate carries a full record and replaces it. Delete removes it. Update is merged
        /// into the cached record and dropped if none exists, since there is nothing to merge into.
        /// Any other action is ignored.
        /// </summary>
        private static void OnAddOrUpdate(ISourceUpdater<LocalConnection, int> updater, LocalConnection lc,
            in HashSet<int> lcIds)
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
                // Lookup reads the cache through the same updater the current Edit batch is
                // writing through.
                var cachedLc = updater.Lookup(lc.Id);
                if (cachedLc.HasValue)
                {
                    // Merge combines the partial update with the cached record, and the result
                    // replaces the cached entry under the same Id.
                    var mergedLc = cachedLc.Value.Merge(lc);
                    updater.AddOrUpdate(mergedLc);
                }
            }
        }
    }
}
