using scg = global::System.Collections.Generic;

namespace MyPhone.Notifications.Extensions;

/// <summary>
/// The Merge overloads that stood only in the app's copy of this class (003_talraNo/src/MyPhone).
/// </summary>
public static partial class GenericMessageMergeExtensions
{
    /// <summary>
    ///   A simple helper to merge one ParkingInfo into another simply ignoring missing fields
    /// </summary> 
    public static ParkingInfo Merge(this ParkingInfo source, ParkingInfo msg) {
      // A parking entry has the same shape as a voice-menu entry, and it merges the same way.
      switch (msg.Action) {                
        case ActionType.NoUpdates: return source;
        case ActionType.FullUpdate: return msg;
        case ActionType.Updated: {
            ParkingInfo _objToReturn = new ParkingInfo();
            _objToReturn.Action = msg.Action;
              _objToReturn.Id = msg.Id;            
              if (msg.ShouldSerializeName()) {
                _objToReturn.Name = msg.Name;
              } else {
                _objToReturn.Name = source.Name;
              }
              if (msg.ShouldSerializeNumber()) {
                _objToReturn.Number = msg.Number;
              } else {
                _objToReturn.Number = source.Number;
              }
              if (msg.WaitingCalls != null) {
                if (source.WaitingCalls != null) {
                  _objToReturn.WaitingCalls = source.WaitingCalls.Merge(msg.WaitingCalls);
                } else {
                  _objToReturn.WaitingCalls = msg.WaitingCalls;
                }
              } else {
                _objToReturn.WaitingCalls = source.WaitingCalls;
              }                
              return _objToReturn;
            }
        default: return source;
      }
    }

    /// <summary>
    ///   A simple helper to merge one Parkings into another simply ignoring missing fields
    /// </summary> 
    public static Parkings Merge(this Parkings source, Parkings msg) {
      // This applies the same Id-keyed list merge as the other lists, keyed on parking Id.
      switch (msg.Action) {                
        case ActionType.NoUpdates: return source;
        case ActionType.FullUpdate: return msg;
        case ActionType.Updated: {
            Parkings _objToReturn = new Parkings();
            _objToReturn.Action = msg.Action;
            if (msg.Items.Count > 0) {
              scg::Dictionary<int, ParkingInfo> _source = new scg::Dictionary<int, ParkingInfo>();
              foreach (ParkingInfo x in source.Items) {
                _source.Add(x.Id, x);
              }
              foreach (ParkingInfo updItem in msg.Items) {
                int _id = updItem.Id;
                switch(updItem.Action) {
                  case ActionType.FullUpdate:
                  case ActionType.Inserted: {
                    _source[_id] = updItem;
                    break;
                  }
                  case ActionType.Updated: {
                    ParkingInfo _itm = _source.GetValueOrDefault(updItem.Id);
                    if (_itm != null) {
                      _source[_id] = _itm.Merge(updItem);
                    }
                    break;
                  }
                  case ActionType.Deleted: {
                    _source.Remove(updItem.Id);
                    break;
                  }
                }              
              }
              _objToReturn.Items.AddRange(_source.Values);
            } else if(source.Items.Count > 0) {
              _objToReturn.Items.AddRange(source.Items);  
            }
            return _objToReturn;
          }
        default: return source;
      }
    }

    /// <summary>
    ///   A simple helper to merge one ResponseExtensionsChanged into another simply ignoring missing fields
    /// </summary> 
    public static ResponseExtensionsChanged Merge(this ResponseExtensionsChanged source, ResponseExtensionsChanged msg) {
      // This message carries no Action. Type follows the scalar rule, and Update is merged
      // recursively, so its own Action decides whether the cached state is kept, replaced or
      // patched.
      ResponseExtensionsChanged _objToReturn = new ResponseExtensionsChanged();      
      if (msg.ShouldSerializeType()) {
        _objToReturn.Type = msg.Type;
      } else {
        _objToReturn.Type = source.Type;
      }
      if (msg.Update != null) {
        if (source.Update != null) {
          _objToReturn.Update = source.Update.Merge(msg.Update);
        } else {
          _objToReturn.Update = msg.Update;
        }
      } else {
        _objToReturn.Update = source.Update;
      }

      return _objToReturn;
    }

