/*
 * Applies a batch of LocalConnection change entries to a DynamicData cache updater, handling each
 * entry according to its own action.
 */
namespace _talraNo.Data.Network.MyPhone.State.Queues;

using System.Collections.Generic;
using DynamicData;
using global::MyPhone.Notifications;
using global::MyPhone.Notifications.Extensions;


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
            // Refresh and Add both upsert the whole entry, replacing any cached connection with
            // the same Id.
            case ActionType.Refresh:
            case ActionType.Add:
                updater.AddOrUpdate(lc);
                break;
            case ActionType.Updated:
                // A partial update is merged into the cached connection with the same Id, and an
                // update for an unknown Id is ignored, as is any other action.
                var target = updater.Lookup(lc.Id);
                if (target.HasValue)
                {
                    updater.AddOrUpdate(target.Value.Merge(lc));
                }
                break;
            case ActionType.Deleted:
                updater.RemoveKey(lc.Id);
                break;
            default:
                break;
        }
    }
}
