/*
 * Declares the per-profile setting descriptors as static fields. Each pairs a storage key under
 * the 'profile.' prefix with a default value and, where needed, a JSON serializer or an
 * enum-to-name mapping. Callers pass these descriptors to the settings services to read and write
 * a profile's values.
 */
using System.Collections.Immutable;
using _talraNo.Data.Contacts;
using _talraNo.Data.Extensions;

namespace _talraNo.Data.Settings;


internal sealed class ProfileSettingsRegistry
{
    public static readonly StringSettingDescriptor LastDialedNumber = new("profile.last_dialed_number", string.Empty);
    public static readonly StringSettingDescriptor UserPictureRelativeUrl = new("profile.userpic_filename", string.Empty);
    /// <summary>
    /// Same key-and-default shape as the plain string settings, but declared with the encrypted
    /// descriptor type rather than StringSettingDescriptor.
    /// </summary>
    public static readonly EncryptedStringSettingDescriptor AccessToken = new("profile.access_token", string.Empty);
    public static readonly StringSettingDescriptor ServerVersion = new("profile.server_version", string.Empty);
    /// <summary>
    /// Serialized through the source-generated JSON type info for GroupFilterId, with AllFilter as
    /// the default.
    /// </summary>
    public static readonly SerializedSettingDescriptor<GroupFilterId> TeamsFilter = new(
        "profile.teams.filter",
        GroupFilterId.AllFilter,
        ExtensionsJsonContext.Default.GroupFilterId);

    public static readonly SerializedSettingDescriptor<GroupFilterId> TeamHierarchyFilter = new(
        "profile.teamhierarchy.filter",
        GroupFilterId.AllFilter,
        ExtensionsJsonContext.Default.GroupFilterId);

    /// <summary>
    /// Gives each listed ContactFilterType member an explicit string name; a member left out of
    /// this list has no name in the mapping.
    /// </summary>
    public static readonly EnumSettingDescriptor<ContactFilterType> ContactFilter = new("profile.contacts.filter", ContactFilterType.All, [
      new(ContactFilterType.All, "All"),
      new(ContactFilterType.Personal, "Personal" ),
      new(ContactFilterType.Company, "Company"),
      new(ContactFilterType.Microsoft365, "Microsoft365") ,
      new(ContactFilterType.SyncCrm, "SyncCrm") ,
      new(ContactFilterType.Google, "Google" )
    ]);

    public static readonly StringSettingDescriptor PhoneDevice = new("profile.phone_device", string.Empty);
    /// <summary>
    /// Stored as JSON through the settings JSON context, with SelectedPhoneDeviceSetting.Default as
    /// the default.
    /// </summary>
    public static readonly SerializedSettingDescriptor<SelectedPhoneDeviceSetting> SelectedPhoneDevice = new(
        "profile.selected_phone_device",
        SelectedPhoneDeviceSetting.Default,
        SettingsJsonContext.Default.SelectedPhoneDeviceSetting);
    public static readonly BoolSettingDescriptor UseCompactItems = new("profile.panel.compact_items", false);
    /// <summary>
    /// Unlike compact items, which default to off, the team hierarchy display defaults to on.
    /// </summary>
    public static readonly BoolSettingDescriptor ShowTeamHierarchy = new("profile.panel.show_team_hierarchy", true);
}
