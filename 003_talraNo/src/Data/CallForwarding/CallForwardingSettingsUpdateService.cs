using System;
using _talraNo.Data.CallForwarding.Enums;
using _talraNo.Data.CallForwarding.Models;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Util;
using _talraNo.Data.Util.Wrappers;
using MyPhone;
using MyPhone.Notifications;

namespace _talraNo.Data.CallForwarding
{
    /// <summary>
    /// Saves one switch, text or interval value by sending a profile that contains only the changed
    /// field.
    /// </summary>
    public sealed class
        CallForwardingSettingsUpdateService : CallForwardingBaseSettingsUpdateService,
            ICallForwardingSettingsUpdateService
    {
        public CallForwardingSettingsUpdateService(IMyPhoneManager myPhoneManager) : base(myPhoneManager)
        {
        }

        public IObservable<OperationResult> UpdateValue(
            CallForwardingProfileInfo profileInfo, CallForwardingSwitcherSettingsType switcherSettingsType,
            bool value)
        {
            ArgumentNullException.ThrowIfNull(profileInfo);
            EnumHelper.ThrowIfOutOfRange(switcherSettingsType);

            return Update(profileInfo,
                forwardingProfile => ApplyChanges(forwardingProfile, switcherSettingsType, value));
        }

        public IObservable<OperationResult> UpdateValue(
            CallForwardingProfileInfo profileInfo, CallForwardingCustomSettingsType customSettingsType,
            string value)
        {
            ArgumentNullException.ThrowIfNull(profileInfo);
            ArgumentNullException.ThrowIfNull(value);
            EnumHelper.ThrowIfOutOfRange(customSettingsType);

            return Update(profileInfo,
                forwardingProfile => ApplyChanges(forwardingProfile, customSettingsType, value));
        }

        public IObservable<OperationResult> UpdateValue(
            CallForwardingProfileInfo profileInfo, CallForwardingIntervalSettingsType intervalSettingsType,
            int value)
        {
            ArgumentNullException.ThrowIfNull(profileInfo);
            EnumHelper.ThrowIfOutOfRange(intervalSettingsType);

            return Update(profileInfo,
                forwardingProfile => ApplyChanges(forwardingProfile, intervalSettingsType, value));
        }

        private static void ApplyChanges(ForwardingProfile forwardingProfile,
            CallForwardingSwitcherSettingsType switcherSettingsType, bool value)
        {
            switch (switcherSettingsType)
            {
                case CallForwardingSwitcherSettingsType.IsInternalDestinationAlwaysAvailable:
                    // The switch reads "always available", but the stored flag means the opposite,
                    // so the value is inverted before it is saved.
                    forwardingProfile.Away = new AwayFPType { AllHoursInternal = !value };
                    break;
                case CallForwardingSwitcherSettingsType.IsExternalDestinationAlwaysAvailable:
                    forwardingProfile.Away = new AwayFPType { AllHoursExternal = !value };
                    break;
                case CallForwardingSwitcherSettingsType.EnableMobileRinging:
                    // A new AvailableFPType holding only this field is sent; the other fields of
                    // the object stay unset.
                    forwardingProfile.Available = new AvailableFPType { RingMyMobile = value };
                    break;
                case CallForwardingSwitcherSettingsType.AcceptMultipleCalls:
                    forwardingProfile.Available = new AvailableFPType { UsePhoneBusyStatus = value };
                    break;
                case CallForwardingSwitcherSettingsType.AcceptPushNotifications:
                    // The stored value blocks push, so accepting push is the inverse.
                    forwardingProfile.BlockPush = !value;
                    break;
                default: throw new ArgumentOutOfRangeException(nameof(switcherSettingsType));
            }
        }

        private static void ApplyChanges(ForwardingProfile forwardingProfile,
            CallForwardingCustomSettingsType customSettingsType, string value)
        {
            switch (customSettingsType)
            {
                case CallForwardingCustomSettingsType.CustomStatusMessage:
                    // Whitespace is trimmed, so an input made only of spaces is saved as an empty
                    // string.
                    forwardingProfile.CustomMessage = value.Trim();
                    break;
                case CallForwardingCustomSettingsType.CustomProfileName:
                    forwardingProfile.CustomName = value.Trim();
                    break;
                default: throw new ArgumentOutOfRangeException(nameof(customSettingsType));
            }
        }

        /// <summary>
        /// NoAnswerTimeout is the only interval setting supported; the value is passed through as
        /// is, with no range check.
        /// </summary>
        private static void ApplyChanges(ForwardingProfile forwardingProfile,
            CallForwardingIntervalSettingsType intervalSettingsType, int value) =>
            forwardingProfile.Available = intervalSettingsType == CallForwardingIntervalSettingsType.NoAnswerTimeout
                ? new AvailableFPType { NoAnswerTimeout = value }
                : throw new ArgumentOutOfRangeException(nameof(intervalSettingsType));
    }
}
