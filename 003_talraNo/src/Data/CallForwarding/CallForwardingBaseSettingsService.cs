using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using _talraNo.Data.CallForwarding.Enums;
using _talraNo.Data.CallForwarding.Models;
using _talraNo.Data.CallForwarding.Models.Common;
using _talraNo.Data.Contacts;
using _talraNo.Data.FwProfiles;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Network.MyPhone.State;
using _talraNo.Data.Util;
using _talraNo.Data.Util.DynamicDataExt;
using _talraNo.Data.Util.Wrappers;
using DynamicData;
using DynamicData.Kernel;
using MyPhone.Notifications;
using MyPhone.Notifications.Extensions;
using ForwardingProfile = MyPhone.Notifications.ForwardingProfile;

namespace _talraNo.Data.CallForwarding
{
	/// <summary>
	/// Shared base for call-forwarding settings screens: loads forwarding profiles for the current
	/// user or another extension and turns each destination into localized display text.
	/// </summary>
	public abstract class CallForwardingBaseSettingsService
	{
		private readonly ILocalizationService _localizationService;
		private readonly INameFormatService _nameFormatService;
		private readonly IMyPhoneManager _myPhoneManager;
		private readonly IContactResolver _contactResolver;
		private readonly IFwProfileParser _fwProfileParser;
		private readonly ISchedulerProvider _schedulerProvider;

		protected CallForwardingBaseSettingsService(
			ILocalizationService localizationService,
			INameFormatService nameFormatService,
			IMyPhoneManager myPhoneManager,
			IContactResolver contactResolver,
			IFwProfileParser fwProfileParser,
			ISchedulerProvider schedulerProvider)
		{
			ArgumentNullException.ThrowIfNull(localizationService);
			ArgumentNullException.ThrowIfNull(nameFormatService);
			ArgumentNullException.ThrowIfNull(myPhoneManager);
			ArgumentNullException.ThrowIfNull(contactResolver);
			ArgumentNullException.ThrowIfNull(fwProfileParser);
			ArgumentNullException.ThrowIfNull(schedulerProvider);

			_nameFormatService = nameFormatService;
			_localizationService = localizationService;
			_myPhoneManager = myPhoneManager;
			_contactResolver = contactResolver;
			_fwProfileParser = fwProfileParser;
			_schedulerProvider = schedulerProvider;
		}

		/// <summary>
		/// Emits null wrapped in success when the session is disconnected or the extension is
		/// unknown. The current user's own number takes the my-info path, so the
		/// HideTargetExtensionForMe capability applies only there.
		/// </summary>
		protected IObservable<OperationResult<T>> CreateInfoStream<T>(
			string? profileGuid,
			string? extensionNumber,
			IObservable<Unit> updateTriggerStream,
			Func<CallForwardingCurrentUserInfo, IObservable<T>> convertToInfoStream)
			where T : class
		{
			ArgumentNullException.ThrowIfNull(profileGuid);
			ArgumentNullException.ThrowIfNull(convertToInfoStream);

			// An empty extension number means the current user. Any other value is looked up in
			// the session's extension registry and its profiles are fetched on demand.
			if (extensionNumber.IsNotEmpty())
			{
				return _myPhoneManager
					.ConnectedSessionOrNullStream(profileGuid)
					.SwitchMap(session => session == null
						? Observable.Return(OperationResult<T>.Success(null))
						: session.State.MyInfoStream
							.Take(1)
							.SwitchMap(myInfo =>
							{
								if (extensionNumber == myInfo.Number)
								{
									return GetMyFwProfilesInfo(profileGuid, convertToInfoStream);
								}

								// Emits null when the extension leaves the registry, and the
								// combined result then becomes a null value rather than an error.
								var extensionInfoStream = session.State.GroupsRegistry.ExtensionsToNumberSource
									.WatchNullable(extensionNumber)
									.Select(extension => extension == null ? null : new ExtInfo(extension));

								var allFwProfilesStream =
									GetFwProfilesOfExtension(session, extensionNumber, updateTriggerStream);

								// CombineLatest waits until the extension, a profile response and
								// the name-order setting have each emitted once. A change in any
								// of them rebuilds the info, and Switch drops the previous inner
								// stream.
								return extensionInfoStream
									.CombineLatest(allFwProfilesStream, _nameFormatService.IsFamilyNameFirstStream,
										(extInfo, fwProfiles, isFamNameFirst) =>
										{
											if (extInfo == null)
											{
												return Observable
													.Return<T?>(null);
											}

											var currentUserInfo = new CallForwardingCurrentUserInfo(
												profileGuid,
												extInfo,
												isFamNameFirst,
												false,
												fwProfiles);

											return convertToInfoStream(currentUserInfo);
										})
									.Switch()
									.ToOperationResultWithValue();
							})
					)
					.ObserveOn(_schedulerProvider.Main);
			}

			return GetMyFwProfilesInfo(profileGuid, convertToInfoStream);
		}

