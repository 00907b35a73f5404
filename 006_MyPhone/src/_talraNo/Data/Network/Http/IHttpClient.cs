/*
 * Each transfer takes an IScheduler and returns an observable. Download writes to outFilePath, and
 * both upload forms report DownloadProgress. Settings can be reassigned, and the client is
 * disposable.
 */
using System;
using System.Reactive.Concurrency;

namespace _talraNo.Data.Network.Http
{
    public interface IHttpClient : IDisposable
    {
        HttpClientSettings Settings { get; set; }
        IObservable<IResponse> PerformRequest(Request request, IScheduler scheduler);
        IObservable<DownloadProgress> Download(Request request, string outFilePath, IScheduler scheduler);
        IObservable<DownloadProgress> Upload(Request request, IScheduler scheduler);
        IObservable<DownloadProgress> UploadFromFile(Request request, string fileName, IScheduler scheduler);
    }
}
