/*
 * Every call carries a sessionId and an IScheduler and returns an observable. Request sends one
 * GenericMessage and observes a GenericMessage.
 */
using System;
using System.Reactive.Concurrency;
using MyPhone.Notifications;
using _talraNo.Data.Network.Http;

namespace _talraNo.Data.Network.MyPhone
{
    public interface IMyPhoneHttpClient : IDisposable
    {
        MyPhoneHttpClientSettings Settings { get; set; }
        IObservable<DownloadProgress> Upload(Uri url, string filePath, string sessionId, IScheduler scheduler);
        IObservable<DownloadProgress> Download(Request request, string outFile, string sessionId, IScheduler scheduler);
        IObservable<GenericMessage> Request(Uri url, string sessionId, GenericMessage message, IScheduler scheduler);

        /// <summary>
        /// Opens a channel that streams IChannelEvent values, given a pass and a timeout for each
        /// stream read.
        /// </summary>
        IObservable<IChannelEvent> CreateChannel(Uri url, string sessionId, string pass, TimeSpan streamReadTimeout,
            IScheduler scheduler);
    }
}
