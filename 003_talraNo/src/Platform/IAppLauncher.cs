/*
 * Launches an email client, the default app for a URI, an external executable with params
 * arguments, or a file.
 */
namespace _talraNo.Platform;

public interface IAppLauncher
{
    Task LaunchEmailClientAsync(string email);

    Task OpenUriInDefaultAppAsync(Uri uri);

    void LaunchExternalApp(string path, params IReadOnlyCollection<string> parameters);

    Task LaunchFileAsync(string filePath);
}
