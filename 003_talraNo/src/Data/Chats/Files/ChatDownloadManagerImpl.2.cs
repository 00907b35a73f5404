/*
 * Tracks, starts, stops and cleans up chat attachment downloads, and runs chat file uploads, all
 * as reactive pipelines over one shared download manager. Full-file downloads carry a
 * ChatDownloadTag, so each DownloadsStream snapshot can be filtered per chat or per message, and
 * TrackFile combines preview and full-file state into ChatDownload values. Upload pushes requests
 * into a subject whose published pipeline the constructor keeps subscribed, so uploads run even
 * with no listener, and their failures reach GetErrorsStream. A chat delete event for the active
 * profile cancels that chat's tagged downloads and then deletes its attachments directory.
 */
using System;
using System.Collections.Immutable;
using System.IO;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using _talraNo.Data.Chats.Messages;
using _talraNo.Data.Network.Downloads;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Profiles;
using _talraNo.Data.Util;
using _talraNo.Data.Util.Wrappers;
using _talraNo.Platform;
using DynamicData;
using ReactiveUI;
using Serilog;

namespace _talraNo.Data.Chats.Files;

internal class ChatDownloadManagerImpl : IChatDownloadManager
{
    private readonly IProfileRegistry _profileRegistry;
    private readonly ILogger _logger;
    private readonly IChatService _chatService;
    private readonly IDownloadManager _downloadManager;
    private readonly IMyPhoneManager _myPhoneManager;
    private readonly IPathProvider _pathProvider;
    private readonly IImageResizer _imageResizer;
    private readonly ISchedulerProvider _schedulerProvider;

    // jpg, jpeg, bmp, png, tiff, WebP, gif
    private readonly ImmutableArray<string> _knownImageExtensions = [".jpg", ".jpeg", ".bmp", ".png", ".tiff", ".WebP", ".gif"];
    /// <summary>
    /// Shared per-request upload outcomes, each mapped to a Result; GetErrorsStream pulls the
    /// failures out of it.
    /// </summary>
    private readonly IObservable<Result<UploadRequest>> _uploadStream;
    /// <summary>
    /// Fed by Upload; a Subject does not replay, so only requests pushed after the constructor
    /// subscribes are processed.
    /// </summary>
    private readonly Subject<UploadRequest> _uploadFileSubj = new();

    public ChatDownloadManagerImpl(IProfileRegistry profileRegistry,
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
        // The returned subscription is discarded, so chat clean-up keeps running for as long as
        // its source streams do.
        CreateClearChatAttachmentsStream().Subscribe();
        // Publish().RefCount() shares one pipeline, and the subscription below keeps the count
        // above zero. Uploads therefore run without listeners, and each GetErrorsStream subscriber
        // joins the same pipeline instead of starting another one that would upload every request
        // again.
        _uploadStream = CreateUploadStream().Publish().RefCount();
        _uploadStream.Subscribe();
    }

