using _talraNo.Integrations.ExternalApp;

namespace _talraNo.Data.Settings.UI;

/// <summary>
/// Record gives value equality, so options match only when Action and Label both match.
/// </summary>
public record CrmIntegrationOption(CrmIntegrationAction Action, string Label);
