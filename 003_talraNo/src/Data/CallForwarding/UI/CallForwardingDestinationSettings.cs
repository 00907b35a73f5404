using _talraNo.Data.CallForwarding.Enums;
using _talraNo.Data.FwProfiles;

namespace _talraNo.Data.CallForwarding.UI
{
    public record struct CallForwardingDestinationSettingsItem(string Name, CallForwardingDestinationType Type)
    {
        /// <summary>
        /// Redeclaring the positional properties with setters keeps them mutable; being a struct,
        /// edits to a copy never reach the original.
        /// </summary>
        public string Name { get; set; } = Name;
        public CallForwardingDestinationType Type { get; set; } = Type;
    }

    /// <summary>
    /// Record class: equality compares all five values, not reference.
    /// </summary>
    public record CallForwardingDestinationSettingsArgs(
        string ProfileGuid,
        string Extension,
        string Mobile,
        CallForwardingDestinationSettingsType SettingType,
        FwProfileType FwProfileType)
    {
    }
}
