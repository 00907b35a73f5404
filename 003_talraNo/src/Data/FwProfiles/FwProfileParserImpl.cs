/*
 * Translates between server forwarding-profile names, the FwProfileType enum and strings shown to
 * the user. ParseType maps a server name to a type, GetInternalName maps a type back, and the two
 * display methods produce short fixed labels or localized full names. The mapping is not
 * one-to-one: both "Custom 1" and "Lunch" parse to CustomAvailable, so ParseType("Lunch") followed
 * by GetInternalName yields "Custom 1".
 */
using System;
using _talraNo.Data.Util;
using MyPhone.Notifications;

namespace _talraNo.Data.FwProfiles;

public class FwProfileParserImpl : IFwProfileParser
{
	public FwProfileParserImpl(ILocalizationService _localizationService)
	{
		this._localizationService = _localizationService;
	}

	public FwProfileType? ParseType(string profileName)
	{
		// Matching is exact and case-sensitive, so any other name, for example "available", yields
		// null rather than throwing.
		return profileName switch
		       {
			       AVAILABLE     => FwProfileType.Available,
			       AWAY          => FwProfileType.Away,
			       OUT_OF_OFFICE => FwProfileType.Dnd,
			       CUSTOM_1      => FwProfileType.CustomAvailable,
			       LAUNCH        => FwProfileType.CustomAvailable,
			       CUSTOM_2      => FwProfileType.CustomAway,
			       _             => null
		       };
	}

	/// <summary>
	/// Short labels are fixed English strings, and CustomAvailable shows as "Lunch" and CustomAway
	/// as "Trip" rather than as their internal names.
	/// </summary>
	public static string GetShortDisplayName(FwProfileType type) =>
		type switch
		{
			FwProfileType.Available       => AVAILABLE,
			FwProfileType.Away            => AWAY,
			FwProfileType.Dnd             => "DND",
			FwProfileType.CustomAvailable => LAUNCH,
			FwProfileType.CustomAway      => "Trip",
			_ => throw new ArgumentException("Unknown forwarding profile type", nameof(type))
		};

	/// <summary>
	/// Fixed types use localized strings. Custom types try the profile's own name, then the
	/// matching system custom name, then a localized default, chained with IfEmpty.
	/// </summary>
	public string GetDisplayName(FwProfileType type, string? fwProfileName, string? sysCustomNameAvailable, string? sysCustomNameAway)
	{
		return type switch
		       {
			       FwProfileType.Available       => _localizationService.GetString("t_Available/Text"),
			       FwProfileType.Away            => _localizationService.GetString("t_Away/Text"),
			       FwProfileType.Dnd             => _localizationService.GetString("t_Dnd/Text"),
			       FwProfileType.CustomAvailable => (fwProfileName.IfEmpty(sysCustomNameAvailable)).IfEmpty(_localizationService.GetString("t_Custom1/Text")),
			       FwProfileType.CustomAway      => (fwProfileName.IfEmpty(sysCustomNameAway)).IfEmpty(_localizationService.GetString("t_Custom2/Text")),
			       _ => throw new ArgumentException("Unknown forwarding profile type", nameof(type))
		       };
	}

	/// <summary>
	/// An undefined enum value, such as a cast integer, throws ArgumentOutOfRangeException.
	/// </summary>
	public string GetInternalName(FwProfileType fwProfileType)
	{
		return fwProfileType switch
		       {
			       FwProfileType.Available       => AVAILABLE,
			       FwProfileType.Away            => AWAY,
			       FwProfileType.Dnd             => OUT_OF_OFFICE,
			       FwProfileType.CustomAvailable => CUSTOM_1,
			       FwProfileType.CustomAway      => CUSTOM_2,
			       _ => throw new ArgumentOutOfRangeException(nameof(fwProfileType),
			                                                  fwProfileType,
			                                                  "Unknown value of \"fwProfileType\" enumeration")
		       };
	}

	private ILocalizationService _localizationService;

	private const string AVAILABLE = "Available";
	private const string AWAY = "Away";
	private const string OUT_OF_OFFICE = "Out of office";
	private const string CUSTOM_1 = "Custom 1";
	private const string CUSTOM_2 = "Custom 2";
	private const string LAUNCH = "Lunch";
}
