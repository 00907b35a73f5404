// PBX stand-in: what the colleagues' side of the client asks of the PBX (statuses, queues,
// greetings), kept in this process's state and added to the handler table at start:
//   102 RequestMyInfo        after the MyInfo of Handlers.cs: the user's forwarding profiles, current
//                            status, its override and queue login, and the queue the user is an agent of
//   103 RequestChangeStatus  picks a profile, sets or ends a temporary status, logs in/out of all queues
//                            (a colleague's status, TargetExtension, is only stored in Sent[103])
//   108 RequestUpdateFwdProfile  merges the changed rules, message and name into the user's profiles
//   132 RequestSetQueueStatus  one agent in/out of one queue
//   128/129 RequestGetFolder / RequestDeleteFile  the greetings folder
//   141/142 RequestGetGreetings / RequestSetGreetings  the greeting chosen for each status
//   144 RequestRecordVMGreetingFromPhone  acknowledged (the PBX would ring the phone)
//   566/516 RequestGetGroupInfos / RequestUpdateGroup  the user's department and its office-hours override
// Each change is pushed on the channel as a new MyInfo or queue state, as the PBX does.
// The PBX's REST API (xapi, bearer access token): POST /xapi/v1/MyUser/UploadGreeting puts the file,
// named in its Content-Disposition, into the greetings folder; a name not ending in .wav gets 415. The
// department prompts (custom prompts) are listed (GET CustomPrompts), uploaded (POST, as greetings),
// deleted (DELETE CustomPrompts('name')) and recorded by phone (POST CustomPrompts/Pbx.MakeCallRecordCustomPrompt).
using System.Runtime.CompilerServices;
using MyPhone.Notifications;
using MyPhone.Notifications.Extensions;

namespace Pbx;

public static class Colleagues
{
    private static readonly object Gate = new();
    private static readonly string[] ProfileNames = ["Available", "Away", "Out of office", "Custom 1", "Custom 2"];
    private static int _currentProfile = 1;
    private static int? _override;
    private static string _customMessage = string.Empty;
    private static System.DateTime _overrideEnds;
    private static bool _queueStatus = true;
    private static readonly Dictionary<int, bool> AgentStatus = new() { [1] = true };
    private static readonly List<string> Greetings = ["welcome.wav", "holiday.wav"];
    private static readonly ResponseGreetings Chosen = new();
    // Each profile's forwarding rules; every destination starts as "send busy".
    private static readonly ForwardingProfile[] Rules = ProfileNames.Select(_ => new ForwardingProfile
    {
        Available = new AvailableFPType
        {
            NoAnswerTimeout = 20, NoAnswerInternal = SendBusy(), NoAnswerExternal = SendBusy(), BusyInternal = SendBusy(),
            BusyExternal = SendBusy(), NotRegisteredInternal = SendBusy(), NotRegisteredExternal = SendBusy()
        },
        Away = new AwayFPType { InternalRule = SendBusy(), ExternalRule = SendBusy() }
    }).ToArray();

    public const int QueueId = 10;
    public const int DepartmentId = 7;
    private static readonly GroupId Department = new() { Id = DepartmentId, Name = "Sales", IsPrimaryGroup = true, OverrideExpiresAt = new MyPhone.Notifications.DateTime { Year = 2026, Month = 1, Day = 1 } };

    [ModuleInitializer]
    internal static void Add()
    {
        var myInfo = Handlers.ById[102];
        Handlers.ById[102] = call =>
        {
            var reply = myInfo(call);
            PushState(call);
            return reply;
        };
        Handlers.ById[103] = ChangeStatus;
        Handlers.ById[108] = UpdateProfiles;
        Handlers.ById[132] = SetQueueStatus;
        Handlers.ById[128] = _ => GetFolder();
        Handlers.ById[129] = call => Locked(() => Greetings.Remove(call.Request.DeleteFile.File) ? Handlers.Ack(true) : Handlers.Ack(false, "no such file"));
        Handlers.ById[141] = _ => Locked(() => Chosen.ToGm());
        Handlers.ById[142] = SetGreetings;
        Handlers.ById[144] = Handlers.Store;
        Handlers.ById[566] = _ => Locked(() => new ResponseGroupInfos { Groups = { Department } }.ToGm());
        Handlers.ById[516] = UpdateGroup;
    }

