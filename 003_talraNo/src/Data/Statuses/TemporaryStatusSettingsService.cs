using _talraNo.Data.FwProfiles;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Statuses.Extensions;
using _talraNo.Data.Util;
using _talraNo.Data.Util.Wrappers;
using CommunityToolkit.Common;
using MyPhone.Notifications;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using DateTime = MyPhone.Notifications.DateTime;

namespace _talraNo.Data.Statuses;

/// <inheritdoc cref="ITemporaryStatusSettingsService" />
public sealed class TemporaryStatusSettingsService : ITemporaryStatusSettingsService
{
	private readonly ILocalizationService _localizationService;
	private readonly IMyPhoneManager _myPhoneManager;
	private readonly IFwProfilesService _fwProfilesService;

	private const int StatusNameMaxLength = 25;

	public TemporaryStatusSettingsService(
		ILocalizationService localizationService,
		IMyPhoneManager myPhoneManager,
		IFwProfilesService fwProfilesService)
	{
		_localizationService = localizationService;
		_myPhoneManager = myPhoneManager;
		_fwProfilesService = fwProfilesService;
	}

	/// <inheritdoc />
	public IObservable<OperationResult<string>> GetCurrentStatusStream(string profileGuid)
	{
		ArgumentNullException.ThrowIfNull(profileGuid);

		// SwitchMap drops the previous profiles subscription whenever new extension info arrives,
		// so the string always reflects the latest override.
		return _myPhoneManager.MyInfoOrNullStream(profileGuid).SwitchMap((currentExtensionInfo) =>
		{
			// Emits null while there is no active override, including when the info is not yet
			// available.
			return IsTemporaryStatusInactive(currentExtensionInfo)
				? Observable.Return<string>(null)
				: CreateCurrentStatusString(profileGuid, currentExtensionInfo);
		}).ToOperationResultWithValue();
	}

	/// <inheritdoc />
	public IObservable<OperationResult<string>> GetCustomStatusMessage(string profileGuid, FwProfileType statusType)
	{
		ArgumentNullException.ThrowIfNull(profileGuid);
		EnumHelper.ThrowIfOutOfRange(statusType);

		return _fwProfilesService
			.GetFwProfilesStream(profileGuid)
			.Take(1)
			.Select((forwardingProfiles) =>
			{
				// Single throws if the list has no profile, or more than one, of the requested
				// type; only an empty list yields null.
				return !forwardingProfiles.None()
					? forwardingProfiles.Single((x) => x.Type == statusType)
					: null;
			})
			.Select((forwardingProfile) =>
			{
				// A profile with an empty name gives null rather than its status message.
				return !(forwardingProfile?.Name).IsNullOrEmpty()
					? forwardingProfile.StatusMessage
					: null;
			})
			.ToOperationResultWithValue();
	}

	private static bool IsTemporaryStatusInactive(MyExtensionInfo currentExtensionInfo)
	{
		return currentExtensionInfo is null || !currentExtensionInfo.HasCurrentProfileOverride;
	}

	private IObservable<string> CreateCurrentStatusString(string profileGuid, MyExtensionInfo currentExtensionInfo)
	{
		return _fwProfilesService.GetFwProfilesStream(profileGuid)
			.Select((forwardingProfiles) =>
				{

					string currentStatus = GetStatusName(currentExtensionInfo.CurrentProfileOverride, forwardingProfiles);
					string untilText = GetStatusExpirationDate(currentExtensionInfo.OverrideExpiresAtUTCTime);
					return _localizationService.GetString("t_CurrentStatusUntilDate/Text", currentStatus, untilText);
				}
			);
	}

	/// <summary>
	/// Throws if the override id matches no forwarding profile; names longer than 25 characters are
	/// cut.
	/// </summary>
	private static string GetStatusName(int profileId, IReadOnlyList<FwProfile> forwardingProfiles)
	{
		return forwardingProfiles
			.Single(forwardingProfile => forwardingProfile.Id == profileId)
			.Name
			.Truncate(StatusNameMaxLength, true);
	}

	private static string GetStatusExpirationDate(DateTime utcDateTime)
	{
		// The server value is UTC; it is converted to local time for display.
		return utcDateTime.ToDateTime().ToLocalTime().ToGeneralString();
	}
}
