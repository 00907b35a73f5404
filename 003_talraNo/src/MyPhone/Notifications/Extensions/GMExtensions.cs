/*
 * Wraps individual request, response and notification payloads in a GenericMessage envelope. Each
 * wrap stamps the numeric MessageId tied to that payload type and puts the payload into the
 * matching named property. Every member is a one-expression extension method called ToGm, so
 * callers write payload.ToGm() and C# overload resolution on the receiver's static type picks both
 * the id and the property. Nothing is shared between calls and no call order matters: each call
 * builds a new envelope. Request-style payloads use ids 100–154, 157–199, 500–529 and 555–559;
 * response and notification payloads use 200–224 and 226–265.
 */
namespace MyPhone.Notifications.Extensions
{
    /// <summary>
    /// The class has no fields and no instance state. It only hosts extension methods, which C#
    /// allows only in a static, non-generic, top-level class. Moving these methods into a nested or
    /// generic class would stop them compiling as extensions.
    /// </summary>
    public static class GmExtensions
    {
        /// <summary>
        /// Login takes id 100, the lowest in the class. For example, login.ToGm() returns a new
        /// envelope whose MessageId is 100 and whose LoginRequest is the login argument. This
        /// method sets no other payload property.
        /// </summary>
        public static GenericMessage ToGm(this Login msg) =>
            new()
            {
                MessageId = 100, LoginRequest = msg
            };
            
        /// <summary>
        /// An extension method is a static call, so calling ToGm on a null Logout variable does not
        /// throw at the call site. The null is simply passed to the LogoutRequest setter, and what
        /// happens next depends on GenericMessage.
        /// </summary>
        public static GenericMessage ToGm(this Logout msg) =>
            new()
            {
                MessageId = 101, LogoutRequest = msg
            };

        /// <summary>
        /// The property name does not mirror the type name here (GetMyInfo for RequestMyInfo). The
        /// pairing therefore has to be read from this mapping and cannot be derived mechanically
        /// from names. The same holds for many overloads below.
        /// </summary>
        public static GenericMessage ToGm(this RequestMyInfo msg) =>
            new()
            {
                MessageId = 102, GetMyInfo = msg
            };

        /// <summary>
        /// C# runs object-initializer assignments in written order. MessageId is therefore set
        /// before ChangeStatus, in this and every other overload.
        /// </summary>
        public static GenericMessage ToGm(this RequestChangeStatus msg) =>
            new()
            {
                MessageId = 103, ChangeStatus = msg
            };
        /// <summary>
        /// Each body uses target-typed new(), so the constructed type comes from the declared
        /// return type GenericMessage. Changing that return type would change what is built without
        /// any edit to the initializer.
        /// </summary>
        public static GenericMessage ToGm(this RequestLookupContact msg) =>
            new()
            {
                MessageId = 104, LookupContact = msg
            };
            
        /// <summary>
        /// File operations get non-adjacent ids: GetFile 105, PutFile 113, DeleteFile 129. The ids
        /// follow the order in which entries were listed, not a grouping by feature, so a new file
        /// operation cannot be given a neighbouring number.
        /// </summary>
        public static GenericMessage ToGm(this RequestGetFile msg) =>
            new()
            {
                MessageId = 105, GetFile = msg
            };

        /// <summary>
        /// Call history requests take 106 and 107, and the matching result types
        /// ResponseCallHistory and ResponseCallHistoryCount take 204 and 205. The count and the
        /// list are separate overloads chosen by the payload's type.
        /// </summary>
        public static GenericMessage ToGm(this RequestCallHistory msg) =>
            new()
            {
                MessageId = 106, GetCallHistory = msg
            };

        /// <summary>
        /// RequestCallHistoryCount must keep its own type. If it were passed as a
        /// RequestCallHistory, overload resolution would stamp 106 instead of 107.
        /// </summary>
        public static GenericMessage ToGm(this RequestCallHistoryCount msg) =>
            new()
            {
                MessageId = 107, GetCallHistoryCount = msg
            };
            
        /// <summary>
        /// The type name is singular (RequestUpdateFwdProfile) while the property is plural
        /// (UpdateFwdProfiles). Both must stay spelled exactly as they are for the initializer to
        /// compile.
        /// </summary>
        public static GenericMessage ToGm(this RequestUpdateFwdProfile msg) =>
            new()
            {
                MessageId = 108, UpdateFwdProfiles = msg
            };

        /// <summary>
        /// The request lands in GetExtensions with id 109, while ResponseGetExtensions further down
        /// lands in Extensions with id 206. The two directions use different properties and
        /// different id bands.
        /// </summary>
        public static GenericMessage ToGm(this RequestGetExtensions msg) =>
            new()
            {
                MessageId = 109, GetExtensions = msg
            };

        /// <summary>
        /// Sending a chat message uses 110. The conversation-targeted variant
        /// RequestSendChatMessageToConversation is a different type with id 190, so choosing the
        /// right payload type decides which of the two ids goes out.
        /// </summary>
        public static GenericMessage ToGm(this RequestSendChatMessage msg) =>
            new()
            {
                MessageId = 110, SendChatMessage = msg
            };

        public static GenericMessage ToGm(this RequestGetMyMessages msg) =>
            new()
            {
                MessageId = 111, GetMyMessages = msg
            };

        /// <summary>
        /// RequestSetChatReceived is stored in MessagesReceived. This is another case where the
        /// property name shares little with the type name.
        /// </summary>
        public static GenericMessage ToGm(this RequestSetChatReceived msg) =>
            new()
            {
                MessageId = 112, MessagesReceived = msg
            };

