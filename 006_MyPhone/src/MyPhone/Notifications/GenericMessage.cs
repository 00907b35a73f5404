/*
 * Defines one protobuf envelope type, serialized through protobuf-net. Its numbered fields carry
 * an optional correlation number plus one nested payload per kind of request, response or
 * notification. A sender fills MessageId and sets whichever payload properties it needs.
 * protobuf-net writes every non-null payload under its tag, and the receiver finds the payload by
 * checking which properties came back non-null. Tag 1 is the id, tags 100–199 and 500–566 hold
 * mostly Request-named types, and tags 200–269 hold mostly Response and Notification types, while
 * fields the class doesn't know survive a read-then-write through the extension store.
 */
namespace MyPhone.Notifications;

#pragma warning disable CS8981, IDE1006 // type and member names
/// <summary>
/// ProtoContract with explicit ProtoMember numbers makes protobuf-net identify every member by its
/// integer tag, not by its name or declaration position. Members can be renamed or reordered, but a
/// changed tag makes data from other peers land in a different property or in the extension store.
/// Nothing here enforces that only one payload is set, so several non-null payloads are all
/// written.
/// </summary>
[global::ProtoBuf.ProtoContract]
public class GenericMessage : global::ProtoBuf.IExtensible
{
    /// <summary>
    /// Holds protobuf-net's buffer for incoming fields whose tag matches no member here. It stays
    /// null until the library asks for it, and keeping it lets unknown fields be written back out
    /// when this object is reserialized.
    /// </summary>
    private global::ProtoBuf.IExtension __pbn__extensionData;
    /// <summary>
    /// The explicit interface implementation keeps this off the public surface, and protobuf-net
    /// reaches it through IExtensible. Extensible.GetExtensionObject takes the field by ref, so it
    /// can create and store the buffer on first demand when createIfMissing is true and return the
    /// existing one otherwise.
    /// </summary>
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    
    /// <summary>
    /// The nullable backing field separates "never set" from "set to 0"; whether tag 1 is written
    /// depends on this null check, not on the value the getter reports.
    /// </summary>
    private int? __pbn__MessageId;
    /// <summary>
    /// Tag 1 is the only scalar member and the only tag below 16, so its field key fits in one
    /// byte: (1 &lt;&lt; 3) | 0 = 8, and MessageId = 5 encodes as 08 05. As a plain int it is
    /// varint-encoded, so a negative id such as -1 takes ten bytes.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1)]
    public int MessageId
    {
        // An unset id reads as 0, so this getter can't tell an absent id from an explicit zero;
        // ShouldSerializeMessageId is the way to tell them apart.
        get => __pbn__MessageId ?? default;
        // Any assignment, 0 included, makes the field present: after MessageId = 0 the id is
        // written as 08 00 instead of being omitted.
        set => __pbn__MessageId = value;
    }
    /// <summary>
    /// protobuf-net finds this by the ShouldSerialize-plus-member-name convention and skips tag 1
    /// when it returns false. For example, a fresh object returns false and writes nothing for the
    /// id, while after MessageId = 7 it returns true.
    /// </summary>
    public bool ShouldSerializeMessageId() => __pbn__MessageId != null;
    /// <summary>
    /// The default of int? is null, so this returns the id to the unset state; the getter still
    /// yields 0, but ShouldSerializeMessageId now reports false and tag 1 is no longer written.
    /// </summary>
    public void ResetMessageId() => __pbn__MessageId = default;
    
    /// <summary>
    /// Tag 100 opens the request block. Nested messages use wire type 2 and tags 16 through 2047
    /// need two key bytes, so the key is (100 &lt;&lt; 3) | 2 = 802, encoded A2 06. Obsolete only
    /// raises compiler warnings where code touches the property; protobuf-net still reads and
    /// writes it because the ProtoMember tag remains.
    /// </summary>
    [global::ProtoBuf.ProtoMember(100)]
    [global::System.Obsolete]
    public Login LoginRequest { get; set; }
    
    /// <summary>
    /// Like every payload here, this stays null unless set, and protobuf-net writes nothing for a
    /// null reference. A non-null instance is written even if it has no fields of its own: a Logout
    /// that writes nothing produces AA 06 00, the key for tag 101 followed by length 0, so the
    /// receiver still sees a non-null object.
    /// </summary>
    [global::ProtoBuf.ProtoMember(101)]
    public Logout LogoutRequest { get; set; }
    
