namespace _talraNo.Data.Contacts.Helpers;

using System.ComponentModel;
using Data.Extensions.Enums;

internal static class SortOrderHelpers
{
  /// <summary>
  /// A name sort uses family-first or given-first order as the caller chooses. Any value other than
  /// the two handled ones throws.
  /// </summary>
  public static ContactsSortOrder ToContactSortOrder(this ItemSortOrder sortOrder, bool isFamilyNameFirst)
  {
    return sortOrder switch
    {
      ItemSortOrder.NumberAscending => ContactsSortOrder.Number,
      ItemSortOrder.NameAscending => isFamilyNameFirst
        ? ContactsSortOrder.LastName
        : ContactsSortOrder.FirstName,
      _ => throw new InvalidEnumArgumentException(
        nameof(sortOrder), (int)sortOrder,
        typeof(ItemSortOrder))
    };
  }
}
