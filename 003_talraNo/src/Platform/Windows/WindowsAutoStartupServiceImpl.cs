/*
 * Reports and changes whether the app launches at sign-in, through the WinRT StartupTask found by
 * a fixed id. Two cold streams query that task. One says whether the app may toggle it. The other
 * gives its on/off state and re-queries each time SetStatusAsync pushes to a private subject, so
 * status changes made elsewhere only show up on resubscription.
 */
using System.Reactive.Linq;
using System.Reactive.Subjects;
using _talraNo.Data.Settings;
using _talraNo.Data.Util;
using Serilog;
using Windows.ApplicationModel;
using Windows.Foundation;

namespace _talraNo.Platform.Windows;

public class WindowsAutoStartupServiceImpl : IAutoStartupService
{
    public const string StartupTaskId = "BRIVOLIA.StartupTaskId";
    
    public IObservable<bool> CanChangeStatusStream { get; init; }
    public IObservable<bool> CurrentStatusStream { get; init; }

    private readonly Subject<bool> _setStatusSubject = new();

    public WindowsAutoStartupServiceImpl()
    {
        // https://learn.microsoft.com/en-us/uwp/api/windows.applicationmodel.startuptaskstate?view=winrt-22621
        CanChangeStatusStream = Observable.FromAsync(async () => await GetStartupState())
            .Select(t => t.State)
            .DistinctUntilChanged()
            .Select(state => state switch
            {
                StartupTaskState.Disabled => true,
                StartupTaskState.Enabled => true,
                StartupTaskState.DisabledByPolicy => false,
                StartupTaskState.DisabledByUser => false,
                StartupTaskState.EnabledByPolicy => false,
                _ => false,
            });

        CurrentStatusStream = _setStatusSubject
            .StartWith(true)
            .SwitchMap(x => Observable.FromAsync(async () => await GetStartupState()))
            .Select(t => t.State)
            .DistinctUntilChanged()
            .Select(state => state switch
            {
                StartupTaskState.DisabledByPolicy => false,
                StartupTaskState.DisabledByUser => false,
                StartupTaskState.Enabled => true,
                StartupTaskState.Disabled => false,
                StartupTaskState.EnabledByPolicy => true,
                _ => false,
            });
    }

    public async Task SetStatusAsync(bool status)
    {
        var startupTask = await GetStartupState();
        if (status)
        {
            await startupTask.RequestEnableAsync();
        }
        else
        {
            startupTask.Disable();
        }

        // Pushed only after the request finishes, so the stream re-reads the real state, which
        // stays off if enabling is refused.
        _setStatusSubject.OnNext(status);
    }

    private static IAsyncOperation<StartupTask> GetStartupState()
    {
        return StartupTask.GetAsync(StartupTaskId);
    }
}
