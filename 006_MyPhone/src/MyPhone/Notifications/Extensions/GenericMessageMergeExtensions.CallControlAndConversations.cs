using System;

namespace MyPhone.Notifications.Extensions;

/// <summary>
/// Provides extension methods for merging generic messages.<br/>
/// </summary>
public static partial class GenericMessageMergeExtensions
{
    /// <summary>
    /// Combines two RequestUpdateConversation instances, merging any property not present in the new instance with the property from the original instance.
    /// </summary>
    /// <remarks>In the merged result, properties are taken from the new instance when present; otherwise the merged result uses the value from the original instance. Participant updates are taken from the new instance only.</remarks>
    /// <param name="source">The original RequestUpdateConversation instance to use as the base for merging.</param>
    /// <param name="msg">The RequestUpdateConversation instance whose properties take precedence when merging.</param>
    /// <returns>A new RequestUpdateConversation instance containing the merged values from both input instances.</returns>
    public static RequestUpdateConversation Merge(this RequestUpdateConversation source, RequestUpdateConversation msg)
    {
        // Both arguments are required; a null stored or newer request throws ArgumentNullException
        // before any result is built.
        ArgumentNullException.ThrowIfNull(source);
        ArgumentNullException.ThrowIfNull(msg);

        // The result starts as a fresh instance, so fields not copied below keep their default
        // values rather than any value from either input.
        var item = new RequestUpdateConversation();

        // Each scalar field uses the ShouldSerialize flag of msg to decide whether msg set it, so
        // a field explicitly set to its default value in msg still overrides source, while an
        // unset field falls back to source.
        if (msg.ShouldSerializeIdConversation())
        {
            item.IdConversation = msg.IdConversation;
        }
        else
        {
            item.IdConversation = source.IdConversation;
        }

        if (msg.ShouldSerializeIsArchived())
        {
            item.IsArchived = msg.IsArchived;
        }
        else
        {
            item.IsArchived = source.IsArchived;
        }

        if (msg.ShouldSerializePrivateName())
        {
            item.PrivateName = msg.PrivateName;
        }
        else
        {
            item.PrivateName = source.PrivateName;
        }

        if (msg.ShouldSerializePublicName())
        {
            item.PublicName = msg.PublicName;
        }
        else
        {
            item.PublicName = source.PublicName;
        }

        // Participant updates are never combined with those of source: when msg has none the
        // result has none, even if source had some. For example, source with three updates merged
        // with msg with zero gives zero.
        if (msg.ParticipantUpdates.Count > 0)
        {
            item.ParticipantUpdates.AddRange(msg.ParticipantUpdates);
        }

        return item;
    }

    /// <summary>
    /// Combines two RequestGetConversations instances into a new instance.
    /// </summary>
    /// <remarks>The returned RequestGetConversations instance contains the conversation ids of the new instance. The original RequestGetConversations instances are not modified.</remarks>
    /// <param name="source">The original RequestGetConversations instance to use as the base for merging.</param>
    /// <param name="msg">The RequestGetConversations instance whose properties take precedence when merging.</param>
    /// <returns>A new RequestGetConversations instance containing the merged values.</returns>
    public static RequestGetConversations Merge(this RequestGetConversations source, RequestGetConversations msg)
    {
        ArgumentNullException.ThrowIfNull(source);
        ArgumentNullException.ThrowIfNull(msg);

        var item = new RequestGetConversations();

        // Conversation ids come from msg only; an empty list in msg yields an empty list in the
        // result and the ids of source are dropped.
        if (msg.CnvGids.Count > 0)
        {
            item.CnvGids.AddRange(msg.CnvGids);
        }

        return item;
    }

    /// <summary>
    /// Combines two ResponseGetConversations instances into a new instance.
    /// </summary>
    /// <remarks>The returned instance contains the conversations of the msg instance. Neither input instance is modified by this operation.</remarks>
    /// <param name="source">The original ResponseGetConversations instance to use as the base for merging.</param>
    /// <param name="msg">The ResponseGetConversations instance whose conversations are copied into the result.</param>
    /// <returns>A new ResponseGetConversations instance containing the conversations of msg.</returns>
    public static ResponseGetConversations Merge(this ResponseGetConversations source, ResponseGetConversations msg)
    {
        ArgumentNullException.ThrowIfNull(source);
        ArgumentNullException.ThrowIfNull(msg);

        var item = new ResponseGetConversations();

        // Conversations come from msg only; source conversations are never carried over, and an
        // empty msg list gives an empty result.
        if (msg.Conversations.Count > 0)
        {
            item.Conversations.AddRange(msg.Conversations);
        }

        return item;
    }

