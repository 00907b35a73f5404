using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Reactive.Linq;
using System.Text.Json;
using System.Xml.Linq;
using _talraNo.Data.Network.Http;
using _talraNo.Data.Network.MyPhone;
using Microsoft.Extensions.Logging.Abstractions;
using MyPhone.Notifications;
using MyPhone.Notifications.Extensions;
using Xunit;

namespace talraNo.Tests.Pbx;

/// <summary>
/// Smoke test of the PBX stand-in: the token path over plain HTTPS (003's TokenService does not
/// compile yet), then the channel and a request through 006's MyPhoneHttpClient, as the
/// provisioning after sign-in does it.
/// </summary>
public class PbxStandInSmokeTests(PbxStandIn pbx) : IClassFixture<PbxStandIn>
{
    [Fact]
    public async Task SignInOpensChannelThatPushesMyInfoWithTheProvisioningLink()
    {
        using var http = new HttpClient { BaseAddress = pbx.BaseUrl };
        var login = await http.PostAsJsonAsync("webclient/api/Login/GetAccessToken",
            new { username = PbxStandIn.Username, password = PbxStandIn.Password, securityCode = "" });
        var token = (await login.EnsureSuccessStatusCode().Content.ReadFromJsonAsync<JsonElement>()).GetProperty("Token");
        http.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token.GetProperty("access_token").GetString());
        var session = await (await http.PostAsJsonAsync("webclient/api/MyPhone/session", new { name = "tests", version = "1.0", isHuman = true }))
            .EnsureSuccessStatusCode().Content.ReadFromJsonAsync<JsonElement>();
        var sessionId = session.GetProperty("SessionKey").GetString();

        using var client = new MyPhoneHttpClient(new HttpClientCore(), NullLogger<MyPhoneHttpClient>.Instance);
        var urls = MyPhoneUrlUtils.CreateFromBaseUrl(pbx.BaseUrl);
        var provLink = await client
            .CreateChannel(urls.ChannelUrl, sessionId, session.GetProperty("Pass").GetString(), TimeSpan.FromSeconds(40), null)
            .SelectMany(ev => ev is IChannelEvent.Message m
                ? Observable.Return(m.gm)
                : client.Request(urls.MyPhoneUrl, sessionId, new RequestMyInfo().ToGm(), null).Where(_ => false))
            .Where(gm => gm.MyInfo != null)
            .Select(gm => gm.MyInfo.ProvLink)
            .Take(1)
            .Timeout(TimeSpan.FromSeconds(20));

        var tconfig = XDocument.Parse(await http.GetStringAsync(provLink)).Root!;
        Assert.Equal("tconfig", tconfig.Name.LocalName);
        Assert.Equal(PbxStandIn.Extension, tconfig.Element("Extension")!.Value);
        Assert.NotEmpty(tconfig.Element("RefreshToken")!.Value);
    }
}
