namespace _talraNo.Data.Contacts;

public static class NumberTypeHelper
{
	public static readonly int AllDnTypesExceptExternalLineMask;
	public static readonly NumberType DefaultSystemExtensionsMask;
	public static readonly NumberType SystemExtensionsWithServicesMask;
	public static readonly NumberType SystemExtensionsWithServicesAndParkingsMask;

	/// <summary>
	/// Each read returns a new array, so callers can change it without affecting others.
	/// </summary>
	public static NumberType[] DefaultSystemExtensionTypes => [NumberType.Conference, NumberType.Queue, NumberType.RingGroup, NumberType.IVR, NumberType.SpecialMenu];
	/// <summary>
	/// Extends the default types with Service, keeping their order.
	/// </summary>
	public static NumberType[] SystemExtensionTypesWithServices => [..DefaultSystemExtensionTypes, NumberType.Service];
	/// <summary>
	/// Extends the service set with Parking, so each set contains the one before it.
	/// </summary>
	public static NumberType[] SystemExtensionTypesWithServicesAndParkings => [..SystemExtensionTypesWithServices, NumberType.Parking];

	/// <summary>
	/// Combines every search field flag, so a lookup using it matches names, company, email and
	/// both number kinds.
	/// </summary>
	public const LookupOptions.SearchFields AllSearchFieldsMask = LookupOptions.SearchFields.FirstName | LookupOptions.SearchFields.LastName | LookupOptions.SearchFields.Company | LookupOptions.SearchFields.Email | LookupOptions.SearchFields.ExtNumber | LookupOptions.SearchFields.OtherNumber;
}
