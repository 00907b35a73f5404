/*
 * View model for a page that transfers a chat to a contact. SetArgs pushes arguments into a
 * behavior subject, and both the transfer command and the search pipeline wait for the first
 * non-null arguments. While the view is active, each search text change resets the contact
 * source's context, and the source's contacts become list items bound on the main scheduler.
 */
using System.Collections.ObjectModel;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Runtime.InteropServices;
using _talraNo.Controls;
using _talraNo.Data.Chats;
using _talraNo.Data.Contacts;
using _talraNo.Data.Shell;
using _talraNo.Data.Shell.Dialogs;
using _talraNo.Data.Util;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Serilog;
using DynamicData;
using DynamicData.Binding;
using ReactiveUI.Validation.Extensions;

namespace _talraNo.Data.Chats.UI;

public record ChatTransferArgs(string ProfileGuid, ChatId ChatId);

public class ChatTransferPageVm : ReactiveObject, IActivatableViewModel
{
    /// <summary>
    /// Starts as null, so anything that subscribes before SetArgs waits instead of acting. A later
    /// SetArgs call replaces the value.
    /// </summary>
    private readonly BehaviorSubject<ChatTransferArgs?> _argsSubj = new(null);
    private readonly IObservable<ChatTransferArgs> _argsStream;
    private readonly ReadOnlyObservableCollection<ContactListItem> _items;
    private readonly ILogger _logger;
    public ReactiveCommand<Unit, Unit> LoadMore;

    public ChatTransferPageVm(IChatService chatService, ISchedulerProvider schedulerProvider, ILoggerFactory loggerFactory, IGlobalDialogsVm globalDialogsVm,
        INavigationService navigationService, ContactListSource contactListSource, ContactListItemFactory contactListItemFactory)
    {
        _logger = loggerFactory.Get<ChatTransferPageVm>();
        _argsStream = _argsSubj.WhereNotNull();

        LoadMore = ReactiveCommand.Create(contactListSource.NextPage);

        // Each execution reads the current arguments once. A contact without extension info
        // throws, and that error goes through the same handler as a failed transfer: it is logged
        // and shown in the error dialog. Navigation sits after the error handling, so it runs for
        // any value that reaches the end.
        AcceptChanges = ReactiveCommand.CreateFromObservable<Contact, Unit>(contact => _argsStream
            .Take(1)
            .SwitchMap(args =>
            {
                var chatParty = contact.ExtensionInfo?.ToChatParty();
                if (chatParty == null)
                    throw new Exception("Not an extension");

                return chatService.TransferChat(args.ProfileGuid, args.ChatId, chatParty);
            })
            .CatchErrorAndComplete(ex =>
            {
                _logger.Error(ex, "Chat transfer failed");
                return globalDialogsVm.ShowError(ex);
            })
            .Do(_ => navigationService.NavigateToChatListPage(true)));

        // DisposeMany disposes items that are removed from the source. _items only fills while
        // this stream is subscribed during activation.
        var itemsStream = contactListSource.ContactsStream
            .Transform(contact => contactListItemFactory.Create(contact, null))
            .DisposeMany()
            .ObserveOn(schedulerProvider.Main)
            .Bind(out _items);

        this.WhenActivated(subscriptions =>
        {
            itemsStream.Subscribe().DisposeWith(subscriptions);

            // Typing "ab" then "abc" within 500 ms produces a single context for "abc". SwitchMap
            // drops a lookup that is still pending when newer text arrives. An error ends only the
            // inner stream, so later searches still run.
            this
                .WhenValueChanged(vm => vm.SearchText)
                .WhereNotNull()
                .Throttle(TimeSpan.FromMilliseconds(500), schedulerProvider.Main)
                .DistinctUntilChanged()
                .SwitchMap(searchText =>
                    _argsStream
                        .Take(1)
                        .SwitchMap(args => chatService
                            .SupportsTransferToQueues(args.ProfileGuid)
                            .Select(canTransferToQueue =>
                            {
                                var chatTransferContext = ContactListContext.ChatTransferContext(searchText, canTransferToQueue);
                                contactListSource.SetContext(chatTransferContext);
                                return Unit.Default;
                            }))
                        .OnErrorComplete(e =>
                        {
                            _logger.Error(e, "Failed to create set context");
                        }))
                .Subscribe()
                .DisposeWith(subscriptions);
        });
    }

    [Reactive]
    public string SearchText { get; set; } = string.Empty;
    public ReadOnlyObservableCollection<ContactListItem> Items => _items;

    public ReactiveCommand<Contact, Unit> AcceptChanges { get; }

    #region IActivableViewModel

    public ViewModelActivator Activator { get; } = new();

    #endregion

    public void SetArgs(ChatTransferArgs args)
    {
        _argsSubj.OnNext(args);
    }
}
