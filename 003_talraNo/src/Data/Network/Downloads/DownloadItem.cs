/*
 * Downloads one remote file for a profile and reports its state through a status callback and a
 * progress stream. Start builds one reactive chain: it sets the status to Downloading, waits for a
 * connected session to resolve the URL and optional auth, downloads into a temporary file while
 * publishing progress, then copies that file into the target folder and marks the item Finished. A
 * failure at any step is logged, stored in Error and turned into the Error status on the main
 * scheduler. Reset drops the running chain so Start can run again, and Dispose cancels anything
 * unfinished. Several request ids can share one item through Attach.
 */
using System.Collections.Immutable;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using _talraNo.Data.Network.Http;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Network.MyPhone.Authentication;
using _talraNo.Data.Util;
using _talraNo.Data.Util.DebugTools;
using _talraNo.Data.Util.Wrappers;
using ReactiveUI;
using Windows.Storage;

namespace _talraNo.Data.Network.Downloads;

internal sealed class DownloadItem : IDisposable
{
    private readonly IMyPhoneHttpClient _myPhoneHttpClient;
    private readonly IAsserts _asserts;
    private readonly Serilog.ILogger _log;
    private readonly Action<DownloadItem> _onStatusChange;
    private readonly IMyPhoneManager _myPhoneManager;
    private readonly ISchedulerProvider _schedulerProvider;
    private readonly ITokenService _tokenService;
    private readonly string _localPath;

    /// <summary>
    /// Holds the chain started by Start; clearing it in Reset disposes the running download but
    /// keeps the container usable for a later Start.
    /// </summary>
    private readonly CompositeDisposable _subscription = [];

    public DateTime Scheduled { get; } = DateTime.Now;
    private readonly InstanceCounter<DownloadItem> _instanceCounter = new();

    private readonly StorageFolder _storageFolder;
    private readonly string _fileName;
    private readonly DownloadSecureType _withAuth;
    private readonly RelativeEndpointType _relativeEndpoint;

    /// <summary>
    /// Seeded with null, so subscribers that arrive before any bytes are received see null first
    /// and later subscribers get the latest progress.
    /// </summary>
    private readonly BehaviorSubject<DownloadProgress?> _progressStream = new(null);
    public IObservable<DownloadProgress?> ProgressStream => _progressStream;

    private bool _started;
    private bool _disposed;
    /// <summary>
    /// Starts with the constructor's id; Attach appends more ids without checking for duplicates.
    /// </summary>
    private readonly List<int> _ids = [];
    private DownloadStatus _status;

    public DownloadItem(
        IMyPhoneManager myPhoneManager,
        IAsserts asserts,
        ILoggerFactory loggerFactory,
        ITokenService tokenService,
        IMyPhoneHttpClient myPhoneHttpClient,
        ISchedulerProvider schedulerProvider,
        Action<DownloadItem> onStatusChange,
        int id,
        string profileGuid,
        string relativeUrl,
        StorageFolder folder,
        string fileName,
        DownloadSecureType withAuth,
        RelativeEndpointType relativeEndpoint, 
        object? tag)
    {
        _myPhoneManager = myPhoneManager;
        _myPhoneHttpClient = myPhoneHttpClient;
        _asserts = asserts;
        _onStatusChange = onStatusChange;
        _schedulerProvider = schedulerProvider;
        _log = loggerFactory.GetForInstance<DownloadItem>(_instanceCounter);
        _localPath = Path.Combine(folder.Path, fileName);
        _storageFolder = folder;
        _fileName = fileName;
        _withAuth = withAuth;
        _relativeEndpoint = relativeEndpoint;
        
        _tokenService = tokenService;
        _ids.Add(id);
        ProfileGuid = profileGuid;
        RelativeUrl = relativeUrl;
        Tag = tag;
    }

    public ReadOnlyList<int> Id => _ids.ToReadOnlyList();

    public DateTime? Finished { get; private set; }

    public string ProfileGuid { get; }
    public string RelativeUrl { get; }
    public StorageFile? LocalFile { get; private set; }

    public Exception? Error { get; private set; }

    public object? Tag { get; }

    public void Attach(int id) => _ids.Add(id);

    public DownloadStatus Status
    {
        get => _status;
        // Must run on the main thread. Equal values are ignored, so the callback fires only on a
        // real change. Any status other than Scheduled or Downloading stamps Finished; for
        // example, Downloading to Cancelled sets Finished to now and then notifies.
        private set
        {
            _asserts.AssertMainThread();

            if (_status == value) return;

            _status = value;
            if (value is not DownloadStatus.Scheduled and not DownloadStatus.Downloading)
            {
                Finished = DateTime.Now;
            }

            _onStatusChange(this);
        }
    }

