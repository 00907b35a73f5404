namespace MyPhone.Notifications
{
    // The enums of the schema that no file declared. Names come from the callers in 006 and 003;
    // the first value of each is the one the generated members give as their DefaultValue (the
    // schema default, so 0), the rest follow in the order the callers list them.

    /// <summary>
    /// How a pushed item or list changes the held state (see GenericMessageMergeExtensions).
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public enum ActionType
    {
        NoUpdates = 0,
        FullUpdate = 1,
        Inserted = 2,
        Updated = 3,
        Deleted = 4,
        /// <summary>The names the conference requests use.</summary>
        AddOrUpdate = Updated,
        Update = Updated,
        Delete = Deleted,
    }

    [global::ProtoBuf.ProtoContract()]
    public enum ChatMessageType
    {
        CMTNormal = 0,
        CMTClosed = 1,
        CMTDealt = 2,
        CMTReserved = 3,
        CMTTaken = 4,
        CMTTransferred = 5,
        CMTWhisper = 6,
        CMTEmergency = 7,
        CMTLicense = 8,
        CMTWebMeeting = 9,
        CMTBlocked = 10,
        CMTAutoReply = 11,
        CMTClosedByProvider = 12,
        CMTAutoClosed = 13,
        CMTPersonInDnd = 14,
        CMTMessageTooLong = 15,
        CMTGenericError = 16,
        CMTParticipantAdded = 17,
        CMTParticipantRemoved = 18,
        CMTMuted = 19,
        CMTCallInitiated = 20,
    }

    [global::ProtoBuf.ProtoContract()]
    public enum ChatRecipientType
    {
        CRTLocal = 0,
        CRTExternal = 1,
        CRTAnonymous = 2,
        CRTSystem = 3,
        Agent = 4,
        Extension = 5,
        Bridge = 6,
        OutsideLine = 7,
        Visitor = 8,
    }

    [global::ProtoBuf.ProtoContract()]
    public enum ChatRecipientStatus
    {
        CRSAvailable = 0,
    }

    [global::ProtoBuf.ProtoContract()]
    public enum ChatDeliveryStatus
    {
        CDSNotDelivered = 0,
        CDSDelivered = 1,
        CDSFailed = 2,
    }

    [global::ProtoBuf.ProtoContract()]
    public enum ChatFileState
    {
        CFUploading = 0,
        CFAvailable = 1,
        CFDeleted = 2,
    }

    [global::ProtoBuf.ProtoContract()]
    public enum ChatStatusType
    {
        Online = 0,
    }

    [global::ProtoBuf.ProtoContract()]
    public enum CallHistoryType
    {
        AllCalls = 0,
        Missed = 1,
        Outgoing = 2,
        Received = 3,
    }

    [global::ProtoBuf.ProtoContract()]
    public enum CallHistoryViaRole
    {
        ForwardedBy = 0,
    }

    [global::ProtoBuf.ProtoContract()]
    public enum CalendarServiceType
    {
        NoService = 0,
        /// <summary>The name the app's calendar conversion uses for NoService.</summary>
        None = NoService,
        Google = 1,
        M365 = 2,
        Outlook = 3,
        Ics = 4,
        Email = 5,
    }

    [global::ProtoBuf.ProtoContract()]
    public enum ErrorCodes
    {
        ConferenceWithPinDoesNotExist = 0,
        ErrPermissionDenied = 1,
        NumberCannotBeBlocked = 2,
        CountryCodeIsBlocked = 3,
    }

    [global::ProtoBuf.ProtoContract()]
    public enum ConferenceParticipantStatus
    {
        Connected = 0,
        Muted = 1,
        Silent = 2,
        Held = 3,
        Joining = 4,
        FailedToReach = 5,
        Disconnected = 6,
        Connecting = 7,
        AdHocModerator = 8,
        PegasusCompleted = 9,
        PegasusIncompleted = 10,
        Planning = 11,
        AlreadyConnected = 12,
        NewJoint = 13,
        Dialing = 14,
        Ringing = 15,
    }

    [global::ProtoBuf.ProtoContract()]
    public enum ContactAddedByEnum
    {
        Unknown = 0,
        Crm = 1,
        Office365 = 2,
        Google = 3,
        Feature = 4,
        ABSollavex = Unknown,
        ABCrm = Crm,
        ABOffice365 = Office365,
    }

    [global::ProtoBuf.ProtoContract()]
    public enum BargeInMode
    {
        BargeIn = 0,
        Listen = 1,
        Whisper = 2,
    }
}
