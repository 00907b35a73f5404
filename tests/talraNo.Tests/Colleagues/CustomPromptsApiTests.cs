using System.Reactive.Linq;
using _talraNo.Data.Network.Http;
using _talraNo.Data.Util;
using _talraNo.Data.Xapi;
using talraNo.Tests.Calls;
using Xunit;
using static talraNo.Tests.Presence.PresenceHarness;

namespace talraNo.Tests.Colleagues;

/// <summary>
/// The department prompts' REST API (CustomPromptsApiServiceImpl over BaseXapiServiceImpl, as App's container makes them,
/// signed in on App's login page to stubs/pbx: CallsHarness): a prompt is deleted by its name as an OData key, and an upload the PBX
/// refuses for its format becomes a readable error.
/// </summary>
[Collection(nameof(CallJobsTests))]
public sealed class CustomPromptsApiTests : IDisposable
{
    private readonly string _wav = Path.Combine(Path.GetTempPath(), $"prompt-{Guid.NewGuid():N}.wav");
    private CallsHarness _app;

    private async Task<ICustomPromptsApiService> SignIn()
    {
        File.WriteAllBytes(_wav, new byte[64]);
        _app = await CallsHarness.Ready();
        return _app.Get<ICustomPromptsApiService>();
    }

    // The stand-in reads the key as OData does, each doubled quote as one: with two quotes in a row, it finds the prompt
    // only if each of the name's quotes was doubled (and the name escaped into the path).
    [Fact]
    public async Task DeletePrompt_QuotesTheNameAsAnODataKey()
    {
        var api = await SignIn();
        const string name = "it''s.wav";
        await api.UploadCustomPrompts(_app.Profile.Guid, _wav, name).LastAsync().Timeout(Wait);
        Assert.Contains(name, (await api.GetCustomPrompts(_app.Profile.Guid).Timeout(Wait)).Select(prompt => prompt.Filename));

        await api.DeleteCustomPrompt(_app.Profile.Guid, name).Timeout(Wait);

        Assert.DoesNotContain(name, (await api.GetCustomPrompts(_app.Profile.Guid).Timeout(Wait)).Select(prompt => prompt.Filename));
    }

    // The stand-in answers a name not ending in .wav with 415 Unsupported Media Type, and an empty one (only quotes) with 400.
    [Theory]
    [InlineData("a.mp3", typeof(LocalizedException))]
    [InlineData("\"\"", typeof(HttpException))]
    public async Task UploadPrompt_UnsupportedFormatBecomesAReadableError(string name, Type expected)
    {
        var api = await SignIn();

        var error = await Assert.ThrowsAnyAsync<Exception>(async () => await api.UploadCustomPrompts(_app.Profile.Guid, _wav, name).Timeout(Wait));

        Assert.IsType(expected, error);
    }

    public void Dispose()
    {
        _app?.Dispose();
        File.Delete(_wav);
    }
}
