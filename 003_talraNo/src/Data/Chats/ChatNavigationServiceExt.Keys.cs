namespace _talraNo.Data.Chats;

/// <summary>
/// The navigation key of each chat wizard page off Windows, where the XAML pages do not build: the full name of
/// the page type, the same key ChatNavigationServiceExt.Windows.cs takes from the type itself.
/// </summary>
public static partial class ChatNavigationServiceExt
{
    private static string ChatCommunicationItemPageKey => "_talraNo.Data.Chats.UI.ChatCommunicationItemPage";
    private static string ChatProviderPageKey => "_talraNo.Data.Chats.UI.ChatProviderPage";
    private static string ChatNamePageKey => "_talraNo.Data.Chats.UI.ChatNamePage";

    /// <summary>The participants pages; off Windows there are no page types, so none stands in a back stack.</summary>
    internal static IReadOnlyList<Type> ParticipantsChapter => [];
}
