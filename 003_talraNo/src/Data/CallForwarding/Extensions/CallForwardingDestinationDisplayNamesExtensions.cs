using _talraNo.Data.CallForwarding.Models;
using _talraNo.Data.CallForwarding.Models.Common;
using _talraNo.Data.Util;

namespace _talraNo.Data.CallForwarding.Extensions
{
    public static class CallForwardingDestinationDisplayNamesExtensions
    {
        /// <summary>
        /// Mixes profile-level fields from the notification with display names resolved elsewhere;
        /// active or inactive settings are null when the profile lacks that part.
        /// </summary>
        public static CallForwardingSettingsInfo ToSettingsInfo(
            this CallForwardingDestinationDisplayNames destinationDisplayNames,
            bool hidTargetExtensionForMe, string profileGuid, string extension, string? mobile,
            MyPhone.Notifications.ForwardingProfile forwardingProfile)
        {
            ArgumentNullException.ThrowIfNull(destinationDisplayNames);
            
            ArgumentNullException.ThrowIfNull(profileGuid);
            ArgumentNullException.ThrowIfNull(forwardingProfile);
            
            // Extension must be non-empty, while mobile may be null.
            ArgumentException.ThrowIfNullOrEmpty(extension);

            CallForwardingActiveStatusSettingsInfo? availableInfo = destinationDisplayNames.ToActiveStatusSettingsInfo(
                availableForwardingProfile: forwardingProfile.Available);
            CallForwardingInactiveStatusSettingsInfo? awayInfo = destinationDisplayNames.ToInactiveStatusSettingsInfo(
                awayForwardingProfile: forwardingProfile.Away);

            return new CallForwardingSettingsInfo(
                ProfileGuid: profileGuid,
                Extension: extension,
                MobileNumber: mobile,
                Id: forwardingProfile.Id,
                Name: forwardingProfile.Name,
                CustomStatusMessage: forwardingProfile.CustomMessage,
                CustomProfileName: forwardingProfile.CustomName,
                AcceptPushNotifications: !forwardingProfile.BlockPush,
                HideTargetExtension: hidTargetExtensionForMe,
                ActiveStatusInfo: availableInfo,
                InactiveStatusInfo: awayInfo);
        }

        /// <summary>
        /// Returns null when the profile has no available part; otherwise all four no-answer and
        /// busy destinations must be present or it throws.
        /// </summary>
        private static CallForwardingActiveStatusSettingsInfo? ToActiveStatusSettingsInfo(
            this CallForwardingDestinationDisplayNames destinationDisplayNames,
            MyPhone.Notifications.AvailableFPType? availableForwardingProfile)
        {
            if (availableForwardingProfile is not null)
            {
                return new CallForwardingActiveStatusSettingsInfo(
                    NoAnswerTimeout: availableForwardingProfile.NoAnswerTimeout,
                    NoAnswerInternalDestination: destinationDisplayNames.NoAnswerInternalDestination.ThrowIfNull(),
                    NoAnswerExternalDestination: destinationDisplayNames.NoAnswerExternalDestination.ThrowIfNull(),
                    BusyOrUnregisteredInternalDestination: destinationDisplayNames.BusyInternalDestination.ThrowIfNull(),
                    BusyOrUnregisteredExternalDestination: destinationDisplayNames.BusyExternalDestination.ThrowIfNull(),
                    EnableMobileRinging: availableForwardingProfile.RingMyMobile,
                    AcceptMultipleCalls: availableForwardingProfile.UsePhoneBusyStatus);
            }

            return null;
        }

        /// <summary>
        /// Returns null when the profile has no away part; otherwise both full-time destinations
        /// must be present.
        /// </summary>
        private static CallForwardingInactiveStatusSettingsInfo? ToInactiveStatusSettingsInfo(
            this CallForwardingDestinationDisplayNames destinationDisplayNames,
            MyPhone.Notifications.AwayFPType? awayForwardingProfile)
        {
            if (awayForwardingProfile is not null)
            {
                return new CallForwardingInactiveStatusSettingsInfo(
                    InternalDestination: destinationDisplayNames.InternalDestination.ThrowIfNull(),
                    ExternalDestination: destinationDisplayNames.ExternalDestination.ThrowIfNull(),
                    IsInternalDestinationAlwaysAvailable: !awayForwardingProfile.AllHoursInternal,
                    IsExternalDestinationAlwaysAvailable: !awayForwardingProfile.AllHoursExternal);
            }

            return null;
        }
    }
}