    /// <summary>
    /// Folder and IdGroup follow the scalar rule: msg's value wins only when present.
    /// </summary>
    public static RequestGetFolder Merge(this RequestGetFolder source, RequestGetFolder msg) {
      RequestGetFolder _objToReturn = new RequestGetFolder();

      if (msg.ShouldSerializeFolder()) {
        _objToReturn.Folder = msg.Folder;
      } else {
        _objToReturn.Folder = source.Folder;
      }

      if (msg.ShouldSerializeIdGroup()) {
        _objToReturn.IdGroup = msg.IdGroup;
      } else {
        _objToReturn.IdGroup = source.IdGroup;
      }

      return _objToReturn;
    }

    /// <summary>
    /// Files is taken only from msg. A response with no files yields an empty list, even when
    /// source listed some.
    /// </summary>
    public static ResponseGetFolder Merge(this ResponseGetFolder source, ResponseGetFolder msg) {
      ResponseGetFolder _objToReturn = new ResponseGetFolder();

      if (msg.ShouldSerializeFolder()) {
        _objToReturn.Folder = msg.Folder;
      } else {
        _objToReturn.Folder = source.Folder;
      }

      if (msg.Files.Count > 0) {
        _objToReturn.Files.AddRange(msg.Files);
      }

      return _objToReturn;
    }

    /// <summary>
    /// Folder and File are chosen independently, so a result can pair msg's folder with source's
    /// file.
    /// </summary>
    public static RequestDeleteFile Merge(this RequestDeleteFile source, RequestDeleteFile msg) {
      RequestDeleteFile _objToReturn = new RequestDeleteFile();

      if (msg.ShouldSerializeFolder()) {
        _objToReturn.Folder = msg.Folder;
      } else {
        _objToReturn.Folder = source.Folder;
      }
      if (msg.ShouldSerializeFile()) {
        _objToReturn.File = msg.File;
      } else {
        _objToReturn.File = source.File;
      }

      return _objToReturn;
    }

    /// <summary>
    /// File and Id are chosen independently, so a result can combine msg's file with source's Id.
    /// </summary>
    public static RequestPlayRecording Merge(this RequestPlayRecording source, RequestPlayRecording msg) {
      RequestPlayRecording _objToReturn = new RequestPlayRecording();

      if (msg.ShouldSerializeFile()) {
        _objToReturn.File = msg.File;
      } else {
        _objToReturn.File = source.File;
      }

      if (msg.ShouldSerializeId()) {
        _objToReturn.Id = msg.Id;
      } else {
        _objToReturn.Id = source.Id;
      }

      return _objToReturn;
    }

    /// <summary>
    /// Each Merge method builds a new object from two versions of the same message. A field
    /// comes from msg when msg carries it, and otherwise keeps the value from source. Neither
    /// input is modified, but the result may share nested objects and lists with either input.
    /// </summary>
    public static ResponseContactChanged Merge(this ResponseContactChanged source, ResponseContactChanged msg)
    {
        ResponseContactChanged ret = new ResponseContactChanged();
        // A nested message is merged field by field only when both sides have one. If only msg
        // has it, msg's instance is used as it is. If msg has none, source's instance is kept,
        // even if that is null.
        if (msg.Update != null)
        {
            if (source.Update != null)
                ret.Update = source.Update.Merge(msg.Update);
            else
                ret.Update = msg.Update;
        }
        else
            ret.Update = source.Update;
        return ret;
    }

    /// <summary>
    /// Both timestamp messages are merged recursively. The two millisecond fields are scalars
    /// that are replaced only when msg carries them.
    /// </summary>
    public static ResponseServerTime Merge(this ResponseServerTime source, ResponseServerTime msg)
    {
        ResponseServerTime ret = new ResponseServerTime();
        if (msg.ArrivedAtServerLocalUTCtime != null)
        {
            if (source.ArrivedAtServerLocalUTCtime != null)
                ret.ArrivedAtServerLocalUTCtime = source.ArrivedAtServerLocalUTCtime.Merge(msg.ArrivedAtServerLocalUTCtime);
            else
                ret.ArrivedAtServerLocalUTCtime = msg.ArrivedAtServerLocalUTCtime;
        }
        else
            ret.ArrivedAtServerLocalUTCtime = source.ArrivedAtServerLocalUTCtime;
        if (msg.SentAtServerLocalUTCtime != null)
        {
            if (source.SentAtServerLocalUTCtime != null)
                ret.SentAtServerLocalUTCtime = source.SentAtServerLocalUTCtime.Merge(msg.SentAtServerLocalUTCtime);
            else
                ret.SentAtServerLocalUTCtime = msg.SentAtServerLocalUTCtime;
        }
        else
            ret.SentAtServerLocalUTCtime = source.SentAtServerLocalUTCtime;
        // The ShouldSerializeX() check stands in for "msg carries this field". An unset field
        // in msg never overwrites a value already known from source.
        if (msg.ShouldSerializeArrivedAtMSecs())
            ret.ArrivedAtMSecs = msg.ArrivedAtMSecs;
        else
            ret.ArrivedAtMSecs = source.ArrivedAtMSecs;
        if (msg.ShouldSerializeSentAtMSecs())
            ret.SentAtMSecs = msg.SentAtMSecs;
        else
            ret.SentAtMSecs = source.SentAtMSecs;
        return ret;
    }