    /// <summary>
    /// Combines two RequestTransferChatTo instances, merging any properties not present in the new instance with the property from the original instance.
    /// </summary>
    /// <remarks>The returned object does not modify either input instance. If both inputs have nested objects, their properties are merged recursively.</remarks>
    /// <param name="source">The original RequestTransferChatTo instance to use as the base for merging.</param>
    /// <param name="msg">The RequestTransferChatTo instance whose properties take precedence when merging.</param>
    /// <returns>A new RequestTransferChatTo instance containing merged values from both input instances.</returns>
    public static RequestTransferChatTo Merge(this RequestTransferChatTo source, RequestTransferChatTo msg)
    {
        ArgumentNullException.ThrowIfNull(source);
        ArgumentNullException.ThrowIfNull(msg);

        var item = new RequestTransferChatTo();

        if (msg.ShouldSerializeIdConversation())
        {
            item.IdConversation = msg.IdConversation;
        }
        else
        {
            item.IdConversation = source.IdConversation;
        }

        // A nested Participant is merged recursively only when both sides have one; otherwise the
        // present side is assigned by reference and shared with the result.
        if (msg.Participant != null)
        {
            if (source.Participant != null)
            {
                item.Participant = source.Participant.Merge(msg.Participant);
            }
            else
            {
                item.Participant = msg.Participant;
            }
        }
        else
        {
            item.Participant = source.Participant;
        }

        return item;
    }

    /// <summary>
    /// Combines two NotificationChatTransferred instances, merging any properties not set in the new instance with those from the original instance.
    /// </summary>
    /// <remarks>The returned instance contains property values from the new instance when present; otherwise, values from the original instance are used. Neither input instance is modified.</remarks>
    /// <param name="source">The original NotificationChatTransferred instance to use as the base for merging values.</param>
    /// <param name="msg">The NotificationChatTransferred instance whose values take precedence when merging.</param>
    /// <returns>A new NotificationChatTransferred instance containing the merged values from both input instances.</returns>
    public static NotificationChatTransferred Merge(this NotificationChatTransferred source, NotificationChatTransferred msg)
    {
        ArgumentNullException.ThrowIfNull(source);
        ArgumentNullException.ThrowIfNull(msg);

        var item = new NotificationChatTransferred();

        // PartyInfo and TransferredBy each follow the nested rule: recursive merge when both sides
        // are present, otherwise the non-null side is shared with the result.
        if (msg.PartyInfo != null)
        {
            if (source.PartyInfo != null)
            {
                item.PartyInfo = source.PartyInfo.Merge(msg.PartyInfo);
            }
            else
            {
                item.PartyInfo = msg.PartyInfo;
            }
        }
        else
        {
            item.PartyInfo = source.PartyInfo;
        }

        if (msg.TransferredBy != null)
        {
            if (source.TransferredBy != null)
            {
                item.TransferredBy = source.TransferredBy.Merge(msg.TransferredBy);
            }
            else
            {
                item.TransferredBy = msg.TransferredBy;
            }
        }
        else
        {
            item.TransferredBy = source.TransferredBy;
        }

        return item;
    }

    /// <summary>
    /// Combines two RequestAgentTakesOverChat instances, merging properties not present in the source with those from the incoming instance.
    /// </summary>
    /// <remarks>The returned RequestAgentTakesOverChat instance contains properties from the incoming instance when present; otherwise, it uses values from the source instance. Both input instances remain unchanged.</remarks>
    /// <param name="source">The original RequestAgentTakesOverChat instance to use as the base for merging.</param>
    /// <param name="msg">The RequestAgentTakesOverChat instance whose properties take precedence when merging.</param>
    /// <returns>A new RequestAgentTakesOverChat instance containing the merged values from both input instances.</returns>
    public static RequestAgentTakesOverChat Merge(this RequestAgentTakesOverChat source, RequestAgentTakesOverChat msg)
    {
        ArgumentNullException.ThrowIfNull(source);
        ArgumentNullException.ThrowIfNull(msg);

        // Only IdConversation is carried over; the result holds nothing else from either input.
        var item = new RequestAgentTakesOverChat();

        if (msg.ShouldSerializeIdConversation())
        {
            item.IdConversation = msg.IdConversation;
        }
        else
        {
            item.IdConversation = source.IdConversation;
        }

        return item;
    }

    /// <summary>
    /// Combines two NotificationConversationRemoved instances, merging their properties according to available values.
    /// </summary>
    /// <remarks>The returned instance includes the combined values from both inputs. If a property is present in the new instance, it takes precedence; otherwise, the value from the original instance is used. The source and msg instances are not modified.</remarks>
    /// <param name="source">The original NotificationConversationRemoved instance to use as the base for merging.</param>
    /// <param name="msg">The NotificationConversationRemoved instance whose properties should override those in the source.</param>
    /// <returns>A new NotificationConversationRemoved instance containing the merged values from both input instances.</returns>
    public static NotificationConversationRemoved Merge(this NotificationConversationRemoved source, NotificationConversationRemoved msg)
    {
        ArgumentNullException.ThrowIfNull(source);
        ArgumentNullException.ThrowIfNull(msg);

        var item = new NotificationConversationRemoved();

        if (msg.ShouldSerializeIdConversation())
        {
            item.IdConversation = msg.IdConversation;
        }
        else
        {
            item.IdConversation = source.IdConversation;
        }

        // TakenBy is merged recursively only when both sides are set; with one side set that
        // object is shared, and with neither the result stays null.
        if (msg.TakenBy != null)
        {
            if (source.TakenBy != null)
            {
                item.TakenBy = source.TakenBy.Merge(msg.TakenBy);
            }
            else
            {
                item.TakenBy = msg.TakenBy;
            }
        }
        else
        {
            item.TakenBy = source.TakenBy;
        }

        return item;
    }