        public static GenericMessage ToGm(this RequestPutFile msg) =>
            new()
            {
                MessageId = 113, PutFile = msg
            };

        /// <summary>
        /// Marking voicemail heard uses id 114 and the property SetVMRead. Deleting and playing
        /// voicemail come later at 126 and 127.
        /// </summary>
        public static GenericMessage ToGm(this RequestSetVoiceMailHeard msg) =>
            new()
            {
                MessageId = 114, SetVMRead = msg
            };

        /// <summary>
        /// Call-control requests occupy a consecutive run: drop 115, divert 116, pickup 117,
        /// transfer 118, make call 119. The trailing spaces after these bodies have no effect on
        /// the produced envelope.
        /// </summary>
        public static GenericMessage ToGm(this RequestDropCall msg) =>
            new()
            {
                MessageId = 115, DropCall = msg
            };            

        public static GenericMessage ToGm(this RequestDivertCall msg) =>
            new()
            {
                MessageId = 116, DivertCall = msg
            };            

        public static GenericMessage ToGm(this RequestPickupCall msg) =>
            new()
            {
                MessageId = 117, PickupCall = msg
            };            

        public static GenericMessage ToGm(this RequestTransferCall msg) =>
            new()
            {
                MessageId = 118, TransferCall = msg
            };            

        /// <summary>
        /// RequestMakeCall is the last of the consecutive call-control run starting at 115. The
        /// next call-related requests (barge-in 123, join calls 166) sit elsewhere in the table.
        /// </summary>
        public static GenericMessage ToGm(this RequestMakeCall msg) =>
            new()
            {
                MessageId = 119, MakeCall = msg
            };

        public static GenericMessage ToGm(this RequestUpdateContact msg) =>
            new()
            {
                MessageId = 120, UpdateContact = msg
            };

        public static GenericMessage ToGm(this RequestChangeConference msg) =>
            new()
            {
                MessageId = 121, ChangeConference = msg
            };

        /// <summary>
        /// System parameters are requested with 122 and returned with ResponseSystemParameters at
        /// 210. Each direction has its own overload, so wrapping the wrong type silently produces
        /// the other id.
        /// </summary>
        public static GenericMessage ToGm(this RequestGetSystemParameters msg) =>
            new()
            {
                MessageId = 122, GetSystemParameters = msg
            };

        public static GenericMessage ToGm(this RequestBargeInCall msg) =>
            new()
            {
                MessageId = 123, BargeInCall = msg
            };

        /// <summary>
        /// RequestConnectionAccessRights goes to GetAccessRights at 124. Its response type
        /// ResponseConnectionAccessRights goes to ConnectionCapabilityMask at 214, so the two
        /// property names differ entirely.
        /// </summary>
        public static GenericMessage ToGm(this RequestConnectionAccessRights msg) =>
            new()
            {
                MessageId = 124, GetAccessRights = msg
            };

        public static GenericMessage ToGm(this RequestResetMyMissedCalls msg) =>
            new()
            {
                MessageId = 125, ResetMyMissedCalls = msg
            };

        public static GenericMessage ToGm(this RequestDeleteVoiceMail msg) =>
            new()
            {
                MessageId = 126, DeleteVM = msg
            };

        public static GenericMessage ToGm(this RequestPlayVoiceMail msg) =>
            new()
            {
                MessageId = 127, PlayVM = msg
            };

        /// <summary>
        /// RequestGetFolder fills GetFolderRequest with 128. The response counterpart
        /// ResponseGetFolder fills GetFolderResponse with 216.
        /// </summary>
        public static GenericMessage ToGm(this RequestGetFolder msg) =>
            new()
            {
                MessageId = 128, GetFolderRequest = msg
            };

        public static GenericMessage ToGm(this RequestDeleteFile msg) =>
            new()
            {
                MessageId = 129, DeleteFile = msg
            };

        public static GenericMessage ToGm(this RequestPlayRecording msg) =>
            new()
            {
                MessageId = 130, PlayRec= msg
            };

        /// <summary>
        /// Server time is one of the clearer pairs. For example, new RequestServerTime().ToGm()
        /// yields MessageId 131 in ServerTimeRequest, and ResponseServerTime.ToGm() yields 218 in
        /// ServerTimeResponse.
        /// </summary>
        public static GenericMessage ToGm(this RequestServerTime msg) =>
            new()
            {
                MessageId = 131, ServerTimeRequest = msg
            };

        public static GenericMessage ToGm(this RequestSetQueueStatus msg) =>
            new()
            {
                MessageId = 132, SetQueueStatus = msg
            };

        /// <summary>
        /// The type name says Upsert while the property is ScheduleConferenceRequest. The id 133 is
        /// tied to the type, whatever the property is called.
        /// </summary>
        public static GenericMessage ToGm(this RequestUpsertScheduledConference msg) =>
            new()
            {
                MessageId = 133, ScheduleConferenceRequest = msg
            };

        public static GenericMessage ToGm(this RequestGetConferenceSchedule msg) =>
            new()
            {
                MessageId = 134, GetSchedule = msg
            };

        /// <summary>
        /// Conference scheduling takes ids 133 to 136 in order: upsert schedule, get schedule,
        /// create template, join participants. New conference operations cannot be slotted between
        /// them without renumbering an existing id.
        /// </summary>
        public static GenericMessage ToGm(this RequestCreateConferenceScheduleTemplate msg) =>
            new()
            {
                MessageId = 135, CreateConferenceScheduleTemplate = msg
            };

        public static GenericMessage ToGm(this RequestJoinCallParticipantsToConference msg) =>
            new()
            {
                MessageId = 136, JoinCallParticipantsToConference = msg
            };

