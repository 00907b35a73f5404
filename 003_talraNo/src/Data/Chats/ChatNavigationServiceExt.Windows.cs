namespace _talraNo.Data.Chats;

/// <summary>
/// The navigation key of each chat wizard page: its type's full name. It names the XAML pages, so it builds only
/// on Windows; ChatNavigationServiceExt.Keys.cs holds the same names for the other builds.
/// </summary>
public static partial class ChatNavigationServiceExt
{
    private static string ChatCommunicationItemPageKey => typeof(global::_talraNo.Data.Chats.UI.ChatCommunicationItemPage).FullName!;
    private static string ChatProviderPageKey => typeof(global::_talraNo.Data.Chats.UI.ChatProviderPage).FullName!;
    private static string ChatNamePageKey => typeof(global::_talraNo.Data.Chats.UI.ChatNamePage).FullName!;

    /// <summary>The participants pages, removed from the back stack once participants are added.</summary>
    internal static IReadOnlyList<Type> ParticipantsChapter =>
        [typeof(global::_talraNo.Data.Chats.UI.ChatParticipantsPage), typeof(global::_talraNo.Data.Chats.UI.ChatSelectParticipantsPage)];
}