    /// <summary>
    /// QueueId and NewQueueStatus are always taken from msg, even when msg leaves them at their
    /// default. Only AgentId can fall back to source.
    /// </summary>
    public static RequestSetQueueStatus Merge(this RequestSetQueueStatus source, RequestSetQueueStatus msg)
    {
        RequestSetQueueStatus ret = new RequestSetQueueStatus();
        ret.QueueId = msg.QueueId;
        if (msg.ShouldSerializeAgentId())
            ret.AgentId = msg.AgentId;
        else
            ret.AgentId = source.AgentId;
        ret.NewQueueStatus = msg.NewQueueStatus;
        return ret;
    }

    public static RequestControlCallRecording Merge(this RequestControlCallRecording source, RequestControlCallRecording msg)
    {
        RequestControlCallRecording ret = new RequestControlCallRecording();
        // The connection id, the local flag and the recording action are always copied from
        // msg. Only Folder is optional.
        ret.LocalConnectionId = msg.LocalConnectionId;
        ret.IsLocal = msg.IsLocal;
        ret.RecAction = msg.RecAction;
        if (msg.ShouldSerializeFolder())
            ret.Folder = msg.Folder;
        else
            ret.Folder = source.Folder;
        return ret;
    }

    public static ResponseGetMyRights Merge(this ResponseGetMyRights source, ResponseGetMyRights msg)
    {
        ResponseGetMyRights ret = new ResponseGetMyRights();
        if (msg.ShouldSerializeCanModifyCompanyBook())
            ret.CanModifyCompanyBook = msg.CanModifyCompanyBook;
        else
            ret.CanModifyCompanyBook = source.CanModifyCompanyBook;
        return ret;
    }

    public static RequestSetGreetings Merge(this RequestSetGreetings source, RequestSetGreetings msg)
    {
        RequestSetGreetings ret = new RequestSetGreetings();
        if (msg.ShouldSerializeDefault())
            ret.Default = msg.Default;
        else
            ret.Default = source.Default;
        if (msg.ShouldSerializeAvailable())
            ret.Available = msg.Available;
        else
            ret.Available = source.Available;
        if (msg.ShouldSerializeAway())
            ret.Away = msg.Away;
        else
            ret.Away = source.Away;
        if (msg.ShouldSerializeOutOfOffice())
            ret.OutOfOffice = msg.OutOfOffice;
        else
            ret.OutOfOffice = source.OutOfOffice;
        if (msg.ShouldSerializeCustom1())
            ret.Custom1 = msg.Custom1;
        else
            ret.Custom1 = source.Custom1;
        if (msg.ShouldSerializeCustom2())
            ret.Custom2 = msg.Custom2;
        else
            ret.Custom2 = source.Custom2;
        return ret;
    }

    public static ResponseGreetings Merge(this ResponseGreetings source, ResponseGreetings msg)
    {
        ResponseGreetings ret = new ResponseGreetings();
        if (msg.ShouldSerializeDefault())
            ret.Default = msg.Default;
        else
            ret.Default = source.Default;
        if (msg.ShouldSerializeAvailable())
            ret.Available = msg.Available;
        else
            ret.Available = source.Available;
        if (msg.ShouldSerializeAway())
            ret.Away = msg.Away;
        else
            ret.Away = source.Away;
        if (msg.ShouldSerializeOutOfOffice())
            ret.OutOfOffice = msg.OutOfOffice;
        else
            ret.OutOfOffice = source.OutOfOffice;
        if (msg.ShouldSerializeCustom1())
            ret.Custom1 = msg.Custom1;
        else
            ret.Custom1 = source.Custom1;
        if (msg.ShouldSerializeCustom2())
            ret.Custom2 = msg.Custom2;
        else
            ret.Custom2 = source.Custom2;
        return ret;
    }

