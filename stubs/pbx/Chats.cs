// PBX stand-in, chats: keeps the conversations (with their recipients) and their messages, answers
// the client's chat requests and pushes what changed (MyChatMessages, ConversationInfo,
// ConversationRemoved, typing, file progress) on the channels of the sessions that use chat. Its
// handlers join Handlers.ById when the module loads. Files: the client sends the file message
// (RequestSendChatFile), then POSTs the bytes to /MyPhone/uploadChatFile/{link} (MyPhoneSession
// header) and GETs them from /MyPhone/downloadChatFile/{link}?sessionId=. A blocked anonymous
// member (RequestBlacklistAnonymous) can no longer write. For tests, Map adds
// /_pbx/chat/{id}/message, /_pbx/chat/{id}/edit and /_pbx/chat/{id}/typing: a colleague
// (?from=number) writes, edits (?message=id) or types in a conversation (GET typing: who of the
// client's side typed there); /_pbx/chat/anonymous: a
// web visitor (?name=) opens a conversation.
using System.Runtime.CompilerServices;
using MyPhone.Notifications;
using MyPhone.Notifications.Extensions;
using MpDateTime = MyPhone.Notifications.DateTime;

namespace Pbx;

public static class Chats
{
    private static readonly Lock Gate = new();
    private static readonly List<ChatPartyInfo> Conversations = [];
    private static readonly List<ChatMessage> Messages = [];
    private static readonly HashSet<Session> Sessions = [];
    private static readonly Dictionary<string, byte[]> Files = [];
    private static readonly Dictionary<string, System.DateTime> Blocked = [];
    private static readonly Dictionary<int, List<string>> Typed = [];
    private static int _lastId;

    [ModuleInitializer]
    internal static void Register()
    {
        var table = Handlers.ById;
        table[138] = Parties;        // RequestMyChatParties
        table[162] = LastMessages;   // RequestGetMyLastMessages
        table[189] = Conversation;   // RequestCreateConversation (or, by id, the conversation)
        table[190] = Send;           // RequestSendChatMessageToConversation
        table[508] = Forward;        // RequestForwardChatMessage
        table[112] = Received;       // RequestSetChatReceived
        table[186] = Update;         // RequestUpdateConversation
        table[139] = Delete;         // RequestDeleteChat
        table[198] = Close;          // RequestCloseConversation
        table[187] = Transfer;       // RequestTransferChatTo
        table[188] = TakeOver;       // RequestAgentTakesOverChat
        table[179] = SendFile;       // RequestSendChatFile
        table[180] = Typing;         // ChatTyping
        table[182] = Block;          // RequestBlacklistAnonymous
        table[165] = Unread;         // RequestUnreadMessagesCount
    }

