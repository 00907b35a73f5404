/*
 * Manages chat attachment files per profile: it tracks, starts and stops downloads of message
 * files and their previews, uploads files within server size limits, and cleans up a chat's
 * downloads when that chat is deleted. All downloads go through the shared download manager.
 * Message file downloads carry a ChatDownloadTag so their records can be matched back to a chat
 * message, while preview downloads have no tag and are matched by profile and relative URL. Upload
 * requests are pushed into a subject and handled by one shared stream whose results also feed the
 * error stream. The constructor subscribes the cleanup and upload streams itself, so they run
 * without any caller subscribing.
 */
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive;
using _talraNo.Data.Chats.Messages;
using _talraNo.Data.Network.Downloads;
using _talraNo.Data.Network.Http;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Profiles;
using _talraNo.Data.Util;
using _talraNo.Data.Util.Wrappers;
using _talraNo.Platform;
using System.Collections.Immutable;
using System.Runtime.InteropServices;
using System.Reactive.Threading.Tasks;
using DynamicData;
using ReactiveUI;
using Serilog;

namespace _talraNo.Data.Chats.Files;

internal sealed class ChatDownloadManagerImpl : IChatDownloadManager
{
    private readonly IProfileRegistry _profileRegistry;
    private readonly ILogger _logger;
    private readonly IChatService _chatService;
    private readonly IDownloadManager _downloadManager;
    private readonly IMyPhoneManager _myPhoneManager;
    private readonly IPathProvider _pathProvider;
    private readonly IImageResizer _imageResizer;
    private readonly ISchedulerProvider _schedulerProvider;
    /// <summary>
    /// Fed by the public Upload method and read only by CreateUploadStream.
    /// </summary>
    private readonly Subject<UploadRequest> _uploadFileSubj = new();
    private readonly IObservable<Result<UploadRequest>> _uploadStream;
    /// <summary>
    /// Compared case-insensitively in IsImage, so the mixed casing of ".WebP" does not matter.
    /// </summary>
    private readonly ImmutableArray<string> _knownImageExtensions = ImmutableArray.Create(".jpg", ".jpeg", ".bmp", ".png", ".tiff", ".WebP", ".gif");

    public ChatDownloadManagerImpl(
        IProfileRegistry profileRegistry,
        IChatService chatService,
        IDownloadManager downloadManager,
        IMyPhoneManager myPhoneManager,
        ILoggerFactory loggerFactory,
        IPathProvider pathProvider,
        IImageResizer imageResizer,
        ISchedulerProvider schedulerProvider)
    {
        _profileRegistry = profileRegistry;
        _chatService = chatService;
        _downloadManager = downloadManager;
        _myPhoneManager = myPhoneManager;
        _pathProvider = pathProvider;
        _imageResizer = imageResizer;
        _schedulerProvider = schedulerProvider;

        _logger = loggerFactory.Get<ChatDownloadManagerImpl>();
        // Chat-deletion cleanup starts here and is not tied to any caller's subscription.
        CreateClearChatAttachmentsStream().Subscribe();
        // Publish().RefCount() plus the subscription on the next line keeps a single connection
        // alive, so each upload is processed once even with no error listeners. GetErrorsStream
        // subscribers share that connection and only see results emitted after they subscribe.
        _uploadStream = CreateUploadStream().Publish().RefCount();
        _uploadStream.Subscribe();
    }

