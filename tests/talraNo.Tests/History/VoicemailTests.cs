using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using _talraNo.Data.Voicemail;
using talraNo.Tests.Calls;
using talraNo.Tests.Network;
using Xunit;

namespace talraNo.Tests.History;

/// <summary>
/// Job 4 through IVoicemailService as App's container makes it (VoicemailServiceImpl), signed in on the login page to
/// the PBX stand-in (CallsHarness): its voicemail box (stubs/pbx/Voicemail.cs) comes with MyInfo;
/// playing, toggling heard and deleting change the new-voicemail count the session state keeps; the user's voicemail
/// number is the PBX's dial code and the user's extension.
/// </summary>
[Collection(nameof(CallJobsTests))]
public sealed class VoicemailTests
{
    [Fact]
    public async Task PlayToggleHeardAndDeleteChangeTheNewCount_CallVoicemailDialsTheDialCode()
    {
        using var app = await CallsHarness.Ready();
        var voicemail = app.Get<IVoicemailService>();
        var count = voicemail.CreateNewVoiceMailCountStream(app.Profile.Guid).Replay(1);
        using var connection = count.Connect();
        Task Count(int n) => count.FirstAsync(c => c == n).Timeout(SignInTests.Wait).ToTask();

        await Count(3);
        await voicemail.RequestPlayVoiceMail(app.Profile.Guid, 1).Timeout(SignInTests.Wait);
        await Count(2);
        await voicemail.MarkAsHeard(app.Profile.Guid, 2, true).Timeout(SignInTests.Wait);
        await Count(1);
        await voicemail.MarkAsHeard(app.Profile.Guid, 2, false).Timeout(SignInTests.Wait);
        await Count(2);
        await voicemail.DeleteVoicemails(app.Profile.Guid, [3]).Timeout(SignInTests.Wait);
        await Count(1);

        Assert.Equal("999" + app.Extension, await voicemail.GetVoicemailNumber(app.Profile.Guid, app.Extension).Timeout(SignInTests.Wait));
    }
}
