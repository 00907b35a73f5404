namespace _talraNo.Data.Settings.UI;

/// <summary>
/// Length limits for integration app path and parameter inputs.
/// </summary>
public sealed class IntegrationSettingsConstraints
{
    public const int MaxAppPathLength = 4095;
    public const int MaxAppParametersLength = 4095;

    public IntegrationSettingsConstraints()
    {
    }
}