        public static GenericMessage ToGm(this RequestRecordCall msg) =>
            new()
            {
                MessageId = 137, RecordCall = msg
            };

        public static GenericMessage ToGm(this RequestMyChatParties msg) =>
            new()
            {
                MessageId = 138, GetMyChatParties = msg
            };

        public static GenericMessage ToGm(this RequestDeleteChat msg) =>
            new()
            {
                MessageId = 139, DeleteChat = msg
            };

        public static GenericMessage ToGm(this RequestGetMyRights msg) =>
            new()
            {
                MessageId = 140, GetMyRights = msg
            };

        public static GenericMessage ToGm(this RequestGetGreetings msg) =>
            new()
            {
                MessageId = 141, GetGreetings = msg
            };

        /// <summary>
        /// Greetings use three neighbouring request ids: get 141, set 142, play on phone 143, with
        /// record from phone following at 144. Only the get request has a response overload here,
        /// ResponseGreetings at 222.
        /// </summary>
        public static GenericMessage ToGm(this RequestSetGreetings msg) =>
            new()
            {
                MessageId = 142, SetGreetings = msg
            };

        public static GenericMessage ToGm(this RequestPlayVMGreetingOnPhone msg) =>
            new()
            {
                MessageId = 143, PlayVMGreetingOnPhone = msg
            };

        public static GenericMessage ToGm(this RequestRecordVMGreetingFromPhone msg) =>
            new()
            {
                MessageId = 144, RecordVMGreetingFromPhone = msg
            };

        public static GenericMessage ToGm(this RequestQueueCalls msg) =>
            new()
            {
                MessageId = 145, GetQueueCalls = msg
            };

        /// <summary>
        /// Queue call listing and its count take 145 and 146. This mirrors the call history pair at
        /// 106 and 107, with ResponseQueueCalls at 223 on the response side.
        /// </summary>
        public static GenericMessage ToGm(this RequestQueueCallsCount msg) =>
            new()
            {
                MessageId = 146, GetQueueCallsCount = msg
            };

        public static GenericMessage ToGm(this RequestSetQueueCallData msg) =>
            new()
            {
                MessageId = 147, SetQueueCallData = msg
            };

        public static GenericMessage ToGm(this RequestDeleteCallHistory msg) =>
            new()
            {
                MessageId = 148, DeleteCallHistory = msg
            };

        /// <summary>
        /// The bulk variant RequestSetQueueCallDataBulk is a separate type with id 149. The single
        /// variant is 147. Each has its own property, so the two are never merged into one
        /// envelope.
        /// </summary>
        public static GenericMessage ToGm(this RequestSetQueueCallDataBulk msg) =>
            new()
            {
                MessageId = 149, SetQueueCallDataBulk = msg
            };

        public static GenericMessage ToGm(this RequestUpdateWebRtcInboundRules msg) =>
            new()
            {
                MessageId = 150, UpdateWebRtcInboundRules = msg
            };

        public static GenericMessage ToGm(this RequestWelcomeEmail msg) =>
            new()
            {
                MessageId = 151, SendWelcomeEmail = msg
            };

        public static GenericMessage ToGm(this RequestAutoAnswerConnection msg) =>
            new()
            {
                MessageId = 152, ConvertToAutoAnswer = msg
            };

        /// <summary>
        /// WebMeetingState has no Request prefix, yet it sits in the request band at 153 and lands
        /// in UpsertWebMeeting. The band an id belongs to is set here, not by the type's name.
        /// </summary>
        public static GenericMessage ToGm(this WebMeetingState msg) =>
            new()
            {
                MessageId = 153, UpsertWebMeeting = msg
            };        
        
        /// <summary>
        /// RequestGetWebMeetings takes 154. The next overload jumps to 157, so 155 and 156 are not
        /// used by any method in this class.
        /// </summary>
        public static GenericMessage ToGm(this RequestGetWebMeetings msg) =>
            new()
            {
                MessageId = 154, GetWebMeetings = msg
            };        
        
        /// <summary>
        /// The jump past 155 and 156 means ids are not a dense sequence. Neither a count of
        /// overloads nor a method's position in the file gives its MessageId; each must be read
        /// from its own initializer.
        /// </summary>
        public static GenericMessage ToGm(this RequestPutWebMeetingReports msg) =>
            new()
            {
                MessageId = 157, PutWebMeetingReports = msg
            };        
        
        public static GenericMessage ToGm(this RequestWebMeetingPrivateRoom msg) =>
            new()
            {
                MessageId = 158, CreatePrivateRoom = msg
            };        
        
        public static GenericMessage ToGm(this RequestWebMeetingError msg) =>
            new()
            {
                MessageId = 159, SendError = msg
            };        
        
        public static GenericMessage ToGm(this RequestWmReinviteOrganizer msg) =>
            new()
            {
                MessageId = 160, ReinviteOrganizer = msg
            };        
        
        public static GenericMessage ToGm(this RequestSetSharedBlfs msg) =>
            new()
            {
                MessageId = 161, SetSharedBlfs = msg
            };        
        
        public static GenericMessage ToGm(this RequestGetMyLastMessages msg) =>
            new()
            {
                MessageId = 162, GetMyLastMessages = msg
            };        
        
        /// <summary>
        /// The property is written registerWebRTC, starting with a lowercase letter. It must be
        /// referenced with that exact casing, as C# member names are case-sensitive.
        /// </summary>
        public static GenericMessage ToGm(this RequestRegisterWebRTCEndpoint msg) =>
            new()
            {
                MessageId = 163, registerWebRTC = msg
            };        
        