    public void Start()
    {
        // A second Start while a download is running, or any Start after Dispose, does nothing;
        // Reset clears _started to allow a restart.
        if (_started || _disposed) return;

        _started = true;
        _log.Verbose("Download started [{DownloadUrl} => {DownloadPath}", RelativeUrl, _localPath);
        // Concat runs these steps in order, so the copy starts only after the download completes.
        // Errors from either step are handled after ObserveOn because the Status setter asserts
        // the main thread.
        RxExtensions.EmptyFromAction(() => { Status = DownloadStatus.Downloading; })
            .Concat(FileUtils.WithTempStorageFile(tempFile => DownloadReportingProgress(tempFile)
                .Concat(MoveTempFile(tempFile, _localPath))
                .ToOperationResult(), null)
                .ObserveOn(_schedulerProvider.Main)
                .Do(result => result.OnFailure(error =>
                {
                    _log.Error(error, "Download failed [{DownloadUrl} => {DownloadPath}", RelativeUrl, _localPath);
                    Error = error;
                    Status = DownloadStatus.Error;
                }))
                .SelectUnit())
            .Subscribe()
            .DisposeWith(_subscription);
    }

    public void Reset(bool cancel)
    {

        _log.Debug("Reset - cancel={DownloadRecordCancel}", cancel);
        if (cancel)
        {
            // The status is set before Finished is cleared below, because the setter stamps
            // Finished for Cancelled. Without this order a cancelled item would keep a Finished
            // time after the reset.
            Status = DownloadStatus.Cancelled;
        }
        else
        {
            Status = DownloadStatus.Scheduled;
        }

        _started = false;
        // Clearing disposes the running chain, so a later failure can no longer overwrite Error or
        // Status.
        _subscription.Clear();
        Finished = null;
        Error = null;
    }

    public void Dispose()
    {
        _log.Debug("Dispose");
        // Disposed first so the running chain cannot change the status afterwards. Because the
        // Status setter asserts the main thread, Dispose is expected to run there.
        _subscription.Dispose();
        _disposed = true;
        _instanceCounter.Dispose();

        // Finished and Error items keep their outcome; Scheduled and Downloading become Cancelled,
        // and an already Cancelled item triggers no callback.
        if (Status is not DownloadStatus.Finished and not DownloadStatus.Error)
        {
            Status = DownloadStatus.Cancelled;
        }
    }

    private IObservable<Unit> DownloadReportingProgress(StorageFile tempFile)
    {
        _asserts.AssertMainThread();
        // A token header is fetched only for TokenHeader downloads; every other mode sends no
        // headers.
        return GetMyPhoneEndpointData().SwitchMap(endpoint =>
            (_withAuth == DownloadSecureType.TokenHeader
                ? _tokenService
                    .LoadOrFetchAndSaveAccessToken(ProfileGuid, endpoint.Domain)
                    .Select(token => token.GetAuthHeader())
                : Observable.Return(Request.NoHeaders))
            .Select(headers => new Request(endpoint.Url, Request.HttpMethod.Get, headers, null, false))
            .ObserveOn(_schedulerProvider.Main)
            .SwitchMap(request =>
            {
                _asserts.AssertMainThread();

                return _myPhoneHttpClient
                    .Download(request, tempFile.Path, endpoint.SessionId ?? string.Empty, _schedulerProvider.Main)
                    .Do(progress =>
                    {
                        _log.Verbose(
                            "Download progress {DownloadedBytes}/{DownloadTotalBytes} [{DownloadUrl} => {DownloadPath}",
                            progress.Downloaded, progress.Total, RelativeUrl, _localPath);
                        _asserts.AssertMainThread();
                        _progressStream.OnNext(progress);
                    })
                    .IgnoreElements()
                    .Select(_ => Unit.Default);
            })
            .OnErrorFetchNewTokenAndTryAgain(
                _withAuth == DownloadSecureType.TokenHeader,
                ProfileGuid,
                endpoint.Domain,
                _tokenService
            ));
    }

    private IObservable<Unit> MoveTempFile(StorageFile tempFile, string destinationPath)
    {
        _asserts.AssertMainThread();
        // Copying with ReplaceExisting overwrites any file of the same name in the target folder.
        // An exception from the copy ends the sequence with an error, which the chain in Start
        // turns into the Error status.
        return Observable.Create<Unit>(async (observer, token) =>
        {
            _asserts.AssertMainThread();
            var finalFile = await tempFile.CopyAsync(
                _storageFolder,
                _fileName,
                NameCollisionOption.ReplaceExisting
            );
            LocalFile = finalFile;
            Status = DownloadStatus.Finished;
            _log.Verbose("Download finished [{DownloadUrl} => {DownloadPath}", RelativeUrl, _localPath);
        });
    }
    
    private IObservable<Endpoint> GetMyPhoneEndpointData()
    {
        // Waits for the first non-null connected session of this profile. Take(1) ensures that a
        // later reconnect does not start the download again.
        return _myPhoneManager
            .ConnectedSessionOrNullStream(ProfileGuid)
            .WhereNotNull()
            .Take(1)
            .Select(
                session => new Endpoint(
                    session.CreateAbsoluteUri(RelativeUrl, _relativeEndpoint),
                    session.GetCurrentDomain(),
                    _withAuth != DownloadSecureType.No
                        ? session.AuthData.SessionId
                        : null
                )
            )
            .ObserveOn(_schedulerProvider.Main);
    }
    
    private sealed record Endpoint(Uri Url, Uri Domain, string? SessionId);
}