    private static readonly List<string> Prompts = ["closed.wav", "holiday.wav"];

    public static void Map(WebApplication app, PbxState pbx)
    {
        // Typed as a Func so that its result is the reply (a plain lambda binds as a RequestDelegate, whose result is dropped).
        app.MapPost("/xapi/v1/MyUser/UploadGreeting", (Func<HttpContext, Task<IResult>>)(ctx => Upload(ctx, pbx, Greetings)));
        app.MapPost("/xapi/v1/CustomPrompts", (Func<HttpContext, Task<IResult>>)(ctx => Upload(ctx, pbx, Prompts)));
        app.MapGet("/xapi/v1/CustomPrompts", (HttpContext ctx) => !pbx.CheckAccessToken(ctx.Request.Headers.Authorization) ? Results.Unauthorized()
            : Results.Json(new { value = Locked(() => Prompts.Select(name => new { Filename = name, DisplayName = name, FileLink = "/prompts/" + name, CanBeDeleted = true }).ToArray()) },
                new System.Text.Json.JsonSerializerOptions())); // the names as written: the client reads them case-sensitively
        app.MapDelete("/xapi/v1/{key}", (HttpContext ctx, string key) => !pbx.CheckAccessToken(ctx.Request.Headers.Authorization) ? Results.Unauthorized()
            : key.StartsWith("CustomPrompts('") && Locked(() => Prompts.Remove(key["CustomPrompts('".Length..^2].Replace("''", "'"))) ? Results.NoContent() : Results.NotFound());
        app.MapPost("/xapi/v1/CustomPrompts/Pbx.MakeCallRecordCustomPrompt", (HttpContext ctx) => pbx.CheckAccessToken(ctx.Request.Headers.Authorization)
            ? Results.Json(new { value = "calling" }) : Results.Unauthorized());
    }

    private static async Task<IResult> Upload(HttpContext ctx, PbxState pbx, List<string> folder)
    {
        if (!pbx.CheckAccessToken(ctx.Request.Headers.Authorization))
            return Results.Unauthorized();
        var name = ctx.Request.GetTypedHeaders().ContentDisposition?.FileName.Value?.Trim('"');
        await ctx.Request.Body.CopyToAsync(Stream.Null);
        if (string.IsNullOrEmpty(name))
            return Results.BadRequest();
        if (!name.EndsWith(".wav", StringComparison.OrdinalIgnoreCase))
            return Results.StatusCode(415);
        lock (Gate)
            if (!folder.Contains(name))
                folder.Add(name);
        return Results.Ok();
    }

    private static T Locked<T>(Func<T> read)
    {
        lock (Gate)
            return read();
    }

    private static GenericMessage GetFolder()
    {
        var folder = new ResponseGetFolder { Folder = UsersFolder.GreetingsFolder };
        folder.Files.AddRange(Locked(() => Greetings.ToArray()));
        return folder.ToGm();
    }

    private static GenericMessage ChangeStatus(PbxRequest call)
    {
        var request = call.Request.ChangeStatus;
        if (!string.IsNullOrEmpty(request.TargetExtension) && request.TargetExtension != call.Pbx.Options.Extension)
            return Handlers.Ack(true); // a colleague's status: kept in Sent[103]
        lock (Gate)
        {
            var action = request.ShouldSerializeOverrideProfileAction() ? request.OverrideProfileAction : (FPStatusOverrideAction?)null;
            if (action == FPStatusOverrideAction.FPOverrideSetAsOverrideProfile)
            {
                _override = request.ProfileId;
                _customMessage = request.CustomMessage ?? string.Empty;
                _overrideEnds = System.DateTime.UtcNow.AddSeconds(request.OverrideExpiresSeconds);
            }
            else if (action == FPStatusOverrideAction.FPOverrideResetOverrideProfile)
                _override = null;
            else if (request.ProfileId != 0 || !string.IsNullOrEmpty(request.InternalProfileName))
                _currentProfile = request.ProfileId != 0 ? request.ProfileId : Array.IndexOf(ProfileNames, request.InternalProfileName) + 1;
            if (request.ShouldSerializeQueueStatus())
                _queueStatus = request.QueueStatus;
        }
        PushState(call);
        return Handlers.Ack(true);
    }

    private static ForwardDestination SendBusy() => new() { FwdType = ForwardDestinationType.FDDisconnect };

