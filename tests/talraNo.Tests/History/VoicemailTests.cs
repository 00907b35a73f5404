using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using _talraNo.Data.Profiles;
using _talraNo.Data.Voicemail;
using Microsoft.Extensions.DependencyInjection;
using talraNo.Tests.AppStart;
using talraNo.Tests.Network;
using talraNo.Tests.Pbx;
using talraNo.Tests.Presence;
using Xunit;

namespace talraNo.Tests.History;

/// <summary>
/// Job 4 through IVoicemailService as App's container makes it (AppContainerTests.BuildFromApp: VoicemailServiceImpl)
/// over a session signed in to the PBX stand-in: its voicemail box (stubs/pbx/Voicemail.cs) comes with MyInfo;
/// playing, toggling heard and deleting change the new-voicemail count the session state keeps.
/// </summary>
public sealed class VoicemailTests
{
    [Fact]
    public async Task PlayToggleHeardAndDeleteChangeTheNewCount_CallVoicemailDialsTheDialCode()
    {
        using var pbx = new PbxStandIn();
        using var app = await PresenceHarness.SignIn(pbx);
        using var provider = AppContainerTests.BuildFromApp(s => s.AddSingleton(app.Manager).AddSingleton<IProfileRegistry>(app.Registry));
        var voicemail = provider.GetRequiredService<IVoicemailService>();
        var count = voicemail.CreateNewVoiceMailCountStream(app.Profile).Replay(1);
        using var connection = count.Connect();
        Task Count(int n) => count.FirstAsync(c => c == n).Timeout(SignInTests.Wait).ToTask();

        await Count(3);
        await voicemail.RequestPlayVoiceMail(app.Profile, 1).Timeout(SignInTests.Wait);
        await Count(2);
        await voicemail.MarkAsHeard(app.Profile, 2, true).Timeout(SignInTests.Wait);
        await Count(1);
        await voicemail.MarkAsHeard(app.Profile, 2, false).Timeout(SignInTests.Wait);
        await Count(2);
        await voicemail.DeleteVoicemails(app.Profile, [3]).Timeout(SignInTests.Wait);
        await Count(1);

        Assert.Equal("9991000", await voicemail.GetVoicemailNumber(app.Profile, "1000").Timeout(SignInTests.Wait));
    }
}
