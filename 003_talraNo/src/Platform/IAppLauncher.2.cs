/*
 * Declares launching an email client, a URI, a file or an external program with optional
 * parameters.
 */
using System.Threading.Tasks;

namespace _talraNo.Platform;

public interface IAppLauncher
{
    Task LaunchEmailClientAsync(string email);

    Task OpenUriInDefaultAppAsync(Uri uri);

    void LaunchExternalApp(string path, string? parameters = null);

    Task LaunchFileAsync(string filePath);
}
