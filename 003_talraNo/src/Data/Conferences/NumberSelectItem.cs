/*
 * Wraps one contact's communication item as a selectable row and keeps its IsSelected flag in step
 * with a shared NumberSelectionTracker. The constructor reads the initial selected and enabled
 * state from the tracker. After that, user changes to IsSelected are pushed back to the tracker
 * through a subscription. UpdateSelectedState pulls the tracker's state in the other direction.
 * Dispose must be called to end the subscription and release the instance counter.
 */
namespace _talraNo.Data.Conferences;

using DynamicData.Binding;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using System;
using System.Reactive.Linq;
using Contact = _talraNo.Data.Contacts.Contact;
using CommunicationItem = _talraNo.Data.Contacts.CommunicationItem;
using _talraNo.Data.Util.DebugTools;

public sealed class NumberSelectItem : ReactiveObject, IDisposable
{
    private readonly NumberSelectionTracker _selectionTracker;
    private readonly IDisposable _subscription;

    public AddConfParticipantsItem Parent { get; }
    public Contact Contact { get; }
    public CommunicationItem CommunicationItem { get; }

    [Reactive]
    public bool IsSelected { get; set; }

    public bool IsEnabled { get; }

    readonly InstanceCounter<NumberSelectItem> _counter = new();

    public NumberSelectItem(AddConfParticipantsItem parent, Contact contact, CommunicationItem item, NumberSelectionTracker selectionTracker) {
        _selectionTracker = selectionTracker;

        Contact = contact;
        CommunicationItem = item;
        Parent = parent;

        IsSelected = selectionTracker.IsSelected(contact, item);
        // IsEnabled is fixed at construction, so a later change in the tracker's permission needs
        // a new item.
        IsEnabled = selectionTracker.CanToggleSelection(contact, item);

        // Changes made while the item is disabled are ignored here, so the tracker is never
        // updated for those items.
        _subscription = this.WhenValueChanged(numberItem => numberItem.IsSelected)
            .Where(_ => IsEnabled)
            .Subscribe(isSelected => {
                if (isSelected) {
                    selectionTracker.Select(contact, item);
                } else {
                    selectionTracker.Unselect(contact, item);
                }
            });
   }

    public void UpdateSelectedState()
    {
        bool isSelected = _selectionTracker.IsSelected(Contact, CommunicationItem);
        // Assigning IsSelected triggers the subscription, which calls Select or Unselect on the
        // tracker when the item is enabled.
        if (isSelected != IsSelected)
            IsSelected = isSelected;
    }

    public void Dispose()
    {
        _subscription.Dispose();
        _counter.Dispose();
    }
}