		/// <summary>
		/// Re-emits whenever the session, my-info or name order changes. DistinctUntilChanged
		/// suppresses repeated equal results.
		/// </summary>
		private IObservable<OperationResult<T>> GetMyFwProfilesInfo<T>(
			string profileGuid,
			Func<CallForwardingCurrentUserInfo, IObservable<T>> convertToInfoStream)
			where T : class
		{
			return _myPhoneManager
				.ConnectedSessionOrNullStream(profileGuid)
				.CombineLatest(
					_myPhoneManager.MyInfoOrNullStream(profileGuid),
					_nameFormatService.IsFamilyNameFirstStream,
					(session, myInfo, isFamilyNameFirst) =>
					{
						// No profiles loaded yet gives null instead of an error, so the screen can
						// show an empty state.
						if (myInfo?.MyProfiles?.Items == null)
						{
							return Observable.Return<T>(null);
						}

						var currentUserInfo = new CallForwardingCurrentUserInfo(
							profileGuid,
							new ExtInfo(myInfo),
							isFamilyNameFirst,
							session?.Capabilities.HideTargetExtensionForMe ?? false,
							myInfo.MyProfiles.Items);

						return convertToInfoStream(currentUserInfo);
					})
				.Switch()
				.DistinctUntilChanged()
				.ToOperationResultWithValue();
		}

		/// <summary>
		/// Exactly one profile must parse to the requested type. Single throws on none or
		/// duplicates, and a profile with neither Available nor Away set is rejected.
		/// </summary>
		protected ForwardingProfile GetForwardingProfile(
			ExtInfo extensionInfo,
			List<ForwardingProfile> forwardingProfiles,
			FwProfileType statusType)
		{
			ArgumentNullException.ThrowIfNull(extensionInfo);
			EnumHelper.ThrowIfOutOfRange(statusType);

			var activeProfile = forwardingProfiles.Single(forwardingProfile =>
				statusType == _fwProfileParser.ParseType(forwardingProfile.Name));

			if (activeProfile.Available == null && activeProfile.Away == null)
			{
				throw new ArgumentException($"Both '{nameof(ForwardingProfile.Available)}' and " +
				                            $"'{nameof(ForwardingProfile.Away)}' profiles cannot be null");
			}

			return activeProfile;
		}

		/// <summary>
		/// A null destination emits null. sameAsAllCalls takes priority over the destination's own
		/// type, and Disabled is shown as send-busy.
		/// </summary>
		protected IObservable<CallForwardingDestinationInfo> GetDestinationInfoStream(
			CallForwardingCurrentUserInfo currentUserInfo,
			ForwardDestination? destination,
			bool sameAsAllCalls = false)
		{
			ArgumentNullException.ThrowIfNull(currentUserInfo);

			if (destination == null)
			{
				return Observable
					.Return<CallForwardingDestinationInfo?>(null);
			}

			if (sameAsAllCalls)
			{
				return Observable.Return(
					CreateDestinationInfo(CallForwardingDestinationType.SameAsAllCalls));
			}

			if (destination.FwdType == ForwardDestinationType.FDDisconnect)
			{
				return Observable.Return(
					CreateDestinationInfo(CallForwardingDestinationType.SendBusy));
			}

			var valueStream = destination.FwdType.IsInternal()
				? GetInternalNumberInfoStream(currentUserInfo, destination.Number)
				: GetExternalNumberInfoStream(currentUserInfo, destination.Number);

			return valueStream
				.Select(numberInfo => GetDestinationInfo(destination.FwdType, numberInfo));
		}

		/// <summary>
		/// Each trigger emission sends a new request, and SwitchMap discards a pending response
		/// when a newer trigger arrives. Nothing is requested until the trigger emits.
		/// </summary>
		private IObservable<List<ForwardingProfile>> GetFwProfilesOfExtension(
			IMyPhoneSession session,
			string extensionNumber,
			IObservable<Unit> updateTriggerStream)
		{
			var request = new RequestGetFwdProfiles
			{
				TargetExtension = extensionNumber
			}.ToGm();

			return updateTriggerStream
				.SwitchMap(_ => session.PerformRequest(request))
				.Select(response =>
				{
					// A response without a profile list throws, which ends the stream with an
					// error.
					if (response.FwdProfiles?.Profiles?.Items == null)
					{
						throw new RequestFailedException(request.MessageId,
							$"Unexpected response \"{response.GetMsgName()}\" [{response.MessageId}]");
					}

					return response.FwdProfiles.Profiles.Items;
				});
		}

