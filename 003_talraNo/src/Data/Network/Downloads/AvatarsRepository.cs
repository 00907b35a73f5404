/*
 * Resolves avatar URLs to local file paths. GetMyProfileAvatar follows the profile's own contact
 * image and passes each new image to GetAvatar. GetAvatar returns the cached file if one exists
 * and otherwise downloads it through the download manager.
 */
using System;
using System.IO;
using System.Reactive.Linq;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Util;

namespace _talraNo.Data.Network.Downloads;

/// <summary>
/// Avatars are downloaded once per profile into its Avatars folder; later calls get the file on disk.
/// Every stream emits a local file path, or an empty string when there is no picture.
/// </summary>
public class AvatarsRepository(IMyPhoneManager myPhoneManager, IDownloadManager downloadManager, IPathProvider pathProvider)
    : IAvatarsRepository
{
    /// <summary>
    /// DistinctUntilChanged stops repeated info updates with the same image from resolving again;
    /// SwitchMap drops a lookup still in flight once the image changes.
    /// </summary>
    public IObservable<string> GetMyProfileAvatar(string profileGuid) =>
        myPhoneManager.MyInfoOrNullStream(profileGuid)
            .Select(myInfo => myInfo?.ContactImage ?? string.Empty)
            .DistinctUntilChanged()
            .SwitchMap(image => image.IsNullOrEmpty()
                ? Observable.Return(string.Empty)
                : GetAvatar(profileGuid, new Uri(image, UriKind.RelativeOrAbsolute)));

    public IObservable<string> GetAvatar(string profileGuid, Uri avatarUrl, bool secure = false, string? key = null, bool emitEmptyIfNotCached = false)
    {
        if (avatarUrl == null)
            return Observable.Return(string.Empty);

        // Absolute URLs are passed on in full form; relative ones are passed on as written.
        var relativeUrl = avatarUrl.IsAbsoluteUri ? avatarUrl.AbsoluteUri : avatarUrl.OriginalString;
        // The cache file name is the key when given, else the last path segment without its query;
        // for example, "img/a.png?v=2" gives "a.png".
        var fileName = key ?? Path.GetFileName(relativeUrl.Split('?')[0]);

        return Observable.FromAsync(() => pathProvider.GetAvarPathAsync(profileGuid, fileName))
            .SelectMany(localPath =>
            {
                // A file already on disk is returned without any download.
                if (File.Exists(localPath))
                    return Observable.Return(localPath);

                var downloaded = downloadManager
                    .DownloadAndFetchFilePath(new DownloadRequest(profileGuid, relativeUrl, fileName,
                        secure ? DownloadSecureType.TokenHeader : DownloadSecureType.No, localPath))
                    .Select(path => path ?? string.Empty);
                // With emitEmptyIfNotCached, subscribers get an empty string at once while the
                // download runs; a null path from the download manager also becomes empty.
                return emitEmptyIfNotCached ? downloaded.StartWith(string.Empty) : downloaded;
            });
    }
}
