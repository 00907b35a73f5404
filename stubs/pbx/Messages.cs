// PBX stand-in: the few MyPhone protobuf messages it reads and writes, with the names and field
// numbers of 006_MyPhone's MyPhone.Notifications (GenericMessage ids are the payload field numbers,
// as GmExtensions.ToGm pairs them). Stands here only until 006_MyPhone compiles: then delete this
// file and reference 006_MyPhone; the handlers use the same names. Unknown fields are kept
// (IExtensible), so a request of any type passes through intact.
using ProtoBuf;

namespace MyPhone.Notifications;

[ProtoContract]
public class GenericMessage : IExtensible
{
    private IExtension _extension;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref _extension, createIfMissing);

    [ProtoMember(1)] public int MessageId { get; set; }
    [ProtoMember(100)] public Login LoginRequest { get; set; }
    [ProtoMember(102)] public RequestMyInfo GetMyInfo { get; set; }
    [ProtoMember(122)] public RequestGetSystemParameters GetSystemParameters { get; set; }
    [ProtoMember(200)] public LoginInfo LoginResponse { get; set; }
    [ProtoMember(201)] public MyExtensionInfo MyInfo { get; set; }
    [ProtoMember(207)] public ResponseAcknowledge Acknowledge { get; set; }
    [ProtoMember(210)] public ResponseSystemParameters SystemParameters { get; set; }
}

[ProtoContract]
public class Login
{
    [ProtoMember(1)] public string User { get; set; }
    [ProtoMember(2)] public string Password { get; set; }
    [ProtoMember(3)] public string ClientVersion { get; set; }
    [ProtoMember(4)] public string ClientInfo { get; set; }
    [ProtoMember(5)] public string ProtocolVersion { get; set; }
}

[ProtoContract]
public class LoginInfo
{
    [ProtoMember(1)] public int ExtensionId { get; set; }
    [ProtoMember(2)] public bool IsAuthenticated { get; set; }
    [ProtoMember(3)] public string ValidationMessage { get; set; }
    [ProtoMember(4)] public string Nonce { get; set; }
    [ProtoMember(5)] public string SessionId { get; set; }
    [ProtoMember(6)] public int AddpTimeout { get; set; }
    [ProtoMember(7)] public string ServerVersion { get; set; }
    [ProtoMember(11)] public string PbxVersion { get; set; }
}

[ProtoContract]
public class RequestMyInfo
{
    [ProtoMember(1)] public bool DontSendVM { get; set; }
}

public enum ActionType { NoUpdates = 0, FullUpdate = 1 }

[ProtoContract]
public class MyExtensionInfo
{
    [ProtoMember(1)] public ActionType Action { get; set; }
    [ProtoMember(2)] public int Id { get; set; }
    [ProtoMember(3)] public string Number { get; set; }
    [ProtoMember(5)] public string Email { get; set; }
    [ProtoMember(7)] public string FirstName { get; set; }
    [ProtoMember(8)] public string LastName { get; set; }
    [ProtoMember(41)] public string ProvLink { get; set; }
}

[ProtoContract]
public class ResponseAcknowledge
{
    [ProtoMember(1)] public bool Success { get; set; }
    [ProtoMember(2)] public int ErrorCode { get; set; }
    [ProtoMember(3)] public string Message { get; set; }
}

[ProtoContract]
public class RequestGetSystemParameters
{
}

[ProtoContract]
public class ResponseSystemParameters
{
    [ProtoMember(1)] public string VmailDialCode { get; set; }
    [ProtoMember(18)] public bool ChatIsEnabled { get; set; }
}
