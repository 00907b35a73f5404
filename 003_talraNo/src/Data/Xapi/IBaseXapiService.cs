/*
 * Base for xapi calls per profile: typed GET and POST using System.Text.Json metadata, DELETE, and
 * file upload with progress.
 */
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using _talraNo.Data.Network.Http;
using System.Text.Json.Serialization.Metadata;
using _talraNo.Data.Util.Wrappers;

namespace _talraNo.Data.Xapi;

public interface IBaseXapiService
{
    public const string BaseXapiPath = "xapi/v1/";

    /// <summary>
    /// JsonTypeInfo supplies source-generated metadata, so deserialization needs no reflection; T
    /// must be a class.
    /// </summary>
    IObservable<T> RequestEndPoint<T>(string endpoint, string profileGuid, 
        JsonTypeInfo<T> jsonMetadata) where T : class;

    IObservable<T> RequestEndPointPost<T>(string endpoint, string profileGuid, 
        IPayload payload, JsonTypeInfo<T> jsonMetadata) where T : class;
    
    IObservable<Unit> RequestEndPointDelete(string endpoint, string profileGuid);

    /// <summary>
    /// scheduler is optional and defaults to null.
    /// </summary>
    IObservable<DownloadProgress> UploadFile(string endpoint, string profileGuid, 
        string filePath, string fileName, IScheduler? scheduler = null);
}
