/*
 * Opens mail addresses, URIs and programs on Windows. A mail address becomes a mailto: URI that
 * goes to the system's default-app launcher, while an external program is started as a new process
 * with optional arguments.
 */
using Windows.System;
using System;
using System.Diagnostics;
using System.Threading.Tasks;

namespace _talraNo.Platfrom.Windows;

public class WinAppLauncher : IAppLauncher
{
    public async Task LaunchEmailClientAsync(string email)
    {
        var uri = new Uri("mailto:" + email);
        await OpenUriInDefaultAppAsync(uri);
    }

    public void LaunchExternalApp(string path, string? parameters = null)
    {
        var process = new Process
        {
            StartInfo =
            {
                FileName = path,
                Arguments = parameters ?? string.Empty
            }
        };
        process.Start();
    }
    //https://learn.microsoft.com/en-us/windows/uwp/launch-resume/launch-default-app
    public async Task OpenUriInDefaultAppAsync(Uri uri)
    {
        // The launcher's success result is discarded, so callers cannot tell whether any app
        // handled the URI.
        await Launcher.LaunchUriAsync(uri);
    }
}
