/*
 * Overlays one chat message object onto another of the same type and returns the combination as a
 * newly created instance. Each overload first rejects a null source or msg with
 * ArgumentNullException, then fills the result field by field. A scalar field comes from msg when
 * msg's ShouldSerialize method for that field returns true, and from source otherwise. A nested
 * object field is merged through another Merge call when both sides hold one, taken from whichever
 * side holds one when only one does, and stays null when neither does. List fields are filled only
 * from msg, and a few fields such as Ids, Items and ConversationIds are taken whole from one side
 * after a null test.
 */
namespace MyPhone.Notifications.Extensions;

public static partial class GenericMessageMergeExtensions
{
    /// <summary>
    /// Produces a recipient in which msg acts as a partial update over source. Each scalar field is
    /// chosen on its own, so msg can change a single field, such as Email, and leave the rest as
    /// source had them. Contact is the only field resolved by a nested merge.
    /// </summary>
    public static ChatRecipient Merge(this ChatRecipient source, ChatRecipient msg)
    {
        // Both checks run before the result is created, so a null argument throws and no partially
        // filled object is returned.
        ArgumentNullException.ThrowIfNull(source);
        ArgumentNullException.ThrowIfNull(msg);

        // The result is a fresh object rather than an edited copy of source. A field that none of
        // the steps below assigns would keep the type's default value, not source's value.
        ChatRecipient res = new ChatRecipient();
        // Worked case: source holds ExtNumber A and msg never set ExtNumber, so
        // ShouldSerializeExtNumber() is false and res gets A. If msg had set it to B, res would
        // get B. The test looks at msg alone, so a value source happens to hold never decides the
        // outcome.
        if (msg.ShouldSerializeExtNumber()) {
            res.ExtNumber = msg.ExtNumber;
        } else {
            res.ExtNumber = source.ExtNumber;
        }

        if (msg.ShouldSerializeName()) {
            res.Name = msg.Name;
        } else {
            res.Name = source.Name;
        }

        if (msg.ShouldSerializeBridgeNumber()) {
            res.BridgeNumber = msg.BridgeNumber;
        } else {
            res.BridgeNumber = source.BridgeNumber;
        }

        if (msg.ShouldSerializeEmail()) {
            res.Email = msg.Email;
        } else {
            res.Email = source.Email;
        }

        // Contact is chosen by a null test instead of a ShouldSerialize test. With both present,
        // source.Contact.Merge(msg.Contact) combines them. With only msg's present, that object is
        // assigned as it is. Otherwise source.Contact is used, which may itself be null.
        if (msg.Contact != null) {
            if (source.Contact != null) {
                res.Contact = source.Contact.Merge(msg.Contact);
            } else {
                res.Contact = msg.Contact;
            }
        } else {
            res.Contact = source.Contact;
        }

        // IdRecipient follows the same msg-first rule. A msg that only carries other fields
        // therefore keeps source's recipient id in the result.
        if (msg.ShouldSerializeIdRecipient()) {
            res.IdRecipient = msg.IdRecipient;
        } else {
            res.IdRecipient = source.IdRecipient;
        }

        if (msg.ShouldSerializeRecipientType()) {
            res.RecipientType = msg.RecipientType;
        } else {
            res.RecipientType = source.RecipientType;
        }

        if (msg.ShouldSerializePhoneNumber()) {
            res.PhoneNumber = msg.PhoneNumber;
        } else {
            res.PhoneNumber = source.PhoneNumber;
        }

        if (msg.ShouldSerializeIpAddress()) {
            res.IpAddress = msg.IpAddress;
        } else {
            res.IpAddress = source.IpAddress;
        }

        if (msg.ShouldSerializeIsModerator()) {
            res.IsModerator = msg.IsModerator;
        } else {
            res.IsModerator = source.IsModerator;
        }

        if (msg.ShouldSerializeMemberGid()) {
            res.MemberGid = msg.MemberGid;
        } else {
            res.MemberGid = source.MemberGid;
        }

        // UserData is the last field this overload handles, and it is copied as a single value
        // with no merging inside it.
        if (msg.ShouldSerializeUserData()) {
            res.UserData = msg.UserData;
        } else {
            res.UserData = source.UserData;
        }

        return res;
    }
    /// <summary>
    /// Merges the extended recipient wrapper. The nested Recipient is handled first, and then each
    /// flag is chosen independently from msg or source.
    /// </summary>
    public static ChatRecipientEx Merge(this ChatRecipientEx source, ChatRecipientEx msg)
    {
        ArgumentNullException.ThrowIfNull(source);
        ArgumentNullException.ThrowIfNull(msg);

        ChatRecipientEx res = new ChatRecipientEx();
        // When both sides carry a Recipient, the two are combined through the Merge overload for
        // the Recipient's type. A msg recipient that sets only some fields therefore updates just
        // those fields on source's recipient. If only one side has a Recipient, that object is
        // used directly.
        if (msg.Recipient != null) {
            if (source.Recipient != null) {
                res.Recipient = source.Recipient.Merge(msg.Recipient);
            } else {
                res.Recipient = msg.Recipient;
            }
        } else {
            res.Recipient = source.Recipient;
        }

        // Each flag below is copied from msg only when msg reports it as set. A flag left unset in
        // msg keeps source's value, even when source's value is true.
        if (msg.ShouldSerializeIsAnonymousActive()) {
            res.IsAnonymousActive = msg.IsAnonymousActive;
        } else {
            res.IsAnonymousActive = source.IsAnonymousActive;
        }

        if (msg.ShouldSerializeIsRemoved()) {
            res.IsRemoved = msg.IsRemoved;
        } else {
            res.IsRemoved = source.IsRemoved;
        }

        if (msg.ShouldSerializeIsWhisperer()) {
            res.IsWhisperer = msg.IsWhisperer;
        } else {
            res.IsWhisperer = source.IsWhisperer;
        }

        if (msg.ShouldSerializeCanAddUsers()) {
            res.CanAddUsers = msg.CanAddUsers;
        } else {
            res.CanAddUsers = source.CanAddUsers;
        }

        if (msg.ShouldSerializeCanBeDeleted()) {
            res.CanBeDeleted = msg.CanBeDeleted;
        } else {
            res.CanBeDeleted = source.CanBeDeleted;
        }

        if (msg.ShouldSerializeStaus()) {
            res.Staus = msg.Staus;
        } else {
            res.Staus = source.Staus;
        }

        return res;
    }
    /// <summary>
    /// Merges a recipient reference, which holds only scalar fields. The result's fields therefore
    /// come entirely from the two inputs, using the per-field presence tests and no nested merge.
    /// </summary>
    public static ChatRecipientRef Merge(this ChatRecipientRef source, ChatRecipientRef msg)
    {
        ArgumentNullException.ThrowIfNull(source);
        ArgumentNullException.ThrowIfNull(msg);

        ChatRecipientRef res = new ChatRecipientRef();
        if (msg.ShouldSerializeIdRecipient()) {
            res.IdRecipient = msg.IdRecipient;
        } else {
            res.IdRecipient = source.IdRecipient;
        }

        // Delivery, IsRead and IsSender are decided one at a time. A msg that sets IsRead alone
        // leaves Delivery and IsSender as source had them.
        if (msg.ShouldSerializeDelivery()) {
            res.Delivery = msg.Delivery;
        } else {
            res.Delivery = source.Delivery;
        }

        if (msg.ShouldSerializeIsRead()) {
            res.IsRead = msg.IsRead;
        } else {
            res.IsRead = source.IsRead;
        }

        if (msg.ShouldSerializeIsSender()) {
            res.IsSender = msg.IsSender;
        } else {
            res.IsSender = source.IsSender;
        }

        if (msg.ShouldSerializeMemberGid()) {
            res.MemberGid = msg.MemberGid;
        } else {
            res.MemberGid = source.MemberGid;
        }

        // Emoji follows the same rule: msg's value wins only when ShouldSerializeEmoji() is true,
        // otherwise source's Emoji carries over.
        if (msg.ShouldSerializeEmoji()) {
            res.Emoji = msg.Emoji;
        } else {
            res.Emoji = source.Emoji;
        }

        return res;
    }
    /// <summary>
    /// Merges an emoji request made of four scalar fields. Each field is taken from msg when set
    /// there and from source otherwise.
    /// </summary>
    public static RequestSetMessageEmoji Merge(this RequestSetMessageEmoji source, RequestSetMessageEmoji msg)
    {
        ArgumentNullException.ThrowIfNull(source);
        ArgumentNullException.ThrowIfNull(msg);

        RequestSetMessageEmoji res = new RequestSetMessageEmoji();
        if (msg.ShouldSerializeMsgGid()) {
            res.MsgGid = msg.MsgGid;
        } else {
            res.MsgGid = source.MsgGid;
        }

        if (msg.ShouldSerializeMemberGid()) {
            res.MemberGid = msg.MemberGid;
        } else {
            res.MemberGid = source.MemberGid;
        }

        if (msg.ShouldSerializeEmoji()) {
            res.Emoji = msg.Emoji;
        } else {
            res.Emoji = source.Emoji;
        }

        // IdMessage and MsgGid are resolved separately. The result can pair msg's MsgGid with
        // source's IdMessage when msg sets only one of them.
        if (msg.ShouldSerializeIdMessage()) {
            res.IdMessage = msg.IdMessage;
        } else {
            res.IdMessage = source.IdMessage;
        }

        return res;
    }
    /// <summary>
    /// Merges an edit request. IdMessage, MsgGid and Message each come from msg when msg marks them
    /// as set, else from source.
    /// </summary>
    public static RequestEditChatMessage Merge(this RequestEditChatMessage source, RequestEditChatMessage msg)
    {
        ArgumentNullException.ThrowIfNull(source);
        ArgumentNullException.ThrowIfNull(msg);

        RequestEditChatMessage res = new RequestEditChatMessage();
        if (msg.ShouldSerializeIdMessage()) {
            res.IdMessage = msg.IdMessage;
        } else {
            res.IdMessage = source.IdMessage;
        }

        if (msg.ShouldSerializeMsgGid()) {
            res.MsgGid = msg.MsgGid;
        } else {
            res.MsgGid = source.MsgGid;
        }

        // Message is decided by its own presence test. An edit request that sets only identifiers
        // keeps source's message text.
        if (msg.ShouldSerializeMessage()) {
            res.Message = msg.Message;
        } else {
            res.Message = source.Message;
        }

        return res;
    }
    /// <summary>
    /// Merges a message-changed notification. It combines scalar fields, one list and one nested
    /// EditedAt value, each under the rule described at the top of the file.
    /// </summary>
    public static NotificationChatMessageChanged Merge(this NotificationChatMessageChanged source, NotificationChatMessageChanged msg)
    {
        ArgumentNullException.ThrowIfNull(source);
        ArgumentNullException.ThrowIfNull(msg);

        NotificationChatMessageChanged res = new NotificationChatMessageChanged();
        if (msg.ShouldSerializeIdMessage()) {
            res.IdMessage = msg.IdMessage;
        } else {
            res.IdMessage = source.IdMessage;
        }

        if (msg.ShouldSerializeMsgGid()) {
            res.MsgGid = msg.MsgGid;
        } else {
            res.MsgGid = source.MsgGid;
        }

        if (msg.ShouldSerializeIdConversation()) {
            res.IdConversation = msg.IdConversation;
        } else {
            res.IdConversation = source.IdConversation;
        }

        if (msg.ShouldSerializeCnvGid()) {
            res.CnvGid = msg.CnvGid;
        } else {
            res.CnvGid = source.CnvGid;
        }

        // Recipients are appended from msg only, and only when msg has at least one. Source's
        // Recipients are not read at this step, so the result's list reflects msg alone.
        if (msg.Recipients.Count != 0) {
            res.Recipients.AddRange(msg.Recipients);
        }

        if (msg.ShouldSerializeMessage()) {
            res.Message = msg.Message;
        } else {
            res.Message = source.Message;
        }

        // EditedAt is combined through its own Merge call when both sides have one. Otherwise the
        // non-null side is used, or null when neither side has a value.
        if (msg.EditedAt != null) {
            if (source.EditedAt != null) {
                res.EditedAt = source.EditedAt.Merge(msg.EditedAt);
            } else {
                res.EditedAt = msg.EditedAt;
            }
        } else {
            res.EditedAt = source.EditedAt;
        }

        return res;
    }
    /// <summary>
    /// Holds a single scalar field, so the result is msg's OriginalMsgId when msg marks it as set
    /// and source's otherwise.
    /// </summary>
    public static ForwardInfo Merge(this ForwardInfo source, ForwardInfo msg)
    {
        ArgumentNullException.ThrowIfNull(source);
        ArgumentNullException.ThrowIfNull(msg);

        ForwardInfo res = new ForwardInfo();
        if (msg.ShouldSerializeOriginalMsgId()) {
            res.OriginalMsgId = msg.OriginalMsgId;
        } else {
            res.OriginalMsgId = source.OriginalMsgId;
        }

        return res;
    }
    /// <summary>
    /// Merges a full chat message, the widest overload in the file. Scalars use the presence tests,
    /// while Recipient, Time, File, EditedAt and Forwarded go through nested Merge calls.
    /// Recipients is filled from msg's list only.
    /// </summary>
    public static ChatMessage Merge(this ChatMessage source, ChatMessage msg)
    {
        ArgumentNullException.ThrowIfNull(source);
        ArgumentNullException.ThrowIfNull(msg);

        ChatMessage res = new ChatMessage();
        // Id is treated like any other scalar. A msg that sets Id therefore changes the identity
        // of the merged message, not only its content.
        if (msg.ShouldSerializeId()) {
            res.Id = msg.Id;
        } else {
            res.Id = source.Id;
        }

        if (msg.ShouldSerializeSenderNumber()) {
            res.SenderNumber = msg.SenderNumber;
        } else {
            res.SenderNumber = source.SenderNumber;
        }

        if (msg.ShouldSerializeSenderName()) {
            res.SenderName = msg.SenderName;
        } else {
            res.SenderName = source.SenderName;
        }

        if (msg.ShouldSerializeSenderBridgeNumber()) {
            res.SenderBridgeNumber = msg.SenderBridgeNumber;
        } else {
            res.SenderBridgeNumber = source.SenderBridgeNumber;
        }

        // Recipient uses the same three-way null test as the other nested fields. Both present
        // means a recursive merge, one present means that object, and neither means null.
        if (msg.Recipient != null) {
            if (source.Recipient != null) {
                res.Recipient = source.Recipient.Merge(msg.Recipient);
            } else {
                res.Recipient = msg.Recipient;
            }
        } else {
            res.Recipient = source.Recipient;
        }

        if (msg.ShouldSerializeMessage()) {
            res.Message = msg.Message;
        } else {
            res.Message = source.Message;
        }

        // Time is resolved the same way. When both sides hold a Time, the result is the output of
        // source.Time.Merge(msg.Time), not simply msg's Time.
        if (msg.Time != null) {
            if (source.Time != null) {
                res.Time = source.Time.Merge(msg.Time);
            } else {
                res.Time = msg.Time;
            }
        } else {
            res.Time = source.Time;
        }

        if (msg.ShouldSerializeIsNew()) {
            res.IsNew = msg.IsNew;
        } else {
            res.IsNew = source.IsNew;
        }

        // Party and PartyNew are separate fields with separate tests. Setting one in msg does not
        // carry the other across.
        if (msg.ShouldSerializeParty()) {
            res.Party = msg.Party;
        } else {
            res.Party = source.Party;
        }

        if (msg.ShouldSerializePartyNew()) {
            res.PartyNew = msg.PartyNew;
        } else {
            res.PartyNew = source.PartyNew;
        }

        // File goes through a nested merge when both sides have one, so a msg that only updates a
        // few file details keeps the rest of source's file data.
        if (msg.File != null) {
            if (source.File != null) {
                res.File = source.File.Merge(msg.File);
            } else {
                res.File = msg.File;
            }
        } else {
            res.File = source.File;
        }

        if (msg.ShouldSerializeIsAnonymousActive()) {
            res.IsAnonymousActive = msg.IsAnonymousActive;
        } else {
            res.IsAnonymousActive = source.IsAnonymousActive;
        }

        if (msg.ShouldSerializeIdConversation()) {
            res.IdConversation = msg.IdConversation;
        } else {
            res.IdConversation = source.IdConversation;
        }

        // As in the notification overload, the result's Recipients receive msg's entries when msg
        // has any. Source's entries are not consulted here.
        if (msg.Recipients.Count != 0) {
            res.Recipients.AddRange(msg.Recipients);
        }

        if (msg.ShouldSerializeMessageType()) {
            res.MessageType = msg.MessageType;
        } else {
            res.MessageType = source.MessageType;
        }

        if (msg.ShouldSerializeMsgGid()) {
            res.MsgGid = msg.MsgGid;
        } else {
            res.MsgGid = source.MsgGid;
        }

        if (msg.ShouldSerializeCnvGid()) {
            res.CnvGid = msg.CnvGid;
        } else {
            res.CnvGid = source.CnvGid;
        }

        if (msg.ShouldSerializeParam()) {
            res.Param = msg.Param;
        } else {
            res.Param = source.Param;
        }

        // ReplyOnIdMessage and ReplyOnMsgGid are independent. The result may take one from msg and
        // the other from source when msg sets just one of them.
        if (msg.ShouldSerializeReplyOnIdMessage()) {
            res.ReplyOnIdMessage = msg.ReplyOnIdMessage;
        } else {
            res.ReplyOnIdMessage = source.ReplyOnIdMessage;
        }

        if (msg.ShouldSerializeReplyOnMsgGid()) {
            res.ReplyOnMsgGid = msg.ReplyOnMsgGid;
        } else {
            res.ReplyOnMsgGid = source.ReplyOnMsgGid;
        }

        if (msg.EditedAt != null) {
            if (source.EditedAt != null) {
                res.EditedAt = source.EditedAt.Merge(msg.EditedAt);
            } else {
                res.EditedAt = msg.EditedAt;
            }
        } else {
            res.EditedAt = source.EditedAt;
        }

        // Forwarded is the last nested field. With both present it is merged through the
        // ForwardInfo-typed Merge call, otherwise the non-null side or null is used.
        if (msg.Forwarded != null) {
            if (source.Forwarded != null) {
                res.Forwarded = source.Forwarded.Merge(msg.Forwarded);
            } else {
                res.Forwarded = msg.Forwarded;
            }
        } else {
            res.Forwarded = source.Forwarded;
        }

        return res;
    }
    /// <summary>
    /// Merges file metadata made of scalar fields only. Each of the eleven fields, from FileName
    /// through DurationMs, is chosen separately by msg's presence test.
    /// </summary>
    public static ChatFile Merge(this ChatFile source, ChatFile msg)
    {
        ArgumentNullException.ThrowIfNull(source);
        ArgumentNullException.ThrowIfNull(msg);

        ChatFile res = new ChatFile();
        if (msg.ShouldSerializeFileName()) {
            res.FileName = msg.FileName;
        } else {
            res.FileName = source.FileName;
        }

        if (msg.ShouldSerializeFileLink()) {
            res.FileLink = msg.FileLink;
        } else {
            res.FileLink = source.FileLink;
        }

        if (msg.ShouldSerializeFileState()) {
            res.FileState = msg.FileState;
        } else {
            res.FileState = source.FileState;
        }

        // Progress is chosen like the other fields. A msg that reports only a new Progress keeps
        // source's FileName, size and dimensions unchanged in the result.
        if (msg.ShouldSerializeProgress()) {
            res.Progress = msg.Progress;
        } else {
            res.Progress = source.Progress;
        }

        if (msg.ShouldSerializeHasPreview()) {
            res.HasPreview = msg.HasPreview;
        } else {
            res.HasPreview = source.HasPreview;
        }

        if (msg.ShouldSerializeFileSize()) {
            res.FileSize = msg.FileSize;
        } else {
            res.FileSize = source.FileSize;
        }

        // Width and Height are tested one at a time. A msg that sets only Width yields msg's Width
        // with source's Height.
        if (msg.ShouldSerializeWidth()) {
            res.Width = msg.Width;
        } else {
            res.Width = source.Width;
        }

        if (msg.ShouldSerializeHeight()) {
            res.Height = msg.Height;
        } else {
            res.Height = source.Height;
        }

        if (msg.ShouldSerializeType()) {
            res.Type = msg.Type;
        } else {
            res.Type = source.Type;
        }

        if (msg.ShouldSerializeFormat()) {
            res.Format = msg.Format;
        } else {
            res.Format = source.Format;
        }

        if (msg.ShouldSerializeDurationMs()) {
            res.DurationMs = msg.DurationMs;
        } else {
            res.DurationMs = source.DurationMs;
        }

        return res;
    }
    /// <summary>
    /// Merges a file-progress notification. It copies the scalars Id, Party and IdConversation, and
    /// combines the nested File through its own Merge call.
    /// </summary>
    public static NotificationChatFileProgress Merge(this NotificationChatFileProgress source, NotificationChatFileProgress msg)
    {
        ArgumentNullException.ThrowIfNull(source);
        ArgumentNullException.ThrowIfNull(msg);

        NotificationChatFileProgress res = new NotificationChatFileProgress();
        if (msg.ShouldSerializeId()) {
            res.Id = msg.Id;
        } else {
            res.Id = source.Id;
        }

        if (msg.ShouldSerializeParty()) {
            res.Party = msg.Party;
        } else {
            res.Party = source.Party;
        }

        // When both notifications carry a File, the files are merged field by field, so a progress
        // update that sets only Progress keeps source's file name. If only one side carries a
        // File, that object is used as it is.
        if (msg.File != null) {
            if (source.File != null) {
                res.File = source.File.Merge(msg.File);
            } else {
                res.File = msg.File;
            }
        } else {
            res.File = source.File;
        }

        if (msg.ShouldSerializeIdConversation()) {
            res.IdConversation = msg.IdConversation;
        } else {
            res.IdConversation = source.IdConversation;
        }

        return res;
    }
    /// <summary>
    /// Merges a send request. Message and SipFrom use presence tests, and Recipients is filled from
    /// msg alone.
    /// </summary>
    public static RequestSendChatMessage Merge(this RequestSendChatMessage source, RequestSendChatMessage msg)
    {
        ArgumentNullException.ThrowIfNull(source);
        ArgumentNullException.ThrowIfNull(msg);

        RequestSendChatMessage res = new RequestSendChatMessage();
        if (msg.ShouldSerializeMessage()) {
            res.Message = msg.Message;
        } else {
            res.Message = source.Message;
        }

        // The result's Recipients receive msg's entries only when msg's list is non-empty.
        // Source's recipients are not added at this step.
        if (msg.Recipients.Count != 0) {
            res.Recipients.AddRange(msg.Recipients);
        }

        if (msg.ShouldSerializeSipFrom()) {
            res.SipFrom = msg.SipFrom;
        } else {
            res.SipFrom = source.SipFrom;
        }

        return res;
    }
    /// <summary>
    /// Merges a request that sends a message to a conversation. All four of its fields are scalars
    /// chosen by msg's presence tests.
    /// </summary>
    public static RequestSendChatMessageToConversation Merge(this RequestSendChatMessageToConversation source, RequestSendChatMessageToConversation msg)
    {
        ArgumentNullException.ThrowIfNull(source);
        ArgumentNullException.ThrowIfNull(msg);

        RequestSendChatMessageToConversation res = new RequestSendChatMessageToConversation();
        if (msg.ShouldSerializeIdConversation()) {
            res.IdConversation = msg.IdConversation;
        } else {
            res.IdConversation = source.IdConversation;
        }

        if (msg.ShouldSerializeMessage()) {
            res.Message = msg.Message;
        } else {
            res.Message = source.Message;
        }

        if (msg.ShouldSerializeReplyOnIdMessage()) {
            res.ReplyOnIdMessage = msg.ReplyOnIdMessage;
        } else {
            res.ReplyOnIdMessage = source.ReplyOnIdMessage;
        }

        if (msg.ShouldSerializeReplyOnMsgGid()) {
            res.ReplyOnMsgGid = msg.ReplyOnMsgGid;
        } else {
            res.ReplyOnMsgGid = source.ReplyOnMsgGid;
        }

        return res;
    }
    /// <summary>
    /// Merges a file-send request made of eight scalar fields. Each field takes msg's value when
    /// set and source's value otherwise.
    /// </summary>
    public static RequestSendChatFile Merge(this RequestSendChatFile source, RequestSendChatFile msg)
    {
        ArgumentNullException.ThrowIfNull(source);
        ArgumentNullException.ThrowIfNull(msg);

        RequestSendChatFile res = new RequestSendChatFile();
        if (msg.ShouldSerializeName()) {
            res.Name = msg.Name;
        } else {
            res.Name = source.Name;
        }

        if (msg.ShouldSerializeParty()) {
            res.Party = msg.Party;
        } else {
            res.Party = source.Party;
        }

        if (msg.ShouldSerializeIdConversation()) {
            res.IdConversation = msg.IdConversation;
        } else {
            res.IdConversation = source.IdConversation;
        }

        // IdSender is resolved on its own, so a msg that changes only the message text keeps
        // source's sender.
        if (msg.ShouldSerializeIdSender()) {
            res.IdSender = msg.IdSender;
        } else {
            res.IdSender = source.IdSender;
        }

        if (msg.ShouldSerializeMessage()) {
            res.Message = msg.Message;
        } else {
            res.Message = source.Message;
        }

        if (msg.ShouldSerializeReplyOnIdMessage()) {
            res.ReplyOnIdMessage = msg.ReplyOnIdMessage;
        } else {
            res.ReplyOnIdMessage = source.ReplyOnIdMessage;
        }

        if (msg.ShouldSerializeReplyOnMsgGid()) {
            res.ReplyOnMsgGid = msg.ReplyOnMsgGid;
        } else {
            res.ReplyOnMsgGid = source.ReplyOnMsgGid;
        }

        if (msg.ShouldSerializeMsgGid()) {
            res.MsgGid = msg.MsgGid;
        } else {
            res.MsgGid = source.MsgGid;
        }

        return res;
    }
    /// <summary>
    /// Merges a message query. Three scalar filters use presence tests, and StartingFrom is
    /// combined through a nested Merge when both sides have it.
    /// </summary>
    public static RequestGetMyMessages Merge(this RequestGetMyMessages source, RequestGetMyMessages msg)
    {
        ArgumentNullException.ThrowIfNull(source);
        ArgumentNullException.ThrowIfNull(msg);

        RequestGetMyMessages res = new RequestGetMyMessages();
        if (msg.ShouldSerializeOnlyNew()) {
            res.OnlyNew = msg.OnlyNew;
        } else {
            res.OnlyNew = source.OnlyNew;
        }

        if (msg.ShouldSerializeFromNumber()) {
            res.FromNumber = msg.FromNumber;
        } else {
            res.FromNumber = source.FromNumber;
        }

        if (msg.ShouldSerializeFromBridgeNumber()) {
            res.FromBridgeNumber = msg.FromBridgeNumber;
        } else {
            res.FromBridgeNumber = source.FromBridgeNumber;
        }

        // StartingFrom is tested for null rather than with ShouldSerialize. Both present gives
        // source.StartingFrom.Merge(msg.StartingFrom), and otherwise the non-null side or null is
        // used.
        if (msg.StartingFrom != null) {
            if (source.StartingFrom != null) {
                res.StartingFrom = source.StartingFrom.Merge(msg.StartingFrom);
            } else {
                res.StartingFrom = msg.StartingFrom;
            }
        } else {
            res.StartingFrom = source.StartingFrom;
        }

        return res;
    }
    /// <summary>
    /// Merges a last-messages query. Party, Count, StartFromId and IdConversation are each taken
    /// from msg when set, else from source.
    /// </summary>
    public static RequestGetMyLastMessages Merge(this RequestGetMyLastMessages source, RequestGetMyLastMessages msg)
    {
        ArgumentNullException.ThrowIfNull(source);
        ArgumentNullException.ThrowIfNull(msg);

        RequestGetMyLastMessages res = new RequestGetMyLastMessages();
        if (msg.ShouldSerializeParty()) {
            res.Party = msg.Party;
        } else {
            res.Party = source.Party;
        }

        // Count is copied as it is, with no range check at this step. A Count that msg sets to
        // zero still replaces source's Count when ShouldSerializeCount() is true.
        if (msg.ShouldSerializeCount()) {
            res.Count = msg.Count;
        } else {
            res.Count = source.Count;
        }

        if (msg.ShouldSerializeStartFromId()) {
            res.StartFromId = msg.StartFromId;
        } else {
            res.StartFromId = source.StartFromId;
        }

        if (msg.ShouldSerializeIdConversation()) {
            res.IdConversation = msg.IdConversation;
        } else {
            res.IdConversation = source.IdConversation;
        }

        return res;
    }
    /// <summary>
    /// Merges a request whose only field is Ids, chosen by a null test rather than a presence test.
    /// </summary>
    public static RequestGetMessages Merge(this RequestGetMessages source, RequestGetMessages msg)
    {
        ArgumentNullException.ThrowIfNull(source);
        ArgumentNullException.ThrowIfNull(msg);

        RequestGetMessages res = new RequestGetMessages();
        // Ids is taken whole from one side. A non-null msg.Ids replaces source's Ids entirely
        // instead of being combined with it, and source's Ids is kept only when msg.Ids is null.
        if (msg.Ids != null) {
            res.Ids = msg.Ids;
        } else {
            res.Ids = source.Ids;
        }

        return res;
    }
    /// <summary>
    /// Merges a conversation-scoped last-messages query made of three scalars, each chosen by msg's
    /// presence test.
    /// </summary>
    public static RequestGetQMLastMessages Merge(this RequestGetQMLastMessages source, RequestGetQMLastMessages msg)
    {
        ArgumentNullException.ThrowIfNull(source);
        ArgumentNullException.ThrowIfNull(msg);

        RequestGetQMLastMessages res = new RequestGetQMLastMessages();
        if (msg.ShouldSerializeIdConversation()) {
            res.IdConversation = msg.IdConversation;
        } else {
            res.IdConversation = source.IdConversation;
        }

        if (msg.ShouldSerializeCount()) {
            res.Count = msg.Count;
        } else {
            res.Count = source.Count;
        }

        if (msg.ShouldSerializeStartFromId()) {
            res.StartFromId = msg.StartFromId;
        } else {
            res.StartFromId = source.StartFromId;
        }

        return res;
    }
    /// <summary>
    /// Merges a response whose only field is the Messages list.
    /// </summary>
    public static ResponseMyMessages Merge(this ResponseMyMessages source, ResponseMyMessages msg)
    {
        ArgumentNullException.ThrowIfNull(source);
        ArgumentNullException.ThrowIfNull(msg);

        ResponseMyMessages res = new ResponseMyMessages();
        // Only msg's messages are appended, and only when msg has any. The result does not take
        // entries from source.Messages at this step.
        if (msg.Messages.Count != 0) {
            res.Messages.AddRange(msg.Messages);
        }

        return res;
    }
    /// <summary>
    /// Merges a received-marker request. Its single Items field is taken from msg when not null and
    /// from source otherwise.
    /// </summary>
    public static RequestSetChatReceived Merge(this RequestSetChatReceived source, RequestSetChatReceived msg)
    {
        ArgumentNullException.ThrowIfNull(source);
        ArgumentNullException.ThrowIfNull(msg);

        RequestSetChatReceived res = new RequestSetChatReceived();
        // Items is assigned as a single value rather than merged entry by entry, so a non-null
        // msg.Items fully replaces source's.
        if (msg.Items != null) {
            res.Items = msg.Items;
        } else {
            res.Items = source.Items;
        }

        return res;
    }
    /// <summary>
    /// Merges a chat-party listing query. All six fields are scalars, including paging values From
    /// and Count and the SearchString filter, each chosen by msg's presence test.
    /// </summary>
    public static RequestMyChatParties Merge(this RequestMyChatParties source, RequestMyChatParties msg)
    {
        ArgumentNullException.ThrowIfNull(source);
        ArgumentNullException.ThrowIfNull(msg);

        RequestMyChatParties res = new RequestMyChatParties();
        if (msg.ShouldSerializeFrom()) {
            res.From = msg.From;
        } else {
            res.From = source.From;
        }

        if (msg.ShouldSerializeCount()) {
            res.Count = msg.Count;
        } else {
            res.Count = source.Count;
        }

        if (msg.ShouldSerializeFillParticipants()) {
            res.FillParticipants = msg.FillParticipants;
        } else {
            res.FillParticipants = source.FillParticipants;
        }

        if (msg.ShouldSerializeIsArchived()) {
            res.IsArchived = msg.IsArchived;
        } else {
            res.IsArchived = source.IsArchived;
        }

        // SearchString follows the same rule as the other fields, so a msg that pages with From
        // and Count alone keeps source's search text.
        if (msg.ShouldSerializeSearchString()) {
            res.SearchString = msg.SearchString;
        } else {
            res.SearchString = source.SearchString;
        }

        if (msg.ShouldSerializeIsActive()) {
            res.IsActive = msg.IsActive;
        } else {
            res.IsActive = source.IsActive;
        }

        return res;
    }
    /// <summary>
    /// Merges a party listing response made of three lists. Each list in the result receives msg's
    /// entries when msg's list is non-empty.
    /// </summary>
    public static ResponseMyChatParties Merge(this ResponseMyChatParties source, ResponseMyChatParties msg)
    {
        ArgumentNullException.ThrowIfNull(source);
        ArgumentNullException.ThrowIfNull(msg);

        ResponseMyChatParties res = new ResponseMyChatParties();
        // The three lists are filled independently. A msg with Items but no LastMessages adds only
        // its Items, and none of the lists take entries from source at these steps.
        if (msg.Items.Count != 0) {
            res.Items.AddRange(msg.Items);
        }

        if (msg.LastMessages.Count != 0) {
            res.LastMessages.AddRange(msg.LastMessages);
        }

        if (msg.Participants.Count != 0) {
            res.Participants.AddRange(msg.Participants);
        }

        return res;
    }
    /// <summary>
    /// Merges one chat party's details. It combines scalars, the Recipients list and the nested
    /// TakenBy field.
    /// </summary>
    public static ChatPartyInfo Merge(this ChatPartyInfo source, ChatPartyInfo msg)
    {
        ArgumentNullException.ThrowIfNull(source);
        ArgumentNullException.ThrowIfNull(msg);

        ChatPartyInfo res = new ChatPartyInfo();
        if (msg.ShouldSerializeParty()) {
            res.Party = msg.Party;
        } else {
            res.Party = source.Party;
        }

        // Recipients are appended from msg only when msg has at least one, and source's recipients
        // are not copied here.
        if (msg.Recipients.Count != 0) {
            res.Recipients.AddRange(msg.Recipients);
        }

        if (msg.ShouldSerializeIsExternal()) {
            res.IsExternal = msg.IsExternal;
        } else {
            res.IsExternal = source.IsExternal;
        }

        if (msg.ShouldSerializeIdConversation()) {
            res.IdConversation = msg.IdConversation;
        } else {
            res.IdConversation = source.IdConversation;
        }

        if (msg.ShouldSerializeIsArchived()) {
            res.IsArchived = msg.IsArchived;
        } else {
            res.IsArchived = source.IsArchived;
        }

        if (msg.ShouldSerializePrivateName()) {
            res.PrivateName = msg.PrivateName;
        } else {
            res.PrivateName = source.PrivateName;
        }

        if (msg.ShouldSerializeQueueNo()) {
            res.QueueNo = msg.QueueNo;
        } else {
            res.QueueNo = source.QueueNo;
        }

        if (msg.ShouldSerializeQueueName()) {
            res.QueueName = msg.QueueName;
        } else {
            res.QueueName = source.QueueName;
        }

        if (msg.ShouldSerializePublicName()) {
            res.PublicName = msg.PublicName;
        } else {
            res.PublicName = source.PublicName;
        }

        // TakenBy is combined through its own Merge when both sides have one. Otherwise the
        // non-null side is used, or null when neither has it.
        if (msg.TakenBy != null) {
            if (source.TakenBy != null) {
                res.TakenBy = source.TakenBy.Merge(msg.TakenBy);
            } else {
                res.TakenBy = msg.TakenBy;
            }
        } else {
            res.TakenBy = source.TakenBy;
        }

        // NumberOfMessages is replaced, not added: a msg that sets it supplies the final count
        // regardless of source's value.
        if (msg.ShouldSerializeNumberOfMessages()) {
            res.NumberOfMessages = msg.NumberOfMessages;
        } else {
            res.NumberOfMessages = source.NumberOfMessages;
        }

        if (msg.ShouldSerializeCloseReason()) {
            res.CloseReason = msg.CloseReason;
        } else {
            res.CloseReason = source.CloseReason;
        }

        if (msg.ShouldSerializeCnvGid()) {
            res.CnvGid = msg.CnvGid;
        } else {
            res.CnvGid = source.CnvGid;
        }

        return res;
    }
    /// <summary>
    /// Merges a create-conversation request made of six scalar fields, each taken from msg when msg
    /// marks it as set and from source otherwise.
    /// </summary>
    public static RequestCreateConversation Merge(this RequestCreateConversation source, RequestCreateConversation msg)
    {
        ArgumentNullException.ThrowIfNull(source);
        ArgumentNullException.ThrowIfNull(msg);

        RequestCreateConversation res = new RequestCreateConversation();
        if (msg.ShouldSerializeParty()) {
            res.Party = msg.Party;
        } else {
            res.Party = source.Party;
        }

        if (msg.ShouldSerializePublicName()) {
            res.PublicName = msg.PublicName;
        } else {
            res.PublicName = source.PublicName;
        }

        if (msg.ShouldSerializeIdConversation()) {
            res.IdConversation = msg.IdConversation;
        } else {
            res.IdConversation = source.IdConversation;
        }

        if (msg.ShouldSerializePrivateName()) {
            res.PrivateName = msg.PrivateName;
        } else {
            res.PrivateName = source.PrivateName;
        }

        if (msg.ShouldSerializeUserData()) {
            res.UserData = msg.UserData;
        } else {
            res.UserData = source.UserData;
        }

        if (msg.ShouldSerializeCnvGid()) {
            res.CnvGid = msg.CnvGid;
        } else {
            res.CnvGid = source.CnvGid;
        }

        return res;
    }
    /// <summary>
    /// Merges a conversation-info response. The nested Conversation is combined first, then the
    /// IsNew flag is chosen by msg's presence test.
    /// </summary>
    public static ResponseConversationInfo Merge(this ResponseConversationInfo source, ResponseConversationInfo msg)
    {
        ArgumentNullException.ThrowIfNull(source);
        ArgumentNullException.ThrowIfNull(msg);

        ResponseConversationInfo res = new ResponseConversationInfo();
        // When both responses hold a Conversation, they are merged through the Merge overload for
        // that type, so a msg that sets only a few conversation fields keeps the rest from source.
        if (msg.Conversation != null) {
            if (source.Conversation != null) {
                res.Conversation = source.Conversation.Merge(msg.Conversation);
            } else {
                res.Conversation = msg.Conversation;
            }
        } else {
            res.Conversation = source.Conversation;
        }

        if (msg.ShouldSerializeIsNew()) {
            res.IsNew = msg.IsNew;
        } else {
            res.IsNew = source.IsNew;
        }

        return res;
    }
    /// <summary>
    /// Merges a delete request. Items is a list filled from msg, and ConversationIds is taken whole
    /// from one side.
    /// </summary>
    public static RequestDeleteChat Merge(this RequestDeleteChat source, RequestDeleteChat msg)
    {
        ArgumentNullException.ThrowIfNull(source);
        ArgumentNullException.ThrowIfNull(msg);

        RequestDeleteChat res = new RequestDeleteChat();
        // Items receives msg's entries only when msg has any, and source's Items are not read at
        // this step.
        if (msg.Items.Count != 0) {
            res.Items.AddRange(msg.Items);
        }

        // ConversationIds is not merged element by element. A non-null msg.ConversationIds
        // replaces source's, and source's is kept only when msg's is null.
        if (msg.ConversationIds != null) {
            res.ConversationIds = msg.ConversationIds;
        } else {
            res.ConversationIds = source.ConversationIds;
        }

        return res;
    }
}
