/*
 * Keeps an observable cache of the user's voicemails, fed by MyExtensionInfo notifications.
 * Nothing is stored until an extension-level full update has been seen. After that, each message
 * may clear the cache and then applies per-item inserts, merges and deletes inside a single Edit,
 * so subscribers get one change set per message.
 */
namespace _talraNo.Data.Network.MyPhone.State;

using System;
using System.Collections.Generic;
using DynamicData;
using DynamicData.Kernel;
using global::MyPhone.Notifications;
using global::MyPhone.Notifications.Extensions;

public sealed class VoicemailsRegistry: IDisposable
{
    private readonly SourceCache<VoiceMail, int> _voicemails = new(x => x.Id);
    private bool _gotFullMyInfoUpdate = false;
    public IObservableCache<VoiceMail, int> VMailsCache { get; }

    public VoicemailsRegistry()
    {
        VMailsCache = _voicemails.AsObservableCache();
    }
    public void Update(MyExtensionInfo myInfo)
    {
        // Partial messages that carry no mailbox have nothing for this registry.
        if (myInfo.Action != ActionType.FullUpdate && myInfo.VoiceMailBox == null)
        {
            return;
        }

        if (myInfo.Action == ActionType.FullUpdate)
        {
            _gotFullMyInfoUpdate = true;
        }

        // Deltas received before the first full update are dropped, since there is no baseline to
        // apply them to.
        if (!_gotFullMyInfoUpdate)
        {
            return;
        }

        _voicemails.Edit(editor =>
        {
            // Clearing inside Edit lets the clear and the reinserted items reach subscribers as
            // one change set.
            if (myInfo.Action == ActionType.FullUpdate)
            {
                editor.Clear();
            }

            if (myInfo.VoiceMailBox == null)
            {
                return;
            }

            // The mailbox can also signal a full update on its own, which likewise replaces the
            // whole list.
            if (myInfo.VoiceMailBox.Action == ActionType.FullUpdate)
            {
                editor.Clear();
            }

            if (myInfo.VoiceMailBox.Items != null)
            {
                ApplyUpdates(myInfo.VoiceMailBox.Items, editor);
            }
        });
    }
    public void Dispose()
    {
        VMailsCache.Dispose();
    }
    private static void ApplyUpdates(List<VoiceMail> updateItems, ISourceUpdater<VoiceMail, int> editor)
    {
        foreach (var updateItem in updateItems)
        {
            switch (updateItem.Action)
            {
                case ActionType.FullUpdate:
                case ActionType.Inserted:
                    editor.AddOrUpdate(updateItem);
                    break;
                case ActionType.Updated:
                    Optional<VoiceMail> maybeNote = editor.Lookup(updateItem.Id);
                    if (maybeNote.HasValue)
                    {
                        editor.AddOrUpdate(maybeNote.Value.Merge(updateItem));
                    }
                    else
                    {
                        // A merge for an unknown Id throws here, and the exception propagates out
                        // of Update without applying the remaining items; any action not listed
                        // above also throws.
                        throw new Exception("Failed to apply vmail update - not found");
                    }

                    break;
                case ActionType.Deleted:
                    editor.RemoveKey(updateItem.Id);
                    break;
                default:
                    throw new Exception($"Unknown ActionType `{updateItem.Action}`");
            }
        }
    }
}