    /// <summary>
    /// After deserialization only properties whose tag appeared in the input are non-null, so code
    /// reading any payload has to check for null first.
    /// </summary>
    [global::ProtoBuf.ProtoMember(102)]
    public RequestMyInfo GetMyInfo { get; set; }
    
    [global::ProtoBuf.ProtoMember(103)]
    public RequestChangeStatus ChangeStatus { get; set; }
    
    [global::ProtoBuf.ProtoMember(104)]
    public RequestLookupContact LookupContact { get; set; }
    
    /// <summary>
    /// If the input carries tag 105 more than once, protobuf merge rules combine the occurrences
    /// into one instance rather than keeping only the last. For the scalar tag 1 the last value
    /// wins.
    /// </summary>
    [global::ProtoBuf.ProtoMember(105)]
    public RequestGetFile GetFile { get; set; }
    
    [global::ProtoBuf.ProtoMember(106)]
    public RequestCallHistory GetCallHistory { get; set; }
    
    [global::ProtoBuf.ProtoMember(107)]
    public RequestCallHistoryCount GetCallHistoryCount { get; set; }
    
    [global::ProtoBuf.ProtoMember(108)]
    public RequestUpdateFwdProfile UpdateFwdProfiles { get; set; }
    
    [global::ProtoBuf.ProtoMember(109)]
    public RequestGetExtensions GetExtensions { get; set; }
    
    [global::ProtoBuf.ProtoMember(110)]
    public RequestSendChatMessage SendChatMessage { get; set; }
    
    /// <summary>
    /// Tag 111 is one of six Obsolete members, at tags 100, 111, 176, 200, 221 and 231. The
    /// attribute doesn't exclude any of them from serialization; deleting such a property instead
    /// would send incoming data with its tag to the extension store.
    /// </summary>
    [global::ProtoBuf.ProtoMember(111)]
    [global::System.Obsolete]
    public RequestGetMyMessages GetMyMessages { get; set; }
    
    [global::ProtoBuf.ProtoMember(112)]
    public RequestSetChatReceived MessagesReceived { get; set; }
    
    [global::ProtoBuf.ProtoMember(113)]
    public RequestPutFile PutFile { get; set; }
    
    [global::ProtoBuf.ProtoMember(114)]
    public RequestSetVoiceMailHeard SetVMRead { get; set; }
    
    [global::ProtoBuf.ProtoMember(115)]
    public RequestDropCall DropCall { get; set; }
    
    [global::ProtoBuf.ProtoMember(116)]
    public RequestDivertCall DivertCall { get; set; }
    
    [global::ProtoBuf.ProtoMember(117)]
    public RequestPickupCall PickupCall { get; set; }
    
    [global::ProtoBuf.ProtoMember(118)]
    public RequestTransferCall TransferCall { get; set; }
    
    [global::ProtoBuf.ProtoMember(119)]
    public RequestMakeCall MakeCall { get; set; }
    
    [global::ProtoBuf.ProtoMember(120)]
    public RequestUpdateContact UpdateContact { get; set; }
    
    [global::ProtoBuf.ProtoMember(121)]
    public RequestChangeConference ChangeConference { get; set; }
    
    [global::ProtoBuf.ProtoMember(122)]
    public RequestGetSystemParameters GetSystemParameters { get; set; }
    
    [global::ProtoBuf.ProtoMember(123)]
    public RequestBargeInCall BargeInCall { get; set; }
    
    [global::ProtoBuf.ProtoMember(124)]
    public RequestConnectionAccessRights GetAccessRights { get; set; }
    
    [global::ProtoBuf.ProtoMember(125)]
    public RequestResetMyMissedCalls ResetMyMissedCalls { get; set; }
    
    [global::ProtoBuf.ProtoMember(126)]
    public RequestDeleteVoiceMail DeleteVM { get; set; }
    
    [global::ProtoBuf.ProtoMember(127)]
    public RequestPlayVoiceMail PlayVM { get; set; }
    
    [global::ProtoBuf.ProtoMember(128)]
    public RequestGetFolder GetFolderRequest { get; set; }
    
    [global::ProtoBuf.ProtoMember(129)]
    public RequestDeleteFile DeleteFile { get; set; }
    
