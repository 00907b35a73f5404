using System;
using System.IO;
using System.Threading.Tasks;
using _talraNo.Activation;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.UI.Xaml;
using WinUIEx;

namespace _talraNo;

/// <summary>
/// App's service provider and the static access to it, split from App.xaml.cs so that the code which
/// resolves services through App builds while App.xaml.cs's registrations wait on other parts.
/// </summary>
public partial class App : Application
{
    /// <summary>
    /// Kept after the provider is built, but it has no effect on the provider from then on.
    /// </summary>
    private readonly ServiceCollection _services = new();
    private readonly ServiceProvider _serviceProvider;

    /// <summary>
    /// Set once by the first ShutdownInternalAsync call and never cleared.
    /// </summary>
    private bool _shutdown;

    /// <summary>
    /// ActivatorUtilities builds a new T on every call, even if T is registered as a singleton.
    /// Only its constructor arguments come from the provider.
    /// </summary>
    public static T GetReactiveVm<T>() where T : ReactiveUI.ReactiveObject
    {
        return ActivatorUtilities.CreateInstance<T>((Current as App)!._serviceProvider);
    }

    /// <summary>
    /// The caller owns the returned scope and must dispose it to release its scoped and transient
    /// disposables.
    /// </summary>
    public static IServiceScope CreateScope()
    {
        return (Current as App)!._serviceProvider.CreateScope();
    }

    /// <summary>
    /// Throws InvalidDataException for an unregistered T. The message does not name the type.
    /// Current must be an App.
    /// </summary>
    public static T GetService<T>() where T : class
    {
        return (Current as App)!._serviceProvider.GetService<T>()
               ?? throw new InvalidDataException($"Requested unknown Service");
    }

    public static Task ShutdownAsync()
    {
        // A direct cast, so it throws if Current is not an App. The ! casts in the other accessors
        // would instead surface as a null dereference.
        return ((App)Current).ShutdownInternalAsync();
    }

    /// <summary>
    /// A second call, including one made while the first is still awaiting, returns a completed
    /// task at once and does not wait for the first shutdown to finish. The flag is set before the
    /// first await, so a call that arrives during that await already sees it.
    /// </summary>
    private async Task ShutdownInternalAsync()
    {
        // Protect reentrancy
        if (_shutdown)
            return;

        _shutdown = true;

        // The notification manager is shut down before the provider is disposed, because disposing
        // the provider also disposes this singleton. The ! relies on INotificationManager being
        // registered in RegisterWindows.
        var notificationManager = _serviceProvider.GetService<INotificationManager>();
        await notificationManager!.ShutdownAsync();

        // Any static GetService call after this point resolves from a disposed provider and fails.
        await _serviceProvider.DisposeAsync();
    }

    private static WindowEx _mainWindow;

    /// <summary>
    /// The XAML-built main window: App.Windows.cs makes it (CreateMainWindow); off Windows there is
    /// none and this stays null.
    /// </summary>
    public static WindowEx MainWindow
    {
        get
        {
            if (_mainWindow == null)
                CreateMainWindow(ref _mainWindow);
            return _mainWindow;
        }
    }

    static partial void CreateMainWindow(ref WindowEx window);
}
