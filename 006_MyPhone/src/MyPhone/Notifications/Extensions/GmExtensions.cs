
/*
 * Wraps typed request, response and notification payloads in a GenericMessage envelope and maps
 * envelope ids back to readable names. Every ToGm overload does the same two steps: it rejects a
 * null argument, then builds a new envelope that carries a numeric MessageId and fills exactly one
 * payload property. GetMsgName goes the other way and reads only MessageId, so the name it reports
 * is right only when the id was written by the matching ToGm overload. Request-style overloads use
 * ids 100–199 and 500–566, and reply and notification overloads use 200–269; a few numbers inside
 * those ranges have no overload.
 */
namespace MyPhone.Notifications.Extensions;

/// <summary>
/// A static class with no fields, so each overload depends only on its argument. The compiler picks
/// an overload from the argument's compile-time type, so a payload held in a variable typed as
/// object does not bind to any ToGm here.
/// </summary>
public static class GmExtensions
{
    /// <summary>
    /// Login takes the lowest request id, 100. Round trip: a Login wrapped here gives an envelope
    /// whose GetMsgName is "LoginRequest", which is the payload property name and not the type name
    /// Login.
    /// </summary>
    public static GenericMessage ToGm(this Login msg)
    {
        // ThrowIfNull uses the caller's argument expression as the parameter name, which is "msg"
        // here. Because the check runs before the initializer, a null argument never produces an
        // envelope that has an id but no payload.
        ArgumentNullException.ThrowIfNull(msg);
        // The object initializer assigns MessageId and then the payload. Only these two properties
        // are set by this code, so every other payload property keeps whatever value
        // GenericMessage has after construction.
        return new GenericMessage { MessageId = 100, LoginRequest = msg };
    }

