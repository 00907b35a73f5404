/*
 * Supplies the app's internal storage directory as the path of the packaged app's local data
 * folder, wrapped in an already-completed task because the lookup itself is synchronous.
 */
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Destructurama.Attributed;
using Windows.ApplicationModel;
using Windows.Storage;
using H.NotifyIcon.EfficiencyMode;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Windows.ApplicationModel.Resources;
using Windows.ApplicationModel.Resources.Core;
using WinRT.Interop;

namespace _talraNo.Platform.Windows;

internal class WindowsPlatformPathProvider : IPlatformPathProvider {
    /// <summary>
    /// The returned task is already complete, so awaiting callers continue without yielding.
    /// </summary>
    public Task<string> GetInternalAppDirPathAsync() {
        // Packaged per-user folder; it is removed when the app is uninstalled.
        return Task.FromResult(ApplicationData.Current.LocalFolder.Path);
    }
}
