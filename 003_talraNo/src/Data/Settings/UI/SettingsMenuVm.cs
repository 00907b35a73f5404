using System.Windows.Input;
using _BRIVOLIA.Client.Util.Settings;
using _talraNo.Data.Shell;
using _talraNo.Data.Util;
using _talraNo.Data.Util.ReactiveUI;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace _talraNo.Data.Settings.UI;

/// <summary>
/// Backs the settings menu; each entry's command parameter selects which settings page to open.
/// </summary>
public sealed class SettingsMenuVm : SettingsBaseVm
{
    private readonly INavigationService _navigationService;

    public SettingsMenuVm(
        ISchedulerProvider schedulerProvider,
        ILoggerFactory loggerFactory,
        IAsserts asserts,
        ISettingsService settingsService,
        INavigationService navigationService,
        UserProfileSettingsVm userProfileSettingsVm) : base(schedulerProvider, loggerFactory, asserts, settingsService)
    {
        _navigationService = navigationService;
        UserProfileSettingsVm = userProfileSettingsVm;

        NavigateToSpecificSettingPage = ReactiveCommand.Create<SettingsMenuCategoryType>(NavigateToSettingsPage);

        // The debug flag binding lives only while the view model is active, so the troubleshooting
        // entry tracks the setting without a standing subscription.
        this.WhenActivated(subscriptions =>
        {
            settingsService
                .BindProperty(this, subscriptions, SettingsRegistry.DebugSettingsActivated,
                    vm => vm.DebugSettingsActivated);
        });

        // Activating this view model also activates the profile header's view model, which the
        // page's QR handler relies on.
        this.CoActivate(this.UserProfileSettingsVm);
    }

    private void NavigateToSettingsPage(SettingsMenuCategoryType settingType)
    {
        // Every category value needs a case here; an unhandled value throws instead of silently
        // doing nothing.
        switch (settingType)
        {
            case SettingsMenuCategoryType.GeneralOptions:
                // Handle General Options settings navigation
                _navigationService.NavigateToGeneralOptionsSettingsPage();
                break;
            case SettingsMenuCategoryType.AudioOptions:
                // Handle Audio settings navigation
                _navigationService.NavigateToAudioOptionsSettingsPage();
                break;
            case SettingsMenuCategoryType.Integrations:
                // Handle Integrations settings navigation
                _navigationService.NavigateToIntegrationsSettingsPage();
                break;
            case SettingsMenuCategoryType.Hotkeys:
                // Handle Hotkeys settings navigation
                _navigationService.NavigateToHotkeysSettingsPage();
                break;
            case SettingsMenuCategoryType.BehaviorOptions:
                // Handle Behavior Options settings navigation
                _navigationService.NavigateToBehaviorOptionsSettingsPage();
                break;
            case SettingsMenuCategoryType.Troubleshooting:
                // Handle Troubleshooting settings navigation
                _navigationService.NavigateToTroubleshootingSettingsPage();
                break;
            default:
                throw new ArgumentOutOfRangeException(nameof(settingType));
        }
    }

    #region public properties

    public UserProfileSettingsVm UserProfileSettingsVm { get; }
    /// <summary>
    /// Starts false, so the troubleshooting entry stays hidden until the setting reports otherwise.
    /// </summary>
    [ObservableAsProperty] public bool DebugSettingsActivated { get; } = false;
    public ICommand NavigateToSpecificSettingPage { get; }

    #endregion
}