    /// <summary>
    /// Emits an empty state first, then one ChatDownload for each change of preview or file state.
    /// Zip pairs the single full-file path with the preview path, or with an empty string when
    /// there is no preview.
    /// </summary>
    public IObservable<ChatDownload> TrackFile(string profileGuid, ChatId chatId, ChatMsgId msgId, string rawFileName, string link, bool hasPreview)
    {
        // Errors if profileGuid is not the active profile, and that error reaches the subscriber.
        IObservable<string> filePathStream = GetExternalDownloadPath(profileGuid, chatId, msgId, rawFileName);
        IObservable<string> previewPathStream = hasPreview
            ? GetInternalDownloadPath(profileGuid, chatId, msgId, rawFileName)
            : Observable.Return(string.Empty);

        return filePathStream
            .Zip(previewPathStream, (locPath, previewPath) => (locPath, previewPath))
            .SwitchMap(localPaths =>
            {
                var (filePath, previewPath) = localPaths;
                IObservable<DownloadResult?> previewStream;
                if (hasPreview)
                {
                    // A missing preview is fetched through Download, which enqueues it without a
                    // chat tag, so it never shows up in GetErrorsStream, StopDownload or chat
                    // cancellation. Only a completed status is passed on, so CombineLatest emits
                    // nothing for this path until the preview arrives.
                    if (!File.Exists(previewPath))
                    {
                        string previewLink = GetPreviewUrl(link);
                        previewStream = Download(profileGuid, previewLink, previewPath)
                            .Where(d => d.Status.IsCompleted())
                            .Select(d => new DownloadResult(d.LocalFileAbsolutePath ?? string.Empty, d.Status));
                    }
                    else
                    {
                        previewStream = Observable.Return(new DownloadResult(previewPath, DownloadStatus.Finished));
                    }
                }
                else
                {
                    // A null preview still lets CombineLatest emit; the preview path then becomes
                    // an empty string.
                    previewStream = Observable.Return<DownloadResult?>(null);
                }

                IObservable<DownloadResult?> fileStream;
                if (!File.Exists(filePath))
                {
                    // Follows the tagged record for this message. StartWith gives a non-pending
                    // state before any download is enqueued, and WhereNotNull keeps the last state
                    // when the record leaves the list.
                    fileStream = GetOngoingChatMsgDownloadStream(profileGuid, chatId, msgId)
                        .WhereNotNull()
                        .SelectNotNull(d =>
                        {
                            // If download is finished but file doesn't exist
                            // Then something went wrong and download has been canceled and data deleted
                            if (d.Status == DownloadStatus.Finished && !File.Exists(filePath))
                                return new DownloadResult(string.Empty, DownloadStatus.Cancelled);

                            return new DownloadResult(d.LocalFileAbsolutePath ?? string.Empty, d.Status);
                        })
                        .StartWith(new DownloadResult(string.Empty, DownloadStatus.Cancelled));
                }
                else
                {
                    fileStream = Observable.Return(new DownloadResult(filePath, DownloadStatus.Finished));
                }

                // file is never null here, because both fileStream branches emit only non-null
                // results; IsPending on its status sets the pending flag.
                return previewStream
                    .CombineLatest(fileStream, (preview, file) => new ChatDownload(profileGuid, chatId, msgId, preview?.Path ?? string.Empty, file!.Path, file.Status.IsPending()));
            })
            .StartWith(new ChatDownload(profileGuid, chatId, msgId, string.Empty, string.Empty, false))
            .DistinctUntilChanged()
            .Do(download => _logger.Verbose("{ChatDownload}", download));
    }

    /// <summary>
    /// Defer gives each subscription its own inited flag. The first snapshot without a record
    /// matching profile and URL enqueues exactly one request; if a matching record already exists,
    /// nothing is enqueued. Snapshots without a match are filtered out.
    /// </summary>
    private IObservable<DownloadRecord> Download(string profileGuid, string link, string filePath)
    {
        return Observable.Defer(() =>
        {
            bool inited = false;
            return _downloadManager.DownloadsStream
                .Select(downloads =>
                {
                    DownloadRecord? download = downloads
                        .FirstOrDefault(d =>
                            d.ProfileGuid == profileGuid && d.RelativeUrl == link);
                    if (!inited && download == null)
                    {
                        inited = true;
                        var request = new DownloadRequest(profileGuid,
                            link,
                            string.Empty,
                            DownloadType.CustomPath,
                            IsHighPriorityDownload: true,
                            SaveToPath: filePath,
                            Tag: null);

                        _downloadManager.EnqueueDownload(request);
                    }

                    return download;
                }).WhereNotNull();
        }).DistinctUntilChanged();
    }

    /// <summary>
    /// SwitchMap drops delete events of the previous profile when the active profile changes, and a
    /// null profile yields no events. Concat issues the cancellation before the directory is
    /// deleted.
    /// </summary>
    private IObservable<Unit> CreateClearChatAttachmentsStream()
    {
        var deleteStream = _profileRegistry.GetActiveProfileStreamGuid()
            .SwitchMap(profileGuid =>
            {
                if (profileGuid == null)
                    return Observable.Empty<(string profileGuid, ChatId chatId)>();

                return _chatService.GetChatDeleteEventStream(profileGuid)
                    .Select(chatId => (profileGuid, chatId));
            });

        return deleteStream.SelectMany(profileAndChatId =>
        {
            (string profileGuid, ChatId chatId) = profileAndChatId;
            return CancelChatDownloads(profileGuid, chatId)
                .Concat(RemoveChatDownloads(profileGuid, chatId));
        });
    }

    private IObservable<Unit> CancelChatDownloads(string profileGuid, ChatId chatId)
    {
        // CancelDownloads receives the flattened Id collections of all tagged records for the
        // chat, taken from one snapshot.
        return GetOngoingChatDownloads(profileGuid, chatId)
            .Do(downloads => _downloadManager.CancelDownloads(downloads.SelectMany(d => d.Id)))
            .SelectUnit();
    }

