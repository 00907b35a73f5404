using ReactiveUI;

namespace _talraNo.Data.Chats.UI;

/// <summary>
/// Closes ReactivePage over ChatTransferPageVm as a non-generic page type.
/// </summary>
public class ChatTransferPageReactive : ReactivePage<ChatTransferPageVm>
{
}