    /// <summary>
    /// Combines two RequestCloseConversation instances, merging their properties according to available values.
    /// </summary>
    /// <remarks>The returned RequestCloseConversation instance contains merged values from both inputs. Neither input instance is modified.</remarks>
    /// <param name="source">The original RequestCloseConversation instance to use as the base for merging.</param>
    /// <param name="msg">The RequestCloseConversation instance whose values take precedence when merging.</param>
    /// <returns>A new RequestCloseConversation instance containing merged values from both input instances.</returns>
    public static RequestCloseConversation Merge(this RequestCloseConversation source, RequestCloseConversation msg)
    {
        ArgumentNullException.ThrowIfNull(source);
        ArgumentNullException.ThrowIfNull(msg);

        var item = new RequestCloseConversation();

        if (msg.ShouldSerializeIdConversation())
        {
            item.IdConversation = msg.IdConversation;
        }
        else
        {
            item.IdConversation = source.IdConversation;
        }

        if (msg.ShouldSerializeIsHandled())
        {
            item.IsHandled = msg.IsHandled;
        }
        else
        {
            item.IsHandled = source.IsHandled;
        }

        if (msg.ShouldSerializeCloseReason())
        {
            item.CloseReason = msg.CloseReason;
        }
        else
        {
            item.CloseReason = source.CloseReason;
        }

        return item;
    }

    /// <summary>
    /// Combines two AnonymousSessionClosed instances, merging their properties according to available values.
    /// </summary>
    /// <remarks>The returned instance includes properties from both inputs, with values from the source instance used when the corresponding property is not present in the new instance. This method does not modify the original instances.</remarks>
    /// <param name="source">The original AnonymousSessionClosed instance to use as the base for merging.</param>
    /// <param name="msg">The AnonymousSessionClosed instance whose properties take precedence when merging.</param>
    /// <returns>A new AnonymousSessionClosed instance containing the merged values from both inputs.</returns>
    public static AnonymousSessionClosed Merge(this AnonymousSessionClosed source, AnonymousSessionClosed msg)
    {
        ArgumentNullException.ThrowIfNull(source);
        ArgumentNullException.ThrowIfNull(msg);

        var item = new AnonymousSessionClosed();

        if (msg.ShouldSerializeIdConversation())
        {
            item.IdConversation = msg.IdConversation;
        }
        else
        {
            item.IdConversation = source.IdConversation;
        }

        if (msg.ShouldSerializeCloseReason())
        {
            item.CloseReason = msg.CloseReason;
        }
        else
        {
            item.CloseReason = source.CloseReason;
        }

        return item;
    }

    /// <summary>
    /// Combines two NotificationChatMessageStatus instances, merging properties with conflict resolution favoring the incoming instance.
    /// </summary>
    /// <remarks>If a property is not present in the incoming instance, the source value is used. Message ids in MsgGids are taken from the incoming instance only. The merge operation does not modify the source or incoming instances.</remarks>
    /// <param name="source">The original NotificationChatMessageStatus instance to use as the base for merging.</param>
    /// <param name="msg">The NotificationChatMessageStatus instance whose properties take precedence when merging.</param>
    /// <returns>A new NotificationChatMessageStatus instance that contains merged property values from both input instances.</returns>
    public static NotificationChatMessageStatus Merge(this NotificationChatMessageStatus source, NotificationChatMessageStatus msg)
    {
        ArgumentNullException.ThrowIfNull(source);
        ArgumentNullException.ThrowIfNull(msg);

        var item = new NotificationChatMessageStatus();

        // IdMessages is tested for null rather than with a ShouldSerialize check, so an empty but
        // non-null value in msg still replaces the source value.
        if (msg.IdMessages != null)
        {
            item.IdMessages = msg.IdMessages;
        }
        else
        {
            item.IdMessages = source.IdMessages;
        }

        // RecipientStatus is merged recursively only when both sides are present; a single present
        // side is assigned by reference.
        if (msg.RecipientStatus != null)
        {
            if (source.RecipientStatus != null)
            {
                item.RecipientStatus = source.RecipientStatus.Merge(msg.RecipientStatus);
            }
            else
            {
                item.RecipientStatus = msg.RecipientStatus;
            }
        }
        else
        {
            item.RecipientStatus = source.RecipientStatus;
        }

        if (msg.ShouldSerializeIdConversation())
        {
            item.IdConversation = msg.IdConversation;
        }
        else
        {
            item.IdConversation = source.IdConversation;
        }

        // MsgGids follows the list rule: only msg entries are kept, and an empty msg list leaves
        // the result empty whatever source held.
        if (msg.MsgGids.Count > 0)
        {
            item.MsgGids.AddRange(msg.MsgGids);
        }

        if (msg.ShouldSerializeCnvGid())
        {
            item.CnvGid = msg.CnvGid;
        }
        else
        {
            item.CnvGid = source.CnvGid;
        }

        if (msg.ShouldSerializeSenderGid())
        {
            item.SenderGid = msg.SenderGid;
        }
        else
        {
            item.SenderGid = source.SenderGid;
        }

        return item;
    }