    public static RequestPlayVMGreetingOnPhone Merge(this RequestPlayVMGreetingOnPhone source, RequestPlayVMGreetingOnPhone msg)
    {
        RequestPlayVMGreetingOnPhone ret = new RequestPlayVMGreetingOnPhone();
        if (msg.ShouldSerializeFileName())
            ret.FileName = msg.FileName;
        else
            ret.FileName = source.FileName;
        return ret;
    }

    public static RequestRecordVMGreetingFromPhone Merge(this RequestRecordVMGreetingFromPhone source, RequestRecordVMGreetingFromPhone msg)
    {
        RequestRecordVMGreetingFromPhone ret = new RequestRecordVMGreetingFromPhone();
        if (msg.ShouldSerializeFileName())
            ret.FileName = msg.FileName;
        else
            ret.FileName = source.FileName;
        return ret;
    }

    /// <summary>
    /// The list-level Action decides the merge. NoUpdates and any unknown action return source
    /// itself, and FullUpdate returns msg itself, so in those cases the caller gets the input
    /// instance, not a copy. Only Updated applies per-item changes.
    /// </summary>
    public static RequestUpdateWebRtcInboundRules Merge(this RequestUpdateWebRtcInboundRules source, RequestUpdateWebRtcInboundRules msg)
    {
        switch (msg.Action)
        {
            case ActionType.NoUpdates:
                return source;
            case ActionType.FullUpdate:
                return msg;
            case ActionType.Updated:
                {
                    // Action is set to Updated on the result, so merging this result again
                    // behaves like a merged delta.
                    RequestUpdateWebRtcInboundRules ret = new RequestUpdateWebRtcInboundRules();
                    ret.Action = msg.Action;
                    // An Updated list with no items means nothing changed, so source's items
                    // are carried over unchanged.
                    if (msg.Items.Count > 0)
                    {
                        // Items are keyed by Id. If source.Items holds two entries with the
                        // same Id, Dictionary.Add throws ArgumentException, so source lists
                        // must have unique Ids.
                        Dictionary<int, WebRtcInboundRule> newitems = new Dictionary<int, WebRtcInboundRule>();
                        foreach (WebRtcInboundRule item in source.Items)
                            newitems.Add(item.Id, item);
                        // Per-item changes are applied in the order they arrive. For example,
                        // with source {1:A, 2:B} and msg [2 Deleted, 3 Inserted C, 1 Updated
                        // A'], the result holds 1:A.Merge(A') and 3:C. A later entry for the
                        // same Id acts on the outcome of the earlier ones.
                        foreach (WebRtcInboundRule item in msg.Items)
                        {
                            var key = item.Id;
                            switch (item.Action)
                            {
                                // FullUpdate and Inserted both replace the item outright. An
                                // Insert for an Id that already exists overwrites it instead
                                // of failing.
                                case ActionType.FullUpdate:
                                case ActionType.Inserted:
                                    newitems[key] = item;
                                    break;
                                // An update for an Id that is not present is dropped, not
                                // inserted. The item needs an earlier Insert or FullUpdate
                                // first.
                                case ActionType.Updated:
                                    var originalWebRtcInboundRule = newitems.GetValueOrDefault(item.Id);
                                    if (originalWebRtcInboundRule != null)
                                        newitems[key] = originalWebRtcInboundRule.Merge(item);
                                    break;
                                // Removing an absent Id does nothing. Items whose Action is
                                // none of these cases are ignored, and the existing entry
                                // stays.
                                case ActionType.Deleted:
                                    newitems.Remove(item.Id);
                                    break;
                            }
                        }
                        // The result is listed in dictionary enumeration order. After removals
                        // and inserts, this order is not guaranteed to match the order in
                        // source.
                        ret.Items.AddRange(newitems.Values);
                    }
                    else
                    {
                        if (source.Items.Count > 0)
                            ret.Items.AddRange(source.Items);
                    }
                    return ret;
                }
            default:
                return source;
        }
    }