    [global::ProtoBuf.ProtoMember(130)]
    public RequestPlayRecording PlayRec { get; set; }
    
    [global::ProtoBuf.ProtoMember(131)]
    public RequestServerTime ServerTimeRequest { get; set; }
    
    [global::ProtoBuf.ProtoMember(132)]
    public RequestSetQueueStatus SetQueueStatus { get; set; }
    
    [global::ProtoBuf.ProtoMember(133)]
    public RequestUpsertScheduledConference ScheduleConferenceRequest { get; set; }
    
    [global::ProtoBuf.ProtoMember(134)]
    public RequestGetConferenceSchedule GetSchedule { get; set; }
    
    [global::ProtoBuf.ProtoMember(135)]
    public RequestCreateConferenceScheduleTemplate CreateConferenceScheduleTemplate { get; set; }
    
    [global::ProtoBuf.ProtoMember(136)]
    public RequestJoinCallParticipantsToConference JoinCallParticipantsToConference { get; set; }
    
    [global::ProtoBuf.ProtoMember(137)]
    public RequestRecordCall RecordCall { get; set; }
    
    [global::ProtoBuf.ProtoMember(138)]
    public RequestMyChatParties GetMyChatParties { get; set; }
    
    [global::ProtoBuf.ProtoMember(139)]
    public RequestDeleteChat DeleteChat { get; set; }
    
    [global::ProtoBuf.ProtoMember(140)]
    public RequestGetMyRights GetMyRights { get; set; }
    
    [global::ProtoBuf.ProtoMember(141)]
    public RequestGetGreetings GetGreetings { get; set; }
    
    [global::ProtoBuf.ProtoMember(142)]
    public RequestSetGreetings SetGreetings { get; set; }
    
    [global::ProtoBuf.ProtoMember(143)]
    public RequestPlayVMGreetingOnPhone PlayVMGreetingOnPhone { get; set; }
    
    [global::ProtoBuf.ProtoMember(144)]
    public RequestRecordVMGreetingFromPhone RecordVMGreetingFromPhone { get; set; }
    
    [global::ProtoBuf.ProtoMember(145)]
    public RequestQueueCalls GetQueueCalls { get; set; }
    
    [global::ProtoBuf.ProtoMember(146)]
    public RequestQueueCallsCount GetQueueCallsCount { get; set; }
    
    [global::ProtoBuf.ProtoMember(147)]
    public RequestSetQueueCallData SetQueueCallData { get; set; }
    
    [global::ProtoBuf.ProtoMember(148)]
    public RequestDeleteCallHistory DeleteCallHistory { get; set; }
    
    [global::ProtoBuf.ProtoMember(149)]
    public RequestSetQueueCallDataBulk SetQueueCallDataBulk { get; set; }
    
    [global::ProtoBuf.ProtoMember(150)]
    public RequestUpdateWebRtcInboundRules UpdateWebRtcInboundRules { get; set; }
    
    [global::ProtoBuf.ProtoMember(151)]
    public RequestWelcomeEmail SendWelcomeEmail { get; set; }
    
    [global::ProtoBuf.ProtoMember(152)]
    public RequestAutoAnswerConnection ConvertToAutoAnswer { get; set; }
    
    /// <summary>
    /// Tag 153 sits in the request block although its type isn't Request-named, as do 178, 180, 181
    /// and 507. The tag range is the only grouping the code keeps, and types need not follow the
    /// naming.
    /// </summary>
    [global::ProtoBuf.ProtoMember(153)]
    public WebMeetingState UpsertWebMeeting { get; set; }
    
    [global::ProtoBuf.ProtoMember(154)]
    public RequestGetWebMeetings GetWebMeetings { get; set; }
    
    /// <summary>
    /// Tags jump from 154 to 157, and 155 and 156 belong to no member. An incoming field with
    /// either tag is therefore kept in the extension store, not mapped to a property.
    /// </summary>
    [global::ProtoBuf.ProtoMember(157)]
    public RequestPutWebMeetingReports PutWebMeetingReports { get; set; }
    
    [global::ProtoBuf.ProtoMember(158)]
    public RequestWebMeetingPrivateRoom CreatePrivateRoom { get; set; }
    