    /// <summary>
    /// Combines two RequestWhisperMessage instances, merging any properties not set in the new instance with those from the original instance.
    /// </summary>
    /// <remarks>The returned object contains merged values from both inputs, with preference for the new instance. Neither input instance is modified.</remarks>
    /// <param name="source">The original RequestWhisperMessage instance to use as the base for merging.</param>
    /// <param name="msg">The RequestWhisperMessage instance whose values take precedence when merging.</param>
    /// <returns>A new RequestWhisperMessage instance containing the merged values from both input instances.</returns>
    public static RequestWhisperMessage Merge(this RequestWhisperMessage source, RequestWhisperMessage msg)
    {
        ArgumentNullException.ThrowIfNull(source);
        ArgumentNullException.ThrowIfNull(msg);

        var item = new RequestWhisperMessage();

        if (msg.ShouldSerializeIdConversation())
        {
            item.IdConversation = msg.IdConversation;
        }
        else
        {
            item.IdConversation = source.IdConversation;
        }

        if (msg.ShouldSerializeMessage())
        {
            item.Message = msg.Message;
        }
        else
        {
            item.Message = source.Message;
        }

        if (msg.ShouldSerializeFileName())
        {
            item.FileName = msg.FileName;
        }
        else
        {
            item.FileName = source.FileName;
        }

        if (msg.ShouldSerializeReplyOnIdMessage())
        {
            item.ReplyOnIdMessage = msg.ReplyOnIdMessage;
        }
        else
        {
            item.ReplyOnIdMessage = source.ReplyOnIdMessage;
        }

        return item;
    }

    /// <summary>
    /// Combines two RequestSetVoiceMailHeard instances, merging any properties not present in the new instance with those from the original instance.
    /// </summary>
    /// <remarks>The returned RequestSetVoiceMailHeard instance includes properties from the new instance when present; otherwise, it uses properties from the original instance. Neither input instance is modified.</remarks>
    /// <param name="source">The original RequestSetVoiceMailHeard instance to use as the base for merging.</param>
    /// <param name="msg">The RequestSetVoiceMailHeard instance whose properties take precedence when merging.</param>
    /// <returns>A new RequestSetVoiceMailHeard instance containing merged values from both inputs.</returns>
    public static RequestSetVoiceMailHeard Merge(this RequestSetVoiceMailHeard source, RequestSetVoiceMailHeard msg)
    {
        ArgumentNullException.ThrowIfNull(source);
        ArgumentNullException.ThrowIfNull(msg);

        var item = new RequestSetVoiceMailHeard();

        if (msg.ShouldSerializeId())
        {
            item.Id = msg.Id;
        }
        else
        {
            item.Id = source.Id;
        }

        if (msg.ShouldSerializeIsHeard())
        {
            item.IsHeard = msg.IsHeard;
        }
        else
        {
            item.IsHeard = source.IsHeard;
        }

        return item;
    }

    /// <summary>
    /// Combines two RequestDeleteVoiceMail instances, merging any properties not set in the new instance with those from the original instance.
    /// </summary>
    /// <remarks>The returned RequestDeleteVoiceMail instance contains merged values from both inputs. If both inputs specify a value for a property, the value from the new instance is used. Neither input instance is modified.</remarks>
    /// <param name="source">The original RequestDeleteVoiceMail instance to use as the base for merging.</param>
    /// <param name="msg">The RequestDeleteVoiceMail instance whose properties take precedence when merging.</param>
    /// <returns>A new RequestDeleteVoiceMail instance containing the merged values from both input instances.</returns>
    public static RequestDeleteVoiceMail Merge(this RequestDeleteVoiceMail source, RequestDeleteVoiceMail msg)
    {
        ArgumentNullException.ThrowIfNull(source);
        ArgumentNullException.ThrowIfNull(msg);

        var item = new RequestDeleteVoiceMail();

        if (msg.ShouldSerializeId())
        {
            item.Id = msg.Id;
        }
        else
        {
            item.Id = source.Id;
        }

        // Ids is tested for null, not emptiness, so a non-null empty value in msg replaces a
        // populated source value.
        if (msg.Ids != null)
        {
            item.Ids = msg.Ids;
        }
        else
        {
            item.Ids = source.Ids;
        }

        return item;
    }

    /// <summary>
    /// Combines two RequestPlayVoiceMail instances, merging any properties not set in the incoming instance with those from the source instance.
    /// </summary>
    /// <remarks>The returned RequestPlayVoiceMail instance contains the merged values from both inputs. If a property is set in the incoming instance, its value is used; otherwise the value from the source is kept. The source and incoming instances are not modified.</remarks>
    /// <param name="source">The original RequestPlayVoiceMail instance to use as the base for merging properties.</param>
    /// <param name="msg">The RequestPlayVoiceMail instance whose properties take precedence when merging.</param>
    /// <returns>A new RequestPlayVoiceMail instance containing the merged values from both input instances.</returns>
    public static RequestPlayVoiceMail Merge(this RequestPlayVoiceMail source, RequestPlayVoiceMail msg)
    {
        ArgumentNullException.ThrowIfNull(source);
        ArgumentNullException.ThrowIfNull(msg);

        // Only Id is carried over; the result holds nothing else from either input.
        var item = new RequestPlayVoiceMail();

        if (msg.ShouldSerializeId())
        {
            item.Id = msg.Id;
        }
        else
        {
            item.Id = source.Id;
        }

        return item;
    }