        /// <summary>
        /// SDP state changes use 164 for RequestWebRTCChangeSDPState into ChangeSDPState. The
        /// result comes back through ResponseWebRTCChangeSDPState at 228 into
        /// ChangeSDPStateResponse.
        /// </summary>
        public static GenericMessage ToGm(this RequestWebRTCChangeSDPState msg) =>
            new()
            {
                MessageId = 164, ChangeSDPState = msg
            };        
        
        public static GenericMessage ToGm(this RequestUnreadMessagesCount msg) =>
            new()
            {
                MessageId = 165, GetUnreadMessagesCount = msg
            };        
        
        public static GenericMessage ToGm(this RequestJoinCalls msg) =>
            new()
            {
                MessageId = 166, JoinCalls = msg
            };        
        
        public static GenericMessage ToGm(this RequestControlCallRecording msg) =>
            new()
            {
                MessageId = 167, RecordingControl = msg
            };        
        
        public static GenericMessage ToGm(this RequestChangeWebClientPassword msg) =>
            new()
            {
                MessageId = 168, ChangeWCPassword = msg
            };        

        public static GenericMessage ToGm(this RequestUpdateFavorites msg) =>
            new()
            {
                MessageId = 169, UpdateFavorites = msg
            };        

        public static GenericMessage ToGm(this RequestContactsByRef msg) =>
            new()
            {
                MessageId = 170, GetContactsByRef = msg
            };        

        public static GenericMessage ToGm(this RequestCleanExtension msg) =>
            new()
            {
                MessageId = 171, CleanExtension = msg
            };        

        /// <summary>
        /// Cleaning and assigning an extension use 171 and 172 respectively. They are two separate
        /// types, so the caller's choice of payload decides which id is sent.
        /// </summary>
        public static GenericMessage ToGm(this RequestAssignExtension msg) =>
            new()
            {
                MessageId = 172, AssignExtension = msg
            };        

        public static GenericMessage ToGm(this RequestSetWakeupCall msg) =>
            new()
            {
                MessageId = 173, SetWakeupCall = msg
            };        

        public static GenericMessage ToGm(this RequestDeleteWakeupCall msg) =>
            new()
            {
                MessageId = 174, DeleteWakeupCall = msg
            };        

        /// <summary>
        /// The wakeup call operations use set 173, delete 174 and list 175. ResponseWakeupCalls at
        /// 230 is the only wakeup type on the response side here.
        /// </summary>
        public static GenericMessage ToGm(this RequestGetWakeupCalls msg) =>
            new()
            {
                MessageId = 175, GetWakeupCalls = msg
            };

        public static GenericMessage ToGm(this RequestOneTimeLogin msg) =>
            new()
            {
                MessageId = 176, GetOneTimeLogin = msg
            };        

        public static GenericMessage ToGm(this RequestUpdatePushSubscriptions msg) =>
            new()
            {
                MessageId = 177, UpdatePushSubscriptions = msg
            };

        /// <summary>
        /// PushSubscriptionData is a data type rather than a Request-prefixed one. It is still
        /// wrapped with the request-band id 178 in RefreshSubscription, next to
        /// RequestUpdatePushSubscriptions at 177.
        /// </summary>
        public static GenericMessage ToGm(this PushSubscriptionData msg) =>
            new()
            {
                MessageId = 178, RefreshSubscription = msg
            };

        public static GenericMessage ToGm(this RequestSendChatFile msg) =>
            new()
            {
                MessageId = 179, SendChatFile = msg
            };

        /// <summary>
        /// ChatTyping, another payload without a Request prefix, takes 180 in UserTypingChat. Like
        /// the other overloads, it sets only MessageId and that one property.
        /// </summary>
        public static GenericMessage ToGm(this ChatTyping msg) =>
            new()
            {
                MessageId = 180, UserTypingChat = msg
            };

        /// <summary>
        /// ConferenceState is stored in UpdateWebMeetingParticipants with 181. The type and
        /// property names do not line up, so this pairing has to be kept by hand.
        /// </summary>
        public static GenericMessage ToGm(this ConferenceState msg) =>
            new()
            {
                MessageId = 181, UpdateWebMeetingParticipants = msg
            };

        public static GenericMessage ToGm(this RequestBlacklistAnonymous msg) =>
            new()
            {
                MessageId = 182, BlockAnonymous = msg
            };

        public static GenericMessage ToGm(this RequestDisconnectAnonymous msg) =>
            new()
            {
                MessageId = 183, DisconnectAnonymous = msg
            };

        public static GenericMessage ToGm(this RequestGetRecordings msg) =>
            new()
            {
                MessageId = 184, GetRecordings = msg
            };

        public static GenericMessage ToGm(this RequestDeleteRecording msg) =>
            new()
            {
                MessageId = 185, DeleteRecording = msg
            };

        /// <summary>
        /// Conversation handling runs from 186 to 198 with gaps only for unrelated types. Updating,
        /// transferring, taking over, creating and messaging into a conversation each have their
        /// own id.
        /// </summary>
        public static GenericMessage ToGm(this RequestUpdateConversation msg) =>
            new()
            {
                MessageId = 186, UpdateConversation = msg
            };

        public static GenericMessage ToGm(this RequestTransferChatTo msg) =>
            new()
            {
                MessageId = 187, TransferChatTo = msg
            };

        public static GenericMessage ToGm(this RequestAgentTakesOverChat msg) =>
            new()
            {
                MessageId = 188, AgentTakesOverChat = msg
            };

