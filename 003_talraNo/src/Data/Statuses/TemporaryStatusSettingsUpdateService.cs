using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Statuses.Extensions;
using _talraNo.Data.Statuses.Models;
using _talraNo.Data.Util.Wrappers;
using MyPhone.Notifications;
using MyPhone.Notifications.Extensions;
using System;

namespace _talraNo.Data.Statuses;

/// <inheritdoc cref="ITemporaryStatusSettingsUpdateService" />
public sealed class TemporaryStatusSettingsUpdateService : ITemporaryStatusSettingsUpdateService
{
	private readonly IMyPhoneManager _myPhoneManager;

	public TemporaryStatusSettingsUpdateService(IMyPhoneManager myPhoneManager)
	{
		_myPhoneManager = myPhoneManager;
	}

	/// <inheritdoc />
	public IObservable<OperationResult> Update(
		string profileGuid,
		TemporaryStatusSettings settings)
	{
		ArgumentNullException.ThrowIfNull(profileGuid);
		ArgumentNullException.ThrowIfNull(settings);

		// The request is created immediately, but the returned observable decides when it is sent.
		RequestChangeStatus changeStatusRequest = CreateChangeStatusRequest(settings);
		return _myPhoneManager.Request(profileGuid, changeStatusRequest.ToGm()).ToOperationResult();
	}

	private static RequestChangeStatus CreateChangeStatusRequest(TemporaryStatusSettings settings)
	{
		return new RequestChangeStatus
		{
			ProfileId = settings.ProfileId,
			OverrideProfileAction = FPStatusOverrideAction.FPOverrideSetAsOverrideProfile,
			OverrideAttachedData = $"{settings.DurationType.ToMinutes()}",
			OverrideExpiresSeconds = settings.DurationType.ToSeconds(),
			CustomMessage = settings.CustomStatusMessage
		};
	}
}
