using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using System.Windows.Input;
using _BRIVOLIA.Client.Util.Settings;
using _talraNo.Data.Extensions.Enums;
using _talraNo.Data.Shell.BLF;
using _talraNo.Data.Util;
using _talraNo.Data.Util.ReactiveUI;
using _talraNo.Themes;
using DynamicData.Binding;
using Microsoft.Windows.AppLifecycle;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Serilog;

namespace _talraNo.Data.Settings.UI;

/// <summary>
/// View model for the general options page; its subscriptions run only while the view is active,
/// and the phone control view model is activated together with it.
/// </summary>
public sealed class GeneralOptionsSettingsVm : SettingsBaseVm {
    private readonly ILogger _logger;
    private readonly IThemeSelector _themesService;
    private readonly ILanguageSelector _languageSelector;

    [Reactive]
    public int CurrentTheme { get; set; }

    [Reactive]
    public int Language { get; set; }

    [Reactive]
    public bool ShowUnregisteredExtensions { get; set; }

    [Reactive]
    public bool ReplacePlusEnabled { get; set; }

    [Reactive]
    public string ReplacePlusWith { get; set; }

    [Reactive]
    public int CurrentBlfViewOption { get; set; }

    [Reactive]
    public bool ShowBlfPanel { get; set; }

    [Reactive]
    public ItemSortOrder ExtSortOrder { get; set; }

    [ObservableAsProperty]
    public bool RequiresRestart { get; }

    public PhoneControlVm PhoneControlVm { get; }

    public ICommand Restart { get; }

    public ICommand ToggleShowUnregisteredExtensions { get; }

    public GeneralOptionsSettingsVm(
        ISchedulerProvider schedulerProvider,
        ILoggerFactory loggerFactory,
        IAsserts asserts,
        IThemeSelector themesService,
        ILanguageSelector languageSelector,
        ISettingsService settingsService,
        PhoneControlVm phoneControlVm)
        : base(schedulerProvider, loggerFactory, asserts, settingsService) {
        _logger = loggerFactory.Get<GeneralOptionsSettingsVm>();
        this._themesService = themesService;
        this._languageSelector = languageSelector;
        ShowUnregisteredExtensions = true;
        ReplacePlusWith = string.Empty;
        CurrentTheme = (int)_themesService.Theme;
        Language = (int)_languageSelector.Language;
        PhoneControlVm = phoneControlVm;

        Restart = ReactiveCommand.Create(() => {
            // AppInstance.Restart only returns when the restart could not start, so reaching the
            // next line always means failure.
            var restartFailureReason = AppInstance.Restart(string.Empty);
            _logger.Error("Restart failed - reason {RestartFailureReason}", restartFailureReason);
        });

        // The command parameter is the current value, so it saves the inverse; the bound property
        // then follows the stored setting.
        ToggleShowUnregisteredExtensions = ReactiveCommand.CreateFromObservable((bool show) =>
            settingsService.Save(SettingsRegistry.ShowUnregisteredExtensions, !show));
        
        // The theme and language streams skip the initial value, so opening the page never
        // re-applies the theme or language read in the constructor.
        this.WhenActivated(subscriptions => {
            //Reactive to theme switcher
            this.WhenValueChanged(vm => vm.CurrentTheme, false)
                .ConcatMap(themeId => _themesService.SetThemeAsync((SelectedTheme)themeId).ToObservable())
                .Subscribe()
                .DisposeWith(subscriptions);

            //Reactive to language switcher
            this.WhenValueChanged(vm => vm.Language, false)
                .ConcatMap(langId => _languageSelector.SetLanguageAsync((SelectedLanguage)langId).ToObservable())
                .Subscribe()
                .DisposeWith(subscriptions);

            //Show restart to apply languages button
            this.WhenValueChanged(vm => vm.Language)
                .Select(selectedLanguage => selectedLanguage != (int)_languageSelector.InitialLanguage)
                .DistinctUntilChanged()
                .ToPropertyEx(this, vm => vm.RequiresRestart)
                .DisposeWith(subscriptions);

            //Read settings and handle UI
            settingsService.BindValue(this, subscriptions, SettingsRegistry.ShowUnregisteredExtensions, vm => vm.ShowUnregisteredExtensions);
            // Handle, unlike BindValue and TrackAndHandle, is used for the plus replacement and
            // BLF panel settings; the helpers differ in code not shown here.
            settingsService.Handle(this, subscriptions, SettingsRegistry.ReplacePlusEnabled, vm => vm.ReplacePlusEnabled);
            settingsService.Handle(this, subscriptions, SettingsRegistry.ReplacePlusWith, vm => vm.ReplacePlusWith);
            settingsService.Handle(this, subscriptions, SettingsRegistry.ShowBlfPanel, vm => vm.ShowBlfPanel);
            settingsService.TrackAndHandle(this, subscriptions, SettingsRegistry.ExtensionsOrder, vm => vm.ExtSortOrder);

            //BLF
            settingsService.Get(SettingsRegistry.BlfViewOption)
                .Take(1)
                .Subscribe(option => CurrentBlfViewOption = (int)option)
                .DisposeWith(subscriptions);

            // The initial value is skipped, so only user changes are saved; the first value loaded
            // from settings also reaches this stream and is written back once. ConcatMap keeps
            // saves in selection order.
            this.WhenValueChanged(vm => vm.CurrentBlfViewOption, false)
                .ConcatMap(show => settingsService.Save(SettingsRegistry.BlfViewOption, (SelectedBlfViewOption)show))
                .Subscribe()
                .DisposeWith(subscriptions);
        });

        // Activation of PhoneControlVm is tied to this view model's activation.
        this.CoActivate(PhoneControlVm);
        }

    /// <summary>
    /// Only NumberAscending counts as sorting by number; every other order reads as false.
    /// </summary>
    public bool GetSortBy(ItemSortOrder sortByNum) => sortByNum == ItemSortOrder.NumberAscending;

    /// <summary>
    /// A null selection falls back to sorting by number.
    /// </summary>
    public void SetSortBy(bool? byNumber) => ExtSortOrder = byNumber.GetValueOrDefault(true) ? ItemSortOrder.NumberAscending : ItemSortOrder.NameAscending;
}