    public static RequestWmReinviteOrganizer Merge(this RequestWmReinviteOrganizer source, RequestWmReinviteOrganizer msg)
    {
        RequestWmReinviteOrganizer ret = new RequestWmReinviteOrganizer();
        if (msg.ShouldSerializeParticipantName())
            ret.ParticipantName = msg.ParticipantName;
        else
            ret.ParticipantName = source.ParticipantName;
        if (msg.ShouldSerializeMeetingRowId())
            ret.MeetingRowId = msg.MeetingRowId;
        else
            ret.MeetingRowId = source.MeetingRowId;
        return ret;
    }

    public static RequestSetSharedBlfs Merge(this RequestSetSharedBlfs source, RequestSetSharedBlfs msg)
    {
        RequestSetSharedBlfs ret = new RequestSetSharedBlfs();
        if (msg.ShouldSerializeSharedBlfs())
            ret.SharedBlfs = msg.SharedBlfs;
        else
            ret.SharedBlfs = source.SharedBlfs;
        return ret;
    }

    /// <summary>
    /// This uses the same list rules as the inbound-rules merge above. The registration flag
    /// and DeviceContact are also merged, but only on the Updated path. FullUpdate returns msg
    /// whole, and NoUpdates returns source whole.
    /// </summary>
    public static MyWebRTCEndpoint Merge(this MyWebRTCEndpoint source, MyWebRTCEndpoint msg)
    {
        switch (msg.Action)
        {
            case ActionType.NoUpdates:
                return source;
            case ActionType.FullUpdate:
                return msg;
            case ActionType.Updated:
                {
                    MyWebRTCEndpoint ret = new MyWebRTCEndpoint();
                    ret.Action = msg.Action;
                    if (msg.Items.Count > 0)
                    {
                        // Calls are keyed by Id. A duplicate Id in source.Items makes Add
                        // throw.
                        Dictionary<int, WebRTCCall> newitems = new Dictionary<int, WebRTCCall>();
                        foreach (WebRTCCall item in source.Items)
                            newitems.Add(item.Id, item);
                        foreach (WebRTCCall item in msg.Items)
                        {
                            var key = item.Id;
                            switch (item.Action)
                            {
                                case ActionType.FullUpdate:
                                case ActionType.Inserted:
                                    newitems[key] = item;
                                    break;
                                case ActionType.Updated:
                                    // An update for a call Id that is unknown here is
                                    // discarded.
                                    var originalWebRTCCall = newitems.GetValueOrDefault(item.Id);
                                    if (originalWebRTCCall != null)
                                        newitems[key] = originalWebRTCCall.Merge(item);
                                    break;
                                case ActionType.Deleted:
                                    newitems.Remove(item.Id);
                                    break;
                            }
                        }
                        ret.Items.AddRange(newitems.Values);
                    }
                    else
                    {
                        if (source.Items.Count > 0)
                            ret.Items.AddRange(source.Items);
                    }
                    // These scalar fields follow the list merge and do not depend on whether
                    // any items changed.
                    if (msg.ShouldSerializeisWebRTCEnpointRegistered())
                        ret.isWebRTCEnpointRegistered = msg.isWebRTCEnpointRegistered;
                    else
                        ret.isWebRTCEnpointRegistered = source.isWebRTCEnpointRegistered;
                    if (msg.ShouldSerializeDeviceContact())
                        ret.DeviceContact = msg.DeviceContact;
                    else
                        ret.DeviceContact = source.DeviceContact;
                    return ret;
                }
            default:
                return source;
        }
    }

    /// <summary>
    /// Item-level merge, called from the list merge for Updated entries. FullUpdate replaces
    /// the call, and NoUpdates or unknown actions keep source.
    /// </summary>
    public static WebRTCCall Merge(this WebRTCCall source, WebRTCCall msg)
    {
        switch (msg.Action)
        {
            case ActionType.NoUpdates:
                return source;
            case ActionType.FullUpdate:
                return msg;
            case ActionType.Updated:
                {
                    WebRTCCall ret = new WebRTCCall();
                    ret.Action = msg.Action;
                    // Id and sdpType are always taken from msg. An update therefore has to
                    // carry the current sdpType, or that field drops to msg's default.
                    ret.Id = msg.Id;
                    ret.sdpType = msg.sdpType;
                    if (msg.ShouldSerializeOtherPartyDisplayname())
                        ret.OtherPartyDisplayname = msg.OtherPartyDisplayname;
                    else
                        ret.OtherPartyDisplayname = source.OtherPartyDisplayname;
                    if (msg.ShouldSerializeOtherPartyNumber())
                        ret.OtherPartyNumber = msg.OtherPartyNumber;
                    else
                        ret.OtherPartyNumber = source.OtherPartyNumber;
                    if (msg.ShouldSerializetransactionId())
                        ret.transactionId = msg.transactionId;
                    else
                        ret.transactionId = source.transactionId;
                    if (msg.ShouldSerializeSdp())
                        ret.Sdp = msg.Sdp;
                    else
                        ret.Sdp = source.Sdp;
                    if (msg.ShouldSerializeSIPDialogID())
                        ret.SIPDialogID = msg.SIPDialogID;
                    else
                        ret.SIPDialogID = source.SIPDialogID;
                    if (msg.ShouldSerializeholdState())
                        ret.holdState = msg.holdState;
                    else
                        ret.holdState = source.holdState;
                    return ret;
                }
            default:
                return source;
        }
    }

