using System;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using DynamicData;
using DynamicData.Aggregation;
using DynamicData.Binding;
using ReactiveUI;
using Contact = _talraNo.Data.Contacts.Contact;
using ReactiveUI.Fody.Helpers;
using _talraNo.Data.Contacts;
using System.Reactive;

namespace _talraNo.Data.Conferences;

public sealed class NumberSelectItem : ReactiveObject, IDisposable
{
    private readonly NumberSelectionTracker _selectionTracker;
    private readonly IDisposable _subscription;
    private readonly Util.DebugTools.InstanceCounter<NumberSelectItem> _counter = new();

    public AddConfParticipantsItem Parent { get; }
    public Contact                 Contact { get; }
    public CommunicationItem       CommunicationItem { get; }
    [Reactive] public bool         IsSelected { get; set; }
    public bool                    IsEnabled { get; }

    public NumberSelectItem(AddConfParticipantsItem parent, Contact contact, CommunicationItem item, NumberSelectionTracker selectionTracker)
    {
        _selectionTracker = selectionTracker;
        Contact           = contact;
        CommunicationItem = item;
        Parent            = parent;
        IsSelected        = selectionTracker.IsSelected(contact, item);
        IsEnabled         = selectionTracker.CanToggleSelection(contact, item);

        // WhenValueChanged emits the current value on subscription, so the tracker gets Select or
        // Unselect for the initial state right away.
        _subscription = this
           .WhenValueChanged(numberItem => numberItem.IsSelected)
           .Where(_ => IsEnabled)
           .Subscribe(isSelected => {
                          if (isSelected) {
                              selectionTracker.Select(contact, item);
                          }
                          else {
                              selectionTracker.Unselect(contact, item);
                          }
                      });
    }

    /// <summary>
    /// Pulls the tracker's state into the item. The equality check keeps an unchanged value from
    /// re-raising a change that would be sent back to the tracker.
    /// </summary>
    public void UpdateSelectedState()
    {
        var wasSelected = _selectionTracker.IsSelected(Contact, CommunicationItem);
        if (wasSelected != IsSelected) {
            IsSelected = wasSelected;
        }
    }

    public void Dispose()
    {
        // Ends the subscription so later IsSelected changes stop updating the tracker.
        _subscription.Dispose();
        _counter.Dispose();
    }
}
