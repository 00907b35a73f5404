/*
 * Immutable value that pairs a ComminicationType with its string value.
 */
namespace _talraNo.Data.Contacts
{
    public sealed record CommuncationItem(ComminicationType Type, string Value);
}