    public static void Map(WebApplication app)
    {
        var options = app.Configuration.GetSection("Pbx").Get<PbxOptions>() ?? new PbxOptions();
        app.MapPost("/_pbx/chat/{id:int}/message", (int id, string from, string text) =>
        {
            lock (Gate)
            {
                var sender = Recipient(Find(id), from);
                if (Blocked.TryGetValue(sender.MemberGid, out var until) && until > System.DateTime.UtcNow)
                    return Results.StatusCode(StatusCodes.Status403Forbidden);
                Add(Find(id), sender, text);
            }
            return Results.Ok();
        });
        app.MapPost("/_pbx/chat/{id:int}/edit", (int id, int message, string text) =>
        {
            lock (Gate)
            {
                var m = Messages.First(m => m.Id == message && m.IdConversation == id);
                m.Message = text;
                m.EditedAt = Now();
                PushAll(new NotificationChatMessageChanged { IdConversation = id, IdMessage = m.Id, Message = text, EditedAt = m.EditedAt }.ToGm());
            }
            return Results.Ok();
        });
        app.MapPost("/_pbx/chat/anonymous", (string name) =>
        {
            lock (Gate)
            {
                var c = new ChatPartyInfo { IdConversation = ++_lastId, Party = name, IsExternal = true };
                Join(c, options.Extension, $"{options.FirstName} {options.LastName}".Trim());
                var visitor = Join(c, name, name);
                visitor.RecipientType = ChatRecipientType.CRTAnonymous;
                visitor.MemberGid = Guid.NewGuid().ToString("N");
                c.Recipients[^1].IsAnonymousActive = true;
                Conversations.Add(c);
                return Results.Ok(c.IdConversation);
            }
        });
        app.MapGet("/_pbx/chat/{id:int}/typing", (int id) =>
        {
            lock (Gate)
                return Results.Json(Typed.GetValueOrDefault(id) ?? []);
        });
        app.MapPost("/MyPhone/uploadChatFile/{link}", async (HttpRequest request, string link) =>
        {
            using var body = new MemoryStream();
            await request.Body.CopyToAsync(body);
            lock (Gate)
            {
                var m = Messages.FirstOrDefault(m => m.File?.FileLink == link && m.File.FileState == ChatFileState.CFUploading);
                if (!Sessions.Any(s => s.Id == request.Headers["MyPhoneSession"]) || m == null)
                    return Results.NotFound();
                Files[link] = body.ToArray();
                m.File.FileState = ChatFileState.CFAvailable;
                m.File.FileSize = (ulong)body.Length;
                m.File.Progress = 100;
                PushAll(new NotificationChatFileProgress { Id = m.Id, IdConversation = m.IdConversation, File = m.File }.ToGm());
                return Results.Ok();
            }
        });
        app.MapGet("/MyPhone/downloadChatFile/{link}", (string link, string sessionId) =>
        {
            lock (Gate)
                return Sessions.Any(s => s.Id == sessionId) && Files.TryGetValue(link, out var bytes)
                    ? Results.Bytes(bytes, "application/octet-stream")
                    : Results.NotFound();
        });
        app.MapPost("/_pbx/chat/{id:int}/typing", (int id, string from) =>
        {
            lock (Gate)
                PushAll(new ChatTyping { IdConversation = id, IdRecipient = Recipient(Find(id), from).IdRecipient, Party = from }.ToGm());
            return Results.Ok();
        });
    }

    private static GenericMessage Locked(PbxRequest call, Func<GenericMessage> answer)
    {
        lock (Gate)
        {
            Sessions.Add(call.Session);
            return answer();
        }
    }

    private static ChatPartyInfo Find(int id) => Conversations.FirstOrDefault(c => c.IdConversation == id)
                                                ?? throw new KeyNotFoundException($"No conversation {id}");

    private static ChatRecipient Recipient(ChatPartyInfo c, string number)
        => c.Recipients.Select(r => r.Recipient).First(r => r.ExtNumber == number);

    private static ChatRecipient Join(ChatPartyInfo c, string number, string name)
    {
        var recipient = new ChatRecipient { IdRecipient = ++_lastId, ExtNumber = number, Name = name, RecipientType = ChatRecipientType.Extension };
        c.Recipients.Add(new ChatRecipientEx { Recipient = recipient, CanBeDeleted = true });
        return recipient;
    }

    private static GenericMessage Info(ChatPartyInfo c, bool isNew = false) => new ResponseConversationInfo { Conversation = c, IsNew = isNew }.ToGm();

    private static void PushAll(GenericMessage gm)
    {
        foreach (var session in Sessions)
            session.Push(gm);
    }

    private static ChatMessage Add(ChatPartyInfo c, ChatRecipient sender, string text,
        ChatFile file = null, ChatMessageType type = ChatMessageType.CMTNormal)
    {
        var m = new ChatMessage
        {
            Id = ++_lastId, IdConversation = c.IdConversation, Message = text, SenderNumber = sender.ExtNumber, SenderName = sender.Name,
            IsNew = true, MessageType = type, Party = c.Party, File = file, Time = Now(),
        };
        m.Recipients.AddRange(c.Recipients.Select(r => new ChatRecipientRef { IdRecipient = r.Recipient.IdRecipient, IsSender = r.Recipient == sender }));
        Messages.Add(m);
        c.NumberOfMessages++;
        var push = new ResponseMyMessages();
        push.Messages.Add(m);
        PushAll(push.ToGm());
        return m;
    }

    private static MpDateTime Now()
    {
        var now = System.DateTime.UtcNow;
        return new MpDateTime { Year = now.Year, Month = now.Month, Day = now.Day, Hour = now.Hour, Minute = now.Minute, Second = now.Second };
    }

    private static ChatRecipient Me(PbxRequest call, ChatPartyInfo c) => Recipient(c, call.Pbx.Options.Extension);

