/*
 * Settings menu categories numbered 1 to 6; 0 matches no member.
 */
namespace _talraNo.Data.Settings.UI;

public enum SettingsMenuCategoryType
{
    GeneralOptions = 1,
    AudioOptions,
    Integrations,
    Hotkeys,
    BehaviorOptions,
    Troubleshooting
}
