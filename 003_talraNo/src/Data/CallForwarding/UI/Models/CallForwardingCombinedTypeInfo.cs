using _talraNo.Data.CallForwarding.Enums;
using _talraNo.Data.CallForwarding.Extensions;
using _talraNo.Data.FwProfiles;

namespace _talraNo.Data.CallForwarding.UI.Models
{
    public record struct CallForwardingCombinedTypeInfo(FwProfileType StatusType, CallForwardingDestinationSettingsType DestinationSettingsType)
    {
        /// <summary>
        /// True only for an active status paired with internal destination settings.
        /// </summary>
        public bool IsSameAsAllCallsDestinationAllowed()
        {
            return StatusType.IsActive() && DestinationSettingsType.IsInternal();
        }

        /// <summary>
        /// True only for an inactive status paired with external destination settings.
        /// </summary>
        public bool IsUsingCallDeflectionAllowed()
        {
            return StatusType.IsInactive() && DestinationSettingsType.IsExternal();
        }
    }
}