    private static GenericMessage Conversation(PbxRequest call) => Locked(call, () =>
    {
        var r = call.Request.CreateConversation;
        if (r.IdConversation != 0)
            return Info(Find(r.IdConversation));
        // A chat with one party and no name is that party's chat, made once.
        var found = Conversations.FirstOrDefault(c => c.Party == r.Party && c.PublicName == (r.PublicName ?? string.Empty));
        if (found != null)
            return Info(found);
        var created = new ChatPartyInfo { IdConversation = ++_lastId, Party = r.Party, PublicName = r.PublicName ?? string.Empty };
        Join(created, call.Pbx.Options.Extension, $"{call.Pbx.Options.FirstName} {call.Pbx.Options.LastName}".Trim());
        Join(created, r.Party, r.Party);
        Conversations.Add(created);
        return Info(created, true);
    });

    private static GenericMessage Parties(PbxRequest call) => Locked(call, () =>
    {
        var r = call.Request.GetMyChatParties;
        var search = (r.SearchString ?? string.Empty).Trim('%');
        var page = Conversations
            .Where(c => c.IsArchived == r.IsArchived && (c.Party + " " + c.PublicName).Contains(search, StringComparison.OrdinalIgnoreCase))
            .OrderByDescending(c => Messages.LastOrDefault(m => m.IdConversation == c.IdConversation)?.Id ?? c.IdConversation)
            .Skip(r.From).Take(r.Count).ToList();
        var reply = new ResponseMyChatParties();
        reply.Participants.AddRange(page);
        reply.LastMessages.AddRange(page.Select(c => Messages.LastOrDefault(m => m.IdConversation == c.IdConversation)).Where(m => m != null));
        return reply.ToGm();
    });

    /// <summary>Count messages before StartFromId (the newest when it is 0), oldest first.</summary>
    private static GenericMessage LastMessages(PbxRequest call) => Locked(call, () =>
    {
        var r = call.Request.GetMyLastMessages;
        var reply = new ResponseMyMessages();
        reply.Messages.AddRange(Messages.Where(m => m.IdConversation == r.IdConversation && (r.StartFromId == 0 || m.Id < r.StartFromId))
            .TakeLast(r.Count));
        return reply.ToGm();
    });

    private static GenericMessage Send(PbxRequest call) => Locked(call, () =>
    {
        var r = call.Request.SendMessageToConversation;
        var c = Find(r.IdConversation);
        var reply = new ResponseMyMessages();
        reply.Messages.Add(Add(c, Me(call, c), r.Message));
        return reply.ToGm();
    });

    private static GenericMessage Forward(PbxRequest call) => Locked(call, () =>
    {
        var r = call.Request.ForwardMessage;
        var c = Find(r.DstIdConversation);
        Add(c, Me(call, c), Messages.First(m => m.Id == r.SrcIdMessage).Message);
        return Handlers.Ack(true);
    });

    private static GenericMessage Received(PbxRequest call) => Locked(call, () =>
    {
        foreach (var m in Messages.Where(m => call.Request.MessagesReceived.Items.Contains(m.Id)))
            m.IsNew = false;
        return Handlers.Ack(true);
    });

    private static GenericMessage Update(PbxRequest call) => Locked(call, () =>
    {
        var r = call.Request.UpdateConversation;
        var c = Find(r.IdConversation);
        if (r.ShouldSerializeIsArchived())
            c.IsArchived = r.IsArchived;
        foreach (var u in r.ParticipantUpdates)
        {
            if (u.IsRemoved)
                c.Recipients.RemoveAll(e => e.Recipient.IdRecipient == u.Recipient.IdRecipient);
            else
                Join(c, u.Recipient.ExtNumber, u.Recipient.ExtNumber).BridgeNumber = u.Recipient.BridgeNumber;
        }
        PushAll(Info(c));
        return Handlers.Ack(true);
    });

    private static GenericMessage Delete(PbxRequest call) => Locked(call, () =>
    {
        foreach (var id in call.Request.DeleteChat.ConversationIds)
        {
            Conversations.Remove(Find(id));
            Messages.RemoveAll(m => m.IdConversation == id);
            PushAll(new NotificationConversationRemoved { IdConversation = id }.ToGm());
        }
        return Handlers.Ack(true);
    });

