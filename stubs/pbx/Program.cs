// PBX stand-in (stubs/pbx): a small HTTPS server on this machine that plays the PBX for the
// client's network layer (003_talraNo Data/Network, Data/Profiles; 006_MyPhone Data/Network), from
// state it keeps (PbxState) and one test user taken from its configuration (appsettings.json, the
// "Pbx" section, or arguments such as --Pbx:Password=secret). It answers:
//   GET  /SignIn/options                       sign-in options (JSON)
//   POST /webclient/api/Login/GetAccessToken   web client login, second factor (JSON)
//   POST /connect/token                        refresh token grant (form)
//   POST /webclient/api/MyPhone/session        MyPhone session for a bearer access token (JSON)
//   GET  /myphone/a.MyPhoneAsyncHandler        push channel: START, ADDP, NOT AUTH, length + message
//   POST /myphone/MPWebService.asmx            GenericMessage requests (legacy Login; Handlers.cs)
//   GET  /provisioning/{key}/{ext}.xml         the provisioning file (<tconfig>)
//   POST /_pbx/drop-sessions, /_pbx/expire-tokens   for tests: end every session / revoke tokens
//   POST /_pbx/last-first?on=true              for tests: the PBX's name order changes (system parameters)
// Start: dotnet run --project stubs/pbx -- --urls https://127.0.0.1:5001 (HTTPS certificate: see .ci/run).
using System.Text;
using System.Text.Json;
using MyPhone.Notifications;
using MyPhone.Notifications.Extensions;
using Pbx;
using ProtoBuf;

var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
var pbx = new PbxState(builder.Configuration.GetSection("Pbx").Get<PbxOptions>() ?? new PbxOptions());
var app = builder.Build();
var log = app.Logger;
var json = new JsonSerializerOptions();

string Origin(HttpContext ctx) => $"{ctx.Request.Scheme}://{ctx.Request.Host}";

app.MapGet("/SignIn/options", () =>
    Results.Json(new { IsMicrosotSignInAllowed = false, IsGoogleSignInAllowed = false }, json));

app.MapPost("/webclient/api/Login/GetAccessToken", async (HttpContext ctx) =>
{
    using var body = await JsonDocument.ParseAsync(ctx.Request.Body);
    string Field(string name) => body.RootElement.TryGetProperty(name, out var v) ? v.GetString() ?? string.Empty : string.Empty;
    if (!pbx.CheckUser(Field("username"), Field("password")))
        return Results.Unauthorized();
    var code = Field("securityCode");
    if (pbx.Options.SecurityCode.Length > 0 && code.Length == 0)
        return Results.Json(new { Status = "Required2FA", Token = (object)null, TwoFactorAuth = (object)null }, json);
    if (pbx.Options.SecurityCode.Length > 0 && code != pbx.Options.SecurityCode)
        return Results.Unauthorized();
    return Results.Json(new { Status = "AuthSuccess", Token = pbx.IssueTokens(), TwoFactorAuth = (object)null }, json);
});

app.MapPost("/connect/token", async (HttpContext ctx) =>
{
    var form = await ctx.Request.ReadFormAsync();
    if (form["grant_type"] != "refresh_token" || !pbx.UseRefreshToken(form["refresh_token"]))
        return Results.Unauthorized();
    return Results.Json(pbx.IssueTokens(), json);
});

app.MapPost("/webclient/api/MyPhone/session", (HttpContext ctx) =>
{
    if (!pbx.CheckAccessToken(ctx.Request.Headers.Authorization))
        return Results.Unauthorized();
    var session = pbx.NewSession();
    session.Authenticated = true;
    session.Pass = PbxState.NewId();
    return Results.Json(new
    {
        ADDPTimeout = pbx.Options.AddpTimeout, SessionKey = session.Id, session.Pass, LicenseType = 1,
        LicenseProduct = "PBX stand-in", LicenseExpiredAt = string.Empty, pbx.Options.Version, Welcome = 0
    }, json);
});

