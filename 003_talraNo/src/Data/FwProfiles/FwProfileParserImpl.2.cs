/*
 * Maps forwarding profile names to profile types, and profile types back to display text.
 * ParseType compares the lowercased name against a fixed set of names and returns null for any
 * other name. GetShortDisplayName returns fixed English labels with no localization.
 * GetDisplayName takes the three standard labels from the injected localization service. For the
 * two custom types it chains the profile's own name, a system custom name and a localized default
 * through IfEmpty.
 */
using _talraNo.Data.Util;

using System;
using System.Text;

namespace _talraNo.Data.FwProfiles;
public class FwProfileParserImpl : IFwProfileParser
{
	private ILocalizationService _localizationService;

	public FwProfileParserImpl(ILocalizationService _localizationService)
	{
		this._localizationService = _localizationService;
	}

	public FwProfileType? ParseType(string profileName)
	{
		// Invariant lowercasing makes "Lunch" and "LUNCH" match the same case, and a null
		// profileName throws here.
		switch (profileName.ToLowerInvariant())
		{
			case "available": return FwProfileType.Available;
			case "away": return FwProfileType.Away;
			case "out of office": return FwProfileType.Dnd;
			case "custom 1": return FwProfileType.CustomAvailable;
			// Both "custom 1" and "lunch" yield CustomAvailable, so the type alone cannot tell the
			// two names apart.
			case "lunch": return FwProfileType.CustomAvailable;
			case "custom 2": return FwProfileType.CustomAway;
			// Null stands for an unrecognised name, so callers must handle a missing type.
			default: return null;
		}
	}

	public static string GetShortDisplayName(FwProfileType type)
	{
		return  type switch
		{
			FwProfileType.Available => "Available",
			FwProfileType.Away => "Away",
			FwProfileType.Dnd => "DND",
			FwProfileType.CustomAvailable => "Lunch",
			FwProfileType.CustomAway => "Trip",
			_ => throw new ArgumentException("Unknown forwarding profile type", nameof(type))
		};
	}

	public string GetDisplayName(FwProfileType type, string fwProfileName, string sysCustomNameAvailable, string sysCustomNameAway)
	{
		return type switch
		{
			FwProfileType.Available => _localizationService.GetString("t_Available/Text"), //No NON-NLS
			FwProfileType.Away => _localizationService.GetString("t_Away/Text"), //No NON-NLS
			FwProfileType.Dnd => _localizationService.GetString("t_Dnd/Text"), //No NON-NLS
			FwProfileType.CustomAvailable => fwProfileName.IfEmpty(sysCustomNameAvailable).IfEmpty(_localizationService.GetString("t_Custom1/Text")), //No NON-NLS
			FwProfileType.CustomAway => fwProfileName.IfEmpty(sysCustomNameAway).IfEmpty(_localizationService.GetString("t_Custom2/Text")), //No NON-NLS
			_ => throw new ArgumentException("Unknown forwarding profile type", nameof(type))
		};
	}
}
