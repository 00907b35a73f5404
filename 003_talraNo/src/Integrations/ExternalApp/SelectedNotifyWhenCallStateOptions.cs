namespace _talraNo.Integrations.ExternalApp;

/// <summary>
/// Represents available owner app notification options
/// </summary>
public enum SelectedNotifyWhenCallStateOptions
{
    /// <summary>
    /// Ringing is zero and therefore the default option.
    /// </summary>
    Ringing,
    Connected
}