		/// <summary>
		/// Resolution order: an empty number gives the default, the user's own number gives the
		/// current extension, then the contact lookup, falling back to an unnamed other extension.
		/// </summary>
		private IObservable<CallForwardingNumberInfo> GetInternalNumberInfoStream(
			CallForwardingCurrentUserInfo currentUserInfo,
			string forwardingNumber)
		{
			if (forwardingNumber.IsNullOrEmpty())
			{
				return Observable
					.Return(CallForwardingNumberInfo.Default());
			}

			if (currentUserInfo.ExtensionInfo.Number == forwardingNumber)
			{
				return Observable
					.Return(CallForwardingNumberInfo.CurrentExtension(forwardingNumber,
						currentUserInfo.GetDisplayName()));
			}

			return _contactResolver.ResolveNumber(currentUserInfo.ProfileGuid, forwardingNumber)
				.Select(foundContact => foundContact == null
					? CallForwardingNumberInfo.OtherExtension(forwardingNumber)
					: CallForwardingNumberInfo.Internal(currentUserInfo, foundContact));
		}

		private static IObservable<CallForwardingNumberInfo> GetExternalNumberInfoStream(
			CallForwardingCurrentUserInfo currentUserInfo, string forwardingNumber)
		{
			if (forwardingNumber.IsNullOrEmpty())
			{
				return Observable
					.Return(CallForwardingNumberInfo.Default());
			}

			// Only an exact string match with the user's mobile number counts, so differently
			// formatted copies of the same number show as plain external numbers.
			var isMyMobileNumber = currentUserInfo.ExtensionInfo.MobileNumber == forwardingNumber;
			var numberName = isMyMobileNumber
				? currentUserInfo.GetDisplayName()
				: string.Empty;

			return Observable
				.Return(CallForwardingNumberInfo.External(forwardingNumber, numberName, isMyMobileNumber));
		}

		private CallForwardingDestinationInfo GetDestinationInfo(
			ForwardDestinationType destinationType,
			CallForwardingNumberInfo numberInfo)
		{
			// An Extension destination pointing at the user's own extension is shown as "my
			// voicemail". Any other type outside these five throws.
			return destinationType switch
			{
				ForwardDestinationType.FDInternal =>
					numberInfo.IsCurrentUserExtension
						? CreateDestinationInfo(CallForwardingDestinationType.MyVoicemail)
						: CreateInternalDestinationInfo(numberInfo, true,
							IsRegularExtension(destinationType, numberInfo.Type)),
				ForwardDestinationType.FDVoiceMail =>
					CreateInternalDestinationInfo(numberInfo, false,
						IsRegularExtension(destinationType, numberInfo.Type)),
				ForwardDestinationType.FDExternal =>
					CreateExternalDestinationInfo(numberInfo, false, false),
				ForwardDestinationType.FDRebound =>
					CreateExternalDestinationInfo(numberInfo, true, false),
				ForwardDestinationType.FDDeflect =>
					CreateExternalDestinationInfo(numberInfo, false, true),
				_ => throw new ArgumentOutOfRangeException(nameof(destinationType))
			};
		}

		private CallForwardingDestinationInfo CreateInternalDestinationInfo(CallForwardingNumberInfo numberInfo,
			bool isVoiceMail,
			bool isRegularExtension)
		{
			// Non-regular internal targets show name and number as a single title. Example: name
			// "Sales" and number "800" give "Sales 800".
			return isRegularExtension
				? CreateDestinationInfo(CallForwardingDestinationType.Extension, numberInfo.Number,
					null, isVoiceMail)
				: CreateDestinationInfo(CallForwardingDestinationType.SystemExtension, null,
					$"{numberInfo.Name} {numberInfo.Number}", isVoiceMail);
		}

		private CallForwardingDestinationInfo CreateExternalDestinationInfo(CallForwardingNumberInfo numberInfo,
			bool isRebound,
			bool isDeflect)
		{
			return !numberInfo.IsCurrentUserMobileNumber
				? CreateDestinationInfo(CallForwardingDestinationType.ExternalNumber, numberInfo.Number,
					isRebound: isRebound, isDeflect: isDeflect)
				: CreateDestinationInfo(CallForwardingDestinationType.MyMobile, isRebound: isRebound,
					isDeflect: isDeflect);
		}

