// PBX stand-in: the MyPhone web service requests it answers, one handler per message id (the
// GenericMessage id of the request, as GmExtensions.ToGm sets it). Add a request type with one line
// in ById, e.g. `[103] = Store,` for one that only sets state, which a later handler reads back
// from call.Pbx.Sent[103]. A type not listed gets an error acknowledge. Login (100) is answered
// before this table (Program.cs), as it needs no session.
using MyPhone.Notifications;
using MyPhone.Notifications.Extensions;

namespace Pbx;

public sealed record PbxRequest(PbxState Pbx, Session Session, GenericMessage Request, string Origin);

public static class Handlers
{
    public static readonly Dictionary<int, Func<PbxRequest, GenericMessage>> ById = new()
    {
        [102] = MyInfo,             // RequestMyInfo: acknowledged here, MyInfo comes on the channel
        [122] = SystemParameters,   // RequestGetSystemParameters
    };

    public static GenericMessage Handle(PbxRequest call)
    {
        if (!ById.TryGetValue(call.Request.MessageId, out var handler))
            return Ack(false, $"Unsupported request {call.Request.MessageId}");
        call.Pbx.Sent[call.Request.MessageId] = call.Request;
        return handler(call);
    }

    public static GenericMessage Ack(bool success, string message = null)
        => new ResponseAcknowledge { Success = success, ErrorCode = success ? 0 : 1, Message = message }.ToGm();

    /// <summary>Stores what was sent (see PbxState.Sent) and acknowledges it; for requests that only set state.</summary>
    public static GenericMessage Store(PbxRequest call) => Ack(true);

    private static GenericMessage MyInfo(PbxRequest call)
    {
        call.Session.Push(call.Pbx.MyInfo(call.Origin).ToGm());
        return Ack(true);
    }

    private static GenericMessage SystemParameters(PbxRequest call) => new ResponseSystemParameters
    {
        VmailDialCode = call.Pbx.Options.Voicemail,
        ChatIsEnabled = call.Pbx.Options.ChatIsEnabled,
        MaxChatAttachmentFileSize = call.Pbx.Options.MaxChatAttachmentFileSize,
        AllowBlockCalls = call.Pbx.Options.AllowBlockCalls,
        IsLastFirst = call.Pbx.Options.IsLastFirst
    }.ToGm();
}
