using System.Reactive;

namespace _talraNo.Data.Chats;

public interface ICreateChatService
{
    /// <summary>
    /// All chat creation inputs travel in one parameters object.
    /// </summary>
    IObservable<Unit> CreateChat(CreateChatParameters chatCommandParameters);
}
