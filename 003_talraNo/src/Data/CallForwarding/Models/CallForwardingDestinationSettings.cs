using _talraNo.Data.CallForwarding.Enums;
using _talraNo.Data.CallForwarding.Extensions;
using _talraNo.Data.FwProfiles;
using _talraNo.Data.Util;

namespace _talraNo.Data.CallForwarding.Models
{
    /// <summary>
    /// Nullable flags are read only when the destination type makes them relevant; reading one that
    /// is null throws.
    /// </summary>
    public sealed record CallForwardingDestinationSettings(
         string CurrentExtension,
         string CurrentMobileNumber,
         FwProfileType StatusType,
         CallForwardingDestinationSettingsType DestinationSettingsType,
         CallForwardingDestinationType DestinationType,
         string? SelectedNumber,
         bool? IsVoiceMailSelected,
         bool? IsReboundSelected,
         bool? IsCallDeflectionSelected)
    {
        public bool IsVoiceMailType()
        {
            // The flag is checked second, so a null voicemail flag throws only for extension
            // destinations.
            return DestinationType.IsAnyExtension() &&
                IsVoiceMailSelected.GetValueOrThrow();
        }

        public bool IsReboundType()
        {
            return DestinationType.IsExternalNumber() &&
                IsReboundSelected.GetValueOrThrow();
        }

        public bool IsCallDeflectionType()
        {
            // Call deflection needs an inactive status plus an external number in external
            // settings; the deflection flag is read only after all three checks pass.
            return StatusType.IsInactive() &&
                DestinationType.IsExternalNumber() &&
                DestinationSettingsType.IsExternal() &&
                IsCallDeflectionSelected.GetValueOrThrow();
        }
    }
}