    /// <summary>
    /// Emits an empty state first, then pairs the two path lookups (each emits once) and switches
    /// to combining preview and file state. A missing preview is downloaded here, but a missing
    /// file is only observed; its download must be started with StartDownload.
    /// </summary>
    public IObservable<ChatDownload> TrackFile(
        string profileGuid,
        ChatId chatId,
        ChatMsgId msgId,
        string rawFileName,
        string link,
        bool hasPreview)
    {
        var locPathStream = GetExternalDownloadPath(profileGuid, chatId, msgId, rawFileName);
        // Without a preview an empty path is used so that Zip still gets a value to pair with.
        var previewPathStream = hasPreview
            ? GetInternalDownloadPath(profileGuid, chatId, msgId, rawFileName)
            : Observable.Return(string.Empty);

        return locPathStream.Zip(previewPathStream, (locPath, previewPath) => (locPath, previewPath))
            .SwitchMap(localPaths =>
            {
                var (filePath, previewPath) = localPaths;
                IObservable<DownloadResult?> previewDownload;
                if (hasPreview)
                {
                    if (!File.Exists(previewPath))
                    {
                        var previewLink = GetPreviewUrl(link);
                        // Only completed statuses pass. A failed preview yields the record's path
                        // or an empty string.
                        previewDownload = Download(profileGuid, previewLink, previewPath)
                            .Where(d => d.Status.IsCompleted())
                            .Select(d => new DownloadResult(d.LocalFileAbsolutePath ?? string.Empty, d.Status));
                    }
                    else
                    {
                        previewDownload = Observable.Return(new DownloadResult(previewPath, DownloadStatus.Finished));
                    }
                }
                else
                {
                    // A null preview makes the combined state use an empty preview path.
                    previewDownload = Observable.Return((DownloadResult?)null);
                }

                IObservable<DownloadResult> fileDownload;
                if (!File.Exists(filePath))
                {
                    // Follows whichever download record is tagged with this exact message.
                    fileDownload = GetOngoingChatMsgDownloadStream(profileGuid, chatId, msgId)
                        .WhereNotNull()
                        .SelectNotNull(d =>
                        {
                            // A record reported Finished while nothing exists at the expected path
                            // is shown as Cancelled, so the file is not presented as available.
                            if (d.Status == DownloadStatus.Finished && !File.Exists(filePath))
                            {
                                return new DownloadResult(string.Empty, DownloadStatus.Cancelled);
                            }
                            return new DownloadResult(d.LocalFileAbsolutePath ?? string.Empty, d.Status);
                        })
                        .StartWith(new DownloadResult(string.Empty, DownloadStatus.Cancelled));
                }
                else
                {
                    fileDownload = Observable.Return(new DownloadResult(filePath, DownloadStatus.Finished));
                }

                // CombineLatest waits for both sides. While a preview is still downloading,
                // nothing beyond the initial empty state is emitted, because the preview side only
                // emits on completion.
                return previewDownload
                    .CombineLatest(fileDownload, (preview, file) => new ChatDownload(
                        profileGuid,
                        chatId,
                        msgId,
                        preview?.Path ?? string.Empty,
                        file.Path,
                        file.Status.IsPending()));
            })
            .StartWith(new ChatDownload(profileGuid, chatId, msgId, string.Empty, string.Empty, false))
            .DistinctUntilChanged()
            .Do(download => _logger.Verbose("{ChatDownload}", download));
    }

    /// <summary>
    /// Resolves the path for the active profile and enqueues a request tagged with the message,
    /// which is what TrackFile and StopDownload match on. Any failure, such as a different active
    /// profile, is logged and turned into a single Unit.
    /// </summary>
    public IObservable<Unit> StartDownload(string profileGuid, ChatId chatId, ChatMsgId msgId, string fileName, string link)
    {
        return GetExternalDownloadPath(profileGuid, chatId, msgId, fileName)
            .Do(localPath =>
            {
                var request = new DownloadRequest(
                    profileGuid,
                    GetFileUrl(link),
                    string.Empty,
                    DownloadSecureType.MyPhoneAuthSession,
                    localPath,
                    string.Empty,
                    string.Empty,
                    new ChatDownloadTag(profileGuid, chatId, msgId),
                    RelativeEndpointType.MyPhone);

                _downloadManager.EnqueueDownload(request);
            })
            .SelectUnit()
            .OnErrorReturnItem(Unit.Default, e => _logger.Error(e, "Failed to start downloading"));
    }

