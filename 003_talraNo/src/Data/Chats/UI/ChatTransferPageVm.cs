/*
 * View model for choosing a contact to transfer a chat to. Arguments arrive through SetArgs into a
 * behavior subject, and both the transfer command and the search pipeline wait for the first
 * non-null arguments before acting. While the view is active, search text is debounced and turned
 * into a contact list context. That context also depends on whether the profile supports transfer
 * to queues. Contacts from the source are mapped to list items and bound to Items on the main
 * scheduler.
 */
using System;
using System.Collections.ObjectModel;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using _talraNo.Controls;
using DynamicData;
using DynamicData.Binding;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Serilog;
using _talraNo.Data.Contacts;
using _talraNo.Data.Shell;
using _talraNo.Data.Shell.Dialogs;
using _talraNo.Data.Util;

namespace _talraNo.Data.Chats.UI;

public class ChatTransferPageVm : ReactiveObject, IActivatableViewModel
{
    /// <summary>
    /// Starts as null so nothing downstream runs until SetArgs supplies arguments, and later
    /// subscribers see the latest value.
    /// </summary>
    private readonly BehaviorSubject<ChatTransferArgs?> _argsSubj = new(null);
    private readonly IObservable<ChatTransferArgs> _argsStream;
    private readonly ReadOnlyObservableCollection<ContactListItem> _items;
    private readonly ILogger _logger;

    public ReactiveCommand<double, Unit> LoadMore;

    public ChatTransferPageVm(
        IChatService chatService,
        ISchedulerProvider schedulerProvider,
        ILoggerFactory loggerFactory,
        IGlobalDialogsVm globalDialogsVm,
        INavigationService navigationService,
        ContactListSource contactListSource,
        ContactListItemFactory contactListItemFactory)
    {
        _logger = loggerFactory.Get<ChatTransferPageVm>();
        _argsStream = _argsSubj.WhereNotNull();

        // The double parameter is ignored, so each execution just asks the source for its next
        // page.
        LoadMore = ReactiveCommand.Create<double>(_ => contactListSource.NextPage());
        // Take(1) uses the current arguments, or waits for the first ones, once per execution.
        AcceptChanges = ReactiveCommand.CreateFromObservable<Contact, Unit>(contact =>
                _argsStream.Take(1)
                    .SwitchMap(args =>
                    {
                        var extInfo = contact.ExtensionInfo?.ToChatParty();
                        // A contact with no extension info, or one that converts to null, throws
                        // here, and that error is logged and shown by the handler below.
                        if (extInfo is not { } chatParty)
                        {
                            throw new Exception("Not an extension");
                        }

                        return chatService.TransferChat(args.ProfileGuid, args.ChatId, chatParty);
                    })
                    .CatchErrorAndComplete(ex =>
                    {
                        _logger.Error(ex, "Chat transfer failed");
                        return globalDialogsVm.ShowError(ex);
                    })
                    .Do(_ => navigationService.NavigateToChatListPage(true))
        );

        // Each contact becomes a list item, and DisposeMany disposes items as they leave the list.
        // Binding happens only while the view is active, on the main scheduler the UI reads from.
        var itemsStream = contactListSource.ContactsStream
            .Transform(contact => contactListItemFactory.Create(contact, null))
            .DisposeMany()
            .ObserveOn(schedulerProvider.Main)
            .Bind(out _items);

        // These subscriptions exist only while the view is active and are disposed on
        // deactivation.
        this.WhenActivated(subscriptions =>
        {
            itemsStream.Subscribe().DisposeWith(subscriptions);

            // Typing "a", then "ab", then back to "a" within 500 ms throttles to "a" again, which
            // DistinctUntilChanged drops; SwitchMap abandons the queue check for superseded text.
            this.WhenValueChanged(vm => vm.SearchText)
                .WhereNotNull()
                .Throttle(TimeSpan.FromMilliseconds(500), schedulerProvider.Main, false)
                .DistinctUntilChanged()
                .SwitchMap(searchText =>
                    _argsStream.Take(1)
                        .SwitchMap(args => chatService.SupportsTransferToQueues(args.ProfileGuid)
                            .Select(canTransferToQueue =>
                            {
                                var context = ContactListContext.ChatTransferContext(searchText, canTransferToQueue);

                                contactListSource.SetContext(context);
                                return Unit.Default;
                            }))
                        .OnErrorComplete(e => _logger.Error(e, "Failed to create set context"))
                )
                .Subscribe()
                .DisposeWith(subscriptions);
        });
    }

    public ReadOnlyObservableCollection<ContactListItem> Items => _items;

    /// <summary>
    /// The empty initial value passes WhereNotNull, so activation sets an unfiltered context after
    /// the throttle.
    /// </summary>
    [Reactive] public string SearchText { get; set; } = string.Empty;

    public ReactiveCommand<Contact, Unit> AcceptChanges { get; }

    public ViewModelActivator Activator { get; } = new();

    /// <summary>
    /// Safe to call before activation, because pending pipelines wait on the subject.
    /// </summary>
    public void SetArgs(ChatTransferArgs args)
    {
        _argsSubj.OnNext(args);
    }
}
