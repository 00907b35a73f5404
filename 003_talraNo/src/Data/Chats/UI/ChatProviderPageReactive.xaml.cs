using ReactiveUI;

namespace _talraNo.Data.Chats.UI;

/// <summary>
/// Non-generic subclass so XAML can name it as a page root, since XAML cannot declare generic base
/// types.
/// </summary>
public class ChatProviderPageReactive : ReactivePage<ChatProviderPageVm>
{
    // Constructor
    public ChatProviderPageReactive()
    {
    }
}

/// <summary>
/// Arguments used when navigating to the chat page.
/// </summary>
public record ChatProviderPageArgs(string ProfileGuid, string Number);