    /// <summary>
    /// Combines two RequestDropCall instances, merging their properties according to available values.
    /// </summary>
    /// <remarks>The returned RequestDropCall instance contains merged values from both inputs. If a property is set in the new instance, it takes precedence; otherwise, the value from the original instance is used. The source and msg instances are not modified.</remarks>
    /// <param name="source">The original RequestDropCall instance to use as the base for merging.</param>
    /// <param name="msg">The RequestDropCall instance whose values take precedence when merging.</param>
    /// <returns>A new RequestDropCall instance containing the merged values from both input instances.</returns>
    public static RequestDropCall Merge(this RequestDropCall source, RequestDropCall msg)
    {
        ArgumentNullException.ThrowIfNull(source);
        ArgumentNullException.ThrowIfNull(msg);

        var item = new RequestDropCall();

        if (msg.ShouldSerializeLocalConnectionId())
        {
            item.LocalConnectionId = msg.LocalConnectionId;
        }
        else
        {
            item.LocalConnectionId = source.LocalConnectionId;
        }

        if (msg.ShouldSerializeIsLocal())
        {
            item.IsLocal = msg.IsLocal;
        }
        else
        {
            item.IsLocal = source.IsLocal;
        }

        if (msg.ShouldSerializeActionIfRinging())
        {
            item.ActionIfRinging = msg.ActionIfRinging;
        }
        else
        {
            item.ActionIfRinging = source.ActionIfRinging;
        }

        return item;
    }

    /// <summary>
    /// Combines two ResponseCallControl instances, merging their properties according to available values.
    /// </summary>
    /// <remarks>The returned instance includes values from both inputs, with new values taking precedence when available. Neither input instance is modified.</remarks>
    /// <param name="source">The original ResponseCallControl instance to use as the base for merging.</param>
    /// <param name="msg">The ResponseCallControl instance whose values override those from the source when merging.</param>
    /// <returns>A new ResponseCallControl instance containing the merged values from both input instances.</returns>
    public static ResponseCallControl Merge(this ResponseCallControl source, ResponseCallControl msg)
    {
        ArgumentNullException.ThrowIfNull(source);
        ArgumentNullException.ThrowIfNull(msg);

        var item = new ResponseCallControl();

        if (msg.ShouldSerializeSuccess())
        {
            item.Success = msg.Success;
        }
        else
        {
            item.Success = source.Success;
        }

        if (msg.ShouldSerializeMessage())
        {
            item.Message = msg.Message;
        }
        else
        {
            item.Message = source.Message;
        }

        if (msg.ShouldSerializeLocalConnectionId())
        {
            item.LocalConnectionId = msg.LocalConnectionId;
        }
        else
        {
            item.LocalConnectionId = source.LocalConnectionId;
        }

        return item;
    }

    /// <summary>
    /// Combines two RequestBargeInCall instances, merging any properties not set in the new instance with the values from the original instance.
    /// </summary>
    /// <remarks>The returned instance does not modify either input. If a property is set in the new instance, it takes precedence; otherwise, the value from the original instance is used. This method is useful for applying partial updates to an existing RequestBargeInCall object.</remarks>
    /// <param name="source">The original RequestBargeInCall instance to use as the base for merging.</param>
    /// <param name="msg">The RequestBargeInCall instance whose property values take precedence when merging.</param>
    /// <returns>A new RequestBargeInCall instance containing the merged values from both input instances.</returns>
    public static RequestBargeInCall Merge(this RequestBargeInCall source, RequestBargeInCall msg)
    {
        ArgumentNullException.ThrowIfNull(source);
        ArgumentNullException.ThrowIfNull(msg);

        var item = new RequestBargeInCall();

        if (msg.ShouldSerializeLocalConnectionId())
        {
            item.LocalConnectionId = msg.LocalConnectionId;
        }
        else
        {
            item.LocalConnectionId = source.LocalConnectionId;
        }

        if (msg.ShouldSerializeMode())
        {
            item.Mode = msg.Mode;
        }
        else
        {
            item.Mode = source.Mode;
        }

        if (msg.ShouldSerializeDeviceContact())
        {
            item.DeviceContact = msg.DeviceContact;
        }
        else
        {
            item.DeviceContact = source.DeviceContact;
        }

        if (msg.ShouldSerializeEnableCallControl())
        {
            item.EnableCallControl = msg.EnableCallControl;
        }
        else
        {
            item.EnableCallControl = source.EnableCallControl;
        }

        return item;
    }

    /// <summary>
    /// Combines two RequestDivertCall instances, merging their properties according to available values.
    /// </summary>
    /// <remarks>The returned RequestDivertCall instance contains merged values from both inputs. Neither input instance is modified.</remarks>
    /// <param name="source">The original RequestDivertCall instance to use as the base for merging.</param>
    /// <param name="msg">The RequestDivertCall instance whose values take precedence when merging.</param>
    /// <returns>A new RequestDivertCall instance containing the merged values from both input instances.</returns>
    public static RequestDivertCall Merge(this RequestDivertCall source, RequestDivertCall msg)
    {
        ArgumentNullException.ThrowIfNull(source);
        ArgumentNullException.ThrowIfNull(msg);

        var item = new RequestDivertCall();

        if (msg.ShouldSerializeLocalConnectionId())
        {
            item.LocalConnectionId = msg.LocalConnectionId;
        }
        else
        {
            item.LocalConnectionId = source.LocalConnectionId;
        }

        if (msg.ShouldSerializeIsLocal())
        {
            item.IsLocal = msg.IsLocal;
        }
        else
        {
            item.IsLocal = source.IsLocal;
        }

        if (msg.ShouldSerializeDestination())
        {
            item.Destination = msg.Destination;
        }
        else
        {
            item.Destination = source.Destination;
        }

        if (msg.ShouldSerializeVmail())
        {
            item.Vmail = msg.Vmail;
        }
        else
        {
            item.Vmail = source.Vmail;
        }

        return item;
    }

