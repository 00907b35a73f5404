/*
 * Drives a page that lists a chat profile's communication items and lets the user pick one.
 * Arguments given to SetArgs feed a replayed stream, and the list shows every item except email.
 * Picking an item sanitizes its value through the global dialogs view model, selects a provider
 * for that profile and navigates within the wizard. While active, the page also watches the
 * wizard's exit stream and returns to the chat list.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Windows.Input;
using _talraNo.Data.Contacts;
using _talraNo.Data.Shell;
using _talraNo.Data.Shell.Dialogs;
using _talraNo.Data.Util;
using DynamicData;
using DynamicData.Binding;
using ReactiveUI;
using ReactiveUI.Validation.Helpers;
using Serilog;

namespace _talraNo.Data.Chats.UI {
  public class ChatCommunicationItemPageVm: ReactiveObject, IActivatableViewModel {
    private readonly ILogger _log;
    /// <summary>
    /// Replays only the latest args, so subscriptions made after SetArgs (activation, command runs)
    /// still receive them.
    /// </summary>
    private readonly ReplaySubject<ChatCommunicationItemPageArgs> _argsStream = new ReplaySubject<ChatCommunicationItemPageArgs>(1);
    public readonly ReadOnlyObservableCollection<CommunicationItem> Items;
    public readonly ICommand SelectCommunicationItem;

    public ViewModelActivator Activator { get; } = new ViewModelActivator();

    public ChatCommunicationItemPageVm(IChatServiceWizard chatServiceWizard, ILoggerFactory loggerFactory, ISchedulerProvider schedulerProvider, IAsserts asserts, INavigationService navigationService, IGlobalDialogsVm globalDialogsVm) {
      _log = loggerFactory.Get<ChatCreatePageVm>();
    
      // Each new args value replaces the whole bound list; nothing is bound until activation
      // subscribes to this stream.
      var itemsStream = _argsStream
        .Select(args => args.CommunicationItems)
        .Select(communicationItems => communicationItems.Where(item => item.Type != CommunicationType.Email))
        .ToChangeSetStream()
        .Bind(out Items);
      
      this.WhenActivated(subscriptions => {
        itemsStream.Subscribe().DisposeWith(subscriptions);
      
        // SwitchMap drops the exit subscription for the previous profile when new args arrive.
        _argsStream
          .SwitchMap(args => chatServiceWizard.ExitWizardStream(args.ProfileGuid))
          .ObserveOn(schedulerProvider.Main)
          .Subscribe(_ => { navigationService.NavigateToChatListPage(false); })
          .DisposeWith(subscriptions);
      });

      // Uses only the first args with a non-empty profile guid, so a run waits until such args are
      // set.
      SelectCommunicationItem = ReactiveCommand.CreateFromObservable<CommunicationItem, Unit>(item => 
        _argsStream
          .Select(x => x.ProfileGuid)
          .Where(x => !string.IsNullOrEmpty(x))
          .Take(1)
          .SwitchMap(profileGuid => globalDialogsVm
            .GetSanitizedNumber(item.Value)
            .SwitchMap(validNumber => chatServiceWizard.SelectProvider(profileGuid, validNumber)))
          .ObserveOn(schedulerProvider.Main)
          .Do(navigationService.NavigateInChatWizzard)
          .Do(_ => asserts.AssertMainThread(), e => _log.Error(e, "Failed to select a communication item"))
          .Select(_ => Unit.Default));
    }

    /// <summary>
    /// May be called before or after activation, and again to replace the args.
    /// </summary>
    public void SetArgs(ChatCommunicationItemPageArgs value) {
      _argsStream.OnNext(value);
    }
  }
}
