using System;
using System.Diagnostics.CodeAnalysis;
using _talraNo.Data.CallForwarding.Enums;
using _talraNo.Data.CallForwarding.Extensions;
using _talraNo.Data.CallForwarding.Models;
using _talraNo.Data.FwProfiles;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Util;
using _talraNo.Data.Util.Wrappers;
using MyPhone;
using MyPhone.Notifications;

namespace _talraNo.Data.CallForwarding
{
    /// <summary>
    /// Builds the partial profile that is sent when one forwarding destination is saved.
    /// </summary>
    public sealed class
        CallForwardingDestinationSettingsUpdateService : CallForwardingBaseSettingsUpdateService,
            ICallForwardingDestinationSettingsUpdateService
    {
        public CallForwardingDestinationSettingsUpdateService(IMyPhoneManager myPhoneManager)
            : base(myPhoneManager)
        {
        }

        public IObservable<OperationResult> Update(CallForwardingProfileInfo profileInfo,
            CallForwardingDestinationSettings destinationSettings)
        {
            ArgumentNullException.ThrowIfNull(profileInfo);
            ArgumentNullException.ThrowIfNull(destinationSettings);

            return Update(profileInfo,
                forwardingProfile => ApplyChanges(forwardingProfile, destinationSettings));
        }

        private static void ApplyChanges(
            ForwardingProfile forwardingProfile, CallForwardingDestinationSettings destinationSettings)
        {
            // Only the matching half of the profile is set; the other half stays unset on the
            // object passed to the base Update.
            if (destinationSettings.StatusType.IsActive())
                forwardingProfile.Available = GetAvailableFpType(destinationSettings);
            else
                forwardingProfile.Away = GetAwayFpType(destinationSettings);
        }

        [SuppressMessage("ReSharper", "PatternAlwaysMatches", Justification = "Switch look better this way.")]
        private static AvailableFPType GetAvailableFpType(CallForwardingDestinationSettings destinationSettings) =>
            destinationSettings.DestinationSettingsType switch
            {
                CallForwardingDestinationSettingsType.NoAnswerInternal =>
                    GetInternalAvailableFpType(destinationSettings, isNoAnswer: true),
                CallForwardingDestinationSettingsType.NoAnswerExternal =>
                    GetExternalAvailableFpType(destinationSettings, isNoAnswer: true),
                CallForwardingDestinationSettingsType.BusyOrUnregisteredInternal =>
                    GetInternalAvailableFpType(destinationSettings, isNoAnswer: false),
                CallForwardingDestinationSettingsType.BusyOrUnregisteredExternal =>
                    GetExternalAvailableFpType(destinationSettings, isNoAnswer: false),
                _ => throw new InvalidOperationException("Only active types are allowed.")
            };

        [SuppressMessage("ReSharper", "PatternAlwaysOfType", Justification = "I think it's more obvious this way.")]
        private static AwayFPType GetAwayFpType(CallForwardingDestinationSettings destinationSettings) =>
            destinationSettings.DestinationSettingsType switch
            {
                CallForwardingDestinationSettingsType.Internal =>
                    new AwayFPType { InternalRule = GetForwardingDestination(destinationSettings) },
                CallForwardingDestinationSettingsType.External =>
                    new AwayFPType { ExternalRule = GetForwardingDestination(destinationSettings) },
                _ => throw new InvalidOperationException("Only inactive types are allowed.")
            };

        /// <summary>
        /// With SameAsAllCalls no destination is written, only the flag, so the rule simply follows
        /// the all-calls setting.
        /// </summary>
        private static AvailableFPType GetInternalAvailableFpType(
            CallForwardingDestinationSettings destinationSettings, bool isNoAnswer)
        {
            var result = new AvailableFPType();

            var sendToAllCalls = destinationSettings.DestinationType
                                 == CallForwardingDestinationType.SameAsAllCalls;
            if (!sendToAllCalls)
            {
                var forwardDestination = GetForwardingDestination(destinationSettings);
                if (isNoAnswer)
                {
                    result.NoAnswerInternal = forwardDestination;
                }
                else
                {
                    // Busy and not-registered always get the same destination, because the UI
                    // edits them as one setting.
                    result.BusyInternal = forwardDestination;
                    result.NotRegisteredInternal = forwardDestination;
                }
            }

            if (isNoAnswer)
            {
                result.NoAnswerAllCalls = sendToAllCalls;
            }
            else
            {
                // The not-registered flag follows the busy flag for the same reason as the
                // destinations.
                result.BusyAllCalls = sendToAllCalls;
                result.NotRegisteredAllCalls = sendToAllCalls;
            }

            return result;
        }

        /// <summary>
        /// External rules have no "same as all calls" flag, so a destination is always built, and
        /// SameAsAllCalls would throw in GetForwardingDestinationType.
        /// </summary>
        private static AvailableFPType GetExternalAvailableFpType(
            CallForwardingDestinationSettings destinationSettings, bool isNoAnswer)
        {
            var forwardingDestination = GetForwardingDestination(destinationSettings);

            return isNoAnswer
                ? new AvailableFPType { NoAnswerExternal = forwardingDestination }
                : new AvailableFPType
                {
                    BusyExternal = forwardingDestination,
                    NotRegisteredExternal = forwardingDestination
                };
        }

        private static ForwardDestination GetForwardingDestination(
            CallForwardingDestinationSettings destinationSettings) =>
            new()
            {
                Number = GetForwardingDestinationNumber(destinationSettings),
                FwdType = GetForwardingDestinationType(destinationSettings)
            };

        /// <summary>
        /// SameAsAllCalls and SendBusy need no number; the mobile and selected numbers must be set,
        /// or ThrowIfNull throws.
        /// </summary>
        [SuppressMessage("ReSharper", "PatternAlwaysOfType", Justification = "It's more clear this way.")]
        private static string? GetForwardingDestinationNumber(
            CallForwardingDestinationSettings destinationSettings) =>
            destinationSettings.DestinationType switch
            {
                CallForwardingDestinationType.SameAsAllCalls => null,
                CallForwardingDestinationType.SendBusy => null,
                CallForwardingDestinationType.MyMobile =>
                    destinationSettings.CurrentMobileNumber.ThrowIfNull(),
                CallForwardingDestinationType.MyVoicemail => destinationSettings.CurrentExtension,
                CallForwardingDestinationType.Extension => destinationSettings.SelectedNumber.ThrowIfNull(),
                CallForwardingDestinationType.ExternalNumber => destinationSettings.SelectedNumber.ThrowIfNull(),
                CallForwardingDestinationType.SystemExtension => destinationSettings.SelectedNumber.ThrowIfNull(),
                _ => throw new ArgumentOutOfRangeException(nameof(destinationSettings))
            };

        [SuppressMessage("ReSharper", "PatternAlwaysOfType", Justification = "It's more clear this way.")]
        private static ForwardDestinationType GetForwardingDestinationType(
            CallForwardingDestinationSettings destinationSettings)
        {
            // The voicemail, rebound and deflection checks come first and override the plain
            // destination type mapping below.
            if (destinationSettings.IsVoiceMailType())
                return ForwardDestinationType.FDVoiceMail;
            if (destinationSettings.IsReboundType())
                return ForwardDestinationType.FDRebound;
            if (destinationSettings.IsCallDeflectionType())
                return ForwardDestinationType.FDDeflect;

            return destinationSettings.DestinationType switch
            {
                CallForwardingDestinationType.SameAsAllCalls => throw new InvalidOperationException(
                    "No corresponding type found."),
                CallForwardingDestinationType.MyMobile => ForwardDestinationType.FDExternal,
                CallForwardingDestinationType.MyVoicemail => ForwardDestinationType.FDVoiceMail,
                CallForwardingDestinationType.Extension => ForwardDestinationType.FDInternal,
                CallForwardingDestinationType.ExternalNumber => ForwardDestinationType.FDExternal,
                CallForwardingDestinationType.SystemExtension => ForwardDestinationType.FDInternal,
                CallForwardingDestinationType.SendBusy => ForwardDestinationType.FDDisconnect,
                _ => throw new ArgumentOutOfRangeException(nameof(destinationSettings))
            };
        }
    }
}
