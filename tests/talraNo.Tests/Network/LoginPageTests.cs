using System.Reactive.Linq;
using _talraNo.Data.License;
using _talraNo.Data.Profiles;
using _talraNo.Data.Profiles.UI;
using _talraNo.Data.Shell;
using Microsoft.Extensions.DependencyInjection;
using NSubstitute;
using talraNo.Tests.AppStart;
using talraNo.Tests.Pbx;
using Xunit;

namespace talraNo.Tests.Network;

/// <summary>
/// Jobs 1 and 2 through the login page's LoginPageVm and the profiles page's ProfilesListVm as App's container makes
/// them (AppContainerTests.BuildFromApp; double: navigation, the XAML frame). The login page refuses a plain-http or IP
/// host with its message, shows the wrong-credentials text for a wrong password, and signs in to stubs/pbx with the
/// second-factor code it asks for (the page's dialog, LoginPage.2.xaml.cs): the active profile is added and the dialer opens.
/// </summary>
public class LoginPageTests
{
    [Fact]
    public async Task LoginPageRefusesBadHostsAndSignsInWithTheSecondFactorCode()
    {
        using var pbx = new PbxStandIn("--Pbx:SecurityCode=123456");
        var nav = Substitute.For<INavigationService>();
        using var app = AppContainerTests.BuildFromApp(s => s.AddSingleton(nav));
        await app.GetRequiredService<ILicenseService>().AcceptLicense();
        var vm = app.GetRequiredService<LoginPageVm>();
        vm.RequestSecurityCodeAsync = () => Task.FromResult("123456");
        using var active = vm.Activator.Activate();
        async Task HostError(string host, string error)
        {
            vm.Host = host;
            await Until(() => string.Concat(vm.GetErrors(nameof(vm.Host)).Cast<string>()) == error);
        }

        await HostError("http://localhost", "t_HttpsConnectionIsMandatoryException/Text");
        await HostError("https://127.0.0.1", "t_FqdnIsNot3cx/Text");
        await HostError(pbx.BaseUrl.ToString(), "");
        vm.Login = PbxStandIn.Username;
        vm.Password = "wrong-password";
        await vm.SignIn.CanExecute.FirstAsync(can => can).Timeout(SignInTests.Wait);
        await vm.SignIn.Execute().Timeout(SignInTests.Wait);
        await Until(() => vm.RequestError == "t_IncorrectUsernameORPassword/Text");

        vm.Password = PbxStandIn.Password;
        Assert.True((await vm.SignIn.Execute().Timeout(SignInTests.Wait)).IsSuccess());
        var profile = await app.GetRequiredService<IProfileRegistry>().GetActiveProfileStream().Where(p => p != null).FirstAsync().Timeout(SignInTests.Wait);
        Assert.Equal(PbxStandIn.Extension, profile.Number);
        nav.ReceivedWithAnyArgs().NavigateTo(default);
    }

    /// <summary>The profiles page's ProfilesListVm: its rows follow the stored profiles; toggle and remove act on them; add opens the login page.</summary>
    [Fact]
    public async Task ProfilesListTogglesAndRemovesProfiles()
    {
        var nav = Substitute.For<INavigationService>();
        using var app = AppContainerTests.BuildFromApp(s => s.AddSingleton(nav));
        var registry = app.GetRequiredService<IProfileRegistry>();
        await registry.GetProfilesStream().FirstAsync().Timeout(SignInTests.Wait);
        var vm = app.GetRequiredService<ProfilesListVm>();
        string Xml(string guid) => $"<tconfig><EXTGUID>{guid}</EXTGUID><Extension>{guid}</Extension><MyPhoneServerLocalSSLAddr>https://localhost/</MyPhoneServerLocalSSLAddr></tconfig>";
        registry.AddProfile(Xml("100"), activateProfile: true);
        registry.AddProfile(Xml("200"), activateProfile: false);
        await Until(() => vm.ProfileItems.Count == 2 && vm.ProfileItems.Single(p => p.IsActive).Guid == "100");

        vm.ToggleCommand.Execute("200");
        await Until(() => vm.ProfileItems.Where(p => p.IsActive).Select(p => p.Guid).SequenceEqual(["200"]));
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
