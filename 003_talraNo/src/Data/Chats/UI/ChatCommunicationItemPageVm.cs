/*
 * Lists a chat profile's non-email communication items and turns a chosen item into a chat
 * provider selection in the chat wizard. SetArgs pushes page arguments into a one-value replay
 * subject, which feeds the bound Items collection, the exit-wizard subscription and the selection
 * command. Because the latest arguments are replayed, SetArgs may be called before or after
 * activation.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Windows.Input;
using DynamicData;
using DynamicData.Binding;
using _talraNo.Data.Contacts;
using _talraNo.Data.Shell;
using _talraNo.Data.Shell.Dialogs;
using _talraNo.Data.Util;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Serilog;

namespace _talraNo.Data.Chats.UI;

public class ChatCommunicationItemPageVm : ReactiveObject, IActivatableViewModel
{
    private readonly ILogger _log;

    /// <summary>
    /// Replays only the most recent arguments to each new subscriber.
    /// </summary>
    private readonly ReplaySubject<ChatCommunicationItemPageArgs>
        _argsStream = new(1);

    public readonly ReadOnlyObservableCollection<CommunicationItem> Items;

    public readonly ICommand SelectCommunicationItem;

    public ViewModelActivator Activator { get; } = new();

    public ChatCommunicationItemPageVm(
        IChatServiceWizard chatServiceWizard,
        ILoggerFactory loggerFactory,
        ISchedulerProvider schedulerProvider,
        IAsserts asserts,
        INavigationService navigationService,
        IGlobalDialogsVm globalDialogsVm
    )
    {
        _log = loggerFactory.Get<ChatCreatePageVm>();

        // Each new argument set replaces the whole list; items of type Email are dropped before
        // binding.
        var itemsStream = _argsStream.Select(args => args.CommunicationItems)
            .Select(
                communicationItems => communicationItems
                    .Where(item => item.Type != CommunicationType.Email)
            )
            .ToChangeSetStream()
            .Bind(out Items, 25);

        this.WhenActivated(subscriptions =>
        {
            // Items fills only while the view is active, since the binding pipeline runs only
            // under this subscription.
            itemsStream.Subscribe()
                .DisposeWith(subscriptions);

            // SwitchMap drops the previous profile's exit stream when new arguments arrive, so
            // only the current profile can send the page back to the chat list.
            _argsStream
                .SwitchMap(
                    args => chatServiceWizard
                        .ExitWizardStream(args.ProfileGuid)
                ).ObserveOn(schedulerProvider.Main)
                .Subscribe(_ => { navigationService.NavigateToChatListPage(false); })
                .DisposeWith(subscriptions);
        });

        // Waits for the first non-empty profile guid, confirms and sanitizes the number through a
        // dialog, selects a provider with it, then navigates on the main scheduler; errors are
        // logged and still propagate.
        SelectCommunicationItem =
            ReactiveCommand.CreateFromObservable<CommunicationItem, Unit>(
                item => _argsStream.Select(args => args.ProfileGuid)
                    .Where(x => !string.IsNullOrEmpty(x))
                    .Take(1)
                    .SwitchMap(
                        profileGuid => globalDialogsVm
                            .ShowSmsConfirmationDialogAndSanitizeInputNumber(item.Value)
                            .SwitchMap(
                                validNumber => chatServiceWizard.SelectProvider(profileGuid, validNumber)
                            )
                    )
                    .ObserveOn(schedulerProvider.Main)
                    .Do(navigationService.NavigateInChatWizzard)
                    .Do(
                        x => { asserts.AssertMainThread(); },
                        e => { _log.Error(e, "Failed to select a communication item"); }
                    )
                    .Select(_ => Unit.Default)
            );
    }

    public void SetArgs(ChatCommunicationItemPageArgs value)
    {
        _argsStream.OnNext(value);
    }
}
