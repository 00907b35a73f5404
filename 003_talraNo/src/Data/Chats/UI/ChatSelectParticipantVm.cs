/*
 * Backs a picker for adding contacts to an existing chat. Contacts from a ContactListSource are
 * wrapped as list items tied to one shared selection tracker, stripped of preselected contacts,
 * and bound to Items on the main scheduler. SetArgs supplies the profile, chat id and preselected
 * contacts and must run before accepting, or the accept command completes without doing anything.
 * Accepting sends the selected extensions to the chat service, logs any failure, and navigates
 * back only when the service emits a value.
 */
using System;
using System.Linq;
using System.Collections.ObjectModel;
using System.Collections.Immutable;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using DynamicData;
using DynamicData.Binding;
using ReactiveUI;
using Serilog;
using _talraNo.Controls;
using _talraNo.Data.Contacts;
using _talraNo.Data.Shell;
using _talraNo.Data.Util;

namespace _talraNo.Data.Chats.UI;

/// <summary>
/// A view model that backs the chat participant selection page, where users can select participants
/// to add to a chat.
/// </summary>
public class ChatSelectParticipantVm : ReactiveUI.ReactiveObject, ReactiveUI.IActivatableViewModel
{
    private readonly Serilog.ILogger _logger;
    private readonly IChatService _chatService;

    private readonly System.Collections.ObjectModel.ReadOnlyObservableCollection<ContactListItem> _items;
    private readonly _talraNo.UI.SelectionTracker<ContactListItem, string, Contact> _selectionTracker;

    private System.Collections.Generic.IReadOnlySet<string>? _preselectedContactsIds = null;
    private string? _profileGuid = null;
    private ChatId? _chatId = null;

    [ReactiveUI.Fody.Helpers.Reactive]
    public string SearchText { get; set; } = string.Empty;

    public System.Collections.ObjectModel.ReadOnlyObservableCollection<ContactListItem> Items => _items;

    public System.Windows.Input.ICommand LoadMore { get; }

    public System.Windows.Input.ICommand AcceptChanges { get; }

    public ChatSelectParticipantVm(
        INavigationService navigationService,
        ISchedulerProvider schedulerProvider,
        ILoggerFactory loggerFactory,
        IChatService chatService,
        ContactListItemFactory contactListItemFactory,
        ContactListSource contactListSource)
    {
        _logger = loggerFactory.Get<ChatSelectParticipantVm>();
        _chatService = chatService;

        // The tracker keys selections by the contact's UniqueId and reads each item's Contact from
        // ContactCardArgument, so all items created below share one selection state.
        _selectionTracker =
            new _talraNo.UI.SelectionTracker<ContactListItem, string, Contact>(contact => contact.UniqueId, item => item.ContactCardArgument);

        LoadMore = ReactiveUI.ReactiveCommand.Create(contactListSource.NextPage);

        // Accept is enabled only while at least one contact is selected, for example enabled at a
        // count of 1 and disabled again at 0.
        var canAccept = _selectionTracker.SelectedItems
            .CountChanged
            .Select(count => count > 0)
            .DistinctUntilChanged();

        // OnErrorComplete swallows the failure after logging it, so on error the page stays open
        // and the command does not fault.
        AcceptChanges = ReactiveUI.ReactiveCommand.CreateFromObservable(
            () => ChangeParticipants()
                .OnErrorComplete(e =>
                {
                    _logger.Error(e, "Failed to add participants");
                })
                .Do(_ =>
                {
                    // Clearing the participants chapter before GoBack affects which page GoBack
                    // returns to.
                    navigationService.CleanChapter(ChatNavigationServiceExt.ParticipantsChapter);
                    navigationService.GoBack();
                }), canAccept);

        var contactChangeSetStream = contactListSource.ContactsStream
            .Transform(contact => contactListItemFactory.Create(contact, _selectionTracker))
            .SkipUntil(Observable.Return(false))
            .Filter(item => _preselectedContactsIds == null ||
                            !_preselectedContactsIds.Contains(item.ContactCardArgument.UniqueId))
            .DisposeMany()
            .ObserveOn(schedulerProvider.Main)
            .Bind(out _items, 30);

        this.WhenActivated(subscriptions =>
        {
            // Each non-null search string replaces the source context with the external chat
            // context plus that search.
            this.WhenValueChanged(vm => vm.SearchText)
                .WhereNotNull()
                .Subscribe(searchText =>
                {
                    contactListSource.SetContext(ContactListContext.ExtChatContext() with {Search = searchText});
                })
                .DisposeWith(subscriptions);

            // Items only fill while this subscription is alive, so the list updates only while the
            // view is activated.
            contactChangeSetStream.Subscribe().DisposeWith(subscriptions);
            // The contact source is disposed on deactivation, tying its lifetime to the first
            // activation.
            contactListSource.DisposeWith(subscriptions);
        });
    }

    private IObservable<System.Reactive.Unit> ChangeParticipants()
    {
        return System.Reactive.Linq.Observable.Defer(() =>
        {
            // Without SetArgs there is nothing to change, so an empty sequence completes with no
            // emitted value and therefore no navigation.
            if (_profileGuid == null || _preselectedContactsIds == null)
            {
                return System.Reactive.Linq.Observable.Empty<System.Reactive.Unit>();
            }

            // The projection is lazy, so a selected contact without extension info throws only
            // when the sequence is enumerated, either by the debug log or by the service call.
            var addParticipantNumbers = _selectionTracker.SelectedItems.Items
                .Select(contact =>
                {
                    var extInfo = contact.ExtensionInfo ?? throw new Exception("Only extensions are expected");
                    return (extInfo.ExtensionWithoutPrefix, extInfo.BridgeNumber);
                });

            if (_logger.IsEnabled(Serilog.Events.LogEventLevel.Debug))
            {
                _logger.Debug("Change participants - add numbers [{AddParticipantNumbers}]",
                    addParticipantNumbers.JoinToString(numbers => numbers.ExtensionWithoutPrefix,  ", "));
            }

            // The chat id is assumed to have been set together with the profile by SetArgs, and
            // the empty removal list means participants are only ever added.
            return _chatService.ChangeParticipants(
                _profileGuid, _chatId!.Value,
                addParticipantNumbers,
                System.Collections.Immutable.ImmutableArray<Messages.ParticipantId>.Empty);
        });
    }

    public ReactiveUI.ViewModelActivator Activator { get; } = new();

    public void SetArgs(ChatSelectParticipantsArgs args)
    {
        _profileGuid = args.ProfileGuid;
        _chatId = args.ChatId;
        // The ids go into a hash set for fast lookups in the list filter and also act as the
        // readiness check in ChangeParticipants.
        _preselectedContactsIds = args.PreselectedContacts.Select(c => c.UniqueId).ToImmutableHashSet();
    }
}