    /// <summary>
    /// Looks at the current snapshot only. If no record is tagged with this message, nothing is
    /// cancelled and Unit is still emitted.
    /// </summary>
    public IObservable<Unit> StopDownload(string profileGuid, ChatId chatId, ChatMsgId msgId)
    {
        return GetOngoingChatMsgDownloadStream(profileGuid, chatId, msgId)
            .Take(1)
            .Select(download =>
            {
                if (download != null)
                {
                    _downloadManager.CancelDownloads(download.Id);
                }
                return Unit.Default;
            });
    }

    /// <summary>
    /// Download errors come from records of this chat. Records in the first snapshot are flagged
    /// Initial, so errors that already existed at subscription are skipped. Keyed by the first Id
    /// entry and filtered to additions, a record is reported when it first appears with an error.
    /// Upload errors from the shared upload stream are merged in without filtering by profile or
    /// chat.
    /// </summary>
    public IObservable<Exception> GetErrorsStream(string profileGuid, ChatId chatId)
    {
        return Observable.Merge(
            _downloadManager.DownloadsStream
                .Select((downloads, index) => downloads.Where(d => BelongsToChat(d, profileGuid, chatId) && d.Error != null)
                    .Select(d => (Record: d, Initial: index == 0)))
                .ToChangeSetStream(x => x.Record.Id[0], null)
                .WhereReasonsAre(ChangeReason.Add)
                .SelectMany(change => change.Where(a => !a.Current.Initial).SelectNotNull(a => a.Current.Record.Error)),
            _uploadStream.SelectNotNull(result => result.GetError())
        );
    }

    /// <summary>
    /// Only queues the request; size checks and the transfer happen asynchronously in the upload
    /// stream.
    /// </summary>
    public void Upload(string profileGuid, ChatId chatId, string filePath, bool isExternalProvider)
    {
        _uploadFileSubj.OnNext(new UploadRequest(profileGuid, chatId, filePath, isExternalProvider));
    }

    /// <summary>
    /// Emits a Uri built from the local preview path once the preview is ready. If the preview
    /// download completes with any status other than Finished, it emits null.
    /// </summary>
    public IObservable<Uri?> DownloadPreview(
        string profileGuid,
        ChatId chatId,
        ChatMsgId msgId,
        string rawFileName,
        string fileLink)
    {
        return GetInternalDownloadPath(profileGuid, chatId, msgId, rawFileName)
            .SwitchMap(previewPath =>
            {
                if (!File.Exists(previewPath))
                {
                    var link = GetPreviewUrl(fileLink);
                    return Download(profileGuid, link, previewPath)
                        .Where(d => d.Status.IsCompleted())
                        .Select(d => new DownloadResult(d.LocalFileAbsolutePath ?? string.Empty, d.Status));
                }

                return Observable.Return(new DownloadResult(previewPath, DownloadStatus.Finished));
            })
            .Where(result => result.Status.IsCompleted())
            .Select(result =>
            {
                if (result.Status == DownloadStatus.Finished)
                {
                    return new Uri(result.Path);
                }
                return null;
            });
    }

    /// <summary>
    /// Only tagged records can match, so untagged preview downloads never count as part of a chat.
    /// </summary>
    private static bool BelongsToChat(DownloadRecord record, string profileGuid, ChatId chatId)
    {
        return record.Tag is ChatDownloadTag tag
               && tag.ProfileGuid == profileGuid
               && tag.ChatId == chatId;
    }

    /// <summary>
    /// Same as BelongsToChat, but also requires the message id to match.
    /// </summary>
    private static bool BelongsToChatMessage(DownloadRecord record, string profileGuid, ChatId chatId, ChatMsgId msgId)
    {
        return record.Tag is ChatDownloadTag tag
               && tag.ProfileGuid == profileGuid
               && tag.ChatId == chatId
               && tag.ChatMsgId == msgId;
    }