		/// <summary>
		/// Every flag a branch reads must be non-null, or GetValueOrThrow throws. Number is
		/// required for Extension and ExternalNumber, and name for SystemExtension.
		/// </summary>
		private CallForwardingDestinationInfo CreateDestinationInfo(
			CallForwardingDestinationType destinationType,
			string? number = null,
			string? name = null,
			bool? isVoiceMail = false,
			bool? isRebound = false,
			bool? isDeflect = false)
		{
			return destinationType switch
			{
				CallForwardingDestinationType.SameAsAllCalls => new CallForwardingDestinationInfo(destinationType,
					ComposeDestinationDisplayString("t_SameAsAllCalls/Text")),
				CallForwardingDestinationType.MyMobile => new CallForwardingDestinationInfo(destinationType,
					ComposeDestinationDisplayString("t_MyMobile/Text",
						isRebound: isRebound.GetValueOrThrow(), isDeflect: isDeflect.GetValueOrThrow())),
				CallForwardingDestinationType.MyVoicemail => new CallForwardingDestinationInfo(destinationType,
					ComposeDestinationDisplayString("t_MyVoiceMail/Text")),
				CallForwardingDestinationType.Extension => new CallForwardingDestinationInfo(destinationType,
					ComposeDestinationDisplayString(
						isVoiceMail.GetValueOrThrow() ? "t_FwdModeVoicemailOf/Text" : "t_Extension/Text",
						number.ThrowIfNull())),
				CallForwardingDestinationType.ExternalNumber => new CallForwardingDestinationInfo(destinationType,
					ComposeDestinationDisplayString("t_ExternalNum/Text", number.ThrowIfNull(),
						isRebound: isRebound.GetValueOrThrow(), isDeflect: isDeflect.GetValueOrThrow())),
				CallForwardingDestinationType.SystemExtension => new CallForwardingDestinationInfo(destinationType,
					ComposeDestinationDisplayString(null, name.ThrowIfNull(),
						isGroupVoiceMail: isVoiceMail.GetValueOrThrow())),
				CallForwardingDestinationType.SendBusy => new CallForwardingDestinationInfo(destinationType,
					ComposeDestinationDisplayString("t_SendBusy/Text")),
				_ => throw new ArgumentOutOfRangeException(nameof(destinationType))
			};
		}

		private string ComposeDestinationDisplayString(
			string? destinationLocalizationKey = null,
			string? contactTitle = null,
			bool isGroupVoiceMail = false,
			bool isRebound = false,
			bool isDeflect = false)
		{
			// Parts are joined with trailing spaces. Example: key text "Extension" and title "101"
			// give "Extension 101 ". When no postfix follows, the result ends with a space.
			var localizedDestination = (destinationLocalizationKey == null
				    ? string.Empty
				    : _localizationService.GetString(destinationLocalizationKey) + " ");

			var destinationTitle = (contactTitle.IsNullOrEmpty()
				    ? string.Empty
				    : contactTitle + " ");

			var destinationPostfix = ComposeDestinationPostfixString(isGroupVoiceMail, isRebound, isDeflect);

			return localizedDestination + destinationTitle + destinationPostfix;
		}

		private string ComposeDestinationPostfixString(bool isGroupVoiceMail, bool isRebound, bool isDeflect)
		{
			// Only one bracketed postfix is shown, checked in the order group voicemail, rebound,
			// deflect.
			if (isGroupVoiceMail)
			{
				return "[" + _localizationService.GetString("t_GroupVoicemail/Text") + "]";
			}

			if (isRebound)
			{
				return "[" + _localizationService.GetString("t_Rebound/Text") + "]";
			}

			if (isDeflect)
			{
				return "[" + _localizationService.GetString("t_Use302/Text") + "]";
			}

			return string.Empty;
		}

		/// <summary>
		/// For Voicemail, both a zero number type and Group count as regular, so they are shown as
		/// an extension rather than a system extension.
		/// </summary>
		private static bool IsRegularExtension(ForwardDestinationType destinationType, NumberType numberType)
		{
			return destinationType switch
			{
				ForwardDestinationType.FDInternal => numberType == NumberType.Extension,
				ForwardDestinationType.FDVoiceMail => numberType is 0 or NumberType.Extension,
				_ => false
			};
		}
	}
}
