using System;
using System.Diagnostics.CodeAnalysis;
using System.Reactive;
using System.Reactive.Linq;
using _talraNo.Data.CallForwarding.Enums;
using _talraNo.Data.CallForwarding.Extensions;
using _talraNo.Data.CallForwarding.Models;
using _talraNo.Data.CallForwarding.Models.Common;
using _talraNo.Data.Contacts;
using _talraNo.Data.FwProfiles;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Util;
using _talraNo.Data.Util.Wrappers;
using MyPhone.Notifications;

namespace _talraNo.Data.CallForwarding
{
    /// <summary>
    /// Builds the overview of every forwarding rule for one status profile and rebuilds it each
    /// time the caller's trigger stream fires.
    /// </summary>
    public sealed class
        CallForwardingSettingsService : CallForwardingBaseSettingsService, ICallForwardingSettingsService
    {
        public CallForwardingSettingsService(
            ILocalizationService localizationService,
            INameFormatService nameFormatService,
            IMyPhoneManager myPhoneManager,
            IContactResolver contactResolver,
            IFwProfileParser fwProfileParser,
            ISchedulerProvider schedulerProvider)
            : base(localizationService, nameFormatService, myPhoneManager, contactResolver, fwProfileParser,
                schedulerProvider)
        {
        }

        public IObservable<OperationResult<CallForwardingSettingsInfo>> GetInfoStream(
            string profileGuid, string extension, FwProfileType statusType, IObservable<Unit> updateTriggerStream)
        {
            ArgumentNullException.ThrowIfNull(profileGuid);
            ArgumentNullException.ThrowIfNull(extension);
            EnumHelper.ThrowIfOutOfRange(statusType);

            return CreateInfoStream(profileGuid, extension, updateTriggerStream,
                currentUserInfo =>
                {
                    var forwardingProfile =
                        GetForwardingProfile(currentUserInfo.ExtensionInfo, currentUserInfo.FwProfiles, statusType);
                    return ConvertToSettingsInfoStream(currentUserInfo, forwardingProfile);
                });
        }

        /// <summary>
        /// CombineLatest emits only after all six destination streams have each emitted at least
        /// once, then again on every later change. Missing Away or Available rules reach the
        /// destination streams as null.
        /// </summary>
        private IObservable<CallForwardingSettingsInfo> ConvertToSettingsInfoStream(
            CallForwardingCurrentUserInfo currentUserInfo, ForwardingProfile forwardingProfile) =>
            Observable.CombineLatest(
                    GetDestinationInfoStream(currentUserInfo, forwardingProfile.Away?.InternalRule),
                    GetDestinationInfoStream(currentUserInfo, forwardingProfile.Away?.ExternalRule),
                    GetDestinationInfoStream(currentUserInfo, forwardingProfile.Available?.NoAnswerInternal,
                        forwardingProfile.Available?.NoAnswerAllCalls ?? false),
                    GetDestinationInfoStream(currentUserInfo, forwardingProfile.Available?.NoAnswerExternal),
                    GetDestinationInfoStream(currentUserInfo, forwardingProfile.Available?.BusyInternal,
                        forwardingProfile.Available?.BusyAllCalls ?? false),
                    GetDestinationInfoStream(currentUserInfo, forwardingProfile.Available?.BusyExternal),
                    GetDestinationDisplayNamesMapper()
                )
                .Select(destinationDisplayNames =>
                    destinationDisplayNames.ToSettingsInfo(currentUserInfo.HidTargetExtensionForMe,
                        currentUserInfo.ProfileGuid, currentUserInfo.ExtensionInfo.Number,
                        currentUserInfo.ExtensionInfo.MobileNumber, forwardingProfile)
                );

        /// <summary>
        /// The argument order must match the order of the six streams in CombineLatest: away
        /// internal, away external, no answer internal, no answer external, busy internal, busy
        /// external.
        /// </summary>
        private static Func<
                    CallForwardingDestinationInfo, CallForwardingDestinationInfo, CallForwardingDestinationInfo,
                    CallForwardingDestinationInfo, CallForwardingDestinationInfo, CallForwardingDestinationInfo,
                    CallForwardingDestinationDisplayNames>
                GetDestinationDisplayNamesMapper() =>
            (internalDestinationInfo, externalDestinationInfo, noAnswerInternalDestinationInfo,
                noAnswerExternalDestinationInfo, busyInternalDestinationInfo,
                busyExternalDestinationInfo
                ) => new CallForwardingDestinationDisplayNames(
                InternalDestination: internalDestinationInfo?.DisplayName,
                ExternalDestination: externalDestinationInfo?.DisplayName,
                NoAnswerInternalDestination: noAnswerInternalDestinationInfo?.DisplayName,
                NoAnswerExternalDestination: noAnswerExternalDestinationInfo?.DisplayName,
                BusyInternalDestination: busyInternalDestinationInfo?.DisplayName,
                BusyExternalDestination: busyExternalDestinationInfo?.DisplayName);
    }
}
