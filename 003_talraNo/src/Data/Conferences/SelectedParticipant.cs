using _talraNo.Data.Contacts;
using _talraNo.Data.Util;

namespace _talraNo.Data.Conferences;

/// <summary>
/// Id prefers the contact's UniqueId. Without a contact it comes from the first communication item,
/// so Items must not be empty in that case, or the indexer throws.
/// </summary>
public record SelectedParticipant(Contact? Contact, ReadOnlyList<CommunicationItem> Items)
{
    public string Id { get; } = Contact?.UniqueId ?? CommunicationItemHelpers.GetId(Items[0]);
}
