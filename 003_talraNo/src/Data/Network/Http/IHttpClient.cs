/*
 * Declares the HTTP transport: a request can be awaited as a Task with a CancellationToken or
 * observed as a stream, and downloads and uploads report DownloadProgress.
 */
using System.Reactive.Concurrency;
using System.Threading;

namespace _talraNo.Data.Network.Http;

public interface IHttpClient
{
    Task<IResponse> PerformTaskRequestAsync(Request request, CancellationToken token);
    IObservable<IResponse> PerformRequest(Request request);
    IObservable<DownloadProgress> Download(Request request, Windows.Storage.StorageFile outFile);
    IObservable<DownloadProgress> Upload(Request request, IScheduler scheduler);
}
