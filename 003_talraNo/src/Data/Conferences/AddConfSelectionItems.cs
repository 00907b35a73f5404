using System.Collections.Immutable;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using _talraNo.Data.Contacts;
using _talraNo.Data.Util;
using _talraNo.Data.Util.DebugTools;
using DynamicData.Binding;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace _talraNo.Data.Conferences;

public sealed class AddConfParticipantsItem : ReactiveObject, IDisposable
{
    public AddConfParticipantsItem(
        ContactListItem contactItem,
        NumberSelectionTracker selectionTracker)
    {
        // The contact item joins _subscriptions, so disposing this item also disposes the
        // ContactListItem passed in.
        ContactItem = contactItem.DisposeWith(_subscriptions);
        _counter.DisposeWith(_subscriptions);

        // Ignores the contact's selected state
        NumberItems = [
            ..contactItem.ContactCardArgument.CommunicationItems.Select(ci =>
                new NumberSelectItem(this, contactItem.ContactCardArgument, ci, selectionTracker))
        ];
        
        // Read once here and never updated, so a later change in the tracker is not reflected in
        // IsEnabled.
        IsEnabled = selectionTracker.CanEditSelectedItem(contactItem.ContactCardArgument);

        // IsSelected starts as false before the tracker stream emits, so ShowArrow can be true
        // briefly for a contact with several numbers.
        selectionTracker
            .IsSelectedStream(contactItem.ContactCardArgument)
            .ToPropertyEx(this, item => item.IsSelected, initialValue: false)
            .DisposeWith(_subscriptions);

        // Show/Hide arrow that expand list of numbers
        this.WhenValueChanged(item => item.IsSelected)
            .Select(isSelected => isSelected == false
                                  && NumberItems.Length > 1)
            .ToPropertyEx(this, item => item.ShowArrow)
            .DisposeWith(_subscriptions);
    }
    
    public ContactListItem ContactItem { get; }
    
    // Ignores the whole contact's Selected and hide state
    public ImmutableArray<NumberSelectItem> NumberItems { get; }
    
    /// <summary>
    /// If contact itself or all its numbers are selected then true,
    /// if all numbers are unselected then false
    /// otherwise null
    /// </summary>
    [ObservableAsProperty]
    public bool? IsSelected { get; }
    
    /// <summary>
    /// enabled when not existing in call (you can't add twice)
    /// also enabled only if you can select all remaining communication items
    /// </summary>
    public bool IsEnabled { get; }

    [ObservableAsProperty]
    public bool ShowArrow { get; }

    private readonly InstanceCounter<AddConfParticipantsItem> _counter = new();

    private readonly CompositeDisposable _subscriptions = new();

    public void UpdateNumberItemsState()
    {
        foreach (var item in NumberItems)
        {
            // Each item decides should it select itself or not
            item.UpdateSelectedState();
        }
    }
    
    public void Dispose()
    {
        _subscriptions.Dispose();
        // NumberItems are created in this constructor and disposed here, so each
        // NumberSelectItem's lifetime is tied to this item and they must not be shared with
        // another item.
        NumberItems.DisposeAll();
    }
}
