using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Xunit;

namespace talraNo.Tests.Pbx;

/// <summary>
/// Smoke test of the PBX stand-in over HTTPS, with the requests the client's token path sends
/// (plain HttpClient until 006_MyPhone's client code compiles).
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

        await using var channel = await http.GetStreamAsync(
            $"myphone/a.MyPhoneAsyncHandler?sessionId={sessionId}&pass={session.GetProperty("Pass").GetString()}");
        Assert.Equal("START", await ReadCommandAsync(channel));

        // RequestMyInfo: GenericMessage { MessageId = 102, GetMyInfo (field 102) = empty }
        using var request = new HttpRequestMessage(HttpMethod.Post, "myphone/MPWebService.asmx") { Content = new ByteArrayContent([0x08, 0x66, 0xB2, 0x06, 0x00]) };
        request.Headers.Add("MyPhoneSession", sessionId);
        (await http.SendAsync(request)).EnsureSuccessStatusCode();

        var frame = new byte[int.Parse(await ReadCommandAsync(channel))];
        await channel.ReadExactlyAsync(frame);
        var provLink = Regex.Match(Encoding.UTF8.GetString(frame), @"https://[!-~]*?\.xml").Value;
        var tconfig = XDocument.Parse(await http.GetStringAsync(provLink)).Root!;
        Assert.Equal("tconfig", tconfig.Name.LocalName);
        Assert.Equal(PbxStandIn.Extension, tconfig.Element("Extension")!.Value);
        Assert.NotEmpty(tconfig.Element("RefreshToken")!.Value);
    }

    /// <summary>One CRLF-terminated channel command; keep-alives (ADDP) are skipped.</summary>
    private static async Task<string> ReadCommandAsync(Stream channel)
    {
        var line = new StringBuilder();
        var b = new byte[1];
        while (true)
        {
            await channel.ReadExactlyAsync(b);
            if (b[0] == '\n' && line.Length > 0 && line[^1] == '\r')
            {
                var command = line.ToString(0, line.Length - 1);
                if (command != "ADDP")
                    return command;
                line.Clear();
                continue;
            }
            line.Append((char)b[0]);
        }
    }
}
