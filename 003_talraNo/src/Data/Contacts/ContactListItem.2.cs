/*
 * A list-row view model for one contact. It exposes the display name, picture and edit permission
 * as properties fed by streams, and holds a fixed number plus call and chat context menus. Every
 * subscription, menu activation and the instance counter is added to one CompositeDisposable,
 * which Dispose releases. When a selection tracker is given, changes to IsSelected are pushed to
 * it.
 */
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows.Input;
using _talraNo.Controls;
using _talraNo.Data.Chats;
using _talraNo.Data.Shared;
using _talraNo.Data.Util;
using _talraNo.Data.Util.DebugTools;
using _talraNo.UI;
using DynamicData.Binding;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace _talraNo.Data.Contacts;

public sealed class ContactListItem : ReactiveObject, IDisposable
{
    private readonly CompositeDisposable _subscriptions = new();
    private readonly ISelectionTracker<ContactListItem>? _selectionTracker;
    private readonly InstanceCounter<ContactListItem> _instanceCounter = new();
    
    public ContactListItem(Contact contact, ISelectionTracker<ContactListItem>? selectionTracker, IUserPictureService userPictureService,
        IObservable<bool> canModifyCompanyPhonebookStream, IObservable<bool> isFamilyNameFirstStream, CommunicationMenuFactory communicationMenuFactory)
    {
        Id = contact.UniqueId;
        ContactCardArgument = contact;
        _instanceCounter.DisposeWith(_subscriptions);

        _selectionTracker = selectionTracker;
        if (_selectionTracker is not null)
        {
            // Setting this before the subscription below means the first value that subscription
            // sees matches the tracker's own state.
            IsSelected = _selectionTracker.IsSelected(this);

            this.WhenValueChanged<ContactListItem, bool>(item => item.IsSelected)
                .Subscribe(isSelected =>
                {
                    if (isSelected)
                    {
                        _selectionTracker.Select(this);
                    }
                    else
                    {
                        _selectionTracker.Unselect(this);    
                    }
                    
                }).DisposeWith(_subscriptions);
        }

        // Recomputed each time the family-name-first stream emits; DisplayName stays null until
        // the first emission.
        isFamilyNameFirstStream.Select(isFamilyNameFirst => contact.GetDisplayName(isFamilyNameFirst))
            .ToPropertyEx(this, vm => vm.DisplayName)
            .DisposeWith(_subscriptions);

        userPictureService.GetForContact(contact)
            .ToPropertyEx(this, vm => vm.UserPicture)
            .DisposeWith(_subscriptions);

        // There is no point of displaying email address here
        var communicationItem = contact.CommunicationItems.FirstOrDefault(ci => ci.Type != CommunicationType.Email) ?? contact.CommunicationItems.ElementAtOrDefault(0);
        // Prefers the first non-email item and falls back to the first item. For example, [Email
        // a, Mobile b] gives b, and [Email a] gives a.
        Number = communicationItem?.Value ?? string.Empty;
        // False when the chosen item is an email or no number text is found, so [Email a] shows a
        // but cannot be copied.
        CanCopyNumber = communicationItem?.Type != CommunicationType.Email && Number.IsNotEmpty();
        
        // Precalculate it in Rx to not recalculate it in Get
        canModifyCompanyPhonebookStream.Select(contact.CanModify)
            .ToPropertyEx(this, item => item.CanEdit)
            .DisposeWith(_subscriptions);

        // Each menu gets a single-value source built from this contact; its activation lasts as
        // long as this item.
        CallMenuVm = communicationMenuFactory.Create(Observable.Return(CallContextCommunicationSource.Create(contact)));
        CallMenuVm.Activator.Activate().DisposeWith(_subscriptions);

        ChatContextMenuVm = communicationMenuFactory.Create(Observable.Return(ChatContextCommunicationSource.Create(contact)));
        ChatContextMenuVm.Activator.Activate().DisposeWith(_subscriptions);

        // Toggling IsSelected also updates the selection tracker through the subscription set up
        // above.
        Select = ReactiveCommand.Create(() => { IsSelected = !IsSelected; });
    }

    public string Id { get; }

    [ObservableAsProperty]
    public string? DisplayName { get; }

    [ObservableAsProperty]
    public UserPictureState? UserPicture { get; }

    public string Number { get; }

    public bool CanCopyNumber { get; }

    [ObservableAsProperty]
    public bool CanEdit { get; } = false;

    public Contact ContactCardArgument { get; }

    public CallMenuVm CallMenuVm { get; }

    public ChatContextMenuVm ChatContextMenuVm { get; }

    [Reactive]
    public bool IsSelected { get; set; }

    public ICommand Select { get; }

    /// <summary>
    /// Ends all subscriptions and menu activations, after which the stream-backed properties stop
    /// updating.
    /// </summary>
    public void Dispose()
    {
        _subscriptions.Dispose();
    }
}
