/*
 * Exposes the app's Windows startup task as two observable streams and a setter, with every state
 * read going through GetStartupState and its fixed task id. CanChangeStatusStream reads the state
 * once per subscription and reports whether the app may toggle it. CurrentStatusStream reads it on
 * subscription and again after each SetStatusAsync call, and reports whether startup is on.
 */
using System;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using _talraNo.Data.Settings;
using _talraNo.Data.Util;
using Windows.ApplicationModel;
using Windows.Foundation;
using WinRT.Interop;

namespace _talraNo.Platfrom.Windows;


public class WindowsAutoStartupServiceImpl : IAutoStartupService {
    
    public const string StartupTaskId = "BRIVOLIA.StartupTaskId";
    public IObservable<bool> CanChangeStatusStream { get; init; }
    public IObservable<bool> CurrentStatusStream { get; init; }
    private readonly Subject<bool> _setStatusSubject = new();
    
    public WindowsAutoStartupServiceImpl() {
        CanChangeStatusStream = Observable.FromAsync(async () => {
                return await GetStartupState();
            })
            .Select(t => t.State)
            .DistinctUntilChanged()
            .Select(state => {
                bool b;
                switch (state) {
                    case StartupTaskState.Disabled:
                        b = true;
                        break;
                    case StartupTaskState.Enabled:
                        b = true;
                        break;
                    case StartupTaskState.DisabledByPolicy:
                        b = false;
                        break;
                    case StartupTaskState.DisabledByUser:
                        b = false;
                        break;
                    case StartupTaskState.EnabledByPolicy:
                        b = false;
                        break;
                    default:
                        b = false;
                        break;
                }

                return b;
            });
        
        // StartWith(true) triggers the first read; pushed values are ignored and the state is
        // queried again, so the stream shows what Windows actually holds, not what was requested.
        CurrentStatusStream = _setStatusSubject.StartWith(true)
            .SwitchMap(_ => {
                return Observable.FromAsync(async () => {
                    return await GetStartupState();
                });
            })
            .Select(t => t.State)
            .DistinctUntilChanged()
            .Select(state => {
                bool b;
                switch (state) {
                    case StartupTaskState.Disabled:
                        b = false;
                        break;
                    case StartupTaskState.Enabled:
                        b = true;
                        break;
                    case StartupTaskState.DisabledByPolicy:
                        b = false;
                        break;
                    case StartupTaskState.DisabledByUser:
                        b = false;
                        break;
                    case StartupTaskState.EnabledByPolicy:
                        b = true;
                        break;
                    default:
                        b = false;
                        break;
                }

                return b;
            });
        
    }

    public async Task SetStatusAsync(bool status) {
        var t = await GetStartupState();

        if (!status) {
            t.Disable();
        }
        else {
            var newState = await t.RequestEnableAsync();
        }
        // Signals CurrentStatusStream only after Disable or the enable request has completed, so
        // its new read sees the result; an enable request that leaves the task disabled shows as
        // false.
        _setStatusSubject.OnNext(status);
    }

    private static IAsyncOperation<StartupTask> GetStartupState() {
        // The `startup task id` below is the `TaskId` value you specified in your MSIX Packaging Project Extension
        return StartupTask.GetAsync(StartupTaskId);
    }
}