        public static GenericMessage ToGm(this RequestCreateConversation msg) =>
            new()
            {
                MessageId = 189, CreateConversation = msg
            };

        public static GenericMessage ToGm(this RequestSendChatMessageToConversation msg) =>
            new()
            {
                MessageId = 190, SendMessageToConversation = msg
            };

        public static GenericMessage ToGm(this RequestChatRating msg) =>
            new()
            {
                MessageId = 191, SendChatRating = msg
            };

        public static GenericMessage ToGm(this RequestUpdateUserSettings msg) =>
            new()
            {
                MessageId = 192, UpdateUserSettings = msg
            };

        public static GenericMessage ToGm(this RequestExactMatch msg) =>
            new()
            {
                MessageId = 193, ExactMatchRequest = msg
            };

        public static GenericMessage ToGm(this RequestGetContactById msg) =>
            new()
            {
                MessageId = 194, GetContactById = msg
            };

        public static GenericMessage ToGm(this RequestStartChatMonitoring msg) =>
            new()
            {
                MessageId = 195, StartChatMonitoring = msg
            };

        public static GenericMessage ToGm(this RequestStopChatMonitoring msg) =>
            new()
            {
                MessageId = 196, StopChatMonitoring = msg
            };

        public static GenericMessage ToGm(this RequestWhisperMessage msg) =>
            new()
            {
                MessageId = 197, WhisperMessage = msg
            };

        public static GenericMessage ToGm(this RequestCloseConversation msg) =>
            new()
            {
                MessageId = 198, CloseConversation = msg
            };

        /// <summary>
        /// RequestProviderMapping takes 199, the last id of the 100 band. The next request overload
        /// continues at 500, not at 200, because 200 and up are used by the response band.
        /// </summary>
        public static GenericMessage ToGm(this RequestProviderMapping msg) =>
            new()
            {
                MessageId = 199, ProviderMapping = msg
            };

        /// <summary>
        /// The request numbering resumes at 500 here. Values 200–265 are taken by response
        /// overloads, so this jump keeps request and response ids from colliding.
        /// </summary>
        public static GenericMessage ToGm(this RequestAvailableProviders msg) =>
            new()
            {
                MessageId = 500, GetMyProviders = msg
            };

        public static GenericMessage ToGm(this RequestMyQueues msg) =>
            new()
            {
                MessageId = 501, GetMyQueues = msg
            };

        public static GenericMessage ToGm(this RequestGetQMLastMessages msg) =>
            new()
            {
                MessageId = 502, GetQmLastMessages = msg
            };

        public static GenericMessage ToGm(this RequestGetConversationEvents msg) =>
            new()
            {
                MessageId = 503, GetConversationEvents = msg
            };

        public static GenericMessage ToGm(this RequestGetQMConversationEvents msg) =>
            new()
            {
                MessageId = 504, GetQMConversationEvents = msg
            };

        public static GenericMessage ToGm(this RequestRefreshConversation msg) =>
            new()
            {
                MessageId = 505, RefreshConversation = msg
            };

        public static GenericMessage ToGm(this RequestUpdateMeetingDocuments msg) =>
            new()
            {
                MessageId = 506, UpdateMeetingDocuments = msg
            };

        /// <summary>
        /// WmPollings, without a Request prefix, takes 507 in WebMeetingPollings. Like
        /// WebMeetingState at 153, it is filed in the request band by its id alone.
        /// </summary>
        public static GenericMessage ToGm(this WmPollings msg) =>
            new()
            {
                MessageId = 507, WebMeetingPollings = msg
            };

        public static GenericMessage ToGm(this RequestForwardChatMessage msg) =>
            new()
            {
                MessageId = 508, ForwardMessage = msg
            };

        /// <summary>
        /// RequestPutWebMeetingReports2 is a distinct type from RequestPutWebMeetingReports at 157.
        /// It gets 509 and its own property, so the two report formats never share an id.
        /// </summary>
        public static GenericMessage ToGm(this RequestPutWebMeetingReports2 msg) =>
            new()
            {
                MessageId = 509, PutWebMeetingReports2 = msg
            };
        
        public static GenericMessage ToGm(this RequestGetConversations msg) =>
            new()
            {
                MessageId = 510, GetConversations = msg
            };

        public static GenericMessage ToGm(this RequestCloseMeeting msg) =>
            new()
            {
                MessageId = 511, CloseMeeting = msg
            };

        public static GenericMessage ToGm(this RequestSetOfficeHoursMode msg) =>
            new()
            {
                MessageId = 512, SetOfficeHoursMode = msg
            };

        /// <summary>
        /// RequestCheckIpBlocked fills RqCheckIpBlocked with 513. The response
        /// ResponseCheckIpBlocked at 252 fills RespCheckIpBlocked, a different property.
        /// </summary>
        public static GenericMessage ToGm(this RequestCheckIpBlocked msg) =>
            new()
            {
                MessageId = 513, RqCheckIpBlocked = msg
            };

        public static GenericMessage ToGm(this RequestSetLanguage msg) =>
            new()
            {
                MessageId = 514, SetLanguage = msg
            };

        public static GenericMessage ToGm(this RequestPreviousInteractions msg) =>
            new()
            {
                MessageId = 515, GetPreviousInteractions = msg
            };

        public static GenericMessage ToGm(this RequestUpdateGroup msg) =>
            new()
            {
                MessageId = 516, UpdateGroup = msg
            };

        public static GenericMessage ToGm(this RequestGetChatTemplateCategories msg) =>
            new()
            {
                MessageId = 517, GetChatTemplateCategories = msg
            };

