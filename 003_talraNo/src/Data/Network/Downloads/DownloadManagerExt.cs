/*
 * Adds extension methods that sort download statuses into pending (Idle, Waiting) and completed
 * (Completed, Failed, Cancelled). Any other status returns false from both.
 */
using _talraNo.Data.Contacts;
using _talraNo.Data.Profiles;
using _talraNo.Data.Settings;
using _talraNo.Data.Util;
using _talraNo.Platform;
using _talraNo.Platform.Enums;
using _talraNo.Platform.Util;

using Serilog;

using System.Reactive;
using System.Reactive.Linq;
using System.Security;
using System.Transactions;

namespace _talraNo.Data.Network.Downloads;
public static class DownloadManagerExt
{
	
	public static bool IsPending(this DownloadStatus Status)
	{
		return Status is DownloadStatus.Idle or DownloadStatus.Waiting;
	}

	public static bool IsCompleted(this DownloadStatus status)
	{
		// Failed and Cancelled also count here, so this means the download has ended, whatever the
		// outcome.
		return status is DownloadStatus.Completed
			or DownloadStatus.Failed
			or DownloadStatus.Cancelled;
	}
}