    private IObservable<Unit> RemoveChatDownloads(string profileGuid, ChatId chatId)
    {
        return _pathProvider.GetChatAttachmentsDirAsync(profileGuid, chatId)
            .ToObservable()
            .Do(chatPath =>
            {
                // A failed delete, for example a missing directory, is only logged, so the
                // clean-up stream keeps running for later chats.
                try
                {
                    Directory.Delete(chatPath, recursive: true);
                }
                catch (Exception e)
                {
                    _logger.Error(e, "Failed to delete downloads {ChatDownloadsPath}", chatPath);
                }
            })
            .SelectUnit();
    }

    /// <summary>
    /// The tag lets TrackFile, StopDownload, GetErrorsStream and chat clean-up find this download.
    /// Errors, including a non-active profile, are logged and turned into a single Unit.
    /// </summary>
    public IObservable<Unit> StartDownload(string profileGuid, ChatId chatId, ChatMsgId msgId, string fileName, string link)
    {
        return GetExternalDownloadPath(profileGuid, chatId, msgId, fileName)
            .Do(localPath =>
            {
                var request = new DownloadRequest(profileGuid,
                    GetFileUrl(link),
                    string.Empty,
                    DownloadType.CustomPath,
                    IsHighPriorityDownload: true,
                    SaveToPath: localPath,
                    Tag: new ChatDownloadTag(profileGuid, chatId, msgId));

                _downloadManager.EnqueueDownload(request);
            })
            .SelectUnit()
            .OnErrorReturnItem(Unit.Default, err
                => _logger.Error(err, "Failed to start downloading"));
    }

    /// <summary>
    /// Reads one snapshot; when no record is tagged for the message, it just emits Unit.
    /// </summary>
    public IObservable<Unit> StopDownload(string profileGuid, ChatId chatId, ChatMsgId msgId)
    {
        return GetOngoingChatMsgDownloadStream(profileGuid, chatId, msgId)
            .Take(1)
            .Select(download =>
            {
                if (download != null)
                    _downloadManager.CancelDownloads(download.Id);

                return Unit.Default;
            });
    }

    public IObservable<Exception> GetErrorsStream(string profileGuid, ChatId chatId)
    {
        // Errors already present in the first snapshot are marked and ignored; only records that are
        // added to the change set afterward are reported, keyed by their first id.
        IObservable<Exception> downloadsErrors = _downloadManager.DownloadsStream
            .Select((downloads, index) => downloads
                .Where(d => BelongsToChat(d, profileGuid, chatId) && d.Error != null)
                .Select(d => (Record: d, Initial: index == 0)))
            .ToChangeSetStream(x => x.Record.Id[0])
            .WhereReasonsAre(DynamicData.ChangeReason.Add)
            .SelectMany(change => change
                .Where(a => !a.Current.Initial)
                .SelectNotNull(a => a.Current.Record.Error));

        // Upload errors are merged without a chat filter, so every subscriber sees failures of
        // uploads from any chat and profile.
        IObservable<Exception> uploadErrorsStream = _uploadStream
            .SelectNotNull(result => result.GetError());

        return Observable.Merge(downloadsErrors, uploadErrorsStream);

    }

    /// <summary>
    /// True only for records whose ChatDownloadTag matches both profile and chat; untagged preview
    /// downloads never match.
    /// </summary>
    private static bool BelongsToChat(DownloadRecord record, string profileGuid, ChatId chatId)
    {
        return record.Tag is ChatDownloadTag d && d.ProfileGuid == profileGuid && d.ChatId == chatId;
    }

    private static bool BelongsToChatMessage(DownloadRecord record, string profileGuid, ChatId chatId, ChatMsgId msgId)
    {
        return record.Tag is ChatDownloadTag d && d.ProfileGuid == profileGuid && d.ChatId == chatId && d.ChatMsgId == msgId;
    }

    /// <summary>
    /// Emits the first tagged record for the message, or null when there is none;
    /// DistinctUntilChanged drops equal consecutive values.
    /// </summary>
    private IObservable<DownloadRecord?> GetOngoingChatMsgDownloadStream(string profileGuid, ChatId chatId, ChatMsgId msgId)
    {
        return _downloadManager.DownloadsStream
            .Select(downloads => downloads
                .FirstOrDefault(d => BelongsToChatMessage(d, profileGuid, chatId, msgId)))
            .DistinctUntilChanged();
    }

