using System.Collections.Immutable;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using _talraNo.Data.Util;
using _talraNo.Data.Voicemail;
using NSubstitute;
using talraNo.Tests.Network;
using talraNo.Tests.Pbx;
using talraNo.Tests.Presence;
using Xunit;

namespace talraNo.Tests.History;

/// <summary>
/// Job 4 through VoicemailServiceImpl (what App.xaml.cs registers for IVoicemailService) over a
/// signed-in session: the PBX stand-in's voicemail box (stubs/pbx/Voicemail.cs) comes with MyInfo;
/// playing, toggling heard and deleting change the new-voicemail count the session state keeps.
/// </summary>
public sealed class VoicemailTests : IDisposable
{
    private readonly PbxStandIn _pbx = new();
    private PresenceHarness _app;
    private string Profile => _app.Profile;

    [Fact]
    public async Task PlayToggleHeardAndDeleteChangeTheNewCount_CallVoicemailDialsTheDialCode()
    {
        // The count batches on the main scheduler: the test host's would ask WinRT for the app lifecycle.
        var schedulers = Substitute.For<ISchedulerProvider>();
        schedulers.Main.Returns(new System.Reactive.Concurrency.EventLoopScheduler());
        _app = await PresenceHarness.SignIn(_pbx);
        var voicemail = new VoicemailServiceImpl(_app.Manager, PresenceHarness.Keys, null, schedulers);
        var count = voicemail.CreateNewVoiceMailCountStream(Profile).Replay(1);
        using var connection = count.Connect();
        Task Count(int n) => count.FirstAsync(c => c == n).Timeout(SignInTests.Wait).ToTask();

        await Count(3);
        await voicemail.RequestPlayVoiceMail(Profile, 1).Timeout(SignInTests.Wait);
        await Count(2);
        await voicemail.MarkAsHeard(Profile, 2, true).Timeout(SignInTests.Wait);
        await Count(1);
        await voicemail.MarkAsHeard(Profile, 2, false).Timeout(SignInTests.Wait);
        await Count(2);
        await voicemail.DeleteVoicemails(Profile, [3]).Timeout(SignInTests.Wait);
        await Count(1);

        Assert.Equal("9991000", await voicemail.GetVoicemailNumber(Profile, "1000").Timeout(SignInTests.Wait));
    }

    public void Dispose()
    {
        _app?.Dispose();
        _pbx.Dispose();
    }
}
