using System.Reactive.Linq;
using _talraNo.Data.Greeting;
using Xunit;
using static talraNo.Tests.Colleagues.SignedIn;

namespace talraNo.Tests.Colleagues;

/// <summary>Job 8 against the PBX stand-in: the greetings folder, the greeting chosen per status, record by phone.</summary>
public class GreetingsTests
{
    [Fact]
    public async Task ListChooseDeleteAndRecordByPhone()
    {
        using var pbx = await StartAsync();
        var greetings = new GreetingServiceImpl(pbx.Manager, null);

        var files = await greetings.GetGreetingFiles(Profile).Timeout(Wait);
        Assert.Equal([true, false, false], files.Select(f => f.IsDefault)); // "no greeting" comes first
        var welcome = files[1].FileName;

        await greetings.UpdateGreeting(Profile, GreetingProfileType.Away, welcome).Timeout(Wait);
        var current = await greetings.GetCurrentGreetings(Profile).Timeout(Wait);
        Assert.Equal(welcome, current[GreetingProfileType.Away].FileName);
        Assert.True(current[GreetingProfileType.Available].IsDefault);

        await greetings.DeleteGreeting(Profile, files[2].FileName).Timeout(Wait);
        Assert.Equal(2, (await greetings.GetGreetingFiles(Profile).Timeout(Wait)).Count);
        await greetings.CallForPrompt(Profile, "new greeting").Timeout(Wait);
    }
}