    /// <summary>
    /// Combines two RequestPickupCall instances, merging their properties according to available values.
    /// </summary>
    /// <remarks>The returned RequestPickupCall instance contains merged values from both inputs, with msg taking precedence over source for any property it sets. The original instances are not modified.</remarks>
    /// <param name="source">The original RequestPickupCall instance to use as the base for merging.</param>
    /// <param name="msg">The RequestPickupCall instance whose set properties take precedence when merging.</param>
    /// <returns>A new RequestPickupCall instance containing the merged values from both input instances.</returns>
    public static RequestPickupCall Merge(this RequestPickupCall source, RequestPickupCall msg)
    {
        ArgumentNullException.ThrowIfNull(source);
        ArgumentNullException.ThrowIfNull(msg);

        var item = new RequestPickupCall();

        if (msg.ShouldSerializeLocalConnectionId())
        {
            item.LocalConnectionId = msg.LocalConnectionId;
        }
        else
        {
            item.LocalConnectionId = source.LocalConnectionId;
        }

        if (msg.ShouldSerializeIsLocal())
        {
            item.IsLocal = msg.IsLocal;
        }
        else
        {
            item.IsLocal = source.IsLocal;
        }

        if (msg.ShouldSerializeDeviceID())
        {
            item.DeviceID = msg.DeviceID;
        }
        else
        {
            item.DeviceID = source.DeviceID;
        }

        if (msg.ShouldSerializeEnableCallControl())
        {
            item.EnableCallControl = msg.EnableCallControl;
        }
        else
        {
            item.EnableCallControl = source.EnableCallControl;
        }

        return item;
    }

    /// <summary>
    /// Combines two RequestTransferCall instances, merging their properties according to available values.
    /// </summary>
    /// <remarks>The returned RequestTransferCall instance contains merged values from both inputs. Neither input instance is modified. This method is useful for combining partial updates or overrides into a single request object.</remarks>
    /// <param name="source">The original RequestTransferCall instance to use as the base for merging.</param>
    /// <param name="msg">The RequestTransferCall instance whose properties override those in the source when merging.</param>
    /// <returns>A new RequestTransferCall instance that contains the merged values from both input instances.</returns>
    public static RequestTransferCall Merge(this RequestTransferCall source, RequestTransferCall msg)
    {
        ArgumentNullException.ThrowIfNull(source);
        ArgumentNullException.ThrowIfNull(msg);

        var item = new RequestTransferCall();

        if (msg.ShouldSerializeLocalConnectionId())
        {
            item.LocalConnectionId = msg.LocalConnectionId;
        }
        else
        {
            item.LocalConnectionId = source.LocalConnectionId;
        }

        if (msg.ShouldSerializeIsLocal())
        {
            item.IsLocal = msg.IsLocal;
        }
        else
        {
            item.IsLocal = source.IsLocal;
        }

        if (msg.ShouldSerializeDestination())
        {
            item.Destination = msg.Destination;
        }
        else
        {
            item.Destination = source.Destination;
        }

        if (msg.ShouldSerializeCallScreening())
        {
            item.CallScreening = msg.CallScreening;
        }
        else
        {
            item.CallScreening = source.CallScreening;
        }

        return item;
    }

    /// <summary>
    /// Combines two RequestMakeCall instances, merging their properties according to available values.
    /// </summary>
    /// <remarks>The returned instance contains merged values from both inputs. Neither input instance is modified. If both inputs specify a value for a property, the value from msg takes precedence over source.</remarks>
    /// <param name="source">The original RequestMakeCall instance to use as the base for merging.</param>
    /// <param name="msg">The RequestMakeCall instance whose properties override those of source when merging.</param>
    /// <returns>A new RequestMakeCall instance that contains the merged values from both input instances.</returns>
    public static RequestMakeCall Merge(this RequestMakeCall source, RequestMakeCall msg)
    {
        ArgumentNullException.ThrowIfNull(source);
        ArgumentNullException.ThrowIfNull(msg);

        var item = new RequestMakeCall();

        if (msg.ShouldSerializeDestination())
        {
            item.Destination = msg.Destination;
        }
        else
        {
            item.Destination = source.Destination;
        }

        if (msg.ShouldSerializeUseIntercomToSource())
        {
            item.UseIntercomToSource = msg.UseIntercomToSource;
        }
        else
        {
            item.UseIntercomToSource = source.UseIntercomToSource;
        }

        if (msg.ShouldSerializeDeviceID())
        {
            item.DeviceID = msg.DeviceID;
        }
        else
        {
            item.DeviceID = source.DeviceID;
        }

        if (msg.ShouldSerializeEnableCallControl())
        {
            item.EnableCallControl = msg.EnableCallControl;
        }
        else
        {
            item.EnableCallControl = source.EnableCallControl;
        }

        return item;
    }

