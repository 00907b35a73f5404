/*
 * Declares per-profile setting descriptors, each a storage key under the "profile." prefix with a
 * default value, and gathers them into a static list. String settings default to the empty string.
 */
using _BRIVOLIA.Client.Util.Settings;
using System.Collections.Immutable;
using _talraNo.Data.Contacts;
using _talraNo.View;
using Microsoft.UI.Windowing;

namespace _talraNo.Data.Settings;

public record StringSettingDescriptor(string Key, string DefaultValue) : ISettingDescriptor<string>;

public record BoolSettingDescriptor(string Key, bool DefaultValue) : ISettingDescriptor<bool>;

class ProfileSettingsRegistry
{
  public static readonly StringSettingDescriptor LastDialedNumber =
    new("profile.last_dialed_number", string.Empty);

  public static readonly StringSettingDescriptor UserPictureRelativeUrl =
    new("profile.userpic_filename", string.Empty);

  public static readonly StringSettingDescriptor AccessToken =
    new("profile.access_token", string.Empty);

  public static readonly StringSettingDescriptor ServerVersion =
    new("profile.server_version", string.Empty);

  public static readonly StringSettingDescriptor TeamsFilter =
    new("profile.teams.filter", string.Empty);

  /// <summary>
  /// Stored strings equal the enum member names, so a stored value that is not recognised parses
  /// back to All.
  /// </summary>
  public static readonly EnumSettingDescriptor<ContactFilterType> ContactFilter =
    new("profile.contacts.filter", ContactFilterType.All, ImmutableList.Create(
      KeyValuePair.Create(ContactFilterType.All, "All"),
      KeyValuePair.Create(ContactFilterType.Personal, "Personal"),
      KeyValuePair.Create(ContactFilterType.Company, "Company"),
      KeyValuePair.Create(ContactFilterType.Microsoft365, "Microsoft365"),
      KeyValuePair.Create(ContactFilterType.SyncCrm, "SyncCrm")
    ));

  public static readonly StringSettingDescriptor PhoneDevice =
    new("profile.phone_device", string.Empty);


  /// <summary>
  /// This field must stay below the descriptors: static initialisers run in the order written, so
  /// moving it higher would fill the list with nulls.
  /// </summary>
  public static ImmutableList<ISettingDescriptor> Settings = new List<ISettingDescriptor>()
  {
    LastDialedNumber, UserPictureRelativeUrl, AccessToken, ServerVersion, TeamsFilter, ContactFilter
  }.ToImmutableList();
}