    /// <summary>
    /// The preview sits beside the message's attachments. For example, "photo.png" is stored as
    /// "photo.png.preview.jpg" in the chat attachment directory that RemoveChatDownloads deletes.
    /// </summary>
    private IObservable<string> GetInternalDownloadPath(
        string profileGuid,
        ChatId chatId,
        ChatMsgId msgId,
        string rawFileName)
    {
        var fileName = rawFileName + ".preview.jpg";
        return Observable.FromAsync(() => _pathProvider.GetChatAttachmentPathAsync(
            profileGuid,
            chatId,
            msgId,
            fileName));
    }

    /// <summary>
    /// Takes one value from the active-profile stream and throws unless that profile is the
    /// requested one. The path is built from the profile number and its first domain.
    /// </summary>
    private IObservable<string> GetExternalDownloadPath(
        string profileGuid,
        ChatId chatId,
        ChatMsgId msgId,
        string fileName)
    {
        return _profileRegistry.GetActiveProfileStream()
            .Take(1)
            .Select(p =>
            {
                if (p == null || p.Guid != profileGuid)
                {
                    throw new Exception("No active profile");
                }
                var pathResult = _pathProvider.GetChatDownloadsPath(p.Number, p.Domains[0], chatId, msgId, fileName);
                if (pathResult.IsFailure())
                {
                    // A failed path lookup is rethrown so the observable ends with that error.
                    throw pathResult.Error!;
                }
                return pathResult.Value;
            });
    }

    /// <summary>
    /// Defer gives each subscriber its own inited flag. Each subscription enqueues a request at
    /// most once, on the first snapshot that lacks a record for this profile and link, and never
    /// re-enqueues even if the record later disappears.
    /// </summary>
    private IObservable<DownloadRecord> Download(string profileGuid, string link, string filePath)
    {
        return Observable.Defer(() =>
            {
                var inited = false;
                return _downloadManager.DownloadsStream
                    .Select(downloads =>
                    {
                        // Matches by relative URL because these requests carry no tag.
                        var download = downloads.FirstOrDefault(d => d.ProfileGuid == profileGuid && d.RelativeUrl == link);
                        if (!inited && download == null)
                        {
                            inited = true;
                            var request = new DownloadRequest(
                                profileGuid,
                                link,
                                string.Empty,
                                DownloadSecureType.MyPhoneAuthSession,
                                filePath,
                                string.Empty,
                                string.Empty,
                                null,
                                RelativeEndpointType.MyPhone);

                            _downloadManager.EnqueueDownload(request);
                        }
                        return download;
                    })
                    .WhereNotNull();
            })
            .DistinctUntilChanged();
    }

    /// <summary>
    /// Follows the active profile's chat-delete events; with no active profile nothing is emitted.
    /// SelectMany lets the cleanup of one chat keep running after the profile switches or another
    /// chat is deleted.
    /// </summary>
    private IObservable<Unit> CreateClearChatAttachmentsStream()
    {
        return _profileRegistry.GetActiveProfileGuidStream()
            .SwitchMap(profileGuid =>
            {
                if (profileGuid == null)
                {
                    return Observable.Empty<(string, ChatId)>();
                }

                return _chatService.GetChatDeleteEventStream(profileGuid)
                    .Select(chatId => (profileGuid, chatId));
            })
            .SelectMany(profileAndChatId =>
            {
                var (profileGuid, chatId) = profileAndChatId;
                // Concat starts the directory deletion only after the cancellation has completed.
                return CancelChatDownloads(profileGuid, chatId).Concat(RemoveChatDownloads(profileGuid, chatId));
            });
    }

    /// <summary>
    /// Cancels the Ids of every record tagged with the chat in the current snapshot, whatever their
    /// status.
    /// </summary>
    private IObservable<Unit> CancelChatDownloads(string profileGuid, ChatId chatId)
    {
        return GetOngoingChatDownloads(profileGuid, chatId)
            .Do(downloads => _downloadManager.CancelDownloads(downloads.SelectMany(d => d.Id)))
            .SelectUnit();
    }

