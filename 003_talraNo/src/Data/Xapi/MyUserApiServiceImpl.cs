using _talraNo.Data.Network.Http;
using _talraNo.Data.Util;
using System;
using System.IO;
using System.Reactive;
using System.Reactive.Linq;

namespace _talraNo.Data.Xapi;

public class MyUserApiServiceImpl : IMyUserApiService
{
    /// <summary>
    /// The parentheses are part of the function-call endpoint name.
    /// </summary>
    private const string GenerateProvLink = "Pbx.GenerateProvLink()";
    private const string UploadGreeting = "UploadGreeting";
    /// <summary>
    /// The trailing slash means Path.Combine adds no separator.
    /// </summary>
    private const string MyUsersEndPoint = "xapi/v1/MyUser/";
    private IBaseXapiService _baseXapiService;

    public MyUserApiServiceImpl(IBaseXapiService _baseXapiService)
    {
        this._baseXapiService = _baseXapiService;
    }

    public IObservable<string> MyUserGenerateProvLink(string profileGuid)
    {
        return _baseXapiService.RequestEndPoint(
            Path.Combine(MyUsersEndPoint, GenerateProvLink),
            profileGuid,
            XapiJsonContext.Default.XapiValueModelString)
            .Select(response => response.Value);
    }

    public IObservable<DownloadProgress> MyUserUploadGreeting(
        string profileGuid,
        string filePath,
        string fileName)
    {
        // The greeting upload uses the same 415 mapping as custom prompts.
        return _baseXapiService
            .UploadFile(Path.Combine(MyUsersEndPoint, UploadGreeting), profileGuid, filePath, fileName, null)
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
                throw exception;
            });
    }
}