    /// <summary>
    /// Take(1) makes this complete after one snapshot, which lets the Concat in chat clean-up move
    /// on to deletion.
    /// </summary>
    private IObservable<IEnumerable<DownloadRecord>> GetOngoingChatDownloads(string profileGuid, ChatId chatId)
    {
        return _downloadManager.DownloadsStream
            .Take(1)
            .Select(downloads => downloads
                .Where(d => BelongsToChat(d, profileGuid, chatId)));
    }

    /// <summary>
    /// Fire-and-forget: no result comes back here, and failures surface only through
    /// GetErrorsStream.
    /// </summary>
    public void Upload(string profileGuid, ChatId chatId, string filePath, bool isExternalProvider)
    {
        _uploadFileSubj.OnNext(new UploadRequest(profileGuid, chatId, filePath, isExternalProvider));
    }

    private record UploadRequest(string ProfileGuid, ChatId ChatId, string FilePath, bool IsExternalProvider);

    private record DownloadResult(string Path, DownloadStatus Status);

    private record ChatDownloadTag(string ProfileGuid, ChatId ChatId, ChatMsgId ChatMsgId);

    /// <summary>
    /// SelectMany lets several uploads run at the same time. Each request's outcome passes through
    /// ToResult, with the request itself as the success value.
    /// </summary>
    private IObservable<Result<UploadRequest>> CreateUploadStream()
    {
        return _uploadFileSubj.SelectMany(request =>
        {
            _logger.Debug("Start upload");
            return GetUploadLimits(request.ProfileGuid)
                .SwitchMap(limits =>
                {
                    bool isImage = IsImage(request.FilePath);
                    // The provider image limit applies only to images from an external provider.
                    // Example: limits (10 MB, 2 MB) and a 5 MB external image give maxSize 2 MB,
                    // so it is minified; the same image from a non-external source gets 10 MB and
                    // is uploaded as is.
                    long maxSize = request.IsExternalProvider & isImage
                        ? limits.MaxImageSizeExtProvider
                        : limits.MaxFileSize;
                    string originalFileName = Path.GetFileName(request.FilePath);
                    // A maxSize of 0 skips minification; Upload's size check then rejects any file
                    // larger than zero bytes.
                    if (isImage && maxSize != 0 && FileUtils.GetFileSize(request.FilePath) > maxSize)
                        return MinifyImageAndUpload(request.ProfileGuid, request.FilePath, originalFileName, request.ChatId, maxSize);

                    return Upload(request.ProfileGuid, request.FilePath, originalFileName, request.ChatId, maxSize);
                }).Select(_ => request)
                .ToResult();
        });
    }

    /// <summary>
    /// Reads the first system parameters of each connected session. A zero provider image limit
    /// falls back to the file limit: with 0 and 20,000,000, both limits become 20,000,000.
    /// </summary>
    private IObservable<UploadLimits> GetUploadLimits(string profileGuid)
    {
        return _myPhoneManager.ConnectedSessionOrErrorStream(profileGuid)
            .SwitchMap(session => session.State.SystemParametersStream.Take(1))
            .Select(sysParams =>
            {
                var MaxFileSize = (long)sysParams.MaxChatAttachmentFileSize;
                long MaxImageSizeExtProvider = sysParams.DefaultMaxImageSizeForProviders != 0
                    ? (long)sysParams.DefaultMaxImageSizeForProviders
                    : MaxFileSize;
                return new UploadLimits(MaxFileSize, MaxImageSizeExtProvider);
            });
    }

    private record UploadLimits(long MaxFileSize, long MaxImageSizeExtProvider);

    /// <summary>
    /// maxSize must be positive. The resized copy goes to the temporary file from
    /// FileUtils.WithTempFile and is uploaded under the original name. Work is subscribed on the
    /// single scheduler and results are observed on the main one.
    /// </summary>
    private IObservable<Unit> MinifyImageAndUpload(string profileGuid, string filePath, string originalFileName,
        ChatId chatId, long maxSize)
    {
        ArgumentOutOfRangeException.ThrowIfZero(maxSize);
        ArgumentOutOfRangeException.ThrowIfNegative(maxSize);

        return FileUtils.WithTempFile(tempFile =>
                {
                    // A false result means the image could not be shrunk under maxSize; the
                    // localized error carries the formatted limit.
                    if (!_imageResizer.MinifyImage(filePath, tempFile, maxSize))
                    {
                        throw new LocalizedException(
                            "t_FileSizeLimit/Text",
                            $"Failed to upload, file is too big - minification failed (maxSize={maxSize})",
                            FileUtils.FormatFileSize(maxSize));
                    }

                    return Upload(profileGuid, tempFile, originalFileName, chatId, maxSize);
                })
                .SubscribeOn(_schedulerProvider.Single)
                .ObserveOn(_schedulerProvider.Main);
    }