    /// <summary>
    /// A failed deletion is logged rather than propagated, so it does not end the long-lived
    /// cleanup stream.
    /// </summary>
    private IObservable<Unit> RemoveChatDownloads(string profileGuid, ChatId chatId)
    {
        return _pathProvider
            .GetChatAttachmentsDirAsync(profileGuid, chatId)
            .ToObservable()
            .Do(chatPath =>
            {
                try
                {
                    Directory.Delete(chatPath, true);
                }
                catch (Exception e)
                {
                    _logger.Error(e, "Failed to delete downloads {ChatDownloadsPath}", chatPath);
                }
            })
            .SelectUnit();
    }

    /// <summary>
    /// Takes a single snapshot, so the caller's sequence completes after one value.
    /// </summary>
    private IObservable<IEnumerable<DownloadRecord>> GetOngoingChatDownloads(string profileGuid, ChatId chatId)
    {
        return _downloadManager.DownloadsStream
            .Take(1)
            .Select(downloads => downloads.Where(d => BelongsToChat(d, profileGuid, chatId)));
    }

    /// <summary>
    /// Emits the matching record, or null, for each snapshot, skipping repeats of an equal value.
    /// </summary>
    private IObservable<DownloadRecord?> GetOngoingChatMsgDownloadStream(string profileGuid, ChatId chatId, ChatMsgId msgId)
    {
        return _downloadManager.DownloadsStream
            .Select(downloads => downloads.FirstOrDefault(d => BelongsToChatMessage(d, profileGuid, chatId, msgId)))
            .DistinctUntilChanged();
    }

    /// <summary>
    /// SelectMany lets uploads run concurrently. ToResult turns an upload failure into an error
    /// result instead of ending the shared stream, which GetErrorsStream relies on.
    /// </summary>
    private IObservable<Result<UploadRequest>> CreateUploadStream()
    {
        return _uploadFileSubj.SelectMany(request =>
        {
            _logger.Debug("Start upload");
            return GetUploadLimits(request.ProfileGuid)
                .SwitchMap(limits =>
                {
                    var isImage = IsImage(request.FilePath);
                    // Example: with limits of 10 MB for files and 2 MB for provider images, a 5 MB
                    // image sent through an external provider gets a 2 MB limit and is minified.
                    // The same image sent otherwise gets 10 MB and is uploaded unchanged.
                    var maxSize = request.IsExternalProvider && isImage ? limits.MaxImageSizeExtProvider : limits.MaxFileSize;
                    var originalFileName = Path.GetFileName(request.FilePath);

                    // A zero limit skips minification. Non-images over the limit go straight to
                    // Upload, which rejects them.
                    if (isImage && maxSize != 0 && FileUtils.GetFileSize(request.FilePath) > maxSize)
                    {
                        return MinifyImageAndUpload(request.ProfileGuid, request.FilePath, originalFileName, request.ChatId, maxSize);
                    }

                    return Upload(request.ProfileGuid, request.FilePath, originalFileName, request.ChatId, maxSize);
                })
                .Select(_ => request)
                .ToResult();
        });
    }

    /// <summary>
    /// Reads one set of system parameters per connected session. A zero provider image limit falls
    /// back to the general file limit, so a 0 / 10 MB pair becomes 10 MB / 10 MB.
    /// </summary>
    private IObservable<UploadLimits> GetUploadLimits(string profileGuid)
    {
        return _myPhoneManager.ConnectedSessionOrErrorStream(profileGuid)
            .SwitchMap(session => session.State.SystemParametersStream.Take(1))
            .Select(sysParams =>
            {
                var defaultMaxFileSize = (long) sysParams.MaxChatAttachmentFileSize;
                var maxImageSizeExtProvider = sysParams.DefaultMaxImageSizeForProviders != 0
                    ? (long) sysParams.DefaultMaxImageSizeForProviders
                    : defaultMaxFileSize;

                return new UploadLimits(defaultMaxFileSize, maxImageSizeExtProvider);
            });
    }

