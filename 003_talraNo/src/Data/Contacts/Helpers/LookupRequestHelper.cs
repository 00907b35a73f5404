namespace _talraNo.Data.Contacts.Helpers;

using MyPhone.Notifications;
using Util;

public static class LookupRequestHelper
{
  public static RequestLookupContact Create(
    LookupOptions options,
    ContactsSortOrder sortOrder = ContactsSortOrder.NoSorting,
    int offset = 0,
    int pageSize = int.MaxValue,
    string searchText = ""
  )
  {
    ArgumentNullException.ThrowIfNull(options);
    ArgumentNullException.ThrowIfNull(searchText);

    // Holds the enabled sources. The same mask is applied to company and personal search below.
    var contactOptionMask = 0;
    if (options.Source3CX)
    {
      contactOptionMask |= EnumExtensions.BitwiseOr(ContactOptionMask.Co3cx);
    }

    if (options.SourceSyncCrm)
    {
      contactOptionMask |= EnumExtensions.BitwiseOr(ContactOptionMask.CoCrm);
    }

    if (options.SourceMicrosoft365)
    {
      contactOptionMask |= EnumExtensions.BitwiseOr(ContactOptionMask.CoM365);
    }

    if (options.SourceGoogle)
    {
      contactOptionMask |= EnumExtensions.BitwiseOr(ContactOptionMask.CoGoogle);
    }

    var r = new RequestLookupContact
    {
      Offset = offset,
      Count = pageSize,
      ExtIncluded = options.IncludeExtensions,
      SearchBy = (int)options.SearchBy,
      Input = searchText,

      SearchBridge = options.SearchAtBridgedServers,
      SearchCompany = options.SearchCompany,
      SearchPersonal = options.SearchPersonal,

      SysExtsMask = (int)options.NumberType,

      MustHaveMobile = options.MustHaveMobile,
      MustHaveEmail = options.MustHaveEmail,
      SearchGroup = options.SearchGroup,
    };
    // A null result leaves SortBy unset, so NoSorting sends no sort field.
    var sortContactsBy = sortOrder.Convert();
    if (sortContactsBy.HasValue)
    {
      r.SortBy = sortContactsBy.Value;
    }

    // Source masks are set only for the scopes that are searched. A scope that is not searched
    // gets no mask, even when sources are selected.
    if (options.SearchCompany)
    {
      r.IncludeCompanyOptions = contactOptionMask;
    }

    if (options.SearchPersonal)
    {
      r.IncludePersonalOptions = contactOptionMask;
    }

    return r;
  }
}