    [global::ProtoBuf.ProtoMember(159)]
    public RequestWebMeetingError SendError { get; set; }
    
    [global::ProtoBuf.ProtoMember(160)]
    public RequestWmReinviteOrganizer ReinviteOrganizer { get; set; }
    
    [global::ProtoBuf.ProtoMember(161)]
    public RequestSetSharedBlfs SetSharedBlfs { get; set; }
    
    [global::ProtoBuf.ProtoMember(162)]
    public RequestGetMyLastMessages GetMyLastMessages { get; set; }
    
    [global::ProtoBuf.ProtoMember(163)]
    public RequestRegisterWebRTCEndpoint registerWebRTC { get; set; }
    
    [global::ProtoBuf.ProtoMember(164)]
    public RequestWebRTCChangeSDPState ChangeSDPState { get; set; }
    
    [global::ProtoBuf.ProtoMember(165)]
    public RequestUnreadMessagesCount GetUnreadMessagesCount { get; set; }
    
    [global::ProtoBuf.ProtoMember(166)]
    public RequestJoinCalls JoinCalls { get; set; }
    
    [global::ProtoBuf.ProtoMember(167)]
    public RequestControlCallRecording RecordingControl { get; set; }
    
    [global::ProtoBuf.ProtoMember(168)]
    public RequestChangeWebClientPassword ChangeWCPassword { get; set; }
    
    [global::ProtoBuf.ProtoMember(169)]
    public RequestUpdateFavorites UpdateFavorites { get; set; }
    
    [global::ProtoBuf.ProtoMember(170)]
    public RequestContactsByRef GetContactsByRef { get; set; }
    
    [global::ProtoBuf.ProtoMember(171)]
    public RequestCleanExtension CleanExtension { get; set; }
    
    [global::ProtoBuf.ProtoMember(172)]
    public RequestAssignExtension AssignExtension { get; set; }
    
    [global::ProtoBuf.ProtoMember(173)]
    public RequestSetWakeupCall SetWakeupCall { get; set; }
    
    [global::ProtoBuf.ProtoMember(174)]
    public RequestDeleteWakeupCall DeleteWakeupCall { get; set; }
    
    [global::ProtoBuf.ProtoMember(175)]
    public RequestGetWakeupCalls GetWakeupCalls { get; set; }
    
    [global::ProtoBuf.ProtoMember(176)]
    [global::System.Obsolete]
    public RequestOneTimeLogin GetOneTimeLogin { get; set; }
    
    [global::ProtoBuf.ProtoMember(177)]
    public RequestUpdatePushSubscriptions UpdatePushSubscriptions { get; set; }
    
    [global::ProtoBuf.ProtoMember(178)]
    public PushSubscriptionData RefreshSubscription { get; set; }
    
    [global::ProtoBuf.ProtoMember(179)]
    public RequestSendChatFile SendChatFile { get; set; }
    
    [global::ProtoBuf.ProtoMember(180)]
    public ChatTyping UserTypingChat { get; set; }
    
    [global::ProtoBuf.ProtoMember(181)]
    public ConferenceState UpdateWebMeetingParticipants { get; set; }
    
    [global::ProtoBuf.ProtoMember(182)]
    public RequestBlacklistAnonymous BlockAnonymous { get; set; }
    
    [global::ProtoBuf.ProtoMember(183)]
    public RequestDisconnectAnonymous DisconnectAnonymous { get; set; }
    
    [global::ProtoBuf.ProtoMember(184)]
    public RequestGetRecordings GetRecordings { get; set; }
    
    [global::ProtoBuf.ProtoMember(185)]
    public RequestDeleteRecording DeleteRecording { get; set; }
    
    [global::ProtoBuf.ProtoMember(186)]
    public RequestUpdateConversation UpdateConversation { get; set; }
    
    [global::ProtoBuf.ProtoMember(187)]
    public RequestTransferChatTo TransferChatTo { get; set; }
    
    [global::ProtoBuf.ProtoMember(188)]
    public RequestAgentTakesOverChat AgentTakesOverChat { get; set; }
    
    [global::ProtoBuf.ProtoMember(189)]
    public RequestCreateConversation CreateConversation { get; set; }
    
    [global::ProtoBuf.ProtoMember(190)]
    public RequestSendChatMessageToConversation SendMessageToConversation { get; set; }
    
