/*
 * Backs the about dialog by exposing the version text and two commands that only signal a press.
 * Presses of the counting command are tallied, and once the tally passes ten the debug-settings
 * flag is saved as true. The credits command navigates to the credits page and, through the close
 * stream, also tells the view to hide the dialog.
 */
using System;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using _BRIVOLIA.Client.Util.Settings;
using _talraNo.Data.Settings;
using _talraNo.Data.Shell;
using _talraNo.Data.Util;
using _talraNo.Helpers;
using ReactiveUI;
using static _talraNo.Data.Settings.SettingsRegistry;

namespace _talraNo.Controls;

public class AboutDialogVm : ReactiveObject, IActivatableViewModel
{
    public ViewModelActivator Activator { get; } = new();
    public string AboutDialogText { get; } = $"{VersionComparer.VersionNameWithOfficialFlag}";

    public ReactiveCommand<Unit,Unit> IncreaseCounter { get; }
    public ReactiveCommand<Unit, Unit> NavigateToCredits { get; }

    public IObservable<Unit> CloseDialogStream { get; }

    public AboutDialogVm(ISettingsService settingsService, INavigationService navigationService)
    {
        IncreaseCounter = ReactiveCommand.CreateFromObservable(() => Observable.Return(Unit.Default));

        NavigateToCredits = ReactiveCommand.CreateFromObservable(() => Observable.Return(Unit.Default));

        // This stream is derived from NavigateToCredits, so every navigation to the credits page
        // also closes the dialog.
        CloseDialogStream = NavigateToCredits
            .Select(a => Unit.Default);

        this.WhenActivated(subscriptions =>
        {
            // Scan yields 1 on the first press, so the eleventh press is the first where count >
            // 10, and each later press saves the flag again.
            IncreaseCounter
                .Scan(0, (int acc, Unit a) => acc += 1)
                .ConcatMap(count =>
                {
                    if (count > 10)
                    {
                        return settingsService.Save(DebugSettingsActivated, true)
                            .Select(_ => true);
                    }

                    return Observable.Return(false);
                })
                .Subscribe(_ => { });

            NavigateToCredits
                .Subscribe(a => {
                    navigationService.NavigateToCreditsPage();
                })
                .DisposeWith(subscriptions);
        });
    }
}