    public static RequestWebRTCChangeSDPState Merge(this RequestWebRTCChangeSDPState source, RequestWebRTCChangeSDPState msg)
    {
        RequestWebRTCChangeSDPState ret = new RequestWebRTCChangeSDPState();
        // Id and sdpType are always replaced by msg's values. The remaining fields fall back
        // to source.
        ret.Id = msg.Id;
        ret.sdpType = msg.sdpType;
        if (msg.ShouldSerializetransactionId())
            ret.transactionId = msg.transactionId;
        else
            ret.transactionId = source.transactionId;
        if (msg.ShouldSerializeSdp())
            ret.Sdp = msg.Sdp;
        else
            ret.Sdp = source.Sdp;
        if (msg.ShouldSerializeDestinationNumber())
            ret.DestinationNumber = msg.DestinationNumber;
        else
            ret.DestinationNumber = source.DestinationNumber;
        if (msg.ShouldSerializeCallerDisplayName())
            ret.CallerDisplayName = msg.CallerDisplayName;
        else
            ret.CallerDisplayName = source.CallerDisplayName;
        if (msg.ShouldSerializeCallerID())
            ret.CallerID = msg.CallerID;
        else
            ret.CallerID = source.CallerID;
        if (msg.ShouldSerializeReplaceConnectionId())
            ret.ReplaceConnectionId = msg.ReplaceConnectionId;
        else
            ret.ReplaceConnectionId = source.ReplaceConnectionId;
        if (msg.ShouldSerializeSipRejectCode())
            ret.SipRejectCode = msg.SipRejectCode;
        else
            ret.SipRejectCode = source.SipRejectCode;
        return ret;
    }

    public static ResponseWebRTCChangeSDPState Merge(this ResponseWebRTCChangeSDPState source, ResponseWebRTCChangeSDPState msg)
    {
        ResponseWebRTCChangeSDPState ret = new ResponseWebRTCChangeSDPState();
        // Success is always taken from msg, so a delta without it reads as its default.
        ret.Success = msg.Success;
        if (msg.ShouldSerializeMessage())
            ret.Message = msg.Message;
        else
            ret.Message = source.Message;
        if (msg.ShouldSerializeCallId())
            ret.CallId = msg.CallId;
        else
            ret.CallId = source.CallId;
        return ret;
    }

    public static WebRTCTransferCall Merge(this WebRTCTransferCall source, WebRTCTransferCall msg)
    {
        WebRTCTransferCall ret = new WebRTCTransferCall();
        // Id always comes from msg. Destination and ToCallId fall back to source when msg
        // omits them.
        ret.Id = msg.Id;
        if (msg.ShouldSerializeDestination())
            ret.Destination = msg.Destination;
        else
            ret.Destination = source.Destination;
        if (msg.ShouldSerializeToCallId())
            ret.ToCallId = msg.ToCallId;
        else
            ret.ToCallId = source.ToCallId;
        return ret;
    }

    public static RequestRegisterWebRTCEndpoint Merge(this RequestRegisterWebRTCEndpoint source, RequestRegisterWebRTCEndpoint msg)
    {
        RequestRegisterWebRTCEndpoint ret = new RequestRegisterWebRTCEndpoint();
        // Register is always copied from msg. Only NeedsRegistration is optional.
        ret.Register = msg.Register;
        if (msg.ShouldSerializeNeedsRegistration())
            ret.NeedsRegistration = msg.NeedsRegistration;
        else
            ret.NeedsRegistration = source.NeedsRegistration;
        return ret;
    }

