/*
 * Builds group state from notification data and translates group hours modes to and from the local
 * overriding mode type. Create converts the incoming mode and timestamp into a GroupInfo record.
 * The two converters are mirror-image switches over the same six values, and any other value
 * throws ArgumentOutOfRangeException.
 */
using _talraNo.Data.Util;
using MyPhone.Notifications;
using GroupHoursMode = MyPhone.Notifications.GroupHoursMode;
using DateTime = MyPhone.Notifications.DateTime;

namespace _talraNo.Data.Network.MyPhone.State;

public record GroupInfo(int GroupId, string GroupName, string BridgeName, OverridingModeType OverridingMode, DateTimeOffset OverrideExpiresAt, bool HasMembers)
{
    /// <summary>
    /// Takes the notification-layer types directly. The mode goes through ConvertToOverridingMode,
    /// so an unmapped mode throws before any record is built, and the expiry is turned into a
    /// DateTimeOffset by ToDateTimeOffset.
    /// </summary>
    public static GroupInfo Create(int groupId, string groupName, string bridgeName, GroupHoursMode groupHoursMode, DateTime overrideExpiresAt, bool hasMembers)
    {
        return new(groupId, groupName, bridgeName, ConvertToOverridingMode(groupHoursMode), overrideExpiresAt.ToDateTimeOffset(), hasMembers);
    }

    /// <summary>
    /// Inverse of ConvertToHoursMode. For example, GHMForceBreak yields Break, and
    /// ConvertToHoursMode(Break) returns GHMForceBreak. Adding a mode means updating both switches
    /// to keep that round trip.
    /// </summary>
    public static OverridingModeType ConvertToOverridingMode(GroupHoursMode groupHoursMode)
    {
        return groupHoursMode switch
        {
            GroupHoursMode.GHMForceClosed => OverridingModeType.Closed,
            GroupHoursMode.GHMForceHoliday => OverridingModeType.Holiday,
            GroupHoursMode.GHMDefault => OverridingModeType.Default,
            GroupHoursMode.GHMForceCustomOperator => OverridingModeType.CustomOperator,
            GroupHoursMode.GHMForceBreak => OverridingModeType.Break,
            GroupHoursMode.GHMForceOpened => OverridingModeType.Opened,
            _ => throw new ArgumentOutOfRangeException(nameof(groupHoursMode), groupHoursMode, null)
        };
    }

    /// <summary>
    /// Values outside the six named cases, such as an undefined integer cast to the enum, reach the
    /// discard arm and throw.
    /// </summary>
    public static GroupHoursMode ConvertToHoursMode(OverridingModeType overridingModeType)
    {
        return overridingModeType switch
        {
            OverridingModeType.Default => GroupHoursMode.GHMDefault,
            OverridingModeType.Opened => GroupHoursMode.GHMForceOpened,
            OverridingModeType.Closed => GroupHoursMode.GHMForceClosed,
            OverridingModeType.Break => GroupHoursMode.GHMForceBreak,
            OverridingModeType.Holiday => GroupHoursMode.GHMForceHoliday,
            OverridingModeType.CustomOperator => GroupHoursMode.GHMForceCustomOperator,
            _ => throw new ArgumentOutOfRangeException(nameof(overridingModeType), overridingModeType, null)
        };
    }
}
