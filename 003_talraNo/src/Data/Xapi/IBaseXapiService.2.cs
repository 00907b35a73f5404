using System;
using System.Reactive;
using System.Text.Json.Serialization.Metadata;
using _talraNo.Data.Network.Http;
using System.Reactive.Concurrency;

namespace _talraNo.Data.Xapi
{
    /// <summary>
    /// Endpoint paths are relative; the constant is the common path prefix for requests.
    /// </summary>
    public interface IBaseXapiService
    {
        const string BaseXapiPath = "xapi/v1/";
        IObservable<T> RequestEndPoint<T>(string endpoint, string profileGuid, JsonTypeInfo<T> jsonMetadata) where T : class;
        IObservable<T> RequestEndPointPost<T>(string endpoint, string profileGuid, IPayload payload, JsonTypeInfo<T> jsonMetadata) where T : class;
        IObservable<Unit> RequestEndPointDelete(string endpoint, string profileGuid);
        /// <summary>
        /// The scheduler is optional and may be null.
        /// </summary>
        IObservable<Network.Http.DownloadProgress> UploadFile(string endpoint, string profileGuid, string filePath, string fileName, IScheduler? scheduler = null);
    }
}
