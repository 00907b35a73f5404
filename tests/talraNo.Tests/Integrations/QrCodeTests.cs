using System.Buffers.Binary;
using System.Reactive.Linq;
using _talraNo.Controls;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Xapi;
using talraNo.Tests.Calls;
using talraNo.Tests.Network;
using Xunit;

namespace talraNo.Tests.Integrations;

/// <summary>
/// Job 7: the QR code for the mobile app. QrCodeServiceImpl's stream asks the IMyUserApiService App's container makes
/// (MyUserApiServiceImpl over BaseXapiServiceImpl and App's token service; App's container signed in on the login page to
/// the PBX stand-in, a version with one-time tokens: CallsHarness) for the provisioning link from the PBX's
/// REST API, makes it absolute with the session and encodes it (GetQrCodePng); its last step wraps the PNG in a WinUI
/// BitmapImage, and QrCodeDialogVm shows QrCodeData (a BitmapImage, one made as the type loads): both Windows-only, so
/// the test takes the stream's steps before them.
/// </summary>
[Collection(nameof(CallJobsTests))]
public class QrCodeTests
{
    [Fact]
    public async Task ProvisioningLinkFromThePbxIsEncodedAsAPng()
    {
        using var app = await CallsHarness.Ready("--Pbx:Version=20.0.9.0");
        var session = await app.Get<IMyPhoneManager>().GetSession(app.Profile.Guid).FirstAsync().Timeout(SignInTests.Wait);
        Assert.True(session.Capabilities.HasOneTimeTokenAuthorization);

        var link = await app.Get<IMyUserApiService>().MyUserGenerateProvLink(app.Profile.Guid).Timeout(SignInTests.Wait);
        var uri = session.CreateAbsoluteUri(link, RelativeEndpointType.MyPhone);
        using (var http = new HttpClient())
            Assert.Contains($"<Extension>{app.Extension}</Extension>", await http.GetStringAsync(uri));

        var png = QrCodeServiceImpl.GetQrCodePng(uri.AbsoluteUri);
        Assert.Equal([0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10], png[..8]);
        Assert.Equal("IHDR", System.Text.Encoding.ASCII.GetString(png, 12, 4));
        var (width, height) = (BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(16)), BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(20)));
        Assert.True(width == height && width % 20 == 0 && width > 20 * 21, $"{width}x{height}");
    }
}