        public static GenericMessage ToGm(this RequestGetChatTemplateLanguages msg) =>
            new()
            {
                MessageId = 518, GetChatTemplateLanguages = msg
            };

        public static GenericMessage ToGm(this RequestGetChatTemplates msg) =>
            new()
            {
                MessageId = 519, GetChatTemplates = msg
            };

        public static GenericMessage ToGm(this RequestUpdateCategory msg) =>
            new()
            {
                MessageId = 520, UpdateCategory = msg
            };

        /// <summary>
        /// RequestUpdateChatTemplate is stored in UpdateTemplate, a shorter name than the type.
        /// Chat template requests cover 517 to 522.
        /// </summary>
        public static GenericMessage ToGm(this RequestUpdateChatTemplate msg) =>
            new()
            {
                MessageId = 521, UpdateTemplate = msg
            };

        public static GenericMessage ToGm(this RequestBulkUpdateCategory msg) =>
            new()
            {
                MessageId = 522, BulkUpdateCategory = msg
            };

        public static GenericMessage ToGm(this RequestGetMeetingDetails msg) =>
            new()
            {
                MessageId = 523, GetMeetingDetails = msg
            };

        public static GenericMessage ToGm(this RequestSetMessageEmoji msg) =>
            new()
            {
                MessageId = 524, SetMessageEmoji = msg
            };

        public static GenericMessage ToGm(this RequestEditChatMessage msg) =>
            new()
            {
                MessageId = 525, EditChatMessage = msg
            };

        /// <summary>
        /// RequestGetMessages lands in GetMessagesByIds with 526. It is separate from
        /// RequestGetMyMessages at 111 and RequestGetMyLastMessages at 162, and each carries its
        /// own id.
        /// </summary>
        public static GenericMessage ToGm(this RequestGetMessages msg) =>
            new()
            {
                MessageId = 526, GetMessagesByIds = msg
            };
        
        public static GenericMessage ToGm(this RequestGetCrmContacts msg) =>
            new()
            {
                MessageId = 527, GetCrmContacts = msg
            };
        
        public static GenericMessage ToGm(this RequestSearchCrmContacts msg) =>
            new()
            {
                MessageId = 528, SearchCrmContacts = msg
            };
        
        /// <summary>
        /// RequestBatchExactMatch takes 529, the last id of the 500 band. The single-match
        /// RequestExactMatch sits at 193, and their responses are 240 and 263.
        /// </summary>
        public static GenericMessage ToGm(this RequestBatchExactMatch msg) =>
            new()
            {
                MessageId = 529, BatchExactMatch = msg
            };
        
        /// <summary>
        /// After 529 the next request id is 555. Ids 530 to 554 are not used by any overload in
        /// this class.
        /// </summary>
        public static GenericMessage ToGm(this RequestCallReport msg) =>
            new()
            {
                MessageId = 555, CallReport = msg
            };

        public static GenericMessage ToGm(this RequestMonitor msg) =>
            new()
            {
                MessageId = 556, Monitor = msg
            };

        public static GenericMessage ToGm(this RequestAudioTranscode msg) =>
            new()
            {
                MessageId = 557, SendAudioFiles = msg
            };

        public static GenericMessage ToGm(this RequestCallQualityReport msg) =>
            new()
            {
                MessageId = 558, GetCallQualityReport = msg
            };

        /// <summary>
        /// RequestRights at 559 is the highest id anywhere in the class. The listing then switches
        /// to response types starting at 200, so file order does not follow id order.
        /// </summary>
        public static GenericMessage ToGm(this RequestRights msg) =>
            new()
            {
                MessageId = 559, GetRights = msg
            };

        /// <summary>
        /// LoginInfo opens the response band at 200 and fills LoginResponse. For example,
        /// loginInfo.ToGm() gives MessageId 200, while Login at 100 fills LoginRequest instead.
        /// </summary>
        public static GenericMessage ToGm(this LoginInfo msg) =>
            new()
            {
                MessageId = 200, LoginResponse = msg
            };
            
        public static GenericMessage ToGm(this MyExtensionInfo msg) =>
            new()
            {
                MessageId = 201, MyInfo = msg
            };

        public static GenericMessage ToGm(this ResponseLookup msg) =>
            new()
            {
                MessageId = 202, LookupResult = msg
            };

        public static GenericMessage ToGm(this ResponseFile msg) =>
            new()
            {
                MessageId = 203, FileResult = msg
            };

        public static GenericMessage ToGm(this ResponseCallHistory msg) =>
            new()
            {
                MessageId = 204, CallHistory = msg
            };

        public static GenericMessage ToGm(this ResponseCallHistoryCount msg) =>
            new()
            {
                MessageId = 205, CallHistoryCount = msg
            };

        public static GenericMessage ToGm(this ResponseGetExtensions msg) =>
            new()
            {
                MessageId = 206, Extensions = msg
            };

        /// <summary>
        /// ResponseAcknowledge takes 207 in Acknowledge. It is one response type without a
        /// same-named request type here.
        /// </summary>
        public static GenericMessage ToGm(this ResponseAcknowledge msg) =>
            new()
            {
                MessageId = 207, Acknowledge = msg
            };

        /// <summary>
        /// Groups, Queues, Parkings and IVRs at 208 and 211 to 213 are plain collection types, yet
        /// they sit in the response band. Each fills a property ending in Info.
        /// </summary>
        public static GenericMessage ToGm(this Groups msg) =>
            new()
            {
                MessageId = 208, GroupsInfo = msg
            };

        public static GenericMessage ToGm(this ResponseMyMessages msg) =>
            new()
            {
                MessageId = 209, MyChatMessages = msg
            };