app.MapGet("/myphone/a.MyPhoneAsyncHandler", async (HttpContext ctx) =>
{
    var session = pbx.FindSession(ctx.Request.Query["sessionId"]);
    var token = ctx.RequestAborted;
    ctx.Response.ContentType = "application/octet-stream";
    var body = ctx.Response.Body;
    async Task Line(string command)
    {
        await body.WriteAsync(Encoding.ASCII.GetBytes(command + "\r\n"), token);
        await body.FlushAsync(token);
    }

    if (session is not { Authenticated: true } || session.Pass != ctx.Request.Query["pass"])
    {
        await Line("NOT AUTH");
        return;
    }

    var pushes = session.OpenChannel();
    log.LogInformation("Channel open for session {Session}", session.Id);
    try
    {
        await Line("START");
        var wait = pushes.WaitToReadAsync(token).AsTask();
        while (true)
        {
            if (await Task.WhenAny(wait, Task.Delay(pbx.Options.AddpTimeout / 2, token)) != wait)
            {
                await Line("ADDP");
                continue;
            }
            if (!await wait)
                break;
            while (pushes.TryRead(out var gm))
            {
                using var ms = new MemoryStream();
                Serializer.Serialize(ms, gm);
                await Line(ms.Length.ToString());
                await body.WriteAsync(ms.GetBuffer().AsMemory(0, (int)ms.Length), token);
                await body.FlushAsync(token);
            }
            wait = pushes.WaitToReadAsync(token).AsTask();
        }
    }
    catch (OperationCanceledException)
    {
    }
    log.LogInformation("Channel closed for session {Session}", session.Id);
});

app.MapPost("/myphone/MPWebService.asmx", async (HttpContext ctx) =>
{
    using var ms = new MemoryStream();
    await ctx.Request.Body.CopyToAsync(ms);
    ms.Position = 0;
    var request = Serializer.Deserialize<GenericMessage>(ms);
    var session = pbx.FindSession(ctx.Request.Headers["MyPhoneSession"]);
    log.LogInformation("Request {MessageId}", request.MessageId);

    GenericMessage reply;
    if (request.MessageId == 100)
    {
        reply = LegacyLogin(request.LoginRequest ?? new Login(), session);
        ctx.Response.Headers.SetCookie = $"MyPhoneSession={reply.LoginResponse.SessionId}; Path=/";
    }
    else if (session is not { Authenticated: true })
    {
        ctx.Response.StatusCode = StatusCodes.Status401Unauthorized;
        return;
    }
    else
    {
        reply = Handlers.Handle(new PbxRequest(pbx, session, request, Origin(ctx)));
    }

    ms.SetLength(0);
    Serializer.Serialize(ms, reply);
    ctx.Response.ContentType = "application/octet-stream";
    await ctx.Response.Body.WriteAsync(ms.GetBuffer().AsMemory(0, (int)ms.Length));
});

app.MapGet("/provisioning/{key}/{file}", (HttpContext ctx, string key, string file) =>
    key == pbx.ProvisioningKey && file == $"{pbx.Options.Extension}.xml"
        ? Results.Text(pbx.ProvisioningXml(Origin(ctx), ctx.Request.Host.Host), "application/xml")
        : Results.NotFound());

app.MapPost("/_pbx/drop-sessions", () => { pbx.DropSessions(); return Results.Ok(); });
app.MapPost("/_pbx/expire-tokens", () => { pbx.ExpireTokens(); return Results.Ok(); });
app.MapPost("/_pbx/last-first", (bool on) =>
{
    pbx.Options.IsLastFirst = on;
    pbx.PushAll(new ResponseSystemParameters { IsLastFirst = on }.ToGm());
    return Results.Ok();
});
Chats.Map(app);
Integrations.Map(app, pbx);
Colleagues.Map(app, pbx);
Recordings.Map(app, pbx);
Softphone.Start(pbx);

app.Run();

// Legacy sign-in: the first Login (no session) opens a session and sends its nonce; the second,
// with the session header, must carry the extension number and MD5(auth password + nonce).
GenericMessage LegacyLogin(Login login, Session session)
{
    var ok = false;
    if (session == null)
        session = pbx.NewSession();
    else if (login.User == pbx.Options.Extension && login.Password == PbxState.Md5Pass(pbx.Options.AuthPass, session.Nonce))
    {
        ok = true;
        session.Authenticated = true;
        session.Pass = login.Password;
    }

    return new LoginInfo
    {
        ExtensionId = int.TryParse(pbx.Options.Extension, out var id) ? id : 1,
        IsAuthenticated = ok,
        ValidationMessage = ok || login.Password == null ? null : "Wrong credentials",
        Nonce = session.Nonce,
        SessionId = session.Id,
        AddpTimeout = pbx.Options.AddpTimeout,
        ServerVersion = pbx.Options.Version,
        PbxVersion = pbx.Options.Version
    }.ToGm();
}