    /// <summary>
    /// The limit must be positive; both zero and negative values throw before anything is resized.
    /// </summary>
    private IObservable<Unit> MinifyImageAndUpload(string profileGuid, string filePath, string originalFileName, ChatId chatId, long maxSize)
    {
        ArgumentOutOfRangeException.ThrowIfZero(maxSize);
        ArgumentOutOfRangeException.ThrowIfNegative(maxSize);

        // Resizes into a temporary file and uploads that file under the original name. If the
        // resizer reports failure, a localized size-limit error is thrown carrying the formatted
        // limit.
        return FileUtils.WithTempFile(tempFile =>
            {
                if (_imageResizer.MinifyImage(filePath, tempFile, maxSize))
                {
                    return Upload(profileGuid, tempFile, originalFileName, chatId, maxSize);
                }
                else
                {
                    throw new LocalizedException(
                        "t_FileSizeLimit/Text",
                        $"Failed to upload, file is too big - minification failed (maxSize={maxSize})",
                        FileUtils.FormatFileSize(maxSize));
                }
            })
            .SubscribeOn(_schedulerProvider.Single)
            .ObserveOn(_schedulerProvider.Main);
    }

    private IObservable<Unit> Upload(
        string profileGuid,
        string filePath,
        string originalFileName,
        ChatId chatId,
        long maxSize)
    {
        ArgumentOutOfRangeException.ThrowIfNegative(maxSize);

        // Defer makes the size check happen at subscription time rather than when the observable
        // is built.
        return Observable.Defer(() =>
        {
            var fileSize = FileUtils.GetFileSize(filePath);

            // A file larger than maxSize fails with a localized error; a file exactly at the limit
            // passes.
            if (FileUtils.GetFileSize(filePath) > maxSize)
            {
                throw new LocalizedException(
                    "t_FileSizeLimit/Text",
                    $"Failed to upload, file is too big ({fileSize}/{maxSize})", FileUtils.FormatFileSize(maxSize));
            }

            // Needs a connected session, then an upload link for the chat. The second item of the
            // link result is turned into the upload URL.
            return _myPhoneManager
                .ConnectedSessionOrErrorStream(profileGuid)
                .SwitchMap(session => _chatService
                    .GetUploadLink(profileGuid, chatId, originalFileName, string.Empty, null)
                    .SwitchMap(fileMsg =>
                    {
                        _logger.Debug("Got upload link");
                        var upload = session.UploadFile(GetUploadUrl(fileMsg.Item2), filePath);
                        return upload
                            .Do(
                                progress => _logger.Verbose(
                                    "Upload progress {UploadedBytes}/{TotalUploadSize}",
                                    progress.Downloaded, progress.Total),
                                e => _logger.Error(e, "Upload failed"),
                                () => _logger.Debug("Upload completed")
                            )
                            .TakeLast(1)
                            .SelectUnit();
                    })
                );
        });
    }

    /// <summary>
    /// Decides by file extension only, ignoring case; the file's content is not inspected.
    /// </summary>
    private bool IsImage(string path)
    {
        var extension = Path.GetExtension(path);
        return _knownImageExtensions.Any(ext => ext.EqualsIgnoreCase(extension));
    }

    private sealed record UploadRequest(
        string ProfileGuid,
        ChatId ChatId,
        string FilePath,
        bool IsExternalProvider);

    private sealed record DownloadResult(string Path, DownloadStatus Status);

    private sealed record ChatDownloadTag(string ProfileGuid, ChatId ChatId, ChatMsgId ChatMsgId);

    private sealed record UploadLimits(long MaxFileSize, long MaxImageSizeExtProvider);

    private static string GetUploadUrl(string fileUrl)
    {
        return "/MyPhone/uploadChatFile/" + fileUrl;
    }

    private static string GetFileUrl(string fileUrl)
    {
        return "/MyPhone/downloadChatFile/" + fileUrl;
    }

    /// <summary>
    /// Preview URLs are the file download URL with ".preview" appended.
    /// </summary>
    private static string GetPreviewUrl(string fileUrl)
    {
        return "/MyPhone/downloadChatFile/" + fileUrl + ".preview";
    }
}
