/*
 * Download queue: EnqueueDownload returns an int record id, the same kind of id CancelDownloads
 * takes. Separate streams report the records and the failed ones.
 */
namespace _talraNo.Data.Network.Downloads;

using System;
using System.Collections.Generic;
using _talraNo.Data.Network.Http;
using _talraNo.Data.Util;

public interface IDownloadManager
{
    int EnqueueDownload(DownloadRequest downloadRequest);
    IObservable<string> GetDownloaded(DownloadRequest downloadRequest);
    IObservable<ReadOnlyList<DownloadRecord>> DownloadsStream { get; }
    IObservable<DownloadRecord> FailedDownloadStream { get; }
    void CancelDownloads(IEnumerable<int> recordIds);
    /// <summary>
    /// Progress is nullable and keyed by profile and relative URL rather than by record id.
    /// </summary>
    IObservable<DownloadProgress?> GetProgress(string profileGuid, string relativeUrl);
    IObservable<string> DownloadAndFetchFilePath(DownloadRequest downloadRequest);
}
