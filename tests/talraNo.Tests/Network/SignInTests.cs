/*
 * Drives sign-in against a PbxStandIn: a token request with an optional second factor, then a
 * provisioning link fetched through the authenticated client, then the downloaded provisioning
 * file registered as the active profile. Internal types are created by reflection from their full
 * type names. The registry sits on MemorySecureStorage, so each test starts empty. SessionTests
 * reuses the registry and token-service helpers and the Wait limit.
 */
using System.Reactive.Linq;
using _BRIVOLIA.Client.Platform;
using _BRIVOLIA.Client.Util.Settings;
using _talraNo.Data.Network.Http;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Network.MyPhone.Authentication;
using _talraNo.Data.Profiles;
using _talraNo.Data.Util;
using _talraNo.Data.Util.DebugTools;
using Microsoft.Extensions.Logging.Abstractions;
using Serilog;
using talraNo.Tests.Pbx;
using Xunit;

namespace talraNo.Tests.Network;

/// <summary>
/// Jobs 1 and 2: sign-in as LoginPageVm drives it (LoginPageVm itself waits on Data/Shell's navigation):
/// TokenService.WebClientLogin (second factor when asked), MyphoneProvisioningImpl fetches the
/// provisioning link over the channel, and the provisioning file becomes the active profile.
/// </summary>
public class SignInTests
{


    /// <summary>ConstantProviderImpl reads the version from the Windows package, which Linux lacks.</summary>
    internal sealed class Constants : IConstantProvider
    {
        public string AppName => "talraNo";
        public string AppDisplayName => AppName;
        public string UserAgentAppName => AppName;
        public string Version => "20.0.9.0";
        public string MarketingVersion => Version;
        public string BuildNumber => "0";
        public string UserAgent => UserAgentAppName + Version;
        public bool MustAcceptLicense => true;
        public bool IsBeta => false;
        public int MaxUserInputLength => 255;
    }

    /// <summary>
    /// Upper bound for every awaited observable in the sign-in and session tests; Timeout throws
    /// after thirty seconds rather than blocking the run.
    /// </summary>
    internal static readonly TimeSpan Wait = TimeSpan.FromSeconds(30);

    /// <summary>TokenService is internal: made by type as App.xaml.cs registers it for ITokenService.</summary>
    internal static ITokenService NewTokenService(ProfileRegistryImpl registry) => (ITokenService)Activator.CreateInstance(
        typeof(ITokenService).Assembly.GetType("_talraNo.Data.Network.MyPhone.Authentication.TokenService")!,
        new HttpClientCore(), new Constants(), new SerilogFactory(), new SchedulerProviderImpl(), null, registry)!;

    internal static ProfileRegistryImpl NewRegistry() => new(new ProfileParserImpl(),
        new SecureSettingsService(NullLogger<SecureSettingsService>.Instance, new MemorySecureStorage()),
        new SchedulerProviderImpl(), new SerilogFactory());

    [Theory]
    [InlineData("")]
    [InlineData("123456")]
    public async Task SignInStoresTheActiveProfile(string securityCode)
    {
        // The security code reaches the server as a command-line style setting; an empty code
        // means no second factor is asked for, which the next assertion checks through
        // TwoFACodeRequired.
        using var pbx = new PbxStandIn($"--Pbx:SecurityCode={securityCode}");
        var registry = NewRegistry();
        var tokens = NewTokenService(registry);

        var auth = await tokens.WebClientLogin(pbx.BaseUrl, PbxStandIn.Username, PbxStandIn.Password).Timeout(Wait);
        Assert.Equal(securityCode != "", auth.TwoFACodeRequired);
        if (auth.TwoFACodeRequired)
            auth = await tokens.WebClientLogin(pbx.BaseUrl, PbxStandIn.Username, PbxStandIn.Password, securityCode).Timeout(Wait);

        using var client = new MyPhoneHttpClient(new HttpClientCore(), NullLogger<MyPhoneHttpClient>.Instance);
        var provLink = await new MyphoneProvisioningImpl(client, tokens, new SchedulerProviderImpl())
            .GetProvisionFileFromMyPhone(auth.Token, pbx.BaseUrl).Timeout(Wait);
        using var http = new HttpClient();
        // The link is resolved against the server base URL and the file is fetched as text, then
        // added with true; the active profile stream is then expected to emit a profile whose
        // Number is the configured extension.
        registry.AddProfile(await http.GetStringAsync(new Uri(pbx.BaseUrl, provLink)), true);

        var profile = await registry.GetActiveProfileStream().Where(p => p != null).FirstAsync().Timeout(Wait);
        Assert.Equal(PbxStandIn.Extension, profile.Number);
    }

    [Theory]
    [InlineData("wrong-password", "")]
    [InlineData(PbxStandIn.Password, "654321")]
    public async Task WrongCredentialsAreReportedAsSuch(string password, string securityCode)
    {
        // The wrong-password case runs the server without a code; otherwise the server requires
        // 123456 while the client sends 654321, so a bad password and a bad second factor must
        // both surface as WrongCredentialsException.
        using var pbx = new PbxStandIn("--Pbx:SecurityCode=" + (securityCode == "" ? "" : "123456"));
        var tokens = NewTokenService(NewRegistry());

        await Assert.ThrowsAsync<WrongCredentialsException>(async () =>
            await tokens.WebClientLogin(pbx.BaseUrl, PbxStandIn.Username, password, securityCode).Timeout(Wait));
    }
}
