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
                Mobile: mobile,
                Id: forwardingProfile.Id,
                Name: forwardingProfile.Name,
                CustomMessage: forwardingProfile.CustomMessage,
                CustomName: forwardingProfile.CustomName,
                PushNotification: !forwardingProfile.BlockPush,
                HideTargetExtension: hidTargetExtensionForMe,
                ActiveStatus: availableInfo,
                InactiveStatus: awayInfo);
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
                    NoAnswerCallsGoTo: destinationDisplayNames.NoAnswerInternalDestination.ThrowIfNull(),
                    NoAnswerSomewhereElse: destinationDisplayNames.NoAnswerExternalDestination.ThrowIfNull(),
                    BusyNoAnswerGoTo: destinationDisplayNames.BusyInternalDestination.ThrowIfNull(),
                    BusyNoAnswerSomewhereElse: destinationDisplayNames.BusyExternalDestination.ThrowIfNull(),
                    RingMyMobile: availableForwardingProfile.RingMyMobile,
                    UsePhoneStatus: availableForwardingProfile.UsePhoneBusyStatus);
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
                    FullTimeGoTo: destinationDisplayNames.InternalDestination.ThrowIfNull(),
                    FullTimeSomewhereElse: destinationDisplayNames.ExternalDestination.ThrowIfNull(),
                    InternalFwdActive: !awayForwardingProfile.AllHoursInternal,
                    ExternalFwdActive: !awayForwardingProfile.AllHoursExternal);
            }

            return null;
        }
    }
}