    [global::ProtoBuf.ProtoMember(191)]
    public RequestChatRating SendChatRating { get; set; }
    
    [global::ProtoBuf.ProtoMember(192)]
    public RequestUpdateUserSettings UpdateUserSettings { get; set; }
    
    [global::ProtoBuf.ProtoMember(193)]
    public RequestExactMatch ExactMatchRequest { get; set; }
    
    [global::ProtoBuf.ProtoMember(194)]
    public RequestGetContactById GetContactById { get; set; }
    
    [global::ProtoBuf.ProtoMember(195)]
    public RequestStartChatMonitoring StartChatMonitoring { get; set; }
    
    [global::ProtoBuf.ProtoMember(196)]
    public RequestStopChatMonitoring StopChatMonitoring { get; set; }
    
    [global::ProtoBuf.ProtoMember(197)]
    public RequestWhisperMessage WhisperMessage { get; set; }
    
    [global::ProtoBuf.ProtoMember(198)]
    public RequestCloseConversation CloseConversation { get; set; }
    
    /// <summary>
    /// Tag 199 ends the first request block, and the next request member jumps to 500, leaving
    /// 200–269 to the response members declared below. Any new member needs a tag used nowhere else
    /// in the class, since two members can't share one number.
    /// </summary>
    [global::ProtoBuf.ProtoMember(199)]
    public RequestProviderMapping ProviderMapping { get; set; }
    
    /// <summary>
    /// Keys stay two bytes up to tag 2047, so (500 &lt;&lt; 3) | 2 = 4002 costs the same per field
    /// as the tags in the 100 block.
    /// </summary>
    [global::ProtoBuf.ProtoMember(500)]
    public RequestAvailableProviders GetMyProviders { get; set; }
    
    [global::ProtoBuf.ProtoMember(501)]
    public RequestMyQueues GetMyQueues { get; set; }
    
    [global::ProtoBuf.ProtoMember(502)]
    public RequestGetQMLastMessages GetQmLastMessages { get; set; }
    
    [global::ProtoBuf.ProtoMember(503)]
    public RequestGetConversationEvents GetConversationEvents { get; set; }
    
    [global::ProtoBuf.ProtoMember(504)]
    public RequestGetQMConversationEvents GetQMConversationEvents { get; set; }
    
    [global::ProtoBuf.ProtoMember(505)]
    public RequestRefreshConversation RefreshConversation { get; set; }
    
    [global::ProtoBuf.ProtoMember(506)]
    public RequestUpdateMeetingDocuments UpdateMeetingDocuments { get; set; }
    
    [global::ProtoBuf.ProtoMember(507)]
    public WmPollings WebMeetingPollings { get; set; }
    
    [global::ProtoBuf.ProtoMember(508)]
    public RequestForwardChatMessage ForwardMessage { get; set; }
    
    [global::ProtoBuf.ProtoMember(509)]
    public RequestPutWebMeetingReports2 PutWebMeetingReports2 { get; set; }
    
    [global::ProtoBuf.ProtoMember(510)]
    public RequestGetConversations GetConversations { get; set; }
    
    [global::ProtoBuf.ProtoMember(511)]
    public RequestCloseMeeting CloseMeeting { get; set; }
    
    [global::ProtoBuf.ProtoMember(512)]
    public RequestSetOfficeHoursMode SetOfficeHoursMode { get; set; }
    
    [global::ProtoBuf.ProtoMember(513)]
    public RequestCheckIpBlocked RqCheckIpBlocked { get; set; }
    
    [global::ProtoBuf.ProtoMember(514)]
    public RequestSetLanguage SetLanguage { get; set; }
    
    [global::ProtoBuf.ProtoMember(515)]
    public RequestPreviousInteractions GetPreviousInteractions { get; set; }
    
    [global::ProtoBuf.ProtoMember(516)]
    public RequestUpdateGroup UpdateGroup { get; set; }
    
    [global::ProtoBuf.ProtoMember(517)]
    public RequestGetChatTemplateCategories GetChatTemplateCategories { get; set; }
    
    [global::ProtoBuf.ProtoMember(518)]
    public RequestGetChatTemplateLanguages GetChatTemplateLanguages { get; set; }
    
    [global::ProtoBuf.ProtoMember(519)]
    public RequestGetChatTemplates GetChatTemplates { get; set; }
    
