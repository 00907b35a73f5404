namespace _talraNo.Data.Settings.UI
{
    /// <summary>
    /// Starts at 1 and sets the order of menu entries.
    /// </summary>
    public enum SettingsMenuCategoryType
    {
        GeneralOptions = 1,
        AudioOptions = 2,
        Integrations = 3,
        Hotkeys = 4,
        BehaviorOptions = 5,
        Troubleshooting = 6
    }
}
