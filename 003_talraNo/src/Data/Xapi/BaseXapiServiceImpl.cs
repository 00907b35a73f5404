using _talraNo.Data.Network.Http;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Network.MyPhone.Authentication;
using _talraNo.Data.Util;
using System;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace _talraNo.Data.Xapi;

public class BaseXapiServiceImpl : IBaseXapiService
{
    private readonly IHttpClient _httpClient;
    private readonly IMyPhoneManager _myPhoneManager;
    private readonly ITokenService _tokenService;
    private readonly ISchedulerProvider _schedulerProvider;

    public BaseXapiServiceImpl(IHttpClient _httpClient, IMyPhoneManager _myPhoneManager, ITokenService _tokenService, ISchedulerProvider _schedulerProvider)
    {
        this._httpClient = _httpClient;
        this._myPhoneManager = _myPhoneManager;
        this._tokenService = _tokenService;
        this._schedulerProvider = _schedulerProvider;
    }

    public IObservable<DownloadProgress> UploadFile(string endpoint, string profileGuid, string filePath, string fileName, IScheduler? scheduler)
    {
        // Each call resolves the connected session's server, then a token, then sends. SwitchMap
        // drops an in-flight upload if the server address changes.
        return GetServerUrlOrErrorStream(profileGuid).SwitchMap(serverUri =>
            _tokenService.LoadOrFetchAndSaveAccessToken(profileGuid, serverUri)
                .Select(token => CreateUploadXapiRequest(serverUri, token, endpoint, filePath))
                .SwitchMap(uploadRequest => _httpClient.UploadFromFile(uploadRequest, fileName, scheduler))
                .OnErrorFetchNewTokenAndTryAgain(true, profileGuid, serverUri, _tokenService));
    }

    /// <summary>
    /// The result carries no body; only success or failure is reported.
    /// </summary>
    public IObservable<Unit> RequestEndPointDelete(string endpoint, string profileGuid)
    {
        return GetServerUrlOrErrorStream(profileGuid).SwitchMap(serverUri =>
            _tokenService.LoadOrFetchAndSaveAccessToken(profileGuid, serverUri)
                .SwitchMap(accessToken => XapiRequest(CreateBaseXapiDeleteRequest(serverUri, accessToken, endpoint)))
                .OnErrorFetchNewTokenAndTryAgain(true, profileGuid, serverUri, _tokenService));
    }

    public IObservable<T> RequestEndPointPost<T>(
        string endpoint,
        string profileGuid,
        IPayload payload,
        JsonTypeInfo<T> jsonMetadata) where T : class
    {
        return GetServerUrlOrErrorStream(profileGuid).SwitchMap(serverUri =>
                _tokenService.LoadOrFetchAndSaveAccessToken(profileGuid, serverUri)
                    .SwitchMap(accessToken => XapiRequest(CreateBaseXapiPostRequest(serverUri, accessToken, endpoint, payload), jsonMetadata))
                    .OnErrorFetchNewTokenAndTryAgain(true, profileGuid, serverUri, _tokenService));
    }

    private IObservable<Uri> GetServerUrlOrErrorStream(string profileGuid)
    {
        // Errors when no connected session exists for the profile.
        return _myPhoneManager.ConnectedSessionOrErrorStream(profileGuid)
            .Select(session => new Uri(session.ServerUri.GetLeftPart(UriPartial.Authority)));
    }

    private IObservable<T> XapiRequest<T>(Request request, JsonTypeInfo<T> jsonMetadata) where T : class
    {
        // Responses are delivered on the main scheduler, so callers may update UI directly.
        return _httpClient.PerformRequest(request, _schedulerProvider.Main)
            .Select(_response =>
            {
                // Other response kinds, such as streamed ones, are not handled here and raise an
                // error.
                if (_response is not Response response)
                {
                    throw new Exception("Unexpected response type");
                }

                // The content stream is disposed after deserialization, so the model must not
                // refer to it afterwards.
                using var content = response.GetContent();
                var deserialized = JsonSerializer.Deserialize(content, jsonMetadata);
                // A JSON "null" body is treated as a failure rather than passed on.
                if (deserialized == null)
                {
                    throw new Exception("failed to deserialize the response");
                }
                return deserialized;
            });
    }

    private IObservable<Unit> XapiRequest(Request request)
    {
        var r = _httpClient.PerformRequest(request, _schedulerProvider.Main);
        return r.SelectUnit();
    }

    public IObservable<T> RequestEndPoint<T>(string endpoint, string profileGuid, JsonTypeInfo<T> jsonMetadata) where T : class
    {
        return GetServerUrlOrErrorStream(profileGuid).SwitchMap(serverUri =>
            _tokenService.LoadOrFetchAndSaveAccessToken(profileGuid, serverUri)
                .SwitchMap(accessToken => XapiRequest(CreateBaseXapiGetRequest(serverUri, accessToken, endpoint), jsonMetadata))
                .OnErrorFetchNewTokenAndTryAgain(true, profileGuid, serverUri, _tokenService));
    }

    private static Request CreateBaseXapiGetRequest(Uri baseUrl, AccessToken accessToken, string xapiEndpoint)
    {
        return new Request(
            GetServerMethodUri(baseUrl, xapiEndpoint),
            Request.HttpMethod.Get,
            accessToken.GetAuthHeader());
    }

    /// <summary>
    /// Relative resolution: an endpoint that starts with "/" or is absolute replaces the base path.
    /// Endpoints here have no leading slash.
    /// </summary>
    private static Uri GetServerMethodUri(Uri baseUrl, string endpoint)
    {
        return new Uri(baseUrl, endpoint);
    }

    /// <summary>
    /// The file is sent as the POST body from disk, streaming from filePath.
    /// </summary>
    private static Request CreateUploadXapiRequest(Uri baseUrl, AccessToken accessToken, string xapiEndpoint, string filePath)
    {
        return new Request(
                GetServerMethodUri(baseUrl, xapiEndpoint),
                Request.HttpMethod.Post,
                accessToken.GetAuthHeader(),
                new IPayload.FileData(filePath));
    }

    private static Request CreateBaseXapiPostRequest(Uri baseUrl, AccessToken accessToken, string xapiEndpoint, IPayload payload)
    {
        return new Request(
                GetServerMethodUri(baseUrl, xapiEndpoint),
                Request.HttpMethod.Post,
                accessToken.GetAuthHeader(),
                payload);
    }

    private static Request CreateBaseXapiDeleteRequest(Uri baseUrl, AccessToken accessToken, string xapiEndpoint)
    {
        return new Request(
                GetServerMethodUri(baseUrl, xapiEndpoint),
                Request.HttpMethod.Delete,
                accessToken.GetAuthHeader());
    }
}
