using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using DynamicData;
using _talraNo.Data.Util;
using Contact = _talraNo.Data.Contacts.Contact;
using CommunicationItem = _talraNo.Data.Contacts.CommunicationItem;

namespace _talraNo.Data.Conferences;

/// <summary>
/// The participants picked on the add-participants page, one SelectedParticipant per contact (or per
/// typed number/address without a contact), keyed by its Id. Starts with the settings' preselected
/// participants; when PreselectedEnabled is false those stay picked and can't be toggled.
/// </summary>
public sealed class NumberSelectionTracker
{
    private readonly SourceCache<SelectedParticipant, string> _selection = new(p => p.Id);
    private readonly Dictionary<string, HashSet<CommunicationItem>> _fixed = new();

    public NumberSelectionTracker(ContactSelectionSettings settings)
    {
        Settings = settings;
        _selection.AddOrUpdate(settings.Preselected);
        if (!settings.PreselectedEnabled)
        {
            foreach (var p in settings.Preselected)
                _fixed[p.Id] = new HashSet<CommunicationItem>(p.Items);
        }
    }

    public ContactSelectionSettings Settings { get; }

    public IReadOnlyList<SelectedParticipant> Items => _selection.Items.ToReadOnlyList();

    public IObservable<IReadOnlyList<SelectedParticipant>> ItemsStream =>
        _selection.Connect().ToCollection().Select(items => (IReadOnlyList<SelectedParticipant>)items.ToReadOnlyList()).StartWith(Items);

    public IObservable<bool> HasSelectedItemsStream => ItemsStream.Select(items => items.Count > 0).DistinctUntilChanged();

    public bool IsSelected(Contact contact, CommunicationItem item)
    {
        var found = _selection.Lookup(contact.UniqueId);
        return found.HasValue && found.Value.Items.Contains(item);
    }

    public bool CanToggleSelection(Contact contact, CommunicationItem item)
    {
        return !(_fixed.TryGetValue(contact.UniqueId, out var items) && items.Contains(item));
    }

    public bool CanEditSelectedItem(Contact contact)
    {
        return contact.CommunicationItems.All(ci => CanToggleSelection(contact, ci));
    }

    /// <summary>
    /// True when all the contact's items are picked, false when none is, otherwise null.
    /// </summary>
    public IObservable<bool?> IsSelectedStream(Contact contact)
    {
        return _selection.Watch(contact.UniqueId)
            .Select(change => change.Reason == ChangeReason.Remove ? 0 : change.Current.Items.Count(contact.CommunicationItems.Contains))
            .StartWith(_selection.Lookup(contact.UniqueId) is { HasValue: true } p ? p.Value.Items.Count(contact.CommunicationItems.Contains) : 0)
            .Select(count => count == 0 ? false : count >= contact.CommunicationItems.Count ? true : (bool?)null)
            .DistinctUntilChanged();
    }

    public void Select(Contact contact, CommunicationItem item)
    {
        var found = _selection.Lookup(contact.UniqueId);
        var items = found.HasValue ? found.Value.Items : ReadOnlyList<CommunicationItem>.Empty;
        if (items.Contains(item)) return;
        _selection.AddOrUpdate(new SelectedParticipant(contact, items.Append(item).ToReadOnlyList()));
    }

    /// <summary>
    /// A typed number or address that no contact holds.
    /// </summary>
    public void Select(CommunicationItem item)
    {
        _selection.AddOrUpdate(new SelectedParticipant(null, ReadOnlyList<CommunicationItem>.Create(item)));
    }

    public void Unselect(Contact contact, CommunicationItem item)
    {
        if (!CanToggleSelection(contact, item)) return;
        var found = _selection.Lookup(contact.UniqueId);
        if (!found.HasValue) return;
        var rest = found.Value.Items.Where(ci => ci != item).ToReadOnlyList();
        if (rest.Count == 0) _selection.RemoveKey(contact.UniqueId);
        else _selection.AddOrUpdate(found.Value with { Items = rest });
    }

    /// <summary>
    /// Drops every item of the contact that can be toggled.
    /// </summary>
    public void Unselect(Contact contact)
    {
        foreach (var ci in contact.CommunicationItems) Unselect(contact, ci);
    }

    public void Unselect(SelectedParticipant participant)
    {
        if (_fixed.ContainsKey(participant.Id)) return;
        _selection.RemoveKey(participant.Id);
    }
}