    /// <summary>
    /// Combines two RequestAutoAnswerConnection instances, merging any properties not set in the new instance with the values from the original instance.
    /// </summary>
    /// <remarks>The returned instance includes all properties from both inputs, with preference given to the value in the new instance if it is set. Neither input instance is modified.</remarks>
    /// <param name="source">The original RequestAutoAnswerConnection instance to use as the base for merging.</param>
    /// <param name="msg">The RequestAutoAnswerConnection instance whose values take precedence when merging.</param>
    /// <returns>A new RequestAutoAnswerConnection instance containing the merged values from both input instances.</returns>
    public static RequestAutoAnswerConnection Merge(this RequestAutoAnswerConnection source, RequestAutoAnswerConnection msg)
    {
        ArgumentNullException.ThrowIfNull(source);
        ArgumentNullException.ThrowIfNull(msg);

        // Only LocalConnectionId is carried over; the result holds nothing else from either input.
        var item = new RequestAutoAnswerConnection();

        if (msg.ShouldSerializeLocalConnectionId())
        {
            item.LocalConnectionId = msg.LocalConnectionId;
        }
        else
        {
            item.LocalConnectionId = source.LocalConnectionId;
        }

        return item;
    }

    /// <summary>
    /// Combines two RequestJoinCalls instances, merging any properties not present in the new instance with those from the original instance.
    /// </summary>
    /// <remarks>The returned instance includes all properties from both inputs, with values from the new instance taking precedence when present. This method does not modify either source or msg.</remarks>
    /// <param name="source">The original RequestJoinCalls instance to use as the base for merging.</param>
    /// <param name="msg">The RequestJoinCalls instance whose properties take precedence when merging.</param>
    /// <returns>A new RequestJoinCalls instance containing the merged values from both input instances.</returns>
    public static RequestJoinCalls Merge(this RequestJoinCalls source, RequestJoinCalls msg)
    {
        ArgumentNullException.ThrowIfNull(source);
        ArgumentNullException.ThrowIfNull(msg);

        var item = new RequestJoinCalls();

        if (msg.ShouldSerializeDeviceContact())
        {
            item.DeviceContact = msg.DeviceContact;
        }
        else
        {
            item.DeviceContact = source.DeviceContact;
        }

        if (msg.ShouldSerializeMovePartyOfLocalConnectionId())
        {
            item.MovePartyOfLocalConnectionId = msg.MovePartyOfLocalConnectionId;
        }
        else
        {
            item.MovePartyOfLocalConnectionId = source.MovePartyOfLocalConnectionId;
        }

        if (msg.ShouldSerializeReplaceLocalConnectionIdWithMovedParty())
        {
            item.ReplaceLocalConnectionIdWithMovedParty = msg.ReplaceLocalConnectionIdWithMovedParty;
        }
        else
        {
            item.ReplaceLocalConnectionIdWithMovedParty = source.ReplaceLocalConnectionIdWithMovedParty;
        }

        return item;
    }

    /// <summary>
    /// Combines two RequestJoinCallParticipantsToConference instances, merging their properties according to available values.
    /// </summary>
    /// <remarks>The returned instance contains merged values from both inputs. Neither input instance is modified. This method does not perform deep merging of collections; the participants are taken as a whole from one of the inputs.</remarks>
    /// <param name="source">The original RequestJoinCallParticipantsToConference instance to use as the base for merging.</param>
    /// <param name="msg">The RequestJoinCallParticipantsToConference instance whose values take precedence when merging.</param>
    /// <returns>A new RequestJoinCallParticipantsToConference instance containing the merged values from both input instances.</returns>
    public static RequestJoinCallParticipantsToConference Merge(this RequestJoinCallParticipantsToConference source, RequestJoinCallParticipantsToConference msg)
    {
        ArgumentNullException.ThrowIfNull(source);
        ArgumentNullException.ThrowIfNull(msg);

        var item = new RequestJoinCallParticipantsToConference();

        if (msg.ShouldSerializeLocalConnectionId())
        {
            item.LocalConnectionId = msg.LocalConnectionId;
        }
        else
        {
            item.LocalConnectionId = source.LocalConnectionId;
        }

        if (msg.ShouldSerializeIsLocal())
        {
            item.IsLocal = msg.IsLocal;
        }
        else
        {
            item.IsLocal = source.IsLocal;
        }

        if (msg.ShouldSerializeConferencePIN())
        {
            item.ConferencePIN = msg.ConferencePIN;
        }
        else
        {
            item.ConferencePIN = source.ConferencePIN;
        }

        // Participants is taken whole from whichever side is chosen and assigned by reference, so
        // the result shares that value with its input.
        if (msg.ShouldSerializeParticipants())
        {
            item.Participants = msg.Participants;
        }
        else
        {
            item.Participants = source.Participants;
        }

        return item;
    }

