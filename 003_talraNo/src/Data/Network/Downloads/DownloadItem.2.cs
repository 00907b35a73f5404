/*
 * Runs one file download as a Reactive pipeline. It marks the item Downloading, waits for the
 * first connected session of its profile, and downloads the URL into a temporary file while
 * publishing progress. It then copies that file into the target folder and marks it Finished,
 * while failures are logged, stored in Error and turn the status to Error. Status changes must
 * happen on the main thread and are reported through the callback passed in. Start, Reset and
 * Dispose share _subscription and the _started and _disposed flags: Reset lets Start run again,
 * while after Dispose, Start does nothing.
 */
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using _talraNo.Data.Network.Http;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Util;
using _talraNo.Data.Util.DebugTools;
using _talraNo.Data.Util.Wrappers;
using ReactiveUI;
using Serilog;
using Windows.Storage;

namespace _talraNo.Data.Network.Downloads;

internal class DownloadItem : IDisposable
{
	private readonly IMyPhoneManager _myPhoneManager;
	private readonly IMyPhoneHttpClient _myPhoneHttpClient;
	private readonly IAsserts _asserts;
	private readonly ILogger _log;
	private readonly Action<DownloadItem> _onStatusChange;
	private readonly ISchedulerProvider _schedulerProvider;
	private readonly CompositeDisposable _subscription = new CompositeDisposable();
	private readonly InstanceCounter<DownloadItem> _instanceCounter = new();
	private readonly string _localPath;
	private readonly StorageFolder _storageFolder;
	private readonly string _fileName;
	private readonly bool _withAuth;

	/// <summary>
	/// Starts at null so subscribers see no progress before the first report, and a late subscriber
	/// immediately gets the latest value.
	/// </summary>
	private readonly
		BehaviorSubject<DownloadProgress?>
		_progressStream =
			new BehaviorSubject<DownloadProgress?>(null);
	public IObservable<DownloadProgress?> ProgressStream => _progressStream;

	/// <summary>
	/// Several ids can share one download: the constructor adds the first, Attach adds more, and
	/// duplicates are not filtered.
	/// </summary>
	private readonly List<int> _ids = new();
	private bool _started;
	private bool _disposed;
	public DateTime Scheduled { get; } = System.DateTime.Now;

	public DownloadItem(
		IMyPhoneManager myPhoneManager,
		IAsserts asserts,
		ILoggerFactory loggerFactory,
		IMyPhoneHttpClient myPhoneHttpClient,
		ISchedulerProvider schedulerProvider,
		Action<DownloadItem> onStatusChange,
		int id,
		string profileGuid,
		string relativeUrl,
		StorageFolder folder,
		string fileName,
		bool withAuth,
		object tag)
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
	public object Tag { get; }
	public void Attach(int id) => _ids.Add(id);
	
	private DownloadStatus _status;
	public DownloadStatus Status
	{
		get => _status;
		private set
		{
			_asserts.AssertMainThread();
			// Setting the current status again neither restamps Finished nor runs the callback.
			if (_status == value) return;
			_status = value;
			// Every status other than Scheduled or Downloading counts as an end and stamps
			// Finished before the callback runs.
			if (value != DownloadStatus.Scheduled && value != DownloadStatus.Downloading)
			{
				Finished = DateTime.Now;
			}
			_onStatusChange(this);
		}
	}

	public void Start()
	{
		// After Reset clears _started, the download can be started again; after Dispose it cannot.
		if (_started || _disposed) return;
		_started = true;
		
		_log.Verbose("Download started [{DownloadUrl} => {DownloadPath}", RelativeUrl, _localPath);
		
		// Concat sets Downloading first, before waiting for a session, so the status changes even
		// while no session is connected.
		Observable.Concat(
				RxExtensions.EmptyFromAction(() => Status = DownloadStatus.Downloading),
				GetMyPhoneEndpointData().SwitchMap(endpoint =>
					Observable.Concat(
							RxExtensions.EmptyFromAction<OperationResult<DownloadProgress>>(() => { }),
							FileUtils.WithTempStorageFile(tempFile => 
									OperationResultRxExtensions.ToOperationResult(
										Observable.Concat(
											DownloadReportingProgress(endpoint.Url, tempFile, endpoint.SessionId), 
											MoveTempFile(tempFile, _localPath)
										)
									)
								)
							)
						.ObserveOn(_schedulerProvider.Main)
						.Do(result =>
						{
							result.OnFailure(error =>
							{
								_log.Error(error, "Download failed [{DownloadUrl} => {DownloadPath}", RelativeUrl, _localPath);
								Error = error;
								Status = DownloadStatus.Error;
							});
						})
						.SelectUnit())
			)
			.Subscribe()
			.DisposeWith(_subscription);
	}

	public void Reset(bool cancel)
	{
		_log.Debug("Reset - cancel={DownloadRecordCancel}", cancel);
		
		// The callback runs inside this setter and still sees the old Error and a fresh Finished
		// stamp; both are cleared only afterwards, so Reset(true) leaves Finished null.
		if (cancel) Status = DownloadStatus.Cancelled;
		else Status = DownloadStatus.Scheduled;
		
		_started = false;
		// Clear disposes the running pipeline but keeps the container usable for a later Start,
		// unlike Dispose.
		_subscription.Clear();
		Finished = null;
		Error = null;
	}

	private IObservable<Unit> DownloadReportingProgress(
		string absoluteUrl,
		StorageFile tempFile,
		string? sessionId = null
	)
	{
		_asserts.AssertMainThread();
		var request = new Request(absoluteUrl, Request.HttpMethod.Get, Request.NoHeaders);
		return _myPhoneHttpClient
			.Download(request, tempFile, _withAuth ? sessionId : null)
			.Do(progress =>
			{
				_log.Verbose(
					"Download progress {DownloadedBytes}/{DownloadTotalBytes} [{DownloadUrl} => {DownloadPath}",
					progress.Downloaded,
					progress.Total,
					RelativeUrl, _localPath);
				_asserts.AssertMainThread();
				_progressStream.OnNext(progress);
			})
			.IgnoreElements()
			.Select(_ => Unit.Default);
	}

	private IObservable<Unit> MoveTempFile(StorageFile tempFile, string destinationPath)
	{
		_asserts.AssertMainThread();
		return Observable.Create<Unit>(async (observer, token) =>
		{
			_asserts.AssertMainThread();
			
			// ReplaceExisting overwrites any file with the same name already in the target folder.
			LocalFile = await tempFile.CopyAsync(_storageFolder, _fileName, NameCollisionOption.ReplaceExisting);
			
			Status = DownloadStatus.Finished;
			
			_log.Verbose("Download finished [{DownloadUrl} => {DownloadPath}", RelativeUrl, _localPath);
		});
	}

	private IObservable<(string Url, string SessionId)> GetMyPhoneEndpointData() =>
		_myPhoneManager.ConnectedSessionOrNullStream(ProfileGuid)
			.WhereNotNull()
			.Take(1)
			.Select(session => (Url: session.CreateAbsoluteUrl(RelativeUrl), SessionId: session.AuthData.SessionId));

	public void Dispose()
	{
		_log.Debug("Dispose");
		_subscription.Dispose();
		_disposed = true;
		_instanceCounter.Dispose();
		// An unfinished download ends as Cancelled, which runs the callback; because the Status
		// setter asserts the main thread, Dispose must also run there.
		if (Status != DownloadStatus.Finished && Status != DownloadStatus.Error)
		{
			Status = DownloadStatus.Cancelled;
		}
	}
}
