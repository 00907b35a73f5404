using _talraNo.Data.Contacts;
using _talraNo.Data.Extensions.Enums;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Util;
using JetBrains.Annotations;

namespace _talraNo.Data.Extensions.Extensions;

[PublicAPI]
public static class MyPhoneSessionExtensions
{
    /// <summary>
    /// Picks the widest set the session supports, checking services plus parkings before services
    /// alone, so a session reporting both flags gets the larger set.
    /// </summary>
    public static SystemExtensionSetType GetSystemExtensionSetType(this IMyPhoneSession session)
    {
        ArgumentNullException.ThrowIfNull(session);
        if (session.Capabilities.UseSystemExtensionsWithServicesAndParkings)
            return SystemExtensionSetType.DefaultWithServicesAndParkings;
        if (session.Capabilities.UseSystemExtensionsWithServices)
            return SystemExtensionSetType.DefaultWithServices;
        return SystemExtensionSetType.Default;
    }
}

[PublicAPI]
public static class SystemExtensionSetTypeExtensions
{
    /// <summary>
    /// Maps a set type to its combined number type mask; ThrowIfOutOfRange rejects undefined values
    /// before the switch runs.
    /// </summary>
    public static NumberType GetNumberTypeMask(this SystemExtensionSetType setType)
    {
        EnumHelper.ThrowIfOutOfRange(setType);
        return setType switch
        {
            SystemExtensionSetType.Default => NumberTypeHelper.DefaultSystemExtensionsMask,
            SystemExtensionSetType.DefaultWithServices => NumberTypeHelper.SystemExtensionsWithServicesMask,
            SystemExtensionSetType.DefaultWithServicesAndParkings => NumberTypeHelper.SystemExtensionsWithServicesAndParkingsMask,
            _ => throw new ArgumentOutOfRangeException(nameof(setType))
        };
    }

    /// <summary>
    /// Same mapping as GetNumberTypeMask, but as separate number types, which the repository uses
    /// to decide which types still need fetching.
    /// </summary>
    public static NumberType[] GetNumberTypes(this SystemExtensionSetType setType)
    {
        EnumHelper.ThrowIfOutOfRange(setType);
        return setType switch
        {
            SystemExtensionSetType.Default => NumberTypeHelper.DefaultSystemExtensionTypes,
            SystemExtensionSetType.DefaultWithServices => NumberTypeHelper.SystemExtensionTypesWithServices,
            SystemExtensionSetType.DefaultWithServicesAndParkings => NumberTypeHelper.SystemExtensionTypesWithServicesAndParkings,
            _ => throw new ArgumentOutOfRangeException(nameof(setType))
        };
    }
}