        public static GenericMessage ToGm(this ResponseSystemParameters msg) =>
            new()
            {
                MessageId = 210, SystemParameters= msg
            };

        public static GenericMessage ToGm(this Queues msg) =>
            new()
            {
                MessageId = 211, QueuesInfo = msg
            };

        public static GenericMessage ToGm(this Parkings msg) =>
            new()
            {
                MessageId = 212, ParkingsInfo= msg
            };

        public static GenericMessage ToGm(this IVRs msg) =>
            new()
            {
                MessageId = 213, IVRsInfo= msg
            };

        /// <summary>
        /// The property for this response is ConnectionCapabilityMask, not a name built from the
        /// type. Code reading the envelope must use that property for id 214.
        /// </summary>
        public static GenericMessage ToGm(this ResponseConnectionAccessRights msg) =>
            new()
            {
                MessageId = 214, ConnectionCapabilityMask = msg
            };

        public static GenericMessage ToGm(this ResponseExtensionsChanged msg) =>
            new()
            {
                MessageId = 215, ExtensionsChangedEvent = msg
            };

        public static GenericMessage ToGm(this ResponseGetFolder msg) =>
            new()
            {
                MessageId = 216, GetFolderResponse = msg
            };

        public static GenericMessage ToGm(this ResponseContactChanged msg) =>
            new()
            {
                MessageId = 217, ContactChangedEvent = msg
            };

        public static GenericMessage ToGm(this ResponseServerTime msg) =>
            new()
            {
                MessageId = 218, ServerTimeResponse = msg
            };

        public static GenericMessage ToGm(this Conferences msg) =>
            new()
            {
                MessageId = 219, ActiveConferences = msg
            };

        public static GenericMessage ToGm(this ResponseMyChatParties msg) =>
            new()
            {
                MessageId = 220, MyChatParties = msg
            };
        
        public static GenericMessage ToGm(this ResponseGetMyRights msg) =>
            new()
            {
                MessageId = 221, MyRights = msg
            };

        public static GenericMessage ToGm(this ResponseGreetings msg) =>
            new()
            {
                MessageId = 222, Greetings = msg
            };

        public static GenericMessage ToGm(this ResponseQueueCalls msg) =>
            new()
            {
                MessageId = 223, QueueCalls = msg
            };

        /// <summary>
        /// WebMeetings takes 224. The next overload takes 226, so 225 is not used by any method in
        /// this class.
        /// </summary>
        public static GenericMessage ToGm(this WebMeetings msg) =>
            new()
            {
                MessageId = 224, ActiveWebMeetings = msg
            };

        public static GenericMessage ToGm(this ResponseWebMeetingPrivateRoom msg) =>
            new()
            {
                MessageId = 226, PrivateRoom = msg
            };

        /// <summary>
        /// MyWebRTCEndpoint fills webRTCEndpoint with a lowercase first letter, matching the
        /// lowercase registerWebRTC on the request side at 163.
        /// </summary>
        public static GenericMessage ToGm(this MyWebRTCEndpoint msg) =>
            new()
            {
                MessageId = 227, webRTCEndpoint = msg
            };

        public static GenericMessage ToGm(this ResponseWebRTCChangeSDPState msg) =>
            new()
            {
                MessageId = 228, ChangeSDPStateResponse = msg
            };

        public static GenericMessage ToGm(this ResponseUnreadMessagesCount msg) =>
            new()
            {
                MessageId = 229, UnreadMessagesCount = msg
            };

        public static GenericMessage ToGm(this ResponseWakeupCalls msg) =>
            new()
            {
                MessageId = 230, WakeupCalls = msg
            };

        public static GenericMessage ToGm(this ResponseOneTimeLogin msg) =>
            new()
            {
                MessageId = 231, OneTimeLogin = msg
            };

        /// <summary>
        /// Notification-prefixed types share the 200 band with responses. For example,
        /// NotificationChatFileProgress takes 232 right after ResponseOneTimeLogin at 231, so the
        /// band does not separate replies from pushed notifications.
        /// </summary>
        public static GenericMessage ToGm(this NotificationChatFileProgress msg) =>
            new()
            {
                MessageId = 232, ChatFileProgress = msg
            };

        public static GenericMessage ToGm(this NotificationC2CState msg) =>
            new()
            {
                MessageId = 233, C2cState = msg
            };

        /// <summary>
        /// ResponseRecordings is stored in a property of the same name, ResponseRecordings, with id
        /// 234. The matching request RequestGetRecordings is at 184.
        /// </summary>
        public static GenericMessage ToGm(this ResponseRecordings msg) =>
            new()
            {
                MessageId = 234, ResponseRecordings = msg
            };

        public static GenericMessage ToGm(this NotificationConversationRemoved msg) =>
            new()
            {
                MessageId = 235, ConversationRemoved = msg
            };

        public static GenericMessage ToGm(this ResponseConversationInfo msg) =>
            new()
            {
                MessageId = 236, ConversationInfo = msg
            };

        public static GenericMessage ToGm(this NotificationChatTransferred msg) =>
            new()
            {
                MessageId = 237, ChatTransferred = msg
            };

        public static GenericMessage ToGm(this NotificationChatRating msg) =>
            new()
            {
                MessageId = 238, ChatRating = msg
            };

        /// <summary>
        /// AnonymousSessionClosed takes 239 in AnonymousClosed. The anonymous-related requests are
        /// at 182 and 183.
        /// </summary>
        public static GenericMessage ToGm(this AnonymousSessionClosed msg) =>
            new()
            {
                MessageId = 239, AnonymousClosed = msg
            };

