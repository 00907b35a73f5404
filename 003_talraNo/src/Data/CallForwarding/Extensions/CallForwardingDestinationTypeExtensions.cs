using _talraNo.Data.CallForwarding.Enums;

namespace _talraNo.Data.CallForwarding.Extensions
{
    public static class CallForwardingDestinationTypeExtensions
    {
        /// <summary>
        /// Both ordinary and system extensions count as internal extension targets.
        /// </summary>
        public static bool IsAnyExtension(this CallForwardingDestinationType destinationType)
        {
            return destinationType is CallForwardingDestinationType.Extension or CallForwardingDestinationType.SystemExtension;
        }

        /// <summary>
        /// The user's own mobile is treated as an external number alongside arbitrary ones.
        /// </summary>
        public static bool IsExternalNumber(this CallForwardingDestinationType destinationType)
        {
            return destinationType is CallForwardingDestinationType.MyMobile or CallForwardingDestinationType.ExternalNumber;
        }

        /// <summary>
        /// True for every type outside the four number kinds, including any added later.
        /// </summary>
        public static bool IsNotNumber(this CallForwardingDestinationType destinationType)
        {
            return destinationType is not
                (CallForwardingDestinationType.MyMobile
                or CallForwardingDestinationType.Extension
                or CallForwardingDestinationType.SystemExtension
                or CallForwardingDestinationType.ExternalNumber);
        }
    }
}
