using System.Reactive.Linq;
using _talraNo.Data.Network.Http;
using _talraNo.Data.Profiles;
using _talraNo.Data.Util;
using _talraNo.Data.Xapi;
using Microsoft.Extensions.DependencyInjection;
using talraNo.Tests.AppStart;
using talraNo.Tests.Presence;
using Xunit;
using static talraNo.Tests.Presence.PresenceHarness;

namespace talraNo.Tests.Colleagues;

/// <summary>
/// The department prompts' REST API (CustomPromptsApiServiceImpl over BaseXapiServiceImpl, as App's container makes them,
/// signed in to stubs/pbx as PresenceHarness does): a prompt is deleted by its name as an OData key, and an upload the PBX
/// refuses for its format becomes a readable error.
/// </summary>
public sealed class CustomPromptsApiTests : IDisposable
{
    private readonly string _wav = Path.Combine(Path.GetTempPath(), $"prompt-{Guid.NewGuid():N}.wav");
    private PresenceHarness _pbx;
    private ServiceProvider _app;

    private async Task<ICustomPromptsApiService> SignIn()
    {
        File.WriteAllBytes(_wav, new byte[64]);
        _pbx = await Start();
        _app = AppContainerTests.BuildFromApp(s => s.AddSingleton(_pbx.Manager).AddSingleton<IProfileRegistry>(_pbx.Registry));
        return _app.GetRequiredService<ICustomPromptsApiService>();
    }

    // The stand-in reads the key as OData does, each doubled quote as one: with two quotes in a row, it finds the prompt
    // only if each of the name's quotes was doubled (and the name escaped into the path).
    [Fact]
    public async Task DeletePrompt_QuotesTheNameAsAnODataKey()
    {
        var api = await SignIn();
        const string name = "it''s.wav";
        await api.UploadCustomPrompts(_pbx.Profile, _wav, name).LastAsync().Timeout(Wait);
        Assert.Contains(name, (await api.GetCustomPrompts(_pbx.Profile).Timeout(Wait)).Select(prompt => prompt.Filename));

        await api.DeleteCustomPrompt(_pbx.Profile, name).Timeout(Wait);

        Assert.DoesNotContain(name, (await api.GetCustomPrompts(_pbx.Profile).Timeout(Wait)).Select(prompt => prompt.Filename));
    }

    // The stand-in answers a name not ending in .wav with 415 Unsupported Media Type, and an empty one (only quotes) with 400.
    [Theory]
    [InlineData("a.mp3", typeof(LocalizedException))]
    [InlineData("\"\"", typeof(HttpException))]
    public async Task UploadPrompt_UnsupportedFormatBecomesAReadableError(string name, Type expected)
    {
        var api = await SignIn();

        var error = await Assert.ThrowsAnyAsync<Exception>(async () => await api.UploadCustomPrompts(_pbx.Profile, _wav, name).Timeout(Wait));

        Assert.IsType(expected, error);
    }

    public void Dispose()
    {
        _app?.Dispose();
        _pbx?.Dispose();
        File.Delete(_wav);
    }
}