    private static GenericMessage UpdateProfiles(PbxRequest call)
    {
        var request = call.Request.UpdateFwdProfiles;
        if (!string.IsNullOrEmpty(request.TargetExtension) && request.TargetExtension != call.Pbx.Options.Extension)
            return Handlers.Ack(true); // a colleague's profiles: kept in Sent[108]
        lock (Gate)
            foreach (var change in request.Update.Items)
            {
                if (change.Id < 1 || change.Id > Rules.Length)
                    return Handlers.Ack(false, "no such profile");
                Rules[change.Id - 1] = Rules[change.Id - 1].Merge(change);
            }
        PushState(call);
        return Handlers.Ack(true);
    }

    private static GenericMessage UpdateGroup(PbxRequest call)
    {
        var request = call.Request.UpdateGroup;
        if (request.IdGroup != DepartmentId)
            return Handlers.Ack(false, "no such department");
        lock (Gate)
        {
            Department.CurrentGroupHours = request.CurrentGroupHours;
            Department.OverrideExpiresAt = request.OverrideExpiresAt ?? Department.OverrideExpiresAt;
        }
        return Handlers.Ack(true);
    }

    private static GenericMessage SetQueueStatus(PbxRequest call)
    {
        var request = call.Request.SetQueueStatus;
        if (request.QueueId != QueueId)
            return Handlers.Ack(false, "no such queue");
        lock (Gate)
            AgentStatus[request.AgentId] = request.NewQueueStatus;
        PushState(call);
        return Handlers.Ack(true);
    }

    private static GenericMessage SetGreetings(PbxRequest call)
    {
        var set = call.Request.SetGreetings;
        lock (Gate)
        {
            if (set.ShouldSerializeDefault()) Chosen.Default = set.Default;
            if (set.ShouldSerializeAvailable()) Chosen.Available = set.Available;
            if (set.ShouldSerializeAway()) Chosen.Away = set.Away;
            if (set.ShouldSerializeOutOfOffice()) Chosen.OutOfOffice = set.OutOfOffice;
            if (set.ShouldSerializeCustom1()) Chosen.Custom1 = set.Custom1;
            if (set.ShouldSerializeCustom2()) Chosen.Custom2 = set.Custom2;
        }
        return Handlers.Ack(true);
    }

    /// <summary>The user's MyInfo with profiles, status and queue login, and the queue state, as full updates.</summary>
    private static void PushState(PbxRequest call)
    {
        var info = call.Pbx.MyInfo(call.Origin);
        var queue = new QueueStat { Action = ActionType.FullUpdate, Id = QueueId, Name = "Support", Number = "800", Agents = new QueueAgents { Action = ActionType.FullUpdate } };
        lock (Gate)
        {
            info.MyProfiles = new ForwardingProfiles { Action = ActionType.FullUpdate };
            for (var i = 0; i < ProfileNames.Length; i++)
                info.MyProfiles.Items.Add(new ForwardingProfile
                {
                    Action = ActionType.FullUpdate, Id = i + 1, Name = ProfileNames[i], CustomMessage = _override == i + 1 ? _customMessage : Rules[i].CustomMessage,
                    CustomName = Rules[i].CustomName, BlockPush = Rules[i].BlockPush, Available = Rules[i].Available, Away = Rules[i].Away
                });
            info.CurrentProfile = _currentProfile;
            info.HasCurrentProfileOverride = _override.HasValue;
            info.CurrentProfileOverride = _override ?? 0;
            if (_override.HasValue)
                info.OverrideExpiresAtUTCTime = new MyPhone.Notifications.DateTime
                {
                    Year = _overrideEnds.Year, Month = _overrideEnds.Month, Day = _overrideEnds.Day,
                    Hour = _overrideEnds.Hour, Minute = _overrideEnds.Minute, Second = _overrideEnds.Second
                };
            info.QueueStatus = _queueStatus;
            foreach (var (agentId, loggedIn) in AgentStatus)
                queue.Agents.Items.Add(new QueueAgent { Action = ActionType.FullUpdate, Id = agentId, Number = info.Number, QueueStatus = loggedIn });
        }
        call.Session.Push(info.ToGm());
        call.Session.Push(new Queues { Action = ActionType.FullUpdate, Items = { queue } }.ToGm());
    }
}
