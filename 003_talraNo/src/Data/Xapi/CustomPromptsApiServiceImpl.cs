using _talraNo.Data.Network.Http;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reactive;
using System.Reactive.Linq;
using System.Text.Json;
using _talraNo.Data.Util;

namespace _talraNo.Data.Xapi;

public class CustomPromptsApiServiceImpl : ICustomPromptsApiService
{
    /// <summary>
    /// No trailing slash, so Path.Combine inserts a separator before the action name.
    /// </summary>
    private const string CustomPromptsEndPoint = "xapi/v1/CustomPrompts";
    private const string MakeCallForCustomPrompt = "Pbx.MakeCallRecordCustomPrompt";
    private IBaseXapiService _baseXapiService;

    public CustomPromptsApiServiceImpl(IBaseXapiService _baseXapiService)
    {
        this._baseXapiService = _baseXapiService;
    }

    public IObservable<IEnumerable<XapiCustomPromptModel>> GetCustomPrompts(string profileGuid)
    {
        return _baseXapiService.RequestEndPoint(
            CustomPromptsEndPoint,
            profileGuid,
            XapiJsonContext.Default.XapiValueModelIEnumerableXapiCustomPromptModel)
            .Select(response => response.Value);
    }

    public IObservable<Unit> DeleteCustomPrompt(string profileGuid, string fileName)
    {
        // Single quotes are doubled for the OData string key, then the whole name is URL-escaped.
        // For example, it's.wav becomes it''s.wav and then it%27%27s.wav. A null name yields an
        // empty key.
        var escapedName = Uri.EscapeDataString((fileName ?? string.Empty).Replace("'", "''"));
        // Path.Combine uses the platform separator only when needed; the base already ends in "/",
        // so none is added.
        var endPoint = Path.Combine("xapi/v1/", $"CustomPrompts('{escapedName}')");
        return _baseXapiService.RequestEndPointDelete(endPoint, profileGuid);
    }

    public IObservable<string> PromptCall(string profileGuid, string ext, string fileName)
    {
        // The property names are sent exactly as written, "Extension" and "fileName", so their
        // casing matters to the server.
        var payload = new IPayload.JsonData(JsonSerializer.Serialize(new { Extension = ext, fileName = fileName }));
        return _baseXapiService
            .RequestEndPointPost(Path.Combine(CustomPromptsEndPoint, MakeCallForCustomPrompt), profileGuid, payload, XapiJsonContext.Default.XapiValueModelString)
            .Select(response => response.Value);
    }

    /// <summary>
    /// A 415 status from the server becomes a localized message about the audio format; every other
    /// error passes through unchanged.
    /// </summary>
    public IObservable<DownloadProgress> UploadCustomPrompts(string profileGuid, string filePath, string fileName)
    {
        return _baseXapiService
            .UploadFile(CustomPromptsEndPoint, profileGuid, filePath, fileName, null)
            .Catch<DownloadProgress, Exception>(exception =>
            {
                if (exception is HttpException httpException)
                {
                    switch (httpException.Code)
                    {
                        case 415:
                            throw new LocalizedException(
                                "t_SIP_415_UnsupportedMediaType/Text",
                                "Incorrect audio format. Convert this file and try again",
                                httpException);
                    }
                }
                // Rethrowing the caught exception object keeps it as the observable's error.
                throw exception;
            });
    }
}
