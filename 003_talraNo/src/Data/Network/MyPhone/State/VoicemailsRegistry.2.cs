using System;
using System.Collections.Generic;
using System.Linq;
using DynamicData;
using DynamicData.Binding;
using MyPhone.Notifications.Extensions;
using _talraNo.FunctionTools.Extensions;

// ReSharper disable InvertIf

namespace _talraNo.Data.Network.MyPhone.State;

/// <summary>
/// Keeps the user's voicemails keyed by Id, applying server full and partial updates in order.
/// </summary>
public sealed class VoicemailsRegistry : IDisposable
{
    private readonly SourceCache<global::MyPhone.Notifications.VoiceMail, int> _voicemails = new (r => r.Id);
    /// <summary>
    /// Partial updates are ignored until one full update has arrived, so the cache never starts
    /// from a partial state.
    /// </summary>
    private bool _gotFullMyInfoUpdate;

    public VoicemailsRegistry()
    {
        VMailsCache = _voicemails.AsObservableCache();
    }

    public IObservableCache<global::MyPhone.Notifications.VoiceMail, int> VMailsCache { get; }

    public void Update(global::MyPhone.Notifications.MyExtensionInfo myInfo)
    {
        // Partial updates without voicemail box data carry nothing to apply.
        if (myInfo.Action != global::MyPhone.Notifications.ActionType.FullUpdate && myInfo.VoiceMailBox is null)
        {
            return;
        }

        if (myInfo.Action == global::MyPhone.Notifications.ActionType.FullUpdate)
        {
            _gotFullMyInfoUpdate = true;
        }

        if (!_gotFullMyInfoUpdate)
        {
            return;
        }

        // All changes are applied in one edit, so subscribers see a single change set per update.
        _voicemails.Edit(editor =>
        {
            if (myInfo.Action == global::MyPhone.Notifications.ActionType.FullUpdate)
            {
                // A full info update replaces the whole list, even when it has no voicemail box.
                editor.Clear();
            }

            if (myInfo.VoiceMailBox is null)
            {
                return;
            }

            // The box can be fully reset even when the outer update is partial.
            if (myInfo.VoiceMailBox.Action == global::MyPhone.Notifications.ActionType.FullUpdate)
            {
                editor.Clear();
            }

            if (myInfo.VoiceMailBox.Items is not null)
            {
                ApplyUpdates(myInfo.VoiceMailBox.Items, editor);
            }
        });
    }

    public void Dispose()
    {
        VMailsCache.Dispose();
    }

    /// <summary>
    /// Items are applied in order; Update merges into the stored entry, while FullUpdate and Add
    /// replace it.
    /// </summary>
    private static void ApplyUpdates(IEnumerable<global::MyPhone.Notifications.VoiceMail> updateItems,
        ISourceUpdater<global::MyPhone.Notifications.VoiceMail, int> editor)
    {
        foreach (var item in updateItems)
            switch (item.Action)
            {
                case global::MyPhone.Notifications.ActionType.FullUpdate:
                case global::MyPhone.Notifications.ActionType.Add:
                    editor.AddOrUpdate(item);
                    break;
                case global::MyPhone.Notifications.ActionType.Update:
                    var value = editor.Lookup(item.Id);

                    if (value.HasValue)
                    {
                        editor.AddOrUpdate(value.Value.Merge(item));
                    }
                    else
                    {
                        // An update for an unknown Id throws, so the edit is not completed.
                        throw new Exception("Failed to apply vmail update - not found");
                    }

                    break;
                case global::MyPhone.Notifications.ActionType.Remove:
                    editor.RemoveKey(item.Id);
                    break;
                default:
                    throw new Exception($"Unknown ActionType `{item.Action}`");
            }
    }
}
