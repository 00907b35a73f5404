/*
 * Maps each contact filter type to a LookupOptions value, and builds the extension,
 * system-extension and conference variants. Most options are shared static instances built once,
 * while the three factory methods create a new instance on each call. Every instance gets eleven
 * positional booleans, then a search-field mask, then a number-type mask. NumberSelectorVm reads
 * DialerFilter directly for its searches.
 */
using System;
using _talraNo.Data.Extensions.Extensions;

namespace _talraNo.Data.Contacts;

public static class RequestLookupContext
{
    /// <summary>
    /// Union of all six search fields. ChatFilter and SmsChatFilter spell out their masks by hand,
    /// and each leaves out one of ExtNumber or OtherNumber.
    /// </summary>
    private const LookupOptions.SearchFields AllSearchFields =
        LookupOptions.SearchFields.FirstName | LookupOptions.SearchFields.LastName |
        LookupOptions.SearchFields.Company | LookupOptions.SearchFields.Email |
        LookupOptions.SearchFields.ExtNumber | LookupOptions.SearchFields.OtherNumber;

    /// <summary>
    /// Returns a shared instance, so callers get the same object for the same type. Any value not
    /// listed throws ArgumentOutOfRangeException, including an integer cast to the enum. ConfAudio
    /// reuses ExtensionsAndContacts rather than having its own field.
    /// </summary>
    public static LookupOptions GetOptions(ContactFilterType type)
    {
        return type switch
        {
            ContactFilterType.All => AllFilter,
            ContactFilterType.Personal => PersonalFilter,
            ContactFilterType.Company => CompanyFilter,
            ContactFilterType.SyncCrm => CrmFilter,
            ContactFilterType.Google => GoogleFilter,
            ContactFilterType.Microsoft365 => Ms365Filter,
            ContactFilterType.ExtChat => ChatFilter,
            ContactFilterType.SmsChat => SmsChatFilter,
            ContactFilterType.ChatTransfer => ChatTransferFilter,
            ContactFilterType.ChatQueueTransfer => ChatQueueTransferFilter,
            ContactFilterType.ChatMessageForward => ChatForwardFilter,
            ContactFilterType.ConfAudio => ExtensionsAndContacts,
            ContactFilterType.EmailsOnly => EmailsFilter,
            _ => throw new ArgumentOutOfRangeException(nameof(type), type, "Unknown contact filter type")
        };
    }

    public static LookupOptions GetRegularExtensionFilter()
    {
        // Only the first flag is set, and the number type is narrowed to Extension.
        return new LookupOptions(true, false, false, false, false, false, false, false, false, false, false, AllSearchFields, NumberType.Extension);
    }

    public static LookupOptions GetSystemExtensionFilter(Extensions.Enums.SystemExtensionSetType setType)
    {
        // All flags are cleared, so the number-type mask from the set type's GetNumberTypeMask
        // alone decides what is matched.
        return new LookupOptions(false, false, false, false, false, false, false, false, false, false, false, AllSearchFields, setType.GetNumberTypeMask());
    }

    public static LookupOptions GetConferenceFilter()
    {
        // Same cleared flags as the system-extension filter, but fixed to the Conference number
        // type.
        return new LookupOptions(false, false, false, false, false, false, false, false, false, false, false, AllSearchFields, NumberType.Conference);
    }

    private static readonly LookupOptions AllFilter = new(false, false, true,
        true, true, true, true, true, false, false, true, AllSearchFields, NumberType.None);

    private static readonly LookupOptions PersonalFilter = new(false,
        false, true, false, true, false, false, false, false, false, false, AllSearchFields, NumberType.None);

    private static readonly LookupOptions CompanyFilter = new(false,
        false, false, true, true, false, false, false, false, false, true, AllSearchFields, NumberType.None);

    private static readonly LookupOptions CrmFilter = new(false, false,
        true, true, false, true, false, false, false, false, true, AllSearchFields, NumberType.None);

    private static readonly LookupOptions GoogleFilter = new(false,
        false, true, true, false, false, false, true, false, false, true, AllSearchFields, NumberType.None);

    private static readonly LookupOptions Ms365Filter = new(false,
        false, true, true, false, false, true, false, false, false, true, AllSearchFields, NumberType.None);

    /// <summary>
    /// Public, unlike the other shared filters. Its flags match ExtensionsAndContacts exactly, and
    /// only the number-type mask differs: AllDnsExceptExternalLine instead of None.
    /// </summary>
    public static readonly LookupOptions DialerFilter = new(true, true, true, true, true,
        true, true, true, false, false, true, AllSearchFields, NumberTypeOptions.AllDnsExceptExternalLine);

    /// <summary>
    /// The search fields leave out OtherNumber.
    /// </summary>
    private static readonly LookupOptions ChatFilter = new(true, true,
        false, false, false, false, false, false, false, false, false,
        LookupOptions.SearchFields.FirstName | LookupOptions.SearchFields.LastName | LookupOptions.SearchFields.Company |
        LookupOptions.SearchFields.Email | LookupOptions.SearchFields.ExtNumber, NumberType.Extension);

    /// <summary>
    /// The search fields keep OtherNumber but leave out ExtNumber, the reverse of ChatFilter.
    /// </summary>
    private static readonly LookupOptions SmsChatFilter = new(true, true,
        true, true, true, true, true, true, true, false, true,
        LookupOptions.SearchFields.FirstName | LookupOptions.SearchFields.LastName | LookupOptions.SearchFields.Company |
        LookupOptions.SearchFields.Email | LookupOptions.SearchFields.OtherNumber, NumberType.Extension);

    private static readonly LookupOptions ChatTransferFilter = new(true, false,
        true, true, false, false, false, false, false, false, true, AllSearchFields, NumberType.Extension);

    /// <summary>
    /// Differs from ChatTransferFilter only in the second flag being set.
    /// </summary>
    private static readonly LookupOptions ChatForwardFilter = new(true, true,
        true, true, false, false, false, false, false, false, true, AllSearchFields, NumberType.Extension);

    private static readonly LookupOptions ExtensionsAndContacts = new(true, true,
        true, true, true, true, true, true, false, false, true, AllSearchFields, NumberType.None);

    /// <summary>
    /// Differs from ExtensionsAndContacts only in the tenth flag being set.
    /// </summary>
    private static readonly LookupOptions EmailsFilter = new(true, true, true, true, true,
        true, true, true, false, true, true, AllSearchFields, NumberType.None);

    /// <summary>
    /// Copies ChatTransferFilter and widens the number type to extensions plus queues. Static field
    /// initializers run in textual order, so this line must stay below ChatTransferFilter;
    /// otherwise it would copy a field that is not yet assigned.
    /// </summary>
    private static readonly LookupOptions ChatQueueTransferFilter = ChatTransferFilter with {NumberType = NumberType.Extension | NumberType.Queue};
}