    /// <summary>
    /// Combines two RequestUpdateContact instances according to the action of the new instance.
    /// </summary>
    /// <remarks>If msg carries no updates, source is returned; if msg is a full update, msg is returned. For a partial update, a new instance is built: if both inputs contain a NewContact value, the values are merged recursively; if only one input contains a NewContact, that value is used as is. Neither input instance is modified.</remarks>
    /// <param name="source">The original RequestUpdateContact instance to use as the base for merging properties.</param>
    /// <param name="msg">The RequestUpdateContact instance whose set properties take precedence when merging.</param>
    /// <returns>source, msg, or a new RequestUpdateContact instance containing the merged values, depending on the action of msg.</returns>
    public static RequestUpdateContact Merge(this RequestUpdateContact source, RequestUpdateContact msg)
    {
        ArgumentNullException.ThrowIfNull(source);
        ArgumentNullException.ThrowIfNull(msg);

        // Only Updated builds a field-by-field merge; NoUpdates and any unrecognised action return
        // source itself, and FullUpdate returns msg itself, so in those cases the caller receives
        // one of its inputs rather than a new instance and later changes to the result reach that
        // input.
        switch (msg.Action)
        {
            case ActionType.NoUpdates:
                // A request that carries no updates leaves the stored request as it was, so the
                // same source object is handed back.
                return source;
            case ActionType.FullUpdate:
                // A full update replaces the stored request entirely, so nothing from source
                // survives, including its NewContact and ImageContent.
                return msg;
            case ActionType.Updated:
                var item = new RequestUpdateContact();

                // Reached only when msg.Action is Updated, so whenever ShouldSerializeAction
                // reports the field as set the result's Action is Updated; the source value is
                // used only when the flag reports it unset.
                if (msg.ShouldSerializeAction())
                {
                    item.Action = msg.Action;
                }
                else
                {
                    item.Action = source.Action;
                }

                // NewContact is merged field by field only when both sides have one; a single
                // present side is shared by reference with the result, not copied.
                if (msg.NewContact != null)
                {
                    if (source.NewContact != null)
                    {
                        item.NewContact = source.NewContact.Merge(msg.NewContact);
                    }
                    else
                    {
                        item.NewContact = msg.NewContact;
                    }
                }
                else
                {
                    item.NewContact = source.NewContact;
                }

                if (msg.ShouldSerializeImageContent())
                {
                    item.ImageContent = msg.ImageContent;
                }
                else
                {
                    item.ImageContent = source.ImageContent;
                }

                return item;
            default:
                // Action values outside the three handled cases are treated like NoUpdates, so an
                // unrecognised action never discards the stored request.
                return source;
        }
    }

    /// <summary>
    /// Combines two RequestChangeConference instances, merging their properties according to available values.
    /// </summary>
    /// <remarks>When merging, properties from the new instance take precedence, but any properties not set in the new instance are taken from the original instance. This allows for partial updates to be applied to an existing RequestChangeConference object.</remarks>
    /// <param name="source">The original RequestChangeConference instance to use as the base for merging.</param>
    /// <param name="msg">The RequestChangeConference instance whose values override those in the source when merging.</param>
    /// <returns>A new RequestChangeConference instance containing the merged values from both input instances.</returns>
    public static RequestChangeConference Merge(this RequestChangeConference source, RequestChangeConference msg)
    {
        ArgumentNullException.ThrowIfNull(source);
        ArgumentNullException.ThrowIfNull(msg);

        // Every field, including Pin, follows the same rule: msg wins when its ShouldSerialize
        // flag reports the field set, otherwise the source value is kept.
        var item = new RequestChangeConference();

        if (msg.ShouldSerializeMethod())
        {
            item.Method = msg.Method;
        }
        else
        {
            item.Method = source.Method;
        }

        if (msg.ShouldSerializeMember())
        {
            item.Member = msg.Member;
        }
        else
        {
            item.Member = source.Member;
        }

        if (msg.ShouldSerializeMute())
        {
            item.Mute = msg.Mute;
        }
        else
        {
            item.Mute = source.Mute;
        }

        if (msg.ShouldSerializeHold())
        {
            item.Hold = msg.Hold;
        }
        else
        {
            item.Hold = source.Hold;
        }

        if (msg.ShouldSerializePin())
        {
            item.Pin = msg.Pin;
        }
        else
        {
            item.Pin = source.Pin;
        }

        return item;
    }

    /// <summary>
    /// Combines two Enl instances, merging their properties according to available values.
    /// </summary>
    /// <remarks>The resulting Enl instance contains merged values from both inputs. If a property is set in the new instance, it takes precedence; otherwise, the value from the original instance is used. This method does not modify either input instance.</remarks>
    /// <param name="source">The original Enl instance to use as the base for merging.</param>
    /// <param name="msg">The Enl instance whose properties override those in the source when merging.</param>
    /// <returns>A new Enl instance containing the merged properties from both input instances.</returns>
    public static Enl Merge(this Enl source, Enl msg)
    {
        ArgumentNullException.ThrowIfNull(source);
        ArgumentNullException.ThrowIfNull(msg);

        // From and To are merged independently, so a msg setting only To keeps the From of source.
        var item = new Enl();

        if (msg.ShouldSerializeFrom())
        {
            item.From = msg.From;
        }
        else
        {
            item.From = source.From;
        }

        if (msg.ShouldSerializeTo())
        {
            item.To = msg.To;
        }
        else
        {
            item.To = source.To;
        }

        return item;
    }
}
