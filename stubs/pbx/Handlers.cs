// PBX stand-in: the MyPhone web service requests it answers, one handler per message id (the
// GenericMessage id of the request). Add a request type with one line in ById; a type not listed
// gets an error acknowledge. Login (100) is answered before this table, as it needs no session.
using MyPhone.Notifications;

namespace Pbx;

public sealed record Call(PbxState Pbx, Session Session, GenericMessage Request, string Origin);

public static class Handlers
{
    public static readonly Dictionary<int, Func<Call, GenericMessage>> ById = new()
    {
        [102] = MyInfo,             // RequestMyInfo: acknowledged here, MyInfo comes on the channel
        [122] = SystemParameters,   // RequestGetSystemParameters
    };

    public static GenericMessage Handle(Call call)
    {
        if (!ById.TryGetValue(call.Request.MessageId, out var handler))
            return Ack(false, $"Unsupported request {call.Request.MessageId}");
        call.Pbx.Sent[call.Request.MessageId] = call.Request;
        return handler(call);
    }

    public static GenericMessage Ack(bool success, string message = null)
        => new() { MessageId = 207, Acknowledge = new ResponseAcknowledge { Success = success, ErrorCode = success ? 0 : 1, Message = message } };

    /// <summary>Stores what was sent (see PbxState.Sent) and acknowledges it; for requests that only set state.</summary>
    public static GenericMessage Store(Call call) => Ack(true);

    private static GenericMessage MyInfo(Call call)
    {
        call.Session.Push(new GenericMessage { MessageId = 201, MyInfo = call.Pbx.MyInfo(call.Origin) });
        return Ack(true);
    }

    private static GenericMessage SystemParameters(Call call) => new()
    {
        MessageId = 210,
        SystemParameters = new ResponseSystemParameters
        {
            VmailDialCode = call.Pbx.Options.Voicemail,
            ChatIsEnabled = call.Pbx.Options.ChatIsEnabled
        }
    };
}
