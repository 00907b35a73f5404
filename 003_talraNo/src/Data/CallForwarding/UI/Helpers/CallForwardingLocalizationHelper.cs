using System;
using _talraNo.Data.CallForwarding.Enums;
using _talraNo.Data.CallForwarding.Extensions;
using _talraNo.Data.Util;

namespace _talraNo.Data.CallForwarding.UI.Helpers
{
    public static class CallForwardingLocalizationHelper
    {
        /// <summary>
        /// Title key for the custom text dialog; throws for any type without a key.
        /// </summary>
        public static string GetKey(CallForwardingCustomSettingsType customSettingsType)
        {
            EnumHelper.ThrowIfOutOfRange(customSettingsType);

            return customSettingsType switch
            {
                CallForwardingCustomSettingsType.CustomStatusMessage => "t_CustomStatus/Text",
                CallForwardingCustomSettingsType.CustomProfileName => "t_CustomProfileName/Text",
                _ => throw new ArgumentOutOfRangeException(nameof(customSettingsType))
            };
        }

        /// <summary>
        /// Only the no-answer timeout has a key; every other defined member throws.
        /// </summary>
        public static string GetKey(CallForwardingIntervalSettingsType intervalSettingsType)
        {
            EnumHelper.ThrowIfOutOfRange(intervalSettingsType);

            return intervalSettingsType switch
            {
                CallForwardingIntervalSettingsType.NoAnswerTimeout => "t_NoAnswerTimeout/Text",
                _ => throw new ArgumentOutOfRangeException(nameof(intervalSettingsType))
            };
        }

        public static string GetKey(CallForwardingDestinationSettingsType destinationSettingsType)
        {
            EnumHelper.ThrowIfOutOfRange(destinationSettingsType);
            // Any type that is not internal gets the external key, so a new member would silently
            // read as external.
            return destinationSettingsType.IsInternal() ? "t_ForwardToInternalCalls/Text" : "t_ForwardToExternalCalls/Text";
        }
    }
}