    /// <summary>
    /// Defer checks the file size at subscription time, not at call time. The chain then takes a
    /// connected session, asks the chat service for an upload link and uploads to the URL built
    /// from its second item.
    /// </summary>
    private IObservable<Unit> Upload(string profileGuid, string filePath, string originalFileName, ChatId chatId,
        long maxSize)
    {
        ArgumentOutOfRangeException.ThrowIfNegative(maxSize);

        return Observable.Defer(() =>
        {
            long fileSize = FileUtils.GetFileSize(filePath);
            if (FileUtils.GetFileSize(filePath) > maxSize)
            {
                throw new LocalizedException(
                    "t_FileSizeLimit/Text",
                    $"Failed to upload, file is too big ({fileSize}/{maxSize})",
                    FileUtils.FormatFileSize(
                        maxSize));
            }

            return _myPhoneManager.ConnectedSessionOrErrorStream(profileGuid)
                .SwitchMap(session =>
                {
                    return _chatService.GetUploadLink(profileGuid, chatId, originalFileName)
                        .SwitchMap(fileMsg =>
                        {
                            _logger.Debug("Got upload link");
                            // Progress is only logged; TakeLast(1) emits one Unit when the upload
                            // completes.
                            return session.UploadFile(GetUploadUrl(fileMsg.Item2), filePath)
                                .Do(
                                    progress => _logger.Verbose("Upload progress {UploadedBytes}/{TotalUploadSize}",
                                        progress.Downloaded, progress.Total),
                                    e => _logger.Error(e, "Upload failed"),
                                    () => _logger.Debug("Upload completed"))
                                .TakeLast(1)
                                .SelectUnit();
                        });
                });
        });
    }

    /// <summary>
    /// The comparison ignores case, so ".webp" matches ".WebP"; a path without an extension yields
    /// an empty extension and is not an image.
    /// </summary>
    private bool IsImage(string path)
    {
        string extension = Path.GetExtension(path);
        return _knownImageExtensions.Any(ext => ext.EqualsIngoreCase(extension));
    }

    private static string GetUploadUrl(string fileUrl)
    {
        return "/MyPhone/uploadChatFile/" + fileUrl;
    }

    private static string GetFileUrl(string fileUrl)
    {
        return "/MyPhone/downloadChatFile/" + fileUrl;
    }

    /// <summary>
    /// The preview URL is the file URL with ".preview" appended.
    /// </summary>
    private static string GetPreviewUrl(string fileUrl)
    {
        return "/MyPhone/downloadChatFile/" + fileUrl + ".preview";
    }

    /// <summary>
    /// Preview files use the internal attachment path, with ".preview.jpg" appended: "a.pdf"
    /// becomes "a.pdf.preview.jpg".
    /// </summary>
    private IObservable<string> GetInternalDownloadPath(string profileGuid, ChatId chatId, ChatMsgId msgId, string rawFileName)
    {
        string fileName = rawFileName + ".preview.jpg";

        return Observable.FromAsync(() => _pathProvider.GetChatAttachmentPathAsync(profileGuid, chatId, msgId, fileName));
    }

    /// <summary>
    /// Emits one path, and only for the active profile, built from its number and first domain; a
    /// failed path lookup rethrows its error to the subscriber.
    /// </summary>
    private IObservable<string> GetExternalDownloadPath(string profileGuid, ChatId chatId, ChatMsgId msgId, string fileName)
    {
        return _profileRegistry.GetActiveProfileStream().Take(1)
            .Select(p =>
            {
                if (p == null || p.GUID != profileGuid)
                    throw new Exception("No active profile");

                OperationResult<string> path = _pathProvider.GetChatDownloadsPath(p.Number, p.Domains[0], chatId, msgId, fileName);
                if (path.IsFailure())
                    throw path.Error;

                return path.Value;
            });
    }
}