    private static GenericMessage Close(PbxRequest call) => Locked(call, () =>
    {
        var c = Find(call.Request.CloseConversation.IdConversation);
        c.CloseReason = call.Request.CloseConversation.IsHandled ? ExternalChatCloseReason.ECCRIsHandled : ExternalChatCloseReason.ECCRLogoutByExtension;
        PushAll(Info(c));
        return Handlers.Ack(true);
    });

    private static GenericMessage Transfer(PbxRequest call) => Locked(call, () =>
    {
        var r = call.Request.TransferChatTo;
        var c = Find(r.IdConversation);
        c.TakenBy = c.Recipients.Select(e => e.Recipient).FirstOrDefault(e => e.ExtNumber == r.Participant.ExtNumber)
                    ?? Join(c, r.Participant.ExtNumber, r.Participant.ExtNumber);
        PushAll(Info(c));
        return Handlers.Ack(true);
    });

    private static GenericMessage TakeOver(PbxRequest call) => Locked(call, () =>
    {
        var c = Find(call.Request.AgentTakesOverChat.IdConversation);
        c.TakenBy = Me(call, c);
        PushAll(Info(c));
        return Handlers.Ack(true);
    });

    private static GenericMessage SendFile(PbxRequest call) => Locked(call, () =>
    {
        var r = call.Request.SendChatFile;
        var c = Find(r.IdConversation);
        var type = Path.GetExtension(r.Name).ToLowerInvariant() switch
        {
            ".png" or ".jpg" or ".jpeg" or ".gif" or ".bmp" => FileType.FTImage,
            ".wav" or ".mp3" => FileType.FTAudio,
            ".mp4" => FileType.FTVideo,
            _ => FileType.FTUknown,
        };
        var file = new ChatFile { FileName = r.Name, FileLink = Guid.NewGuid().ToString("N"), FileState = ChatFileState.CFUploading, Type = type };
        var reply = new ResponseMyMessages();
        reply.Messages.Add(Add(c, Me(call, c), r.Message, file));
        return reply.ToGm();
    });

    /// <summary>Our side typed: noted for the conversation and shown to the other sessions.</summary>
    private static GenericMessage Typing(PbxRequest call) => Locked(call, () =>
    {
        var c = Find(call.Request.UserTypingChat.IdConversation);
        var me = Me(call, c);
        (Typed.TryGetValue(c.IdConversation, out var list) ? list : Typed[c.IdConversation] = []).Add(me.ExtNumber);
        var gm = new ChatTyping { IdConversation = c.IdConversation, IdRecipient = me.IdRecipient, Party = me.ExtNumber }.ToGm();
        foreach (var session in Sessions.Where(s => s != call.Session))
            session.Push(gm);
        return Handlers.Ack(true);
    });

    /// <summary>The anonymous member may not write for ForMinutes; its conversation gets a blocked notice.</summary>
    private static GenericMessage Block(PbxRequest call) => Locked(call, () =>
    {
        var r = call.Request.BlockAnonymous;
        var c = Conversations.FirstOrDefault(c => c.Recipients.Any(e => e.Recipient.MemberGid == r.MemberGid && e.Recipient.MemberGid != ""));
        if (c == null)
            return Handlers.Ack(false, $"No anonymous member {r.MemberGid}");
        Blocked[r.MemberGid] = System.DateTime.UtcNow.AddMinutes(r.ForMinutes);
        c.Recipients.First(e => e.Recipient.MemberGid == r.MemberGid).IsAnonymousActive = false;
        Add(c, Me(call, c), r.Reason, type: ChatMessageType.CMTBlocked);
        PushAll(Info(c));
        return Handlers.Ack(true);
    });

    /// <summary>Per conversation, the new messages others sent.</summary>
    private static GenericMessage Unread(PbxRequest call) => Locked(call, () =>
    {
        var reply = new ResponseUnreadMessagesCount();
        reply.Items.AddRange(Conversations.Select(c => new PartyWithUnreadMessages
        {
            IdConversation = c.IdConversation, Party = c.Party, IsArchived = c.IsArchived,
            Count = Messages.Count(m => m.IdConversation == c.IdConversation && m.IsNew && m.SenderNumber != call.Pbx.Options.Extension),
        }).Where(p => p.Count > 0));
        return reply.ToGm();
    });
}
