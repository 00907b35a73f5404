using System;
using _talraNo.Data.CallForwarding.Models;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Util.Wrappers;
using MyPhone.Notifications;
using MyPhone.Notifications.Extensions;
using ForwardingProfile = MyPhone.Notifications.ForwardingProfile;

namespace _talraNo.Data.CallForwarding
{
	/// <summary>
	/// Base for services that send forwarding-profile changes to the phone server.
	/// </summary>
	public abstract class CallForwardingBaseSettingsUpdateService
	{
		private readonly IMyPhoneManager _myPhoneManager;

		protected CallForwardingBaseSettingsUpdateService(IMyPhoneManager myPhoneManager)
		{
			ArgumentNullException.ThrowIfNull(myPhoneManager);

			_myPhoneManager = myPhoneManager;
		}

		/// <summary>
		/// The caller edits a new Modify profile carrying only Id and Name, so only the fields
		/// applyChanges sets are included in the update.
		/// </summary>
		protected IObservable<OperationResult> Update(
			CallForwardingProfileInfo? profileInfo,
			Action<ForwardingProfile> applyChanges)
		{
			ArgumentNullException.ThrowIfNull(profileInfo);
			ArgumentNullException.ThrowIfNull(applyChanges);

			return RequestSettingsUpdate(profileInfo.ProfileGuid, () =>
				CreateUpdateRequest(profileInfo, forwardingProfile => applyChanges(forwardingProfile)));
		}

		private IObservable<OperationResult> RequestSettingsUpdate(string? profileGuid,
			Func<RequestUpdateFwdProfile> getRequest)
		{
			// The request is built when this method runs, not on subscription.
			return _myPhoneManager.Request(profileGuid, getRequest().ToGm())
				.ToOperationResult();
		}

		private static RequestUpdateFwdProfile CreateUpdateRequest(CallForwardingProfileInfo profileInfo,
			Action<ForwardingProfile> applyChanges)
		{
			var request = new RequestUpdateFwdProfile
			{
				Update = new ForwardingProfiles
				{
					Action = ActionType.Updated
				},
				TargetExtension = profileInfo.HideTargetExtension
					? null
					: profileInfo.Extension
			};

			var updatedProfile = new ForwardingProfile
			{
				Action = ActionType.Updated,
				Id = profileInfo.Id,
				Name = profileInfo.Name
			};

			applyChanges(updatedProfile);
			request.Update.Items.Add(updatedProfile);

			return request;
		}
	}
}
