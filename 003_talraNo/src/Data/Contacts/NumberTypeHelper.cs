/*
 * Collects the number type masks and arrays that define which system extension types a lookup
 * includes, plus the mask of all search fields. Each mask has a matching array listing the same
 * types in the same order: the default five, then Service added, then Parking added.
 */
namespace _talraNo.Data.Contacts;

public static class NumberTypeHelper {
    /// <summary>
    /// Every number type but external lines, as the int DN type mask of a lookup request.
    /// </summary>
    public static readonly int AllDnTypesExceptExternalLineMask = (int)NumberTypeOptions.AllDnsExceptExternalLine;

    /// <summary>
    /// The five types are combined with bitwise OR into one flag value. IsSystem throws on such a
    /// combination, so this mask is only usable where NumberType flags are expected.
    /// </summary>
    public static readonly NumberType DefaultSystemExtensionsMask = NumberType.Conference
                                                                    | NumberType.Queue
                                                                    | NumberType.RingGroup
                                                                    | NumberType.IVR
                                                                    | NumberType.SpecialMenu;

    public static readonly NumberType SystemExtensionsWithServicesMask =
        DefaultSystemExtensionsMask | NumberType.Service;

    public static readonly NumberType SystemExtensionsWithServicesAndParkingsMask =
        SystemExtensionsWithServicesMask | NumberType.Parking;

    /// <summary>
    /// Expression-bodied, so every access builds a new array; callers can modify the result without
    /// affecting other callers.
    /// </summary>
    public static NumberType[] DefaultSystemExtensionTypes => new[] {
        NumberType.Conference,
        NumberType.Queue,
        NumberType.RingGroup,
        NumberType.IVR,
        NumberType.SpecialMenu
    };

    /// <summary>
    /// Concat appends at the end, giving Conference, Queue, RingGroup, IVR, SpecialMenu, Service,
    /// which matches SystemExtensionsWithServicesMask.
    /// </summary>
    public static NumberType[] SystemExtensionTypesWithServices =>
        DefaultSystemExtensionTypes.Concat(new[] { NumberType.Service }).ToArray();

    /// <summary>
    /// Adds Parking after Service, mirroring SystemExtensionsWithServicesAndParkingsMask built the
    /// same way.
    /// </summary>
    public static NumberType[] SystemExtensionTypesWithServicesAndParkings => SystemExtensionTypesWithServices
        .Concat(new[] { NumberType.Parking }).ToArray();

    /// <summary>
    /// A const value, so it is copied into the calling code at compile time; it ORs all six search
    /// fields so a lookup matches names, company, email and both number kinds.
    /// </summary>
    public const LookupOptions.SearchFields AllSearchFieldsMask = LookupOptions.SearchFields.FirstName |
                                                                  LookupOptions.SearchFields.LastName |
                                                                  LookupOptions.SearchFields.Company |
                                                                  LookupOptions.SearchFields.Email |
                                                                  LookupOptions.SearchFields.ExtNumber |
                                                                  LookupOptions.SearchFields.OtherNumber;
}
