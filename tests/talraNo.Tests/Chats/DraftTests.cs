using _talraNo.Data.Chats;
using _talraNo.Data.Chats.Messages;
using _talraNo.Data.Util;
using Xunit;

namespace talraNo.Tests.Chats;

public class DraftTests
{
    /// <summary>The test runs on one thread; the app's asserts check it is the UI thread.</summary>
    private sealed class OneThread : IAsserts
    {
        public void AssertMainThread() { }
        public void AssertVceThread() { }
        public void AssertSingleThread() { }
        public void NeverHappens(string message) => throw new InvalidOperationException(message);
        public void NeverHappens(Exception error, string message) => throw new InvalidOperationException(message, error);
        public void Assert(Func<bool> action, string message) { }
    }

    [Fact]
    public void DraftTypedInOneChatIsKeptWhenSwitchingChats()
    {
        IDraftMessageStorage storage = new DraftMessageStorage(new OneThread());
        ChatMsgDraft first = null;
        var firstChat = storage.GetDraftStream("profile", new ChatId(1)).Subscribe(d => first = d);
        storage.AddOrUpdate("profile", new ChatId(1), "half a sentence");
        firstChat.Dispose();

        // Switch: the other chat has no draft, typing there leaves the first one alone.
        ChatMsgDraft second = new("x", new ChatMsgDraftKey("profile", new ChatId(2)));
        using (storage.GetDraftStream("profile", new ChatId(2)).Subscribe(d => second = d))
        {
            Assert.Null(second);
            storage.AddOrUpdate("profile", new ChatId(2), "other chat");
        }

        // Back in the first chat its draft is still there; clearing the input drops it.
        using var back = storage.GetDraftStream("profile", new ChatId(1)).Subscribe(d => first = d);
        Assert.Equal("half a sentence", first.Message);
        storage.AddOrUpdate("profile", new ChatId(1), "   ");
        Assert.Null(first);
    }
}