    /// <summary>
    /// Logout uses id 101, right after Login's 100. GetMsgName turns 101 into "LogoutRequest",
    /// again the property name rather than the type name.
    /// </summary>
    public static GenericMessage ToGm(this Logout msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 101, LogoutRequest = msg };
    }

    /// <summary>
    /// The payload goes into the property GetMyInfo, so searching for the type name RequestMyInfo
    /// will not find where it is stored. Id 102 maps back to "GetMyInfo".
    /// </summary>
    public static GenericMessage ToGm(this RequestMyInfo msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 102, GetMyInfo = msg };
    }

    /// <summary>
    /// In the 100–154 stretch, ids rise by one in file order, so 103 follows 102. A new overload
    /// placed between existing ones needs an id that no other overload in this class already uses.
    /// </summary>
    public static GenericMessage ToGm(this RequestChangeStatus msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 103, ChangeStatus = msg };
    }

    /// <summary>
    /// This is the earlier lookup, at 104 with property LookupContact. RequestLookupContactNew
    /// further down uses 560 and the property LookupContactNew, so the two keep separate ids and
    /// names.
    /// </summary>
    public static GenericMessage ToGm(this RequestLookupContact msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 104, LookupContact = msg };
    }

    /// <summary>
    /// Nothing in this class links a request id to a reply id. The 105 used here and the 203 used
    /// for ResponseFile are independent numbers.
    /// </summary>
    public static GenericMessage ToGm(this RequestGetFile msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 105, GetFile = msg };
    }

    /// <summary>
    /// RequestCallHistory (106) and RequestCallHistoryCount (107) are separate types, so the id
    /// stamped depends only on which of the two types the caller passes.
    /// </summary>
    public static GenericMessage ToGm(this RequestCallHistory msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 106, GetCallHistory = msg };
    }

    public static GenericMessage ToGm(this RequestCallHistoryCount msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 107, GetCallHistoryCount = msg };
    }

    /// <summary>
    /// The singular type RequestUpdateFwdProfile fills the plural property UpdateFwdProfiles, and
    /// GetMsgName for 108 returns the plural form "UpdateFwdProfiles".
    /// </summary>
    public static GenericMessage ToGm(this RequestUpdateFwdProfile msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 108, UpdateFwdProfiles = msg };
    }

    /// <summary>
    /// GetMsgName names 109 "GetExtensions", while 206 from ResponseGetExtensions becomes
    /// "Extensions". The two names differ only by the Get prefix, so reading a log needs both the
    /// id and the name.
    /// </summary>
    public static GenericMessage ToGm(this RequestGetExtensions msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 109, GetExtensions = msg };
    }

    /// <summary>
    /// Chat-named requests are spread across the ranges rather than grouped: SendChatMessage is
    /// 110, DeleteChat 139, SendChatFile 179 and EditChatMessage 525. The id alone therefore does
    /// not show which area a message belongs to.
    /// </summary>
    public static GenericMessage ToGm(this RequestSendChatMessage msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 110, SendChatMessage = msg };
    }

    /// <summary>
    /// RequestGetMyMessages (111) and RequestGetMyLastMessages (162) are different types with
    /// different ids, even though the names differ only by one word.
    /// </summary>
    public static GenericMessage ToGm(this RequestGetMyMessages msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 111, GetMyMessages = msg };
    }

    /// <summary>
    /// RequestSetChatReceived is stored in MessagesReceived, so id 112 reports as
    /// "MessagesReceived", a name that shares nothing with the type name.
    /// </summary>
    public static GenericMessage ToGm(this RequestSetChatReceived msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 112, MessagesReceived = msg };
    }

    /// <summary>
    /// PutFile at 113 and GetFile at 105 are separate types and ids. The payload direction is known
    /// only from which overload was called.
    /// </summary>
    public static GenericMessage ToGm(this RequestPutFile msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 113, PutFile = msg };
    }

    /// <summary>
    /// The type name says VoiceMailHeard but the property is the short SetVMRead, and GetMsgName
    /// for 114 returns "SetVMRead".
    /// </summary>
    public static GenericMessage ToGm(this RequestSetVoiceMailHeard msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 114, SetVMRead = msg };
    }

    /// <summary>
    /// Ids 115–119 form a run of call-control requests in file order: drop, divert, pickup,
    /// transfer, make. 115 here maps to "DropCall".
    /// </summary>
    public static GenericMessage ToGm(this RequestDropCall msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 115, DropCall = msg };
    }

    /// <summary>
    /// Id 116 fills DivertCall. Like its neighbours, the property name is the type name without the
    /// Request prefix.
    /// </summary>
    public static GenericMessage ToGm(this RequestDivertCall msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 116, DivertCall = msg };
    }

    public static GenericMessage ToGm(this RequestPickupCall msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 117, PickupCall = msg };
    }

    /// <summary>
    /// TransferCall at 118 is separate from RequestTransferChatTo at 187, which uses the property
    /// TransferChatTo.
    /// </summary>
    public static GenericMessage ToGm(this RequestTransferCall msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 118, TransferCall = msg };
    }

    /// <summary>
    /// MakeCall closes the 115–119 run. GetMsgName for 119 is "MakeCall".
    /// </summary>
    public static GenericMessage ToGm(this RequestMakeCall msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 119, MakeCall = msg };
    }

    /// <summary>
    /// Id 120 fills UpdateContact. RequestUpdateFavorites (169) and RequestUpdateGroup (516) are
    /// separate updates with their own ids.
    /// </summary>
    public static GenericMessage ToGm(this RequestUpdateContact msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 120, UpdateContact = msg };
    }

    /// <summary>
    /// ChangeConference at 121 differs from ConferenceState at 181, which fills
    /// UpdateWebMeetingParticipants instead of a conference property.
    /// </summary>
    public static GenericMessage ToGm(this RequestChangeConference msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 121, ChangeConference = msg };
    }

    /// <summary>
    /// GetSystemParameters at 122 has the mirror reply ResponseSystemParameters at 210, whose
    /// property is SystemParameters.
    /// </summary>
    public static GenericMessage ToGm(this RequestGetSystemParameters msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 122, GetSystemParameters = msg };
    }

    /// <summary>
    /// BargeInCall at 123 sits between two unrelated requests. Ids here follow file order, not
    /// topic.
    /// </summary>
    public static GenericMessage ToGm(this RequestBargeInCall msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 123, BargeInCall = msg };
    }

    /// <summary>
    /// The request fills GetAccessRights (124), but the mirror type ResponseConnectionAccessRights
    /// fills ConnectionCapabilityMask (214), so the two names do not look alike in GetMsgName
    /// output.
    /// </summary>
    public static GenericMessage ToGm(this RequestConnectionAccessRights msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 124, GetAccessRights = msg };
    }

    /// <summary>
    /// Id 125 maps to "ResetMyMissedCalls", the same text as the type name without the Request
    /// prefix.
    /// </summary>
    public static GenericMessage ToGm(this RequestResetMyMissedCalls msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 125, ResetMyMissedCalls = msg };
    }

    /// <summary>
    /// Voicemail delete and play use the short forms DeleteVM (126) and PlayVM (127), matching
    /// SetVMRead at 114.
    /// </summary>
    public static GenericMessage ToGm(this RequestDeleteVoiceMail msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 126, DeleteVM = msg };
    }

    public static GenericMessage ToGm(this RequestPlayVoiceMail msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 127, PlayVM = msg };
    }

    /// <summary>
    /// Here the property name itself ends in Request (GetFolderRequest, 128), just as its reply
    /// property ends in Response (GetFolderResponse, 216).
    /// </summary>
    public static GenericMessage ToGm(this RequestGetFolder msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 128, GetFolderRequest = msg };
    }

    public static GenericMessage ToGm(this RequestDeleteFile msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 129, DeleteFile = msg };
    }

    /// <summary>
    /// RequestPlayRecording is shortened to PlayRec, and id 130 reports as "PlayRec".
    /// </summary>
    public static GenericMessage ToGm(this RequestPlayRecording msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 130, PlayRec = msg };
    }

    /// <summary>
    /// ServerTimeRequest (131) and ServerTimeResponse (218) follow the same Request/Response suffix
    /// pattern as the folder pair.
    /// </summary>
    public static GenericMessage ToGm(this RequestServerTime msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 131, ServerTimeRequest = msg };
    }

    /// <summary>
    /// SetQueueStatus at 132 is separate from SetQueueCallData (147) and SetQueueCallDataBulk
    /// (149).
    /// </summary>
    public static GenericMessage ToGm(this RequestSetQueueStatus msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 132, SetQueueStatus = msg };
    }

    /// <summary>
    /// An "Upsert" type fills ScheduleConferenceRequest, so id 133 reports as
    /// "ScheduleConferenceRequest" with no sign of upsert in the name.
    /// </summary>
    public static GenericMessage ToGm(this RequestUpsertScheduledConference msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 133, ScheduleConferenceRequest = msg };
    }

    /// <summary>
    /// RequestGetConferenceSchedule fills the shorter GetSchedule, and 134 maps back to
    /// "GetSchedule".
    /// </summary>
    public static GenericMessage ToGm(this RequestGetConferenceSchedule msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 134, GetSchedule = msg };
    }

    public static GenericMessage ToGm(this RequestCreateConferenceScheduleTemplate msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 135, CreateConferenceScheduleTemplate = msg };
    }

    /// <summary>
    /// Id 136 fills JoinCallParticipantsToConference. RequestJoinCalls at 166 is a separate type
    /// stored in JoinCalls.
    /// </summary>
    public static GenericMessage ToGm(this RequestJoinCallParticipantsToConference msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 136, JoinCallParticipantsToConference = msg };
    }

    /// <summary>
    /// RecordCall at 137 and RequestControlCallRecording at 167, which fills RecordingControl, are
    /// distinct ids for distinct types.
    /// </summary>
    public static GenericMessage ToGm(this RequestRecordCall msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 137, RecordCall = msg };
    }

    public static GenericMessage ToGm(this RequestMyChatParties msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 138, GetMyChatParties = msg };
    }

    /// <summary>
    /// DeleteChat at 139 is separate from DeleteCallHistory (148), DeleteRecording (185) and
    /// DeleteFile (129). Each has its own id and property.
    /// </summary>
    public static GenericMessage ToGm(this RequestDeleteChat msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 139, DeleteChat = msg };
    }

    /// <summary>
    /// There are two rights requests: this one, 140 into GetMyRights, and RequestRights, 559 into
    /// GetRights. Their replies are 221 "MyRights" and 265 "Rights".
    /// </summary>
    public static GenericMessage ToGm(this RequestGetMyRights msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 140, GetMyRights = msg };
    }

    /// <summary>
    /// Greeting get and set take 141 and 142. The reply type ResponseGreetings uses 222, named
    /// "Greetings".
    /// </summary>
    public static GenericMessage ToGm(this RequestGetGreetings msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 141, GetGreetings = msg };
    }

    public static GenericMessage ToGm(this RequestSetGreetings msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 142, SetGreetings = msg };
    }

    /// <summary>
    /// Ids 143 and 144 cover playing and recording a VM greeting. Both names keep the "VMGreeting"
    /// wording of their types.
    /// </summary>
    public static GenericMessage ToGm(this RequestPlayVMGreetingOnPhone msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 143, PlayVMGreetingOnPhone = msg };
    }

    public static GenericMessage ToGm(this RequestRecordVMGreetingFromPhone msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 144, RecordVMGreetingFromPhone = msg };
    }

    /// <summary>
    /// RequestQueueCalls (145) and RequestQueueCallsCount (146) are adjacent, the same way the call
    /// history pair sits at 106 and 107.
    /// </summary>
    public static GenericMessage ToGm(this RequestQueueCalls msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 145, GetQueueCalls = msg };
    }

    public static GenericMessage ToGm(this RequestQueueCallsCount msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 146, GetQueueCallsCount = msg };
    }

    /// <summary>
    /// SetQueueCallData at 147 and its bulk form at 149 are not adjacent, because DeleteCallHistory
    /// takes 148 between them.
    /// </summary>
    public static GenericMessage ToGm(this RequestSetQueueCallData msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 147, SetQueueCallData = msg };
    }

    public static GenericMessage ToGm(this RequestDeleteCallHistory msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 148, DeleteCallHistory = msg };
    }

    /// <summary>
    /// The bulk queue-call request fills SetQueueCallDataBulk at 149, two above the single-item
    /// form at 147.
    /// </summary>
    public static GenericMessage ToGm(this RequestSetQueueCallDataBulk msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 149, SetQueueCallDataBulk = msg };
    }

    public static GenericMessage ToGm(this RequestUpdateWebRtcInboundRules msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 150, UpdateWebRtcInboundRules = msg };
    }

    /// <summary>
    /// RequestWelcomeEmail fills SendWelcomeEmail, so id 151 reports as "SendWelcomeEmail".
    /// </summary>
    public static GenericMessage ToGm(this RequestWelcomeEmail msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 151, SendWelcomeEmail = msg };
    }

    /// <summary>
    /// RequestAutoAnswerConnection fills ConvertToAutoAnswer at 152, a property name that differs
    /// from the type name.
    /// </summary>
    public static GenericMessage ToGm(this RequestAutoAnswerConnection msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 152, ConvertToAutoAnswer = msg };
    }

    /// <summary>
    /// WebMeetingState has no Request prefix but still falls in the request range at 153, filling
    /// UpsertWebMeeting.
    /// </summary>
    public static GenericMessage ToGm(this WebMeetingState msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 153, UpsertWebMeeting = msg };
    }

    /// <summary>
    /// Id 154 is the last number of the first contiguous run. No overload here produces 155 or 156.
    /// </summary>
    public static GenericMessage ToGm(this RequestGetWebMeetings msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 154, GetWebMeetings = msg };
    }

    /// <summary>
    /// The id jumps from 154 to 157. GetMsgName has no arm for 155 or 156, so an envelope carrying
    /// either id reports "Unknown[155]" or "Unknown[156]".
    /// </summary>
    public static GenericMessage ToGm(this RequestPutWebMeetingReports msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 157, PutWebMeetingReports = msg };
    }

    /// <summary>
    /// RequestWebMeetingPrivateRoom at 158 fills CreatePrivateRoom. The matching response type uses
    /// 226 and the property PrivateRoom.
    /// </summary>
    public static GenericMessage ToGm(this RequestWebMeetingPrivateRoom msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 158, CreatePrivateRoom = msg };
    }

    /// <summary>
    /// RequestWebMeetingError fills the generic-sounding SendError at 159. GetMsgName for 159
    /// returns "SendError" with no web meeting wording.
    /// </summary>
    public static GenericMessage ToGm(this RequestWebMeetingError msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 159, SendError = msg };
    }

    /// <summary>
    /// RequestWmReinviteOrganizer at 160 fills ReinviteOrganizer, dropping the Wm prefix from the
    /// type name.
    /// </summary>
    public static GenericMessage ToGm(this RequestWmReinviteOrganizer msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 160, ReinviteOrganizer = msg };
    }

    /// <summary>
    /// Id 161 maps to "SetSharedBlfs"; the name is used as it stands.
    /// </summary>
    public static GenericMessage ToGm(this RequestSetSharedBlfs msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 161, SetSharedBlfs = msg };
    }

    public static GenericMessage ToGm(this RequestGetMyLastMessages msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 162, GetMyLastMessages = msg };
    }

    /// <summary>
    /// The property registerWebRTC starts with a lower-case letter, and GetMsgName returns exactly
    /// "registerWebRTC" for 163, so string comparisons on names are case-sensitive here.
    /// </summary>
    public static GenericMessage ToGm(this RequestRegisterWebRTCEndpoint msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 163, registerWebRTC = msg };
    }

    /// <summary>
    /// ChangeSDPState at 164 has the reply ChangeSDPStateResponse at 228. The reply name is this
    /// name plus a suffix.
    /// </summary>
    public static GenericMessage ToGm(this RequestWebRTCChangeSDPState msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 164, ChangeSDPState = msg };
    }

    /// <summary>
    /// RequestUnreadMessagesCount (165) and ResponseUnreadMessagesCount (229) map to
    /// "GetUnreadMessagesCount" and "UnreadMessagesCount".
    /// </summary>
    public static GenericMessage ToGm(this RequestUnreadMessagesCount msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 165, GetUnreadMessagesCount = msg };
    }

    public static GenericMessage ToGm(this RequestJoinCalls msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 166, JoinCalls = msg };
    }

    /// <summary>
    /// RequestControlCallRecording fills RecordingControl at 167, so the name reverses the word
    /// order of the type name.
    /// </summary>
    public static GenericMessage ToGm(this RequestControlCallRecording msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 167, RecordingControl = msg };
    }

    /// <summary>
    /// RequestChangeWebClientPassword is shortened to ChangeWCPassword at 168.
    /// </summary>
    public static GenericMessage ToGm(this RequestChangeWebClientPassword msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 168, ChangeWCPassword = msg };
    }

    public static GenericMessage ToGm(this RequestUpdateFavorites msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 169, UpdateFavorites = msg };
    }

    /// <summary>
    /// RequestContactsByRef fills GetContactsByRef at 170. RequestGetContactById at 194 is a
    /// separate lookup with its own id.
    /// </summary>
    public static GenericMessage ToGm(this RequestContactsByRef msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 170, GetContactsByRef = msg };
    }

    /// <summary>
    /// CleanExtension (171) and AssignExtension (172) are adjacent ids for two separate extension
    /// operations.
    /// </summary>
    public static GenericMessage ToGm(this RequestCleanExtension msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 171, CleanExtension = msg };
    }

    public static GenericMessage ToGm(this RequestAssignExtension msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 172, AssignExtension = msg };
    }

    /// <summary>
    /// Wakeup calls use three adjacent ids: set 173, delete 174, get 175. The reply
    /// ResponseWakeupCalls uses 230, named "WakeupCalls".
    /// </summary>
    public static GenericMessage ToGm(this RequestSetWakeupCall msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 173, SetWakeupCall = msg };
    }

    public static GenericMessage ToGm(this RequestDeleteWakeupCall msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 174, DeleteWakeupCall = msg };
    }

    public static GenericMessage ToGm(this RequestGetWakeupCalls msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 175, GetWakeupCalls = msg };
    }

    /// <summary>
    /// RequestOneTimeLogin fills GetOneTimeLogin at 176, and ResponseOneTimeLogin fills
    /// OneTimeLogin at 231.
    /// </summary>
    public static GenericMessage ToGm(this RequestOneTimeLogin msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 176, GetOneTimeLogin = msg };
    }

    /// <summary>
    /// RequestUpdatePushSubscriptions at 177 is followed at 178 by the bare PushSubscriptionData
    /// type.
    /// </summary>
    public static GenericMessage ToGm(this RequestUpdatePushSubscriptions msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 177, UpdatePushSubscriptions = msg };
    }

    /// <summary>
    /// PushSubscriptionData, a type without a Request prefix, fills RefreshSubscription, so id 178
    /// reports as "RefreshSubscription".
    /// </summary>
    public static GenericMessage ToGm(this PushSubscriptionData msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 178, RefreshSubscription = msg };
    }

    /// <summary>
    /// SendChatFile at 179 differs from NotificationChatFileProgress at 232, which fills
    /// ChatFileProgress in the reply range.
    /// </summary>
    public static GenericMessage ToGm(this RequestSendChatFile msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 179, SendChatFile = msg };
    }

    /// <summary>
    /// ChatTyping has no Request prefix yet sits at 180 in the request range, filling
    /// UserTypingChat.
    /// </summary>
    public static GenericMessage ToGm(this ChatTyping msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 180, UserTypingChat = msg };
    }

    /// <summary>
    /// ConferenceState fills UpdateWebMeetingParticipants at 181, so the reported name mentions web
    /// meetings while the type name mentions conferences.
    /// </summary>
    public static GenericMessage ToGm(this ConferenceState msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 181, UpdateWebMeetingParticipants = msg };
    }

    /// <summary>
    /// RequestBlacklistAnonymous fills BlockAnonymous at 182, and RequestDisconnectAnonymous at 183
    /// follows it.
    /// </summary>
    public static GenericMessage ToGm(this RequestBlacklistAnonymous msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 182, BlockAnonymous = msg };
    }

    public static GenericMessage ToGm(this RequestDisconnectAnonymous msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 183, DisconnectAnonymous = msg };
    }

    /// <summary>
    /// GetRecordings (184) and DeleteRecording (185) are adjacent. The reply ResponseRecordings
    /// uses 234.
    /// </summary>
    public static GenericMessage ToGm(this RequestGetRecordings msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 184, GetRecordings = msg };
    }

    public static GenericMessage ToGm(this RequestDeleteRecording msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 185, DeleteRecording = msg };
    }

    /// <summary>
    /// Conversation requests span 186, 189, 190, 198 and 503–505, 510, so they do not form one
    /// block of ids.
    /// </summary>
    public static GenericMessage ToGm(this RequestUpdateConversation msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 186, UpdateConversation = msg };
    }

    /// <summary>
    /// RequestTransferChatTo fills TransferChatTo at 187, and the notification
    /// NotificationChatTransferred uses 237, named "ChatTransferred".
    /// </summary>
    public static GenericMessage ToGm(this RequestTransferChatTo msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 187, TransferChatTo = msg };
    }

    public static GenericMessage ToGm(this RequestAgentTakesOverChat msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 188, AgentTakesOverChat = msg };
    }

    /// <summary>
    /// CreateConversation at 189 comes after UpdateConversation at 186, so ids do not follow
    /// create-before-update order.
    /// </summary>
    public static GenericMessage ToGm(this RequestCreateConversation msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 189, CreateConversation = msg };
    }

    public static GenericMessage ToGm(this RequestSendChatMessageToConversation msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 190, SendMessageToConversation = msg };
    }

    /// <summary>
    /// RequestChatRating fills SendChatRating at 191. NotificationChatRating uses 238 with the
    /// plain name "ChatRating".
    /// </summary>
    public static GenericMessage ToGm(this RequestChatRating msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 191, SendChatRating = msg };
    }

    public static GenericMessage ToGm(this RequestUpdateUserSettings msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 192, UpdateUserSettings = msg };
    }

    /// <summary>
    /// ExactMatchRequest (193) pairs by name with ExactMatchResponse (240). The batch form uses 529
    /// for the request and 263 for the result.
    /// </summary>
    public static GenericMessage ToGm(this RequestExactMatch msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 193, ExactMatchRequest = msg };
    }

    public static GenericMessage ToGm(this RequestGetContactById msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 194, GetContactById = msg };
    }

    /// <summary>
    /// Chat monitoring start and stop take 195 and 196. The monitoring replies use 242 and 243.
    /// </summary>
    public static GenericMessage ToGm(this RequestStartChatMonitoring msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 195, StartChatMonitoring = msg };
    }

    public static GenericMessage ToGm(this RequestStopChatMonitoring msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 196, StopChatMonitoring = msg };
    }

    public static GenericMessage ToGm(this RequestWhisperMessage msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 197, WhisperMessage = msg };
    }

    /// <summary>
    /// CloseConversation at 198 is separate from RequestCloseMeeting at 511.
    /// </summary>
    public static GenericMessage ToGm(this RequestCloseConversation msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 198, CloseConversation = msg };
    }

    /// <summary>
    /// ProviderMapping at 199 is the last id of the 1xx request block. The next request overload
    /// starts at 500, not 200, because 200–269 belong to replies.
    /// </summary>
    public static GenericMessage ToGm(this RequestProviderMapping msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 199, ProviderMapping = msg };
    }

    /// <summary>
    /// Id 500 starts the second request block. GetMsgName returns "GetMyProviders", and the reply
    /// ResponseAvailableProviders uses 244, named "MyProviders".
    /// </summary>
    public static GenericMessage ToGm(this RequestAvailableProviders msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 500, GetMyProviders = msg };
    }

    /// <summary>
    /// RequestMyQueues at 501 fills GetMyQueues. Its reply uses 245, while the Queues collection
    /// type uses 211.
    /// </summary>
    public static GenericMessage ToGm(this RequestMyQueues msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 501, GetMyQueues = msg };
    }

    /// <summary>
    /// The property GetQmLastMessages writes "Qm" in mixed case, while GetQMConversationEvents at
    /// 504 writes "QM". GetMsgName keeps each spelling exactly.
    /// </summary>
    public static GenericMessage ToGm(this RequestGetQMLastMessages msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 502, GetQmLastMessages = msg };
    }

    /// <summary>
    /// GetConversationEvents (503) and GetQMConversationEvents (504) are adjacent, and both differ
    /// from the reply ConversationEvents at 246.
    /// </summary>
    public static GenericMessage ToGm(this RequestGetConversationEvents msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 503, GetConversationEvents = msg };
    }

    public static GenericMessage ToGm(this RequestGetQMConversationEvents msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 504, GetQMConversationEvents = msg };
    }

    /// <summary>
    /// RefreshConversation at 505 is distinct from the push-subscription RefreshSubscription at
    /// 178.
    /// </summary>
    public static GenericMessage ToGm(this RequestRefreshConversation msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 505, RefreshConversation = msg };
    }

    public static GenericMessage ToGm(this RequestUpdateMeetingDocuments msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 506, UpdateMeetingDocuments = msg };
    }

    /// <summary>
    /// WmPollings has no Request prefix but sits at 507 in the second request block, filling
    /// WebMeetingPollings.
    /// </summary>
    public static GenericMessage ToGm(this WmPollings msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 507, WebMeetingPollings = msg };
    }

    /// <summary>
    /// RequestForwardChatMessage fills the shorter ForwardMessage at 508.
    /// </summary>
    public static GenericMessage ToGm(this RequestForwardChatMessage msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 508, ForwardMessage = msg };
    }

    /// <summary>
    /// PutWebMeetingReports2 at 509 is a separate type and id from PutWebMeetingReports at 157, so
    /// both forms can be wrapped and told apart.
    /// </summary>
    public static GenericMessage ToGm(this RequestPutWebMeetingReports2 msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 509, PutWebMeetingReports2 = msg };
    }

    public static GenericMessage ToGm(this RequestGetConversations msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 510, GetConversations = msg };
    }

    /// <summary>
    /// CloseMeeting at 511 is separate from RequestGetMeetingDetails at 523 and its reply
    /// MeetingDetails at 257.
    /// </summary>
    public static GenericMessage ToGm(this RequestCloseMeeting msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 511, CloseMeeting = msg };
    }

    public static GenericMessage ToGm(this RequestSetOfficeHoursMode msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 512, SetOfficeHoursMode = msg };
    }

    /// <summary>
    /// RequestCheckIpBlocked fills RqCheckIpBlocked at 513, and the reply ResponseCheckIpBlocked
    /// fills RespCheckIpBlocked at 252.
    /// </summary>
    public static GenericMessage ToGm(this RequestCheckIpBlocked msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 513, RqCheckIpBlocked = msg };
    }

    public static GenericMessage ToGm(this RequestSetLanguage msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 514, SetLanguage = msg };
    }

    /// <summary>
    /// GetPreviousInteractions at 515 has the reply PreviousInteractions at 253; the two names
    /// differ only by the Get prefix.
    /// </summary>
    public static GenericMessage ToGm(this RequestPreviousInteractions msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 515, GetPreviousInteractions = msg };
    }

    public static GenericMessage ToGm(this RequestUpdateGroup msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 516, UpdateGroup = msg };
    }

    /// <summary>
    /// Chat template categories, languages and templates take 517–519, and their replies take
    /// 254–256 in the same order.
    /// </summary>
    public static GenericMessage ToGm(this RequestGetChatTemplateCategories msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 517, GetChatTemplateCategories = msg };
    }

    public static GenericMessage ToGm(this RequestGetChatTemplateLanguages msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 518, GetChatTemplateLanguages = msg };
    }

    public static GenericMessage ToGm(this RequestGetChatTemplates msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 519, GetChatTemplates = msg };
    }

    /// <summary>
    /// UpdateCategory (520) and BulkUpdateCategory (522) are split by UpdateTemplate at 521.
    /// </summary>
    public static GenericMessage ToGm(this RequestUpdateCategory msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 520, UpdateCategory = msg };
    }

    /// <summary>
    /// RequestUpdateChatTemplate fills UpdateTemplate at 521, dropping "Chat" from the name.
    /// </summary>
    public static GenericMessage ToGm(this RequestUpdateChatTemplate msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 521, UpdateTemplate = msg };
    }

    public static GenericMessage ToGm(this RequestBulkUpdateCategory msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 522, BulkUpdateCategory = msg };
    }

    public static GenericMessage ToGm(this RequestGetMeetingDetails msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 523, GetMeetingDetails = msg };
    }

    /// <summary>
    /// Message emoji and edit take 524 and 525. Changes to chat messages also appear in the reply
    /// range as ChatMessageChanged at 258.
    /// </summary>
    public static GenericMessage ToGm(this RequestSetMessageEmoji msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 524, SetMessageEmoji = msg };
    }

    public static GenericMessage ToGm(this RequestEditChatMessage msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 525, EditChatMessage = msg };
    }

    /// <summary>
    /// RequestGetMessages fills GetMessagesByIds at 526, so the reported name is longer than the
    /// type name.
    /// </summary>
    public static GenericMessage ToGm(this RequestGetMessages msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 526, GetMessagesByIds = msg };
    }

    /// <summary>
    /// CRM contact get and search take 527 and 528. Their replies are 259 "CrmContactList" and 260
    /// "FoundCrmContacts".
    /// </summary>
    public static GenericMessage ToGm(this RequestGetCrmContacts msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 527, GetCrmContacts = msg };
    }

    public static GenericMessage ToGm(this RequestSearchCrmContacts msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 528, SearchCrmContacts = msg };
    }

    /// <summary>
    /// BatchExactMatch at 529 is the last id of the 500–529 run. GetMsgName has no arm for 530–554,
    /// so those ids report as, for example, "Unknown[540]".
    /// </summary>
    public static GenericMessage ToGm(this RequestBatchExactMatch msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 529, BatchExactMatch = msg };
    }

    /// <summary>
    /// The id jumps from 529 to 555 here, and 555–566 then run without gaps to the end of the
    /// request overloads.
    /// </summary>
    public static GenericMessage ToGm(this RequestCallReport msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 555, CallReport = msg };
    }

    /// <summary>
    /// RequestMonitor fills Monitor at 556; the name is used as it stands.
    /// </summary>
    public static GenericMessage ToGm(this RequestMonitor msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 556, Monitor = msg };
    }

    /// <summary>
    /// RequestAudioTranscode fills SendAudioFiles at 557, and its reply ResponseAudioTranscode
    /// fills AudioTranscodeResults at 264.
    /// </summary>
    public static GenericMessage ToGm(this RequestAudioTranscode msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 557, SendAudioFiles = msg };
    }

    /// <summary>
    /// GetCallQualityReport at 558 mirrors CallQualityReport at 262 in the reply range.
    /// </summary>
    public static GenericMessage ToGm(this RequestCallQualityReport msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 558, GetCallQualityReport = msg };
    }

    public static GenericMessage ToGm(this RequestRights msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 559, GetRights = msg };
    }

    /// <summary>
    /// LookupContactNew at 560 sits far from LookupContact at 104. Each is wrapped by its own type,
    /// so a caller picks the id by choosing the type.
    /// </summary>
    public static GenericMessage ToGm(this RequestLookupContactNew msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 560, LookupContactNew = msg };
    }

    /// <summary>
    /// GetFwdProfiles (561) reads profiles, while UpdateFwdProfiles (108) writes them. The reply
    /// FwdProfiles uses 266.
    /// </summary>
    public static GenericMessage ToGm(this RequestGetFwdProfiles msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 561, GetFwdProfiles = msg };
    }

    /// <summary>
    /// BlockPhoneNumber (562) and UnblockPhoneNumber (563) are adjacent and separate from
    /// BlockAnonymous at 182.
    /// </summary>
    public static GenericMessage ToGm(this RequestBlockPhoneNumber msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 562, BlockPhoneNumber = msg };
    }

    public static GenericMessage ToGm(this RequestUnblockPhoneNumber msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 563, UnblockPhoneNumber = msg };
    }

    /// <summary>
    /// GetTranscription at 564 has the reply TranscriptionResponse at 267.
    /// </summary>
    public static GenericMessage ToGm(this RequestGetTranscription msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 564, GetTranscription = msg };
    }

    /// <summary>
    /// GetVoiceMails at 565 has the reply VoiceMails type at 268, named "ResponseVoiceMails".
    /// </summary>
    public static GenericMessage ToGm(this RequestGetVoiceMails msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 565, GetVoiceMails = msg };
    }

    /// <summary>
    /// GetGroupInfos at 566 is the highest id in the class. Its reply ResponseGroupInfos uses 269.
    /// </summary>
    public static GenericMessage ToGm(this RequestGetGroupInfos msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 566, GetGroupInfos = msg };
    }

    /// <summary>
    /// LoginInfo starts the reply range at 200, even though it appears after the 5xx overloads in
    /// this class, so file position does not show id order.
    /// </summary>
    public static GenericMessage ToGm(this LoginInfo msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 200, LoginResponse = msg };
    }

    /// <summary>
    /// MyExtensionInfo fills MyInfo at 201, the reply-range name matching the request GetMyInfo at
    /// 102.
    /// </summary>
    public static GenericMessage ToGm(this MyExtensionInfo msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 201, MyInfo = msg };
    }

    /// <summary>
    /// ResponseLookup fills LookupResult at 202, and ResponseFile fills FileResult at 203.
    /// </summary>
    public static GenericMessage ToGm(this ResponseLookup msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 202, LookupResult = msg };
    }

    public static GenericMessage ToGm(this ResponseFile msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 203, FileResult = msg };
    }

    public static GenericMessage ToGm(this ResponseCallHistory msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 204, CallHistory = msg };
    }

    public static GenericMessage ToGm(this ResponseCallHistoryCount msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 205, CallHistoryCount = msg };
    }

    public static GenericMessage ToGm(this ResponseGetExtensions msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 206, Extensions = msg };
    }

    /// <summary>
    /// ResponseAcknowledge at 207 fills Acknowledge. The name gives no request id, so the
    /// acknowledged request is not recorded in the envelope by this code.
    /// </summary>
    public static GenericMessage ToGm(this ResponseAcknowledge msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 207, Acknowledge = msg };
    }

    /// <summary>
    /// Groups, Queues, Parkings and IVRs (208, 211, 212, 213) are collection types without a
    /// Response prefix. Each fills a property ending in Info.
    /// </summary>
    public static GenericMessage ToGm(this Groups msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 208, GroupsInfo = msg };
    }

    public static GenericMessage ToGm(this ResponseMyMessages msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 209, MyChatMessages = msg };
    }

    public static GenericMessage ToGm(this ResponseSystemParameters msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 210, SystemParameters = msg };
    }

    /// <summary>
    /// Queues at 211 reports as "QueuesInfo", different from the MyQueues reply at 245.
    /// </summary>
    public static GenericMessage ToGm(this Queues msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 211, QueuesInfo = msg };
    }

    public static GenericMessage ToGm(this Parkings msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 212, ParkingsInfo = msg };
    }

    public static GenericMessage ToGm(this IVRs msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 213, IVRsInfo = msg };
    }

    /// <summary>
    /// ResponseConnectionAccessRights fills ConnectionCapabilityMask at 214, a name unrelated to
    /// the request name GetAccessRights at 124.
    /// </summary>
    public static GenericMessage ToGm(this ResponseConnectionAccessRights msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 214, ConnectionCapabilityMask = msg };
    }

    /// <summary>
    /// ExtensionsChangedEvent (215) and ContactChangedEvent (217) are event-style names inside the
    /// reply range, so 2xx ids carry both replies and notifications.
    /// </summary>
    public static GenericMessage ToGm(this ResponseExtensionsChanged msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 215, ExtensionsChangedEvent = msg };
    }

    public static GenericMessage ToGm(this ResponseGetFolder msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 216, GetFolderResponse = msg };
    }

    public static GenericMessage ToGm(this ResponseContactChanged msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 217, ContactChangedEvent = msg };
    }

    /// <summary>
    /// ServerTimeResponse at 218 is the counterpart name of ServerTimeRequest at 131.
    /// </summary>
    public static GenericMessage ToGm(this ResponseServerTime msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 218, ServerTimeResponse = msg };
    }

    /// <summary>
    /// Conferences fills ActiveConferences at 219, and WebMeetings fills ActiveWebMeetings at 224.
    /// </summary>
    public static GenericMessage ToGm(this Conferences msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 219, ActiveConferences = msg };
    }

    public static GenericMessage ToGm(this ResponseMyChatParties msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 220, MyChatParties = msg };
    }

    /// <summary>
    /// ResponseGetMyRights fills MyRights at 221, the reply-range partner of the request
    /// GetMyRights at 140.
    /// </summary>
    public static GenericMessage ToGm(this ResponseGetMyRights msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 221, MyRights = msg };
    }

    public static GenericMessage ToGm(this ResponseGreetings msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 222, Greetings = msg };
    }

    public static GenericMessage ToGm(this ResponseQueueCalls msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 223, QueueCalls = msg };
    }

    /// <summary>
    /// WebMeetings at 224 is followed by the PrivateRoom overload at 226. No overload here produces
    /// 225, and GetMsgName reports it as "Unknown[225]".
    /// </summary>
    public static GenericMessage ToGm(this WebMeetings msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 224, ActiveWebMeetings = msg };
    }

    public static GenericMessage ToGm(this ResponseWebMeetingPrivateRoom msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 226, PrivateRoom = msg };
    }

    /// <summary>
    /// The property webRTCEndpoint starts in lower case, and GetMsgName returns "webRTCEndpoint"
    /// for 227 with that exact casing.
    /// </summary>
    public static GenericMessage ToGm(this MyWebRTCEndpoint msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 227, webRTCEndpoint = msg };
    }

    public static GenericMessage ToGm(this ResponseWebRTCChangeSDPState msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 228, ChangeSDPStateResponse = msg };
    }

    public static GenericMessage ToGm(this ResponseUnreadMessagesCount msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 229, UnreadMessagesCount = msg };
    }

    public static GenericMessage ToGm(this ResponseWakeupCalls msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 230, WakeupCalls = msg };
    }

    public static GenericMessage ToGm(this ResponseOneTimeLogin msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 231, OneTimeLogin = msg };
    }

    /// <summary>
    /// Notification types start here at 232 and share the 2xx range with replies. The id range does
    /// not separate the two kinds.
    /// </summary>
    public static GenericMessage ToGm(this NotificationChatFileProgress msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 232, ChatFileProgress = msg };
    }

    /// <summary>
    /// NotificationC2CState fills C2cState at 233, so the reported name changes the casing of
    /// "C2C".
    /// </summary>
    public static GenericMessage ToGm(this NotificationC2CState msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 233, C2cState = msg };
    }

    /// <summary>
    /// ResponseRecordings is stored in a property with exactly the same name, so id 234 reports as
    /// "ResponseRecordings".
    /// </summary>
    public static GenericMessage ToGm(this ResponseRecordings msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 234, ResponseRecordings = msg };
    }

    /// <summary>
    /// NotificationConversationRemoved at 235 fills ConversationRemoved. ResponseConversationInfo
    /// at 236 follows it.
    /// </summary>
    public static GenericMessage ToGm(this NotificationConversationRemoved msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 235, ConversationRemoved = msg };
    }

    public static GenericMessage ToGm(this ResponseConversationInfo msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 236, ConversationInfo = msg };
    }

    public static GenericMessage ToGm(this NotificationChatTransferred msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 237, ChatTransferred = msg };
    }

    public static GenericMessage ToGm(this NotificationChatRating msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 238, ChatRating = msg };
    }

    /// <summary>
    /// AnonymousSessionClosed fills AnonymousClosed at 239, dropping "Session" from the name.
    /// </summary>
    public static GenericMessage ToGm(this AnonymousSessionClosed msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 239, AnonymousClosed = msg };
    }

    public static GenericMessage ToGm(this ResponseExactMatch msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 240, ExactMatchResponse = msg };
    }

    /// <summary>
    /// NotificationChatMessageStatus fills DeliveryStatus at 241, a name that does not mention
    /// chat.
    /// </summary>
    public static GenericMessage ToGm(this NotificationChatMessageStatus msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 241, DeliveryStatus = msg };
    }

    /// <summary>
    /// ResponseChatMonitoring (242) carries the full state and ChatMonitoringEvent (243) a single
    /// notification, as their property names show.
    /// </summary>
    public static GenericMessage ToGm(this ResponseChatMonitoring msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 242, ChatMonitoringFullState = msg };
    }

    public static GenericMessage ToGm(this ChatMonitoringEvent msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 243, ChatMonitoringNotification = msg };
    }

    public static GenericMessage ToGm(this ResponseAvailableProviders msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 244, MyProviders = msg };
    }

    public static GenericMessage ToGm(this ResponseMyQueues msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 245, MyQueues = msg };
    }

    public static GenericMessage ToGm(this ResponseConversationEvents msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 246, ConversationEvents = msg };
    }

    /// <summary>
    /// WmBridgeParameters fills WmParams at 247.
    /// </summary>
    public static GenericMessage ToGm(this WmBridgeParameters msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 247, WmParams = msg };
    }

    /// <summary>
    /// MeetingRows fills NotificationMeetingRows at 248, so the Notification wording appears in the
    /// property rather than the type.
    /// </summary>
    public static GenericMessage ToGm(this MeetingRows msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 248, NotificationMeetingRows = msg };
    }

    public static GenericMessage ToGm(this ResponseGetConversations msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 249, ResponseConversations = msg };
    }

    /// <summary>
    /// MeetingStateNotification (250) and its plural MeetingStateNotifications (251) are separate
    /// types, so one state and a list of states get different ids.
    /// </summary>
    public static GenericMessage ToGm(this MeetingStateNotification msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 250, MeetingState = msg };
    }

    public static GenericMessage ToGm(this MeetingStateNotifications msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 251, MeetingStates = msg };
    }

    /// <summary>
    /// RespCheckIpBlocked at 252 answers the request name RqCheckIpBlocked at 513.
    /// </summary>
    public static GenericMessage ToGm(this ResponseCheckIpBlocked msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 252, RespCheckIpBlocked = msg };
    }

    public static GenericMessage ToGm(this ResponsePreviousInteractions msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 253, PreviousInteractions = msg };
    }

    public static GenericMessage ToGm(this ResponseGetChatTemplateCategories msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 254, ChatTemplateCategories = msg };
    }

    public static GenericMessage ToGm(this ResponseGetChatTemplateLanguages msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 255, ChatTemplateLanguages = msg };
    }

    public static GenericMessage ToGm(this ResponseGetChatTemplates msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 256, ChatTemplates = msg };
    }

    public static GenericMessage ToGm(this ResponseMeetingDetails msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 257, MeetingDetails = msg };
    }

    public static GenericMessage ToGm(this NotificationChatMessageChanged msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 258, ChatMessageChanged = msg };
    }

    public static GenericMessage ToGm(this ResponseCrmContacts msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 259, CrmContactList = msg };
    }

    public static GenericMessage ToGm(this ResponseSearchCrmContacts msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 260, FoundCrmContacts = msg };
    }

    /// <summary>
    /// ResponseCallControl fills CallControlResponse at 261; no call-control request in this class
    /// uses a matching name.
    /// </summary>
    public static GenericMessage ToGm(this ResponseCallControl msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 261, CallControlResponse = msg };
    }

    public static GenericMessage ToGm(this ResponseCallQualityReport msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 262, CallQualityReport = msg };
    }

    public static GenericMessage ToGm(this ResponseBatchExactMatch msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 263, BatchExactMatchResult = msg };
    }

    public static GenericMessage ToGm(this ResponseAudioTranscode msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 264, AudioTranscodeResults = msg };
    }

    /// <summary>
    /// ResponseRights fills Rights at 265, the reply-range partner of GetRights at 559.
    /// </summary>
    public static GenericMessage ToGm(this ResponseRights msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 265, Rights = msg };
    }

    public static GenericMessage ToGm(this ResponseGetFwdProfiles msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 266, FwdProfiles = msg };
    }

    public static GenericMessage ToGm(this ResponseGetTranscription msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 267, TranscriptionResponse = msg };
    }

    /// <summary>
    /// VoiceMails fills ResponseVoiceMails at 268, so the Response wording appears in the property
    /// and not in the type.
    /// </summary>
    public static GenericMessage ToGm(this VoiceMails msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 268, ResponseVoiceMails = msg };
    }

    /// <summary>
    /// ResponseGroupInfos at 269 is the highest reply id. A new reply overload would take a number
    /// not already listed in GetMsgName.
    /// </summary>
    public static GenericMessage ToGm(this ResponseGroupInfos msg)
    {
        ArgumentNullException.ThrowIfNull(msg);
        return new GenericMessage { MessageId = 269, GroupInfos = msg };
    }

    /// <summary>
    /// Maps an envelope's MessageId back to the name of the payload property that the ToGm overload
    /// with that id fills. For example, an envelope from a RequestDropCall has id 115 and yields
    /// "DropCall". The payload itself is never inspected, so an envelope whose id was set by hand
    /// reports whatever that id maps to.
    /// </summary>
    public static string GetMsgName(this GenericMessage gm)
    {
        // A null envelope throws here instead of falling through to the "Unknown" arm.
        ArgumentNullException.ThrowIfNull(gm);
        // The arms follow the order of the ToGm overloads, so 500–566 come before 200–269, which
        // has no effect on matching. The compiler rejects a repeated constant arm, but it cannot
        // catch two ToGm overloads that share an id. Any id without an arm, such as 155, 225, 530
        // or 0, returns "Unknown[n]" with the number filled in, so the method never throws for an
        // unmapped id.
        return gm.MessageId switch
        {
            100 => "LoginRequest",
            101 => "LogoutRequest",
            102 => "GetMyInfo",
            103 => "ChangeStatus",
            104 => "LookupContact",
            105 => "GetFile",
            106 => "GetCallHistory",
            107 => "GetCallHistoryCount",
            108 => "UpdateFwdProfiles",
            109 => "GetExtensions",
            110 => "SendChatMessage",
            111 => "GetMyMessages",
            112 => "MessagesReceived",
            113 => "PutFile",
            114 => "SetVMRead",
            115 => "DropCall",
            116 => "DivertCall",
            117 => "PickupCall",
            118 => "TransferCall",
            119 => "MakeCall",
            120 => "UpdateContact",
            121 => "ChangeConference",
            122 => "GetSystemParameters",
            123 => "BargeInCall",
            124 => "GetAccessRights",
            125 => "ResetMyMissedCalls",
            126 => "DeleteVM",
            127 => "PlayVM",
            128 => "GetFolderRequest",
            129 => "DeleteFile",
            130 => "PlayRec",
            131 => "ServerTimeRequest",
            132 => "SetQueueStatus",
            133 => "ScheduleConferenceRequest",
            134 => "GetSchedule",
            135 => "CreateConferenceScheduleTemplate",
            136 => "JoinCallParticipantsToConference",
            137 => "RecordCall",
            138 => "GetMyChatParties",
            139 => "DeleteChat",
            140 => "GetMyRights",
            141 => "GetGreetings",
            142 => "SetGreetings",
            143 => "PlayVMGreetingOnPhone",
            144 => "RecordVMGreetingFromPhone",
            145 => "GetQueueCalls",
            146 => "GetQueueCallsCount",
            147 => "SetQueueCallData",
            148 => "DeleteCallHistory",
            149 => "SetQueueCallDataBulk",
            150 => "UpdateWebRtcInboundRules",
            151 => "SendWelcomeEmail",
            152 => "ConvertToAutoAnswer",
            153 => "UpsertWebMeeting",
            154 => "GetWebMeetings",
            157 => "PutWebMeetingReports",
            158 => "CreatePrivateRoom",
            159 => "SendError",
            160 => "ReinviteOrganizer",
            161 => "SetSharedBlfs",
            162 => "GetMyLastMessages",
            163 => "registerWebRTC",
            164 => "ChangeSDPState",
            165 => "GetUnreadMessagesCount",
            166 => "JoinCalls",
            167 => "RecordingControl",
            168 => "ChangeWCPassword",
            169 => "UpdateFavorites",
            170 => "GetContactsByRef",
            171 => "CleanExtension",
            172 => "AssignExtension",
            173 => "SetWakeupCall",
            174 => "DeleteWakeupCall",
            175 => "GetWakeupCalls",
            176 => "GetOneTimeLogin",
            177 => "UpdatePushSubscriptions",
            178 => "RefreshSubscription",
            179 => "SendChatFile",
            180 => "UserTypingChat",
            181 => "UpdateWebMeetingParticipants",
            182 => "BlockAnonymous",
            183 => "DisconnectAnonymous",
            184 => "GetRecordings",
            185 => "DeleteRecording",
            186 => "UpdateConversation",
            187 => "TransferChatTo",
            188 => "AgentTakesOverChat",
            189 => "CreateConversation",
            190 => "SendMessageToConversation",
            191 => "SendChatRating",
            192 => "UpdateUserSettings",
            193 => "ExactMatchRequest",
            194 => "GetContactById",
            195 => "StartChatMonitoring",
            196 => "StopChatMonitoring",
            197 => "WhisperMessage",
            198 => "CloseConversation",
            199 => "ProviderMapping",
            500 => "GetMyProviders",
            501 => "GetMyQueues",
            502 => "GetQmLastMessages",
            503 => "GetConversationEvents",
            504 => "GetQMConversationEvents",
            505 => "RefreshConversation",
            506 => "UpdateMeetingDocuments",
            507 => "WebMeetingPollings",
            508 => "ForwardMessage",
            509 => "PutWebMeetingReports2",
            510 => "GetConversations",
            511 => "CloseMeeting",
            512 => "SetOfficeHoursMode",
            513 => "RqCheckIpBlocked",
            514 => "SetLanguage",
            515 => "GetPreviousInteractions",
            516 => "UpdateGroup",
            517 => "GetChatTemplateCategories",
            518 => "GetChatTemplateLanguages",
            519 => "GetChatTemplates",
            520 => "UpdateCategory",
            521 => "UpdateTemplate",
            522 => "BulkUpdateCategory",
            523 => "GetMeetingDetails",
            524 => "SetMessageEmoji",
            525 => "EditChatMessage",
            526 => "GetMessagesByIds",
            527 => "GetCrmContacts",
            528 => "SearchCrmContacts",
            529 => "BatchExactMatch",
            555 => "CallReport",
            556 => "Monitor",
            557 => "SendAudioFiles",
            558 => "GetCallQualityReport",
            559 => "GetRights",
            560 => "LookupContactNew",
            561 => "GetFwdProfiles",
            562 => "BlockPhoneNumber",
            563 => "UnblockPhoneNumber",
            564 => "GetTranscription",
            565 => "GetVoiceMails",
            566 => "GetGroupInfos",
            200 => "LoginResponse",
            201 => "MyInfo",
            202 => "LookupResult",
            203 => "FileResult",
            204 => "CallHistory",
            205 => "CallHistoryCount",
            206 => "Extensions",
            207 => "Acknowledge",
            208 => "GroupsInfo",
            209 => "MyChatMessages",
            210 => "SystemParameters",
            211 => "QueuesInfo",
            212 => "ParkingsInfo",
            213 => "IVRsInfo",
            214 => "ConnectionCapabilityMask",
            215 => "ExtensionsChangedEvent",
            216 => "GetFolderResponse",
            217 => "ContactChangedEvent",
            218 => "ServerTimeResponse",
            219 => "ActiveConferences",
            220 => "MyChatParties",
            221 => "MyRights",
            222 => "Greetings",
            223 => "QueueCalls",
            224 => "ActiveWebMeetings",
            226 => "PrivateRoom",
            227 => "webRTCEndpoint",
            228 => "ChangeSDPStateResponse",
            229 => "UnreadMessagesCount",
            230 => "WakeupCalls",
            231 => "OneTimeLogin",
            232 => "ChatFileProgress",
            233 => "C2cState",
            234 => "ResponseRecordings",
            235 => "ConversationRemoved",
            236 => "ConversationInfo",
            237 => "ChatTransferred",
            238 => "ChatRating",
            239 => "AnonymousClosed",
            240 => "ExactMatchResponse",
            241 => "DeliveryStatus",
            242 => "ChatMonitoringFullState",
            243 => "ChatMonitoringNotification",
            244 => "MyProviders",
            245 => "MyQueues",
            246 => "ConversationEvents",
            247 => "WmParams",
            248 => "NotificationMeetingRows",
            249 => "ResponseConversations",
            250 => "MeetingState",
            251 => "MeetingStates",
            252 => "RespCheckIpBlocked",
            253 => "PreviousInteractions",
            254 => "ChatTemplateCategories",
            255 => "ChatTemplateLanguages",
            256 => "ChatTemplates",
            257 => "MeetingDetails",
            258 => "ChatMessageChanged",
            259 => "CrmContactList",
            260 => "FoundCrmContacts",
            261 => "CallControlResponse",
            262 => "CallQualityReport",
            263 => "BatchExactMatchResult",
            264 => "AudioTranscodeResults",
            265 => "Rights",
            266 => "FwdProfiles",
            267 => "TranscriptionResponse",
            268 => "ResponseVoiceMails",
            269 => "GroupInfos",
            _ => $"Unknown[{gm.MessageId}]",
        };
    }
}
