/*
 * Applies a batch of connection change messages to a DynamicData cache, and callers run it inside
 * Edit so the batch is published as one change set. Each item's Action chooses the operation:
 * insert or full update adds or replaces, Updated merges onto the existing entry, and Deleted
 * removes by Id.
 */
using System.Collections.Generic;
using DynamicData;
using MyPhone.Notifications;
using MyPhone.Notifications.Extensions;

namespace _talraNo.Data.Network.MyPhone.State.Queues;

internal static class LcCacheUpdateUtils
{
    public static void ApplyUpdate(ISourceUpdater<LocalConnection, int> updater, IEnumerable<LocalConnection> lcs)
    {
        foreach (var lc in lcs)
        {
            ApplyUpdate(updater, lc);
        }
    }
        
    private static void ApplyUpdate(ISourceUpdater<LocalConnection, int> updater, LocalConnection lc)
    {
        switch (lc.Action)
        {
            case ActionType.Inserted:
            case ActionType.FullUpdate:
                updater.AddOrUpdate(lc);
                break;
            case ActionType.Updated:
                // An Updated message for an Id not in the cache is dropped, because there is
                // nothing to merge onto.
                var existing = updater.Lookup(lc.Id);
                if (existing.HasValue)
                {
                    var merged = existing.Value.Merge(lc);
                    updater.AddOrUpdate(merged);
                }
                break;
            case ActionType.Deleted:
                updater.RemoveKey(lc.Id);
                break;
        }
    }
}
