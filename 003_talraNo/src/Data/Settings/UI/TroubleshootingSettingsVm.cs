/*
 * Backs the troubleshooting settings page, where two writable flags and one read-only flag mirror
 * stored settings and commands act on debug settings and on the running process. The settings
 * bindings are set up only inside WhenActivated, so they are tied to the view's activation
 * subscriptions. Commands read and write through the settings service passed in or through the
 * base class's _settingsService.
 */
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Windows.Input;
using _BRIVOLIA.Client.Util.Settings;
using _talraNo.Data.Util;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Serilog;
using _talraNo.Data.Shell;

namespace _talraNo.Data.Settings.UI;

public sealed partial class TroubleshootingSettingsVm : SettingsBaseVm
{
	private readonly ILogger _logger;

	public bool ShowDevSettings { get; }

	[Reactive]
	public bool VerboseLogging
	{
		get;
		set;
	}

	[Reactive]
	public bool VceTnlTraces
	{
		get;
		set;
	}

	[ObservableAsProperty]
	public bool EnableBlacklistingEmulation { get; }

	public ICommand ResetDebugDefaults { get; }
	public ICommand OpenDebugWindow { get; }
	public ICommand CrashTheApp { get; }
	public ICommand GcCollect { get; }

	public ICommand ToggleBlacklistingEmulation { get; }

	public TroubleshootingSettingsVm(
		ISchedulerProvider schedulerProvider,
		ILoggerFactory loggerFactory,
		IAsserts asserts,
		_BRIVOLIA.Client.Util.Settings.ISettingsService settingsService,
		INavigationService navigationService)
		: base(schedulerProvider, loggerFactory, asserts, settingsService)
	{
		_logger = loggerFactory.Get<TroubleshootingSettingsVm>();

		// Restores the default of each registered setting whose key starts with "app.debug",
		// combines the restore results, then navigates back to the settings menu page and emits a
		// unit.
		ResetDebugDefaults = ReactiveCommand.CreateFromObservable(() => SettingsRegistry.Settings
			.Where(setting => setting.Key.StartsWith("app.debug"))
			.Select(setting => settingsService.RestoreDefault(setting))
			.Zip()
			.Do(_ => navigationService.NavigateToSettingsMenuPage())
			.SelectUnit());

		OpenDebugWindow = ReactiveCommand.CreateFromTask(() => navigationService.PopupAsync(DebugWindowKey));

		CrashTheApp = ReactiveCommand.Create(() =>
		{
			throw new Exception("Intentional crash");
		});

		GcCollect = ReactiveCommand.Create(() =>
		{
			GC.Collect();
		});

		// Take(1) reads only the current value of the blacklisting setting, so later changes
		// caused by the save cannot start further saves in the same run; the inverted value is
		// then saved and logged.
		ToggleBlacklistingEmulation = ReactiveCommand.CreateFromObservable(() =>
			_settingsService.Get(SettingsRegistry.EmulateBlacklisting).Take(1)
				.SwitchMap(enabled =>
					_settingsService.Save(SettingsRegistry.EmulateBlacklisting, !enabled)
						.Do(_ => _logger.Debug("Blacklisting enabled={Blacklisting}", !enabled))));


		this.WhenActivated(subscriptions =>
		{
			// The read-only blacklisting flag is filled through BindProperty, while the two
			// writable reactive flags are wired through Handle.
			settingsService.BindProperty(this, subscriptions, SettingsRegistry.EmulateBlacklisting, vm => vm.EnableBlacklistingEmulation);
			settingsService.Handle(this, subscriptions, SettingsRegistry.VerboseLogging, vm => vm.VerboseLogging);
			settingsService.Handle(this, subscriptions, SettingsRegistry.VceTnlTraces, vm => vm.VceTnlTraces);
		});
	}
}