        public static GenericMessage ToGm(this ResponseExactMatch msg) =>
            new()
            {
                MessageId = 240, ExactMatchResponse = msg
            };

        public static GenericMessage ToGm(this NotificationChatMessageStatus msg) =>
            new()
            {
                MessageId = 241, DeliveryStatus = msg
            };

        public static GenericMessage ToGm(this ResponseChatMonitoring msg) =>
            new()
            {
                MessageId = 242, ChatMonitoringFullState = msg
            };

        /// <summary>
        /// Chat monitoring has a full-state response at 242 and a per-event notification at 243.
        /// The caller picks between them by passing ResponseChatMonitoring or ChatMonitoringEvent.
        /// </summary>
        public static GenericMessage ToGm(this ChatMonitoringEvent msg) =>
            new()
            {
                MessageId = 243, ChatMonitoringNotification = msg
            };

        public static GenericMessage ToGm(this ResponseAvailableProviders msg) =>
            new()
            {
                MessageId = 244, MyProviders = msg
            };

        public static GenericMessage ToGm(this ResponseMyQueues msg) =>
            new()
            {
                MessageId = 245, MyQueues = msg
            };

        public static GenericMessage ToGm(this ResponseConversationEvents msg) =>
            new()
            {
                MessageId = 246, ConversationEvents = msg
            };

        /// <summary>
        /// WmBridgeParameters is wrapped with 247 into WmParams. Its name follows neither the
        /// Response nor the Notification prefix pattern used by most of its neighbours.
        /// </summary>
        public static GenericMessage ToGm(this WmBridgeParameters msg) =>
            new()
            {
                MessageId = 247, WmParams = msg
            };

        public static GenericMessage ToGm(this MeetingRows msg) =>
            new()
            {
                MessageId = 248, NotificationMeetingRows = msg
            };

        public static GenericMessage ToGm(this ResponseGetConversations msg) =>
            new()
            {
                MessageId = 249, ResponseConversations = msg
            };

        /// <summary>
        /// A single MeetingStateNotification gets 250 in MeetingState. The plural
        /// MeetingStateNotifications below gets 251 in MeetingStates, so a lone item and a batch
        /// keep different ids.
        /// </summary>
        public static GenericMessage ToGm(this MeetingStateNotification msg) =>
            new()
            {
                MessageId = 250, MeetingState = msg
            };

        public static GenericMessage ToGm(this MeetingStateNotifications msg) =>
            new()
            {
                MessageId = 251, MeetingStates = msg
            };

        /// <summary>
        /// RespCheckIpBlocked pairs by name with RqCheckIpBlocked at 513. These are two distinct
        /// properties on the envelope, one per direction.
        /// </summary>
        public static GenericMessage ToGm(this ResponseCheckIpBlocked msg) =>
            new()
            {
                MessageId = 252, RespCheckIpBlocked = msg
            };

        public static GenericMessage ToGm(this ResponsePreviousInteractions msg) =>
            new()
            {
                MessageId = 253, PreviousInteractions = msg
            };

        public static GenericMessage ToGm(this ResponseGetChatTemplateCategories msg) =>
            new()
            {
                MessageId = 254, ChatTemplateCategories = msg
            };

        public static GenericMessage ToGm(this ResponseGetChatTemplateLanguages msg) =>
            new()
            {
                MessageId = 255, ChatTemplateLanguages = msg
            };

        public static GenericMessage ToGm(this ResponseGetChatTemplates msg) =>
            new()
            {
                MessageId = 256, ChatTemplates = msg
            };

        public static GenericMessage ToGm(this ResponseMeetingDetails msg) =>
            new()
            {
                MessageId = 257, MeetingDetails = msg
            };

        public static GenericMessage ToGm(this NotificationChatMessageChanged msg) =>
            new()
            {
                MessageId = 258, ChatMessageChanged = msg
            };

        /// <summary>
        /// CRM contact listing answers with 259 in CrmContactList and search answers with 260 in
        /// FoundCrmContacts. Their requests are 527 and 528.
        /// </summary>
        public static GenericMessage ToGm(this ResponseCrmContacts msg) =>
            new()
            {
                MessageId = 259, CrmContactList = msg
            };

        public static GenericMessage ToGm(this ResponseSearchCrmContacts msg) =>
            new()
            {
                MessageId = 260, FoundCrmContacts = msg
            };

        /// <summary>
        /// ResponseCallControl takes 261 in CallControlResponse. Like every overload here, it
        /// returns a new envelope per call, so repeated calls with the same payload give separate
        /// GenericMessage objects.
        /// </summary>
        public static GenericMessage ToGm(this ResponseCallControl msg) =>
            new()
            {
                MessageId = 261, CallControlResponse = msg
            };

        public static GenericMessage ToGm(this ResponseCallQualityReport msg) =>
            new()
            {
                MessageId = 262, CallQualityReport = msg
            };

        public static GenericMessage ToGm(this ResponseBatchExactMatch msg) =>
            new()
            {
                MessageId = 263, BatchExactMatchResult = msg
            };

        public static GenericMessage ToGm(this ResponseAudioTranscode msg) =>
            new()
            {
                MessageId = 264, AudioTranscodeResults = msg
            };

        /// <summary>
        /// ResponseRights at 265 is the highest response id and the last overload, next to
        /// RequestRights at 559 on the request side. Adding a message type here needs a new
        /// overload with an id no other overload in this class uses.
        /// </summary>
        public static GenericMessage ToGm(this ResponseRights msg) =>
            new()
            {
                MessageId = 265, Rights = msg
            };
    }
}
