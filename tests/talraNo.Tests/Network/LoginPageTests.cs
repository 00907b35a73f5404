using System.Reactive.Linq;
using _talraNo.Data.License;
using _talraNo.Data.Profiles;
using _talraNo.Data.Profiles.UI;
using _talraNo.Data.Shell;
using NSubstitute;
using talraNo.Tests.Pbx;
using Xunit;

namespace talraNo.Tests.Network;

/// <summary>
/// Jobs 1 and 2 through the login page's LoginPageVm: it refuses a plain-http or IP host with its message,
/// shows the wrong-credentials text for a wrong password, and signs in with the second-factor code it asks
/// for: the active profile is added and the dialer opens.
/// </summary>
public class LoginPageTests
{
    [Fact]
    public async Task LoginPageRefusesBadHostsAndSignsInWithTheSecondFactorCode()
    {
        using var net = new NetworkHarness("--Pbx:SecurityCode=123456");
        await net.Get<ILicenseService>().AcceptLicense();
        var nav = Substitute.For<INavigationService>();
        var vm = net.Make<LoginPageVm>(nav, Substitute.For<IWebclientLinkRunner>());
        vm.RequestSecurityCodeAsync = () => Task.FromResult("123456");
        using var active = vm.Activator.Activate();
        async Task HostError(string host, string error)
        {
            vm.Host = host;
            await Until(() => string.Concat(vm.GetErrors(nameof(vm.Host)).Cast<string>()) == error);
        }

        await HostError("http://localhost", "t_HttpsConnectionIsMandatoryException/Text");
        await HostError("https://127.0.0.1", "t_FqdnIsNot3cx/Text");
        await HostError(net.Pbx.BaseUrl.ToString(), "");
        vm.Login = PbxStandIn.Username;
        vm.Password = "wrong-password";
        await vm.SignIn.CanExecute.FirstAsync(can => can).Timeout(SignInTests.Wait);
        await vm.SignIn.Execute().Timeout(SignInTests.Wait);
        await Until(() => vm.RequestError == "t_IncorrectUsernameORPassword/Text");

        vm.Password = PbxStandIn.Password;
        Assert.True((await vm.SignIn.Execute().Timeout(SignInTests.Wait)).IsSuccess());
        var profile = await net.Get<IProfileRegistry>().GetActiveProfileStream().Where(p => p != null).FirstAsync().Timeout(SignInTests.Wait);
        Assert.Equal(PbxStandIn.Extension, profile.Number);
        nav.ReceivedWithAnyArgs().NavigateTo(default);
    }

    /// <summary>The profiles page's ProfilesListVm: its rows follow the stored profiles; toggle and remove act on them; add opens the login page.</summary>
    [Fact]
    public async Task ProfilesListTogglesAndRemovesProfiles()
    {
        var registry = SignInTests.NewRegistry();
        await registry.GetProfilesStream().FirstAsync().Timeout(SignInTests.Wait);
        var nav = Substitute.For<INavigationService>();
        var schedulers = Substitute.For<_talraNo.Data.Util.ISchedulerProvider>();
        schedulers.Main.Returns(System.Reactive.Concurrency.Scheduler.Default);
        var vm = new ProfilesListVm(registry, nav, new SerilogFactory(), schedulers);
        string Xml(string guid) => $"<tconfig><EXTGUID>{guid}</EXTGUID><Extension>{guid}</Extension><MyPhoneServerLocalSSLAddr>https://localhost/</MyPhoneServerLocalSSLAddr></tconfig>";
        registry.AddProfile(Xml("100"), activateProfile: true);
        registry.AddProfile(Xml("200"), activateProfile: false);
        await Until(() => vm.ProfileItems.Count == 2 && vm.ProfileItems.Single(p => p.IsActive).Guid == "100");

        vm.ToggleCommand.Execute("200");
        await Until(() => vm.ProfileItems.Single(p => p.IsActive).Guid == "200");
        vm.RemoveCommand.Execute("100");
        await Until(() => vm.ProfileItems.Count == 1);
        vm.AddProfile.Execute(null);
        nav.ReceivedWithAnyArgs().NavigateTo(default);
    }

    private static async Task Until(Func<bool> done)
    {
        for (var i = 0; i < 200 && !done(); i++) await Task.Delay(50);
        Assert.True(done());
    }
}
