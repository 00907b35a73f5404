// PBX stand-in, desktop integrations: the PBX's REST API (xapi) call the QR code dialog makes
// (QrCodeServiceImpl through MyUserApiServiceImpl). GET /xapi/v1/MyUser/Pbx.GenerateProvLink() with a
// bearer access token answers {"value": link}, the user's provisioning link on this stand-in.
namespace Pbx;

public static class Integrations
{
    public static void Map(WebApplication app, PbxState pbx) =>
        app.MapGet("/xapi/v1/MyUser/Pbx.GenerateProvLink()", (HttpContext ctx) => pbx.CheckAccessToken(ctx.Request.Headers.Authorization)
            ? Results.Json(new { value = $"{ctx.Request.Scheme}://{ctx.Request.Host}{pbx.ProvisioningPath}" })
            : Results.Unauthorized());
}
