using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Text.Json.Serialization.Metadata;
using _talraNo.Data.Network.Http;
using _talraNo.Data.Util;
using _talraNo.Data.Xapi;
using Xunit;

namespace talraNo.Tests.Colleagues;

public class CustomPromptsApiTests
{
    // Records the xapi end points asked for; an upload fails with the HTTP code given.
    private sealed class RecordingXapi(int uploadCode) : IBaseXapiService
    {
        public readonly List<string> EndPoints = new();

        public IObservable<T> RequestEndPoint<T>(string endpoint, string profileGuid, JsonTypeInfo<T> jsonMetadata) where T : class
            => throw new NotSupportedException();

        public IObservable<T> RequestEndPointPost<T>(string endpoint, string profileGuid, IPayload payload, JsonTypeInfo<T> jsonMetadata) where T : class
            => throw new NotSupportedException();

        public IObservable<Unit> RequestEndPointDelete(string endpoint, string profileGuid)
        {
            EndPoints.Add(endpoint);
            return Observable.Return(Unit.Default);
        }

        public IObservable<DownloadProgress> UploadFile(string endpoint, string profileGuid, string filePath, string fileName, IScheduler scheduler = null)
            => Observable.Throw<DownloadProgress>(new HttpException(uploadCode, "reason", "upload failed"));
    }

    [Fact]
    public void DeletePrompt_QuotesTheNameAsAnODataKey()
    {
        var xapi = new RecordingXapi(500);
        new CustomPromptsApiServiceImpl(xapi).DeleteCustomPrompt("p1", "it's.wav").Wait();

        Assert.Equal(["xapi/v1/CustomPrompts('it%27%27s.wav')"], xapi.EndPoints);
    }

    [Theory]
    [InlineData(415, typeof(LocalizedException))]
    [InlineData(500, typeof(HttpException))]
    public void UploadPrompt_UnsupportedFormatBecomesAReadableError(int code, Type expected)
    {
        var api = new CustomPromptsApiServiceImpl(new RecordingXapi(code));

        var error = Assert.ThrowsAny<Exception>(() => api.UploadCustomPrompts("p1", "/tmp/a.mp3", "a.mp3").Wait());

        Assert.IsType(expected, error);
    }
}
