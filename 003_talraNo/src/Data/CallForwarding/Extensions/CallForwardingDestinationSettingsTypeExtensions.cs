using _talraNo.Data.CallForwarding.Enums;

namespace _talraNo.Data.CallForwarding.Extensions
{
    public static class CallForwardingDestinationSettingsTypeExtensions
    {
        /// <summary>
        /// Only the three listed types are internal; every other value, including unlisted ones,
        /// falls to false.
        /// </summary>
        public static bool IsInternal(this CallForwardingDestinationSettingsType destinationType)
        {
            bool result = destinationType switch
            {
                CallForwardingDestinationSettingsType.Internal => true,
                CallForwardingDestinationSettingsType.NoAnswerInternal => true,
                CallForwardingDestinationSettingsType.BusyOrUnregisteredInternal => true,
                _ => false
            };
            return result;
        }

        /// <summary>
        /// Defined as the exact complement, so a new type not added above is treated as external.
        /// </summary>
        public static bool IsExternal(this CallForwardingDestinationSettingsType destinationType)
        {
            return !IsInternal(destinationType);
        }
    }
}
