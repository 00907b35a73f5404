using _talraNo.Data.Network.MyPhone.State;
using System;

namespace _talraNo.Data.OverrideOfficeHours;

/// <summary>
/// Represents a company department entity.
/// </summary>
/// <param name="Id">The department id.</param>
/// <param name="Name">The department name.</param>
/// <param name="IsMainGroup">Indicates if it's the main department of this user.</param>
/// <param name="ModeType">Indicates the selected mode for this department.</param>
/// <param name="OverrideExpiresAt">The time when the <see cref="ModeType"/> will expire and revert back to <see cref="OverridingModeType.OfficeHours"/>.</param>
public record Department(int Id, string Name, bool IsMainGroup, OverridingModeType ModeType,
    DateTimeOffset OverrideExpiresAt);