    [global::ProtoBuf.ProtoMember(520)]
    public RequestUpdateCategory UpdateCategory { get; set; }
    
    [global::ProtoBuf.ProtoMember(521)]
    public RequestUpdateChatTemplate UpdateTemplate { get; set; }
    
    [global::ProtoBuf.ProtoMember(522)]
    public RequestBulkUpdateCategory BulkUpdateCategory { get; set; }
    
    [global::ProtoBuf.ProtoMember(523)]
    public RequestGetMeetingDetails GetMeetingDetails { get; set; }
    
    [global::ProtoBuf.ProtoMember(524)]
    public RequestSetMessageEmoji SetMessageEmoji { get; set; }
    
    [global::ProtoBuf.ProtoMember(525)]
    public RequestEditChatMessage EditChatMessage { get; set; }
    
    [global::ProtoBuf.ProtoMember(526)]
    public RequestGetMessages GetMessagesByIds { get; set; }
    
    [global::ProtoBuf.ProtoMember(527)]
    public RequestGetCrmContacts GetCrmContacts { get; set; }
    
    [global::ProtoBuf.ProtoMember(528)]
    public RequestSearchCrmContacts SearchCrmContacts { get; set; }
    
    [global::ProtoBuf.ProtoMember(529)]
    public RequestBatchExactMatch BatchExactMatch { get; set; }
    
    /// <summary>
    /// Tags 530 through 554 belong to no member, so this block resumes at 555; as with 155 and 156,
    /// data arriving under those numbers goes to the extension store.
    /// </summary>
    [global::ProtoBuf.ProtoMember(555)]
    public RequestCallReport CallReport { get; set; }
    
    [global::ProtoBuf.ProtoMember(556)]
    public RequestMonitor Monitor { get; set; }
    
    [global::ProtoBuf.ProtoMember(557)]
    public RequestAudioTranscode SendAudioFiles { get; set; }
    
    [global::ProtoBuf.ProtoMember(558)]
    public RequestCallQualityReport GetCallQualityReport { get; set; }
    
    [global::ProtoBuf.ProtoMember(559)]
    public RequestRights GetRights { get; set; }
    
    [global::ProtoBuf.ProtoMember(560)]
    public RequestLookupContactNew LookupContactNew { get; set; }
    
    [global::ProtoBuf.ProtoMember(561)]
    public RequestGetFwdProfiles GetFwdProfiles { get; set; }
    
    [global::ProtoBuf.ProtoMember(562)]
    public RequestBlockPhoneNumber BlockPhoneNumber { get; set; }
    
    [global::ProtoBuf.ProtoMember(563)]
    public RequestUnblockPhoneNumber UnblockPhoneNumber { get; set; }
    
    /// <summary>
    /// Adding a payload means a new property with a fresh ProtoMember number that both ends agree
    /// on; a receiver built without that member sees the field only through extension data.
    /// </summary>
    [global::ProtoBuf.ProtoMember(564)]
    public RequestGetTranscription GetTranscription { get; set; }
    
    [global::ProtoBuf.ProtoMember(565)]
    public RequestGetVoiceMails GetVoiceMails { get; set; }
    
    [global::ProtoBuf.ProtoMember(566)]
    public RequestGetGroupInfos GetGroupInfos { get; set; }
    
    /// <summary>
    /// Tag 200 opens the response block even though it is declared after tag 566; protobuf-net
    /// matches members by tag, so declaration position has no effect on which property an incoming
    /// field fills.
    /// </summary>
    [global::ProtoBuf.ProtoMember(200)]
    [global::System.Obsolete]
    public LoginInfo LoginResponse { get; set; }
    
    [global::ProtoBuf.ProtoMember(201)]
    public MyExtensionInfo MyInfo { get; set; }
    
    [global::ProtoBuf.ProtoMember(202)]
    public ResponseLookup LookupResult { get; set; }
    
    [global::ProtoBuf.ProtoMember(203)]
    public ResponseFile FileResult { get; set; }
    
    [global::ProtoBuf.ProtoMember(204)]
    public ResponseCallHistory CallHistory { get; set; }
    
    [global::ProtoBuf.ProtoMember(205)]
    public ResponseCallHistoryCount CallHistoryCount { get; set; }
    
