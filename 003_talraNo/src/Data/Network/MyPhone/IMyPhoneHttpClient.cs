/*
 * Declares session-bound HTTP calls: uploads and downloads report DownloadProgress, Request sends
 * a GenericMessage, and CreateChannel streams channel events with a read timeout. The sessionId is
 * optional only for Download.
 */
using _talraNo.Data.Network.Http;
using MyPhone.Notifications;
using System.Reactive.Concurrency;

namespace _talraNo.Data.Network.MyPhone;

public interface IMyPhoneHttpClient
{
    IObservable<DownloadProgress> Upload(string url, string filePath, string sessionId, IScheduler? scheduler = null);
    IObservable<DownloadProgress> Download(Request request, Windows.Storage.StorageFile outFile, string? sessionId = null);
    IObservable<GenericMessage> Request(string url, string sessionId, GenericMessage message);
    IObservable<IChannelEvent> CreateChannel(string url, string sessionId, string pass,  TimeSpan streamReadTimeout);
}
