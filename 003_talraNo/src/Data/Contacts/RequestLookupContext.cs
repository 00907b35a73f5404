/*
 * Maps a ContactFilterType to a LookupOptions record for contact searches. Each preset is built
 * from AllFilter or ChatFilter with `with` expressions that override only the flags that differ,
 * so unlisted flags are inherited. GetOptions copies a preset with the caller's name-order
 * setting. DialerFilter is public and used directly by the number selector.
 */
namespace _talraNo.Data.Contacts;

public static class RequestLookupContext
{
    /// <summary>
    /// Each call returns a copy, so the shared presets are never altered; for example
    /// GetOptions(Personal, true) is PersonalFilter with IsFamilyNameFirst true. Unknown enum
    /// values throw ArgumentOutOfRangeException.
    /// </summary>
    public static LookupOptions GetOptions(ContactFilterType type, bool isFamilyNameFirst) => type switch
    {
        ContactFilterType.All => AllFilter with { IsFamilyNameFirst = isFamilyNameFirst },
        ContactFilterType.Personal => PersonalFilter with { IsFamilyNameFirst = isFamilyNameFirst },
        ContactFilterType.Company => CompanyFilter with { IsFamilyNameFirst = isFamilyNameFirst },
        ContactFilterType.SyncCrm => CrmFilter with { IsFamilyNameFirst = isFamilyNameFirst },
        ContactFilterType.Microsoft365 => Ms365Filter with { IsFamilyNameFirst = isFamilyNameFirst },
        ContactFilterType.ExtChat => ChatFilter with { IsFamilyNameFirst = isFamilyNameFirst },
        ContactFilterType.SmsChat => SmsChatFilter with { IsFamilyNameFirst = isFamilyNameFirst },
        ContactFilterType.ChatTransfer => ChatTransferFilter with { IsFamilyNameFirst = isFamilyNameFirst },
        ContactFilterType.ChatQueueTransfer => ChatQueueTransferFilter with { IsFamilyNameFirst = isFamilyNameFirst },
        ContactFilterType.ChatMessageForward => ChatForwardFilter with { IsFamilyNameFirst = isFamilyNameFirst },
        _ => throw new ArgumentOutOfRangeException(nameof(type), type, "Unknown contact filter type")
    };

    /// <summary>
    /// All six search fields; derived presets remove one with XOR, which clears it only because
    /// this set contains it.
    /// </summary>
    const LookupOptions.SearchFields AllFields = LookupOptions.SearchFields.FirstName |
                                                       LookupOptions.SearchFields.LastName |
                                                       LookupOptions.SearchFields.Company |
                                                       LookupOptions.SearchFields.Email |
                                                       LookupOptions.SearchFields.ExtNumber |
                                                       LookupOptions.SearchFields.OtherNumber;

    static readonly LookupOptions AllFilter = new(
        Favorite: false,
        Buddy: false,
        Personal: true,
        Shared: true,
        Company: true,
        CRM: true,
        Microsoft365: true,
        System: false,
        HelpRequests: false,
        searchFields: AllFields,
        DnType: NumberType.None,
        IsFamilyNameFirst: false
    );
    /// <summary>
    /// Company stays true from AllFilter, so this searches personal and company sources only.
    /// </summary>
    static readonly LookupOptions PersonalFilter = AllFilter with
    {
        Personal = true,
        Shared = false,
        CRM = false,
        Microsoft365 = false,
    };
    /// <summary>
    /// Leaves shared and company sources only.
    /// </summary>
    static readonly LookupOptions CompanyFilter = AllFilter with
    {
        Personal = false,
        Shared = true,
        Company = true,
        CRM = false,
        Microsoft365 = false,
    };
    /// <summary>
    /// Leaves personal, shared and CRM sources.
    /// </summary>
    static readonly LookupOptions CrmFilter = AllFilter with
    {
        Personal = true,
        Shared = true,
        Company = false,
        CRM = true,
        Microsoft365 = false,
    };
    /// <summary>
    /// Leaves personal, shared and Microsoft 365 sources.
    /// </summary>
    static readonly LookupOptions Ms365Filter = AllFilter with
    {
        Personal = true,
        Shared = true,
        Company = false,
        CRM = false,
        Microsoft365 = true,
    };
    /// <summary>
    /// Keeps every AllFilter source, adds favorites and buddies, and restricts results to all
    /// directory types except external lines.
    /// </summary>
    public static readonly LookupOptions DialerFilter = AllFilter with { Favorite = true, Buddy = true, DnType = NumberTypeOptions.AllDnsExceptExternalLine };
    /// <summary>
    /// Favorites and buddies only, extensions only, searching every field except OtherNumber.
    /// </summary>
    static readonly LookupOptions ChatFilter = new (
        Favorite: true,
        Buddy: true,
        Personal: false,
        Shared: false,
        Company: false,
        CRM: false,
        Microsoft365: false,
        System: false,
        HelpRequests: false,
        searchFields: AllFields ^ LookupOptions.SearchFields.OtherNumber,
        DnType: NumberType.Extension,
        IsFamilyNameFirst: false);

    /// <summary>
    /// Keeps favorites, buddies and extension-only numbers from ChatFilter, enables every source
    /// including System while HelpRequests stays false, and searches every field but ExtNumber.
    /// </summary>
    static readonly LookupOptions SmsChatFilter = ChatFilter with
    {
        Personal = true,
        Shared = true,
        Company = true,
        CRM = true,
        Microsoft365 = true,
        System = true,
        searchFields = AllFields ^
                       LookupOptions.SearchFields.ExtNumber
    };

    /// <summary>
    /// Drops buddies, adds personal and shared sources; Company, CRM and Microsoft 365 stay false
    /// from ChatFilter, and all fields are searched.
    /// </summary>
    static readonly LookupOptions ChatTransferFilter = ChatFilter with
    {
        Buddy = false,
        Personal = true,
        Shared = true,
        searchFields = AllFields
    };
    /// <summary>
    /// Same as ChatTransferFilter but also returns queues.
    /// </summary>
    static readonly LookupOptions ChatQueueTransferFilter = ChatTransferFilter with
    {
        DnType = NumberType.Extension | NumberType.Queue
    };

    /// <summary>
    /// Like ChatTransferFilter except buddies remain included.
    /// </summary>
    static readonly LookupOptions ChatForwardFilter = ChatFilter with
    {
        Personal = true,
        Shared = true,
        searchFields = AllFields
    };
}
