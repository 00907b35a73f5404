/*
 * Internal contract that asynchronously resolves the app's internal directory path.
 */
namespace _talraNo.Platform;

interface IPlatformPathProvider
{
    Task<string> GetInternalAppDirPathAsync();
}
