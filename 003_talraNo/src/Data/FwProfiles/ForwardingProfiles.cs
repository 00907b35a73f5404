using MyPhone.Notifications;

namespace _talraNo.Data.FwProfiles;

/// <summary>
/// Extensions for the forward destination type.
/// </summary>
public static class ForwardDestinationTypeExtensions
{
    /// <summary>
    /// Determines whether the specified <paramref name="destinationType"/> is considered
    /// an internal forwarding type.
    /// </summary>
    /// <param name="destinationType">The forward destination type to evaluate.</param>
    /// <returns>
    /// <c>true</c> if the <paramref name="destinationType"/> is <see cref="ForwardDestinationType.FDInternal"/>
    /// or <see cref="ForwardDestinationType.FDVoiceMail"/>; otherwise, <c>false</c>.
    /// </returns>
    public static bool IsInternal(this ForwardDestinationType destinationType)
        => destinationType is ForwardDestinationType.FDInternal or ForwardDestinationType.FDVoiceMail;
}

/// <summary>
/// Extensions for the forward profile type.
/// </summary>
public static class FwProfileTypeExtensions
{
    /// <summary>
    /// Determines whether the specified <paramref name="profileType"/> is considered an active profile.
    /// </summary>
    /// <param name="profileType">The type of the profile to evaluate.</param>
    /// <returns>
    /// <c>true</c> if the profile type is <see cref="FwProfileType.Available"/> or <see cref="FwProfileType.CustomAvailable"/>; otherwise, <c>false</c>.
    /// </returns>
    public static bool IsActive(this FwProfileType profileType)
        => profileType is FwProfileType.Available or FwProfileType.CustomAvailable;

    /// <summary>
    /// Determines whether the specified profile type is not active.
    /// </summary>
    /// <param name="profileType">The profile type to evaluate.</param>
    /// <returns>
    /// <c>true</c> if the profile type is not active; otherwise, <c>false</c>.
    /// </returns>
    public static bool IsInactive(this FwProfileType profileType)
        => !IsActive(profileType);

    /// <summary>
    /// Determines whether the specified <paramref name="profileType"/> is custom.
    /// </summary>
    /// <param name="profileType">The profile type to check.</param>
    /// <returns>
    /// <c>true</c> if the specified <paramref name="profileType"/> is <see cref="FwProfileType.CustomAvailable"/>
    /// or <see cref="FwProfileType.CustomAway"/>; otherwise, <c>false</c>.
    /// </returns>
    public static bool IsCustom(this FwProfileType profileType)
        => profileType is FwProfileType.CustomAvailable or FwProfileType.CustomAway;
}
