/*
 * Holds the main window's always-on-top state and shows an error dialog when the phone manager
 * reports a NotSupported state. Toggling goes through TriggerAlwaysOnTop, and the window reacts to
 * AlwaysOnTop change notifications.
 */
using System.Reactive;
using System.Reactive.Linq;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Shell;
using _talraNo.Data.Shell.Dialogs;
using _talraNo.Data.Util;
using FontAwesome6;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace _talraNo;

public class MainWindowVm : ReactiveObject
{
    public MainWindowVm(
        IGlobalDialogsVm globalDialogsVm,
        IMyPhoneManager myPhoneManager,
        ISchedulerProvider schedulerProvider)
    {
        // Flips the flag; the [Reactive] property raises the change that MainWindow subscribes to.
        TriggerAlwaysOnTop = ReactiveCommand.Create(() => { AlwaysOnTop = !AlwaysOnTop; });

        // Each NotSupported state starts the error dialog interaction with a translation key, on
        // the main scheduler.
        myPhoneManager.StateStream
            .Where(state => state == MyPhoneManagerState.NotSupported)
            .SwitchMap(_ => globalDialogsVm.ErrorDialog.HandleOn(
                new IErrorDialogSource.TranslationErrorSource("t_OutdatedPbxWarning/Text"),
                schedulerProvider.Main))
            .Subscribe();
    }

    [Reactive] public bool AlwaysOnTop { get; set; }

    public ReactiveCommand<Unit, Unit> TriggerAlwaysOnTop { get; }
}
