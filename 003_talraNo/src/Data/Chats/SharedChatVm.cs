/*
 * Builds the fixed list of chat directories (recent and archived) with localized titles, exposes
 * it read-only for binding, and preselects the first entry.
 */
using System.Collections.ObjectModel;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using _talraNo.Data.Util;

namespace _talraNo.Data.Chats;

public class SharedChatVm : ReactiveObject, IActivatableViewModel
{
  public ViewModelActivator Activator { get; } = new();
  [Reactive] public ReadOnlyObservableCollection<ChatDirectoryItem> Directories { get; set; }
  [Reactive] public ChatDirectoryItem SelectedDirectory { get; set; }

  public SharedChatVm(ILocalizationService localizationService, IChatService chatService)
  {
    var items = new ObservableCollection<ChatDirectoryItem>()
    {
      new(ChatDirectory.RecentChats, localizationService.GetString("t_RecentsChats/Text")),
      new(ChatDirectory.ArchivedChats, localizationService.GetString("t_AllArchived/Text"))
    };
    Directories = new ReadOnlyObservableCollection<ChatDirectoryItem>(items);
    // The list always holds two items here, so this selects the recent-chats directory.
    SelectedDirectory = Directories.FirstOrDefault();
  }
}
