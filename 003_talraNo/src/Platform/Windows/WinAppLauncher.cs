/*
 * Opens things outside the app on Windows: email addresses and URIs go to the system default
 * handler through Windows.System.Launcher, files are first resolved to a StorageFile, and programs
 * start as new processes. None of the methods catch exceptions, so failures reach the caller.
 */
namespace _talraNo.Platform.Windows;

public class WinAppLauncher : IAppLauncher
{
    public async Task LaunchEmailClientAsync(string email)
    {
        var mailtoUri = new Uri($"mailto:{email}");
        await OpenUriInDefaultAppAsync(mailtoUri);
    }

    public void LaunchExternalApp(string path, string? parameters = null)
    {
        var startInfo = new System.Diagnostics.ProcessStartInfo
        {
            FileName = path,
            Arguments = parameters ?? string.Empty
        };

        var process = new System.Diagnostics.Process { StartInfo = startInfo };
        // Start returns without waiting for the process to exit.
        process.Start();
    }

    public async Task OpenUriInDefaultAppAsync(Uri uri)
    {
        await global::Windows.System.Launcher.LaunchUriAsync(uri);
    }

    public async Task LaunchFileAsync(string filePath)
    {
        var storageFile = await global::Windows.Storage.StorageFile.GetFileFromPathAsync(filePath);
        await global::Windows.System.Launcher.LaunchFileAsync(storageFile);
    }
}
