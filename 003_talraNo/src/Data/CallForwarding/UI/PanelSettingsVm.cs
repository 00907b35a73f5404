/*
 * Holds four boolean panel settings for the dialog and fills them when the view model activates.
 * Two come from the active profile's settings and two from global settings. Each source is read
 * once through Take(1), so later changes to the stored values do not update these properties. All
 * subscriptions are disposed on deactivation.
 */
using System.Reactive.Disposables;
using System.Reactive.Linq;
using _BRIVOLIA.Client.Util.Settings;
using _talraNo.Controls;
using _talraNo.Data.Extensions.Enums;
using _talraNo.Data.Profiles;
using _talraNo.Data.Settings;
using _talraNo.Data.Util;
using _talraNo.Data.Util.ReactiveUI;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace _talraNo.Data.CallForwarding.UI;

public sealed class PanelSettingsVm : BaseReactiveActivatableVm
{
	public PanelSettingsVm(ILoggerFactory loggerFactory, IAsserts asserts, ISchedulerProvider schedulerProvider, IProfileRegistry profileRegistry,
		IProfileSettingsService profileSettingsService, ISettingsService settingsService)
		: base(schedulerProvider, loggerFactory.Get<QrCodeDialogVm>(), asserts)
	{
		this.InitInstanceCounter(this);

		this.WhenActivated(subscriptions =>
		{
			// With no active profile, compact view defaults to false. Otherwise the profile's
			// stored value is loaded, and SwitchMap drops a pending load if the profile changes
			// first.
			profileRegistry.GetActiveProfileGuidStream().SwitchMap(currentProfileGuid =>
					currentProfileGuid is null
						? Observable.Return(false)
						: profileSettingsService.Load(currentProfileGuid, ProfileSettingsRegistry.UseCompactItems)
				)
				.Take(1)
				.BindToSollavex(this, vm => vm.UseCompactView)
				.DisposeWith(subscriptions);

			// This follows the same pattern, but team hierarchy defaults to true when no profile
			// is active.
			profileRegistry.GetActiveProfileGuidStream().SwitchMap(currentProfileGuid =>
					currentProfileGuid is null
						? Observable.Return(true)
						: profileSettingsService.Load(currentProfileGuid, ProfileSettingsRegistry.ShowTeamHierarchy)
				)
				.Take(1)
				.BindToSollavex(this, vm => vm.ShowTeamHierarchy)
				.DisposeWith(subscriptions);

			settingsService.Get(SettingsRegistry.ShowUnregisteredExtensions)
				.Take(1)
				.BindToSollavex(this, vm => vm.ShowUnregisteredExtensions)
				.DisposeWith(subscriptions);

			// Only NumberAscending maps to true, and every other ItemSortOrder value maps to
			// false.
			settingsService.Get(SettingsRegistry.ExtensionsOrder)
				.Take(1)
				.Select(sortOrder => sortOrder is ItemSortOrder.NumberAscending)
				.BindToSollavex(this, vm => vm.SortExtensionsByNumber)
				.DisposeWith(subscriptions);
		});
	}

	[Reactive] public bool UseCompactView { get; set; }

	[Reactive] public bool ShowTeamHierarchy { get; set; }

	[Reactive] public bool ShowUnregisteredExtensions { get; set; }

	[Reactive] public bool SortExtensionsByNumber { get; set; }
}