    [global::ProtoBuf.ProtoMember(206)]
    public ResponseGetExtensions Extensions { get; set; }
    
    [global::ProtoBuf.ProtoMember(207)]
    public ResponseAcknowledge Acknowledge { get; set; }
    
    [global::ProtoBuf.ProtoMember(208)]
    public Groups GroupsInfo { get; set; }
    
    [global::ProtoBuf.ProtoMember(209)]
    public ResponseMyMessages MyChatMessages { get; set; }
    
    [global::ProtoBuf.ProtoMember(210)]
    public ResponseSystemParameters SystemParameters { get; set; }
    
    [global::ProtoBuf.ProtoMember(211)]
    public Queues QueuesInfo { get; set; }
    
    [global::ProtoBuf.ProtoMember(212)]
    public Parkings ParkingsInfo { get; set; }
    
    [global::ProtoBuf.ProtoMember(213)]
    public IVRs IVRsInfo { get; set; }
    
    [global::ProtoBuf.ProtoMember(214)]
    public ResponseConnectionAccessRights ConnectionCapabilityMask { get; set; }
    
    [global::ProtoBuf.ProtoMember(215)]
    public ResponseExtensionsChanged ExtensionsChangedEvent { get; set; }
    
    [global::ProtoBuf.ProtoMember(216)]
    public ResponseGetFolder GetFolderResponse { get; set; }
    
    [global::ProtoBuf.ProtoMember(217)]
    public ResponseContactChanged ContactChangedEvent { get; set; }
    
    [global::ProtoBuf.ProtoMember(218)]
    public ResponseServerTime ServerTimeResponse { get; set; }
    
    [global::ProtoBuf.ProtoMember(219)]
    public Conferences ActiveConferences { get; set; }
    
    [global::ProtoBuf.ProtoMember(220)]
    public ResponseMyChatParties MyChatParties { get; set; }
    
    [global::ProtoBuf.ProtoMember(221)]
    [global::System.Obsolete]
    public ResponseGetMyRights MyRights { get; set; }
    
    [global::ProtoBuf.ProtoMember(222)]
    public ResponseGreetings Greetings { get; set; }
    
    [global::ProtoBuf.ProtoMember(223)]
    public ResponseQueueCalls QueueCalls { get; set; }
    
    [global::ProtoBuf.ProtoMember(224)]
    public WebMeetings ActiveWebMeetings { get; set; }
    
    /// <summary>
    /// Tags jump from 224 to 226, and 225 belongs to no member in this class.
    /// </summary>
    [global::ProtoBuf.ProtoMember(226)]
    public ResponseWebMeetingPrivateRoom PrivateRoom { get; set; }
    
    [global::ProtoBuf.ProtoMember(227)]
    public MyWebRTCEndpoint webRTCEndpoint { get; set; }
    
    [global::ProtoBuf.ProtoMember(228)]
    public ResponseWebRTCChangeSDPState ChangeSDPStateResponse { get; set; }
    
    [global::ProtoBuf.ProtoMember(229)]
    public ResponseUnreadMessagesCount UnreadMessagesCount { get; set; }
    
    [global::ProtoBuf.ProtoMember(230)]
    public ResponseWakeupCalls WakeupCalls { get; set; }
    
    [global::ProtoBuf.ProtoMember(231)]
    [global::System.Obsolete]
    public ResponseOneTimeLogin OneTimeLogin { get; set; }
    
    [global::ProtoBuf.ProtoMember(232)]
    public NotificationChatFileProgress ChatFileProgress { get; set; }
    
    [global::ProtoBuf.ProtoMember(233)]
    public NotificationC2CState C2cState { get; set; }
    
    [global::ProtoBuf.ProtoMember(234)]
    public ResponseRecordings ResponseRecordings { get; set; }
    
    [global::ProtoBuf.ProtoMember(235)]
    public NotificationConversationRemoved ConversationRemoved { get; set; }
    
    [global::ProtoBuf.ProtoMember(236)]
    public ResponseConversationInfo ConversationInfo { get; set; }
    
    [global::ProtoBuf.ProtoMember(237)]
    public NotificationChatTransferred ChatTransferred { get; set; }
    
    [global::ProtoBuf.ProtoMember(238)]
    public NotificationChatRating ChatRating { get; set; }
    
