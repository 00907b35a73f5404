
namespace _talraNo.Data.CallForwarding.UI
{
    /// <summary>
    /// Settings read back from the panel; plain value record, so copies compare by field.
    /// </summary>
    public record struct UpdatedPanelSettings(bool UseCompactView, bool ShowTeamHierarchy, bool ShowUnregisteredExtensions, bool SortExtensionsByNumber)
    {
    }
}