    public static RequestChangeWebClientPassword Merge(this RequestChangeWebClientPassword source, RequestChangeWebClientPassword msg)
    {
        RequestChangeWebClientPassword ret = new RequestChangeWebClientPassword();
        if (msg.ShouldSerializeOldPassword())
            ret.OldPassword = msg.OldPassword;
        else
            ret.OldPassword = source.OldPassword;
        if (msg.ShouldSerializeNewPassword())
            ret.NewPassword = msg.NewPassword;
        else
            ret.NewPassword = source.NewPassword;
        return ret;
    }

    public static PartyWithUnreadMessages Merge(this PartyWithUnreadMessages source, PartyWithUnreadMessages msg)
    {
        PartyWithUnreadMessages ret = new PartyWithUnreadMessages();
        if (msg.ShouldSerializeParty())
            ret.Party = msg.Party;
        else
            ret.Party = source.Party;
        if (msg.ShouldSerializeCount())
            ret.Count = msg.Count;
        else
            ret.Count = source.Count;
        if (msg.ShouldSerializeIdConversation())
            ret.IdConversation = msg.IdConversation;
        else
            ret.IdConversation = source.IdConversation;
        if (msg.ShouldSerializeIsArchived())
            ret.IsArchived = msg.IsArchived;
        else
            ret.IsArchived = source.IsArchived;
        return ret;
    }

    /// <summary>
    /// The item list is not merged by key. The result holds only msg's items, so an empty msg
    /// clears every item that source had.
    /// </summary>
    public static ResponseUnreadMessagesCount Merge(this ResponseUnreadMessagesCount source, ResponseUnreadMessagesCount msg)
    {
        ResponseUnreadMessagesCount ret = new ResponseUnreadMessagesCount();
        if (msg.Items.Count > 0)
            ret.Items.AddRange(msg.Items);
        return ret;
    }

    public static RequestContactsByRef Merge(this RequestContactsByRef source, RequestContactsByRef msg)
    {
        RequestContactsByRef ret = new RequestContactsByRef();
        // IntRefs is replaced whole when msg has it, and not combined element by element with
        // source.
        if (msg.IntRefs != null) {
            ret.IntRefs = msg.IntRefs;
        }
        else {
            ret.IntRefs = source.IntRefs;
        }
        if (msg.ShouldSerializeStrRefs())
            ret.StrRefs = msg.StrRefs;
        else
            ret.StrRefs = source.StrRefs;
        return ret;
    }

    // The three below were called (GenericMessage.Merge) but written nowhere; they follow the rules above.

    public static RequestRecordCall Merge(this RequestRecordCall source, RequestRecordCall msg)
    {
        ArgumentNullException.ThrowIfNull(source);
        ArgumentNullException.ThrowIfNull(msg);
        var newMsg = new RequestRecordCall();
        if (msg.ShouldSerializeLocalConnectionId())
            newMsg.LocalConnectionId = msg.LocalConnectionId;
        else
            newMsg.LocalConnectionId = source.LocalConnectionId;
        if (msg.ShouldSerializeIsLocal())
            newMsg.IsLocal = msg.IsLocal;
        else
            newMsg.IsLocal = source.IsLocal;
        if (msg.ShouldSerializeFolder())
            newMsg.Folder = msg.Folder;
        else
            newMsg.Folder = source.Folder;
        return newMsg;
    }

    public static RequestConnectionAccessRights Merge(this RequestConnectionAccessRights source, RequestConnectionAccessRights msg)
    {
        ArgumentNullException.ThrowIfNull(source);
        ArgumentNullException.ThrowIfNull(msg);
        var newMsg = new RequestConnectionAccessRights();
        if (msg.ShouldSerializeLocalConnectionId())
            newMsg.LocalConnectionId = msg.LocalConnectionId;
        else
            newMsg.LocalConnectionId = source.LocalConnectionId;
        return newMsg;
    }

    public static ResponseConnectionAccessRights Merge(this ResponseConnectionAccessRights source, ResponseConnectionAccessRights msg)
    {
        ArgumentNullException.ThrowIfNull(source);
        ArgumentNullException.ThrowIfNull(msg);
        var newMsg = new ResponseConnectionAccessRights();
        if (msg.ShouldSerializeConnectionCapabilities())
            newMsg.ConnectionCapabilities = msg.ConnectionCapabilities;
        else
            newMsg.ConnectionCapabilities = source.ConnectionCapabilities;
        return newMsg;
    }
}