    [global::ProtoBuf.ProtoMember(239)]
    public AnonymousSessionClosed AnonymousClosed { get; set; }
    
    [global::ProtoBuf.ProtoMember(240)]
    public ResponseExactMatch ExactMatchResponse { get; set; }
    
    [global::ProtoBuf.ProtoMember(241)]
    public NotificationChatMessageStatus DeliveryStatus { get; set; }
    
    [global::ProtoBuf.ProtoMember(242)]
    public ResponseChatMonitoring ChatMonitoringFullState { get; set; }
    
    [global::ProtoBuf.ProtoMember(243)]
    public ChatMonitoringEvent ChatMonitoringNotification { get; set; }
    
    [global::ProtoBuf.ProtoMember(244)]
    public ResponseAvailableProviders MyProviders { get; set; }
    
    [global::ProtoBuf.ProtoMember(245)]
    public ResponseMyQueues MyQueues { get; set; }
    
    [global::ProtoBuf.ProtoMember(246)]
    public ResponseConversationEvents ConversationEvents { get; set; }
    
    [global::ProtoBuf.ProtoMember(247)]
    public WmBridgeParameters WmParams { get; set; }
    
    [global::ProtoBuf.ProtoMember(248)]
    public MeetingRows NotificationMeetingRows { get; set; }
    
    [global::ProtoBuf.ProtoMember(249)]
    public ResponseGetConversations ResponseConversations { get; set; }
    
    [global::ProtoBuf.ProtoMember(250)]
    public MeetingStateNotification MeetingState { get; set; }
    
    [global::ProtoBuf.ProtoMember(251)]
    public MeetingStateNotifications MeetingStates { get; set; }
    
    [global::ProtoBuf.ProtoMember(252)]
    public ResponseCheckIpBlocked RespCheckIpBlocked { get; set; }
    
    [global::ProtoBuf.ProtoMember(253)]
    public ResponsePreviousInteractions PreviousInteractions { get; set; }
    
    [global::ProtoBuf.ProtoMember(254)]
    public ResponseGetChatTemplateCategories ChatTemplateCategories { get; set; }
    
    [global::ProtoBuf.ProtoMember(255)]
    public ResponseGetChatTemplateLanguages ChatTemplateLanguages { get; set; }
    
    [global::ProtoBuf.ProtoMember(256)]
    public ResponseGetChatTemplates ChatTemplates { get; set; }
    
    [global::ProtoBuf.ProtoMember(257)]
    public ResponseMeetingDetails MeetingDetails { get; set; }
    
    [global::ProtoBuf.ProtoMember(258)]
    public NotificationChatMessageChanged ChatMessageChanged { get; set; }
    
    [global::ProtoBuf.ProtoMember(259)]
    public ResponseCrmContacts CrmContactList { get; set; }
    
    [global::ProtoBuf.ProtoMember(260)]
    public ResponseSearchCrmContacts FoundCrmContacts { get; set; }
    
    [global::ProtoBuf.ProtoMember(261)]
    public ResponseCallControl CallControlResponse { get; set; }
    
    [global::ProtoBuf.ProtoMember(262)]
    public ResponseCallQualityReport CallQualityReport { get; set; }
    
    [global::ProtoBuf.ProtoMember(263)]
    public ResponseBatchExactMatch BatchExactMatchResult { get; set; }
    
    [global::ProtoBuf.ProtoMember(264)]
    public ResponseAudioTranscode AudioTranscodeResults { get; set; }
    
    [global::ProtoBuf.ProtoMember(265)]
    public ResponseRights Rights { get; set; }
    
    [global::ProtoBuf.ProtoMember(266)]
    public ResponseGetFwdProfiles FwdProfiles { get; set; }
    
    [global::ProtoBuf.ProtoMember(267)]
    public ResponseGetTranscription TranscriptionResponse { get; set; }
    
    [global::ProtoBuf.ProtoMember(268)]
    public VoiceMails ResponseVoiceMails { get; set; }
    
    /// <summary>
    /// Tag 269 is the highest response tag; this is the last member declared, but the highest tag
    /// overall is 566, on GetGroupInfos.
    /// </summary>
    [global::ProtoBuf.ProtoMember(269)]
    public ResponseGroupInfos GroupInfos { get; set; }

}
