using DynamicData;
using System.Reactive.Linq;
using _talraNo.Data.Util;
using _talraNo.Data.Util.DynamicDataExt;

namespace _talraNo.Data.Chats.Messages;

public record struct ChatMsgDraftKey (string ProfileGuid, ChatId ChatId);

public record ChatMsgDraft(string Message, DateTimeOffset Time, ChatMsgDraftKey Key)
{
    public ChatMsgDraft(string message, ChatMsgDraftKey key) : this(message, DateTimeOffset.Now, key)
    {
        // Only this constructor validates, and it stamps the current local time; the primary
        // constructor accepts any value.
        ArgumentException.ThrowIfNullOrEmpty(message);
        ArgumentException.ThrowIfNullOrEmpty(key.ProfileGuid, nameof(key.ProfileGuid));
    }
}

public sealed class DraftMessageStorage: IDisposable, IDraftMessageStorage
{
    private readonly DynamicData.SourceCache<ChatMsgDraft, ChatMsgDraftKey> _drafts;
    private readonly IAsserts _asserts;

    public DraftMessageStorage(IAsserts asserts)
    {
        _asserts = asserts;
        _drafts = new DynamicData.SourceCache<ChatMsgDraft,ChatMsgDraftKey>(draft => draft.Key);
    }
    public void AddOrUpdate(string profileGuid, ChatId chatId, string message)
    {
        // Drafts are changed only on the main thread, and subscribers assert the same, so cache
        // notifications arrive on that thread.
        _asserts.AssertMainThread();
        var key = new ChatMsgDraftKey(profileGuid, chatId);
        // A blank or whitespace-only message deletes the draft, so the cache never stores empty
        // drafts.
        if (string.IsNullOrWhiteSpace(message))
        {
            _drafts.RemoveKey(key);
        }
        else
        {
            _drafts.AddOrUpdate(new ChatMsgDraft(message, key));
        }
    }

    public void Remove(string profileGuid, ChatId chatId)
    {
        _asserts.AssertMainThread();
        _drafts.RemoveKey(new ChatMsgDraftKey(profileGuid, chatId));
    }

    /// <summary>
    /// Emits null while the profile and chat have no draft.
    /// </summary>
    public IObservable<ChatMsgDraft?> GetDraftStream(string profileGuid, ChatId chatId) 
        => _drafts.WatchNullable(new ChatMsgDraftKey(profileGuid, chatId))
                  .Do(_ => _asserts.AssertMainThread());

    public void Dispose()
    {
        _drafts.Dispose();
    }
}
