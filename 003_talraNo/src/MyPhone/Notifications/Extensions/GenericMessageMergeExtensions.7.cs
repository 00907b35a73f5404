/*
 * Extension methods that fold an update message into a previously held copy of the same message
 * type and return the combined state. Flat messages are rebuilt field by field: each value comes
 * from msg when its ShouldSerialize check returns true, and from source otherwise. Messages that
 * carry an Action first switch on it. NoUpdates returns source, FullUpdate returns msg, Updated
 * merges field by field, and any other value keeps source. Nested messages recurse into their own
 * Merge overloads. List containers index their items by Id, and each item's own Action then
 * inserts, replaces, merges or deletes that entry.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using scg = global::System.Collections.Generic;
namespace MyPhone.Notifications.Extensions {

  public static partial class GenericMessageMergeExtensions {
   
    
    /// <summary>
    ///   A simple helper to merge one ResponseSystemParameters into another simply ignoring missing fields
    /// </summary> 
    public static ResponseSystemParameters Merge(this ResponseSystemParameters source, ResponseSystemParameters msg) {
      // A new object is built on every call, so neither argument is modified. Reference-type
      // fields assigned below still point at the same instances held by msg or source. msg is read
      // on every line, and source is read wherever msg's check returns false, so both must be
      // non-null.
      ResponseSystemParameters _objToReturn = new ResponseSystemParameters();
      
      // Every scalar field below follows the same rule: msg wins when its ShouldSerialize check is
      // true, otherwise source's value carries over. Example: source.VmailDialCode holds "*99" and
      // msg's check returns false, so the result holds "*99". If the check were true and msg held
      // "*98", the result would hold "*98".
      if (msg.ShouldSerializeVmailDialCode()) {
        _objToReturn.VmailDialCode = msg.VmailDialCode;
      } else {
        _objToReturn.VmailDialCode = source.VmailDialCode;
      }
      
      if (msg.ShouldSerializeIntercomDialCode()) {
        _objToReturn.IntercomDialCode = msg.IntercomDialCode;
      } else {
        _objToReturn.IntercomDialCode = source.IntercomDialCode;
      }
      
      if (msg.ShouldSerializeCustom1Name()) {
        _objToReturn.Custom1Name = msg.Custom1Name;
      } else {
        _objToReturn.Custom1Name = source.Custom1Name;
      }
      
      if (msg.ShouldSerializeCustom2Name()) {
        _objToReturn.Custom2Name = msg.Custom2Name;
      } else {
        _objToReturn.Custom2Name = source.Custom2Name;
      }
      
      if (msg.ShouldSerializeWebMeetingURI()) {
        _objToReturn.WebMeetingURI = msg.WebMeetingURI;
      } else {
        _objToReturn.WebMeetingURI = source.WebMeetingURI;
      }
      
      if (msg.ShouldSerializeWebRtcGatewayDn()) {
        _objToReturn.WebRtcGatewayDn = msg.WebRtcGatewayDn;
      } else {
        _objToReturn.WebRtcGatewayDn = source.WebRtcGatewayDn;
      }
      
      if (msg.ShouldSerializeWebMeetingParameters()) {
        _objToReturn.WebMeetingParameters = msg.WebMeetingParameters;
      } else {
        _objToReturn.WebMeetingParameters = source.WebMeetingParameters;
      }
      
      if (msg.ShouldSerializeWebMeetingBestMCU()) {
        _objToReturn.WebMeetingBestMCU = msg.WebMeetingBestMCU;
      } else {
        _objToReturn.WebMeetingBestMCU = source.WebMeetingBestMCU;
      }
      
      if (msg.ShouldSerializeDialCodeProfile()) {
        _objToReturn.DialCodeProfile = msg.DialCodeProfile;
      } else {
        _objToReturn.DialCodeProfile = source.DialCodeProfile;
      }
      
      if (msg.ShouldSerializeLoggedInQueue()) {
        _objToReturn.LoggedInQueue = msg.LoggedInQueue;
      } else {
        _objToReturn.LoggedInQueue = source.LoggedInQueue;
      }
      
      if (msg.ShouldSerializeLoggedOutQueue()) {
        _objToReturn.LoggedOutQueue = msg.LoggedOutQueue;
      } else {
        _objToReturn.LoggedOutQueue = source.LoggedOutQueue;
      }
      
      if (msg.ShouldSerializeIsLastFirst()) {
        _objToReturn.IsLastFirst = msg.IsLastFirst;
      } else {
        _objToReturn.IsLastFirst = source.IsLastFirst;
      }
      
      if (msg.ShouldSerializePhonebookMinMatch()) {
        _objToReturn.PhonebookMinMatch = msg.PhonebookMinMatch;
      } else {
        _objToReturn.PhonebookMinMatch = source.PhonebookMinMatch;
      }
      
      if (msg.ShouldSerializeCstaUserAgents()) {
        _objToReturn.CstaUserAgents = msg.CstaUserAgents;
      } else {
        _objToReturn.CstaUserAgents = source.CstaUserAgents;
      }
      
      if (msg.ShouldSerializeHotelIvr()) {
        _objToReturn.HotelIvr = msg.HotelIvr;
      } else {
        _objToReturn.HotelIvr = source.HotelIvr;
      }
      
      if (msg.ShouldSerializeConfCallParticipants()) {
        _objToReturn.ConfCallParticipants = msg.ConfCallParticipants;
      } else {
        _objToReturn.ConfCallParticipants = source.ConfCallParticipants;
      }
      
      if (msg.ShouldSerializeChatIsEnabled()) {
        _objToReturn.ChatIsEnabled = msg.ChatIsEnabled;
      } else {
        _objToReturn.ChatIsEnabled = source.ChatIsEnabled;
      }
      
      if (msg.ShouldSerializeAllowWebrtcEndpoint()) {
        _objToReturn.AllowWebrtcEndpoint = msg.AllowWebrtcEndpoint;
      } else {
        _objToReturn.AllowWebrtcEndpoint = source.AllowWebrtcEndpoint;
      }
      
      if (msg.ShouldSerializeMaxChatAttachmentFileSize()) {
        _objToReturn.MaxChatAttachmentFileSize = msg.MaxChatAttachmentFileSize;
      } else {
        _objToReturn.MaxChatAttachmentFileSize = source.MaxChatAttachmentFileSize;
      }
      
      if (msg.ShouldSerializePbxExternalHost()) {
        _objToReturn.PbxExternalHost = msg.PbxExternalHost;
      } else {
        _objToReturn.PbxExternalHost = source.PbxExternalHost;
      }
      
      if (msg.ShouldSerializePbxInternalHost()) {
        _objToReturn.PbxInternalHost = msg.PbxInternalHost;
      } else {
        _objToReturn.PbxInternalHost = source.PbxInternalHost;
      }
      
      // WebRtcCodecs does not fall back to source. The result's list receives only msg's entries.
      // When msg has none, the list stays empty even if source held codecs. Example: source has
      // two codecs and msg has zero, so the result has zero.
      if (msg.WebRtcCodecs.Count > 0) {
        _objToReturn.WebRtcCodecs.AddRange(msg.WebRtcCodecs);
      }
      
      if (msg.ShouldSerializeIsElectronEnabled()) {
        _objToReturn.IsElectronEnabled = msg.IsElectronEnabled;
      } else {
        _objToReturn.IsElectronEnabled = source.IsElectronEnabled;
      }
      
      if (msg.ShouldSerializeHideCrmContacts()) {
        _objToReturn.HideCrmContacts = msg.HideCrmContacts;
      } else {
        _objToReturn.HideCrmContacts = source.HideCrmContacts;
      }
      
      if (msg.ShouldSerializeCurrentInOutOfficeMode()) {
        _objToReturn.CurrentInOutOfficeMode = msg.CurrentInOutOfficeMode;
      } else {
        _objToReturn.CurrentInOutOfficeMode = source.CurrentInOutOfficeMode;
      }
      
      if (msg.ShouldSerializeDefaultMaxImageSizeForProviders()) {
        _objToReturn.DefaultMaxImageSizeForProviders = msg.DefaultMaxImageSizeForProviders;
      } else {
        _objToReturn.DefaultMaxImageSizeForProviders = source.DefaultMaxImageSizeForProviders;
      }
      
      if (msg.ShouldSerializeVapidPublicKey()) {
        _objToReturn.VapidPublicKey = msg.VapidPublicKey;
      } else {
        _objToReturn.VapidPublicKey = source.VapidPublicKey;
      }

      if (msg.ShouldSerializeSystemLanguage()) {
        _objToReturn.SystemLanguage = msg.SystemLanguage;
      } else {
        _objToReturn.SystemLanguage = source.SystemLanguage;
      }

      if (msg.ShouldSerializeMultiCompanyMode()) {
        _objToReturn.MultiCompanyMode = msg.MultiCompanyMode;
      } else {
        _objToReturn.MultiCompanyMode = source.MultiCompanyMode;
      }
      
      if (msg.ShouldSerializeAllowChangePasswords()) {
        _objToReturn.AllowChangePasswords = msg.AllowChangePasswords;
      } else {
        _objToReturn.AllowChangePasswords = source.AllowChangePasswords;
      }

      if (msg.ShouldSerializeCrmConfigured()) {
        _objToReturn.CrmConfigured = msg.CrmConfigured;
      } else {
        _objToReturn.CrmConfigured = source.CrmConfigured;
      }
      
      if (msg.ShouldSerializeCrmAddContactAllowed()) {
        _objToReturn.CrmAddContactAllowed = msg.CrmAddContactAllowed;
      } else {
        _objToReturn.CrmAddContactAllowed = source.CrmAddContactAllowed;
      }
      
      if (msg.ShouldSerializeHasSystemOwner()) {
        _objToReturn.HasSystemOwner = msg.HasSystemOwner;
      } else {
        _objToReturn.HasSystemOwner = source.HasSystemOwner;
      }

      if (msg.ShouldSerializeLicenseProduct()) {
        _objToReturn.LicenseProduct = msg.LicenseProduct;
      } else {
        _objToReturn.LicenseProduct = source.LicenseProduct;
      }

      // LicenseExpiredAt is a nested message tested for null instead of through a ShouldSerialize
      // check. When both sides carry one, they are merged with that type's own Merge. When only
      // msg carries one, it is taken as is. When msg's is null, source's value is kept, even if
      // that is null, so msg can never clear it.
      if (msg.LicenseExpiredAt != null) {
        if (source.LicenseExpiredAt != null) {
          _objToReturn.LicenseExpiredAt = source.LicenseExpiredAt.Merge(msg.LicenseExpiredAt);
        } else {
          _objToReturn.LicenseExpiredAt = msg.LicenseExpiredAt;
        }
      } else {
        _objToReturn.LicenseExpiredAt = source.LicenseExpiredAt;
      }
      
      if (msg.ShouldSerializePrependNameToCID()) {
        _objToReturn.PrependNameToCID = msg.PrependNameToCID;
      } else {
        _objToReturn.PrependNameToCID = source.PrependNameToCID;
      }
      
      if (msg.ShouldSerializeHideInteractionHistory()) {
        _objToReturn.HideInteractionHistory = msg.HideInteractionHistory;
      } else {
        _objToReturn.HideInteractionHistory = source.HideInteractionHistory;
      }

      // The returned object is distinct from both arguments, and neither argument's fields have
      // been changed.
      return _objToReturn;
    }
    
    /// <summary>
    ///   A simple helper to merge one RequestSetOfficeHoursMode into another simply ignoring missing fields
    /// </summary> 
    public static RequestSetOfficeHoursMode Merge(this RequestSetOfficeHoursMode source, RequestSetOfficeHoursMode msg) {
      // Even with a single field, a fresh instance is returned, distinct from both inputs. The
      // field comes from msg when its check is true and from source otherwise.
      RequestSetOfficeHoursMode _objToReturn = new RequestSetOfficeHoursMode();      
      if (msg.ShouldSerializeCurrentInOutOfficeMode()) {
        _objToReturn.CurrentInOutOfficeMode = msg.CurrentInOutOfficeMode;
      } else {
        _objToReturn.CurrentInOutOfficeMode = source.CurrentInOutOfficeMode;
      }

      return _objToReturn;
    }
    
    /// <summary>
    ///   A simple helper to merge one QueueStatistics into another simply ignoring missing fields
    /// </summary> 
    public static QueueStatistics Merge(this QueueStatistics source, QueueStatistics msg) {
      // msg.Action picks the strategy before any field is read, and source's Action is never
      // consulted. NoUpdates and FullUpdate return one of the inputs itself rather than a copy, so
      // the caller then shares that instance. Only Updated builds a new object.
      switch (msg.Action) {                
        case ActionType.NoUpdates: return source;
        case ActionType.FullUpdate: return msg;
        case ActionType.Updated: {
            QueueStatistics _objToReturn = new QueueStatistics();
            // The merged result is stamped with msg's Action, Updated, whatever Action source
            // carried.
            _objToReturn.Action = msg.Action;
              // The counters fall back one by one, so a message carrying only some of them changes
              // just those. Example: source has CurCallsWaiting 3 and TotalCallsIn 10, and msg's
              // check is true only for TotalCallsIn, which holds 12. The result has
              // CurCallsWaiting 3 and TotalCallsIn 12.
              if (msg.ShouldSerializeCurCallsWaiting()) {
                _objToReturn.CurCallsWaiting = msg.CurCallsWaiting;
              } else {
                _objToReturn.CurCallsWaiting = source.CurCallsWaiting;
              }
              if (msg.ShouldSerializeCurCallsPolling()) {
                _objToReturn.CurCallsPolling = msg.CurCallsPolling;
              } else {
                _objToReturn.CurCallsPolling = source.CurCallsPolling;
              }
              if (msg.ShouldSerializeCurCallsRepolling()) {
                _objToReturn.CurCallsRepolling = msg.CurCallsRepolling;
              } else {
                _objToReturn.CurCallsRepolling = source.CurCallsRepolling;
              }
              if (msg.ShouldSerializeCurCallsServicing()) {
                _objToReturn.CurCallsServicing = msg.CurCallsServicing;
              } else {
                _objToReturn.CurCallsServicing = source.CurCallsServicing;
              }
              if (msg.ShouldSerializeTotalCallsIn()) {
                _objToReturn.TotalCallsIn = msg.TotalCallsIn;
              } else {
                _objToReturn.TotalCallsIn = source.TotalCallsIn;
              }
              if (msg.ShouldSerializeTotalCallsServiced()) {
                _objToReturn.TotalCallsServiced = msg.TotalCallsServiced;
              } else {
                _objToReturn.TotalCallsServiced = source.TotalCallsServiced;
              }
              if (msg.ShouldSerializeTotalCallsDroppedInWait()) {
                _objToReturn.TotalCallsDroppedInWait = msg.TotalCallsDroppedInWait;
              } else {
                _objToReturn.TotalCallsDroppedInWait = source.TotalCallsDroppedInWait;
              }
              if (msg.ShouldSerializeTotalCallsDroppedInPoll()) {
                _objToReturn.TotalCallsDroppedInPoll = msg.TotalCallsDroppedInPoll;
              } else {
                _objToReturn.TotalCallsDroppedInPoll = source.TotalCallsDroppedInPoll;
              }
              if (msg.ShouldSerializeTotalAgentsDialed()) {
                _objToReturn.TotalAgentsDialed = msg.TotalAgentsDialed;
              } else {
                _objToReturn.TotalAgentsDialed = source.TotalAgentsDialed;
              }
              if (msg.ShouldSerializeTotalAgentsRefused()) {
                _objToReturn.TotalAgentsRefused = msg.TotalAgentsRefused;
              } else {
                _objToReturn.TotalAgentsRefused = source.TotalAgentsRefused;
              }
              if (msg.ShouldSerializeTotalAgentCallsExpired()) {
                _objToReturn.TotalAgentCallsExpired = msg.TotalAgentCallsExpired;
              } else {
                _objToReturn.TotalAgentCallsExpired = source.TotalAgentCallsExpired;
              }
              if (msg.ShouldSerializeTotalCallsReachedMaxTime()) {
                _objToReturn.TotalCallsReachedMaxTime = msg.TotalCallsReachedMaxTime;
              } else {
                _objToReturn.TotalCallsReachedMaxTime = source.TotalCallsReachedMaxTime;
              }
              if (msg.ShouldSerializeTotalUserRequestedEnd()) {
                _objToReturn.TotalUserRequestedEnd = msg.TotalUserRequestedEnd;
              } else {
                _objToReturn.TotalUserRequestedEnd = source.TotalUserRequestedEnd;
              }
              if (msg.ShouldSerializeTotalNoAgentsEnded()) {
                _objToReturn.TotalNoAgentsEnded = msg.TotalNoAgentsEnded;
              } else {
                _objToReturn.TotalNoAgentsEnded = source.TotalNoAgentsEnded;
              }
              if (msg.ShouldSerializeTotalTransfersFailed()) {
                _objToReturn.TotalTransfersFailed = msg.TotalTransfersFailed;
              } else {
                _objToReturn.TotalTransfersFailed = source.TotalTransfersFailed;
              }
              if (msg.ShouldSerializeTotalCallbacksRequested()) {
                _objToReturn.TotalCallbacksRequested = msg.TotalCallbacksRequested;
              } else {
                _objToReturn.TotalCallbacksRequested = source.TotalCallbacksRequested;
              }
              if (msg.ShouldSerializeTotalCallbacksServiced()) {
                _objToReturn.TotalCallbacksServiced = msg.TotalCallbacksServiced;
              } else {
                _objToReturn.TotalCallbacksServiced = source.TotalCallbacksServiced;
              }
              if (msg.ShouldSerializeTotalCallbacksFailed()) {
                _objToReturn.TotalCallbacksFailed = msg.TotalCallbacksFailed;
              } else {
                _objToReturn.TotalCallbacksFailed = source.TotalCallbacksFailed;
              }
              if (msg.ShouldSerializeTotalWaitingTime()) {
                _objToReturn.TotalWaitingTime = msg.TotalWaitingTime;
              } else {
                _objToReturn.TotalWaitingTime = source.TotalWaitingTime;
              }
              if (msg.ShouldSerializeTotalServicingTime()) {
                _objToReturn.TotalServicingTime = msg.TotalServicingTime;
              } else {
                _objToReturn.TotalServicingTime = source.TotalServicingTime;
              }
              if (msg.ShouldSerializeLongestWaitingTime()) {
                _objToReturn.LongestWaitingTime = msg.LongestWaitingTime;
              } else {
                _objToReturn.LongestWaitingTime = source.LongestWaitingTime;
              }
              if (msg.ShouldSerializeTotalCallsEscalated()) {
                _objToReturn.TotalCallsEscalated = msg.TotalCallsEscalated;
              } else {
                _objToReturn.TotalCallsEscalated = source.TotalCallsEscalated;
              }
              if (msg.ShouldSerializeTotalCallsAbandoned()) {
                _objToReturn.TotalCallsAbandoned = msg.TotalCallsAbandoned;
              } else {
                _objToReturn.TotalCallsAbandoned = source.TotalCallsAbandoned;
              }
              return _objToReturn;
            }
        // Any other Action lands here and leaves source untouched. That includes Inserted and
        // Deleted, which the list merges below use per item.
        default: return source;
      }
    }

    /// <summary>
    ///   A simple helper to merge one QueueAgentStat into another simply ignoring missing fields
    /// </summary> 
    public static QueueAgentStat Merge(this QueueAgentStat source, QueueAgentStat msg) {
      // The dispatch matches the queue statistics merge. Here each counter and both login
      // timestamps fall back to source independently. Example: a msg whose check is true only for
      // LastLogOutUtc keeps every counter and LastLogInUtc from source.
      switch (msg.Action) {                
        case ActionType.NoUpdates: return source;
        case ActionType.FullUpdate: return msg;
        case ActionType.Updated: {
            QueueAgentStat _objToReturn = new QueueAgentStat();
            _objToReturn.Action = msg.Action;
              // Counters are replaced, not added. If source has TotalTimesDialed 5 and msg carries
              // 7, the result holds 7, not 12.
              if (msg.ShouldSerializeTotalTimesDialed()) {
                _objToReturn.TotalTimesDialed = msg.TotalTimesDialed;
              } else {
                _objToReturn.TotalTimesDialed = source.TotalTimesDialed;
              }
              if (msg.ShouldSerializeTotalTimesRefused()) {
                _objToReturn.TotalTimesRefused = msg.TotalTimesRefused;
              } else {
                _objToReturn.TotalTimesRefused = source.TotalTimesRefused;
              }
              if (msg.ShouldSerializeTotalTimesCallExpired()) {
                _objToReturn.TotalTimesCallExpired = msg.TotalTimesCallExpired;
              } else {
                _objToReturn.TotalTimesCallExpired = source.TotalTimesCallExpired;
              }
              if (msg.ShouldSerializeTotalCallsServiced()) {
                _objToReturn.TotalCallsServiced = msg.TotalCallsServiced;
              } else {
                _objToReturn.TotalCallsServiced = source.TotalCallsServiced;
              }
              if (msg.ShouldSerializeTotalTalkTime()) {
                _objToReturn.TotalTalkTime = msg.TotalTalkTime;
              } else {
                _objToReturn.TotalTalkTime = source.TotalTalkTime;
              }
              if (msg.ShouldSerializeTotalCallsEscalated()) {
                _objToReturn.TotalCallsEscalated = msg.TotalCallsEscalated;
              } else {
                _objToReturn.TotalCallsEscalated = source.TotalCallsEscalated;
              }
              if (msg.ShouldSerializeTotalLoggedInTime()) {
                _objToReturn.TotalLoggedInTime = msg.TotalLoggedInTime;
              } else {
                _objToReturn.TotalLoggedInTime = source.TotalLoggedInTime;
              }
              if (msg.ShouldSerializeLastLogInUtc()) {
                _objToReturn.LastLogInUtc = msg.LastLogInUtc;
              } else {
                _objToReturn.LastLogInUtc = source.LastLogInUtc;
              }
              if (msg.ShouldSerializeLastLogOutUtc()) {
                _objToReturn.LastLogOutUtc = msg.LastLogOutUtc;
              } else {
                _objToReturn.LastLogOutUtc = source.LastLogOutUtc;
              }

              return _objToReturn;
            }
        default: return source;
      }
    }

    /// <summary>
    ///   A simple helper to merge one QueueAgent into another simply ignoring missing fields
    /// </summary> 
    public static QueueAgent Merge(this QueueAgent source, QueueAgent msg) {
      // One agent entry is merged here. Scalar fields fall back individually, while Stat and
      // ActiveCalls recurse into their own Merge overloads.
      switch (msg.Action) {                
        case ActionType.NoUpdates: return source;
        case ActionType.FullUpdate: return msg;
        case ActionType.Updated: {
            QueueAgent _objToReturn = new QueueAgent();
            _objToReturn.Action = msg.Action;
              // Id is copied from msg without a check. When this is reached from the QueueAgents
              // merge, source was looked up under msg's Id, so both Ids match.
              _objToReturn.Id = msg.Id;            
              if (msg.ShouldSerializeNumber()) {
                _objToReturn.Number = msg.Number;
              } else {
                _objToReturn.Number = source.Number;
              }
              if (msg.ShouldSerializeFirstName()) {
                _objToReturn.FirstName = msg.FirstName;
              } else {
                _objToReturn.FirstName = source.FirstName;
              }
              if (msg.ShouldSerializeLastName()) {
                _objToReturn.LastName = msg.LastName;
              } else {
                _objToReturn.LastName = source.LastName;
              }
              // Stat and ActiveCalls use the null-aware rule. If both sides have a value, they are
              // merged recursively. If only msg has one, it is taken as is. If msg's is null,
              // source's is kept, so a null in msg never clears a nested value.
              if (msg.Stat != null) {
                if (source.Stat != null) {
                  _objToReturn.Stat = source.Stat.Merge(msg.Stat);
                } else {
                  _objToReturn.Stat = msg.Stat;
                }
              } else {
                _objToReturn.Stat = source.Stat;
              }
              if (msg.ActiveCalls != null) {
                if (source.ActiveCalls != null) {
                  _objToReturn.ActiveCalls = source.ActiveCalls.Merge(msg.ActiveCalls);
                } else {
                  _objToReturn.ActiveCalls = msg.ActiveCalls;
                }
              } else {
                _objToReturn.ActiveCalls = source.ActiveCalls;
              }
              if (msg.ShouldSerializeQueueStatus()) {
                _objToReturn.QueueStatus = msg.QueueStatus;
              } else {
                _objToReturn.QueueStatus = source.QueueStatus;
              }
              if (msg.ShouldSerializeAvailable()) {
                _objToReturn.Available = msg.Available;
              } else {
                _objToReturn.Available = source.Available;
              }
              if (msg.ShouldSerializePriority()) {
                _objToReturn.Priority = msg.Priority;
              } else {
                _objToReturn.Priority = source.Priority;
              }                
              return _objToReturn;
            }
        default: return source;
      }
    }

    /// <summary>
    ///   A simple helper to merge one QueueAgents into another simply ignoring missing fields
    /// </summary> 
    public static QueueAgents Merge(this QueueAgents source, QueueAgents msg) {
      // This is a keyed list merge. When msg.Items is non-empty, source's agents are indexed by Id
      // and each of msg's items is applied in order according to its own Action. When msg.Items is
      // empty, source's items are copied unchanged into the new container.
      switch (msg.Action) {                
        case ActionType.NoUpdates: return source;
        case ActionType.FullUpdate: return msg;
        case ActionType.Updated: {
            QueueAgents _objToReturn = new QueueAgents();
            _objToReturn.Action = msg.Action;
            if (msg.Items.Count > 0) {
              // source.Items must hold distinct Ids, because Dictionary.Add throws
              // ArgumentException on a duplicate key and aborts the whole merge.
              scg::Dictionary<int, QueueAgent> _source = new scg::Dictionary<int, QueueAgent>();
              foreach (QueueAgent x in source.Items) {
                _source.Add(x.Id, x);
              }
              // Items are applied in msg order, so a later entry for an Id sees the effect of an
              // earlier one. Example: source holds Ids 1, 2 and 3, and msg holds 2 Deleted, 4
              // Inserted, 3 Updated and 5 Updated. The result has 1, a merged 3 and 4, and 5 is
              // dropped because no agent with that Id exists.
              foreach (QueueAgent updItem in msg.Items) {
                int _id = updItem.Id;
                // An item Action not handled below, such as NoUpdates, leaves whatever is stored
                // under that Id as it was.
                switch(updItem.Action) {
                  case ActionType.FullUpdate:
                  // FullUpdate and Inserted both store msg's item as is. This replaces any agent
                  // already under that Id rather than merging with it.
                  case ActionType.Inserted: {
                    _source[_id] = updItem;
                    break;
                  }
                  case ActionType.Updated: {
                    // An Updated entry needs an existing agent. GetValueOrDefault returns null for
                    // an unknown Id, and the entry is then skipped rather than inserted.
                    QueueAgent _itm = _source.GetValueOrDefault(updItem.Id);
                    if (_itm != null) {
                      _source[_id] = _itm.Merge(updItem);
                    }
                    break;
                  }
                  case ActionType.Deleted: {
                    // Remove returns false for an absent Id without throwing, so deleting an
                    // unknown agent does nothing.
                    _source.Remove(updItem.Id);
                    break;
                  }
                }              
              }
              // The result's order comes from the dictionary's Values rather than from either
              // input list. Kept entries are the same instances found in source or msg.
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
    ///   A simple helper to merge one QueueStat into another simply ignoring missing fields
    /// </summary> 
    public static QueueStat Merge(this QueueStat source, QueueStat msg) {
      // The dispatch is the same as above. Name, Number and Available fall back individually,
      // while Agents, Stat and the three call lists are nested messages merged recursively. One
      // Updated queue can therefore carry agent, counter and call-list changes together.
      switch (msg.Action) {                
        case ActionType.NoUpdates: return source;
        case ActionType.FullUpdate: return msg;
        case ActionType.Updated: {
            QueueStat _objToReturn = new QueueStat();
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
              if (msg.Agents != null) {
                if (source.Agents != null) {
                  // Agents goes through the QueueAgents merge above, so the container's Action and
                  // then each agent's Action decide how the agent list changes.
                  _objToReturn.Agents = source.Agents.Merge(msg.Agents);
                } else {
                  _objToReturn.Agents = msg.Agents;
                }
              } else {
                _objToReturn.Agents = source.Agents;
              }
              if (msg.Stat != null) {
                if (source.Stat != null) {
                  // Stat recurses into the Merge overload for its own type, so that type's
                  // handling of its Action decides between keeping, replacing and field-by-field
                  // merging.
                  _objToReturn.Stat = source.Stat.Merge(msg.Stat);
                } else {
                  _objToReturn.Stat = msg.Stat;
                }
              } else {
                _objToReturn.Stat = source.Stat;
              }
              // WaitingCalls, PollingCalls and CallBackCalls share the null-aware rule. They are
              // merged when both sides exist, taken from msg when only msg has one, and otherwise
              // kept from source, even if that is null.
              if (msg.WaitingCalls != null) {
                if (source.WaitingCalls != null) {
                  _objToReturn.WaitingCalls = source.WaitingCalls.Merge(msg.WaitingCalls);
                } else {
                  _objToReturn.WaitingCalls = msg.WaitingCalls;
                }
              } else {
                _objToReturn.WaitingCalls = source.WaitingCalls;
              }
              if (msg.PollingCalls != null) {
                if (source.PollingCalls != null) {
                  _objToReturn.PollingCalls = source.PollingCalls.Merge(msg.PollingCalls);
                } else {
                  _objToReturn.PollingCalls = msg.PollingCalls;
                }
              } else {
                _objToReturn.PollingCalls = source.PollingCalls;
              }
              if (msg.CallBackCalls != null) {
                if (source.CallBackCalls != null) {
                  _objToReturn.CallBackCalls = source.CallBackCalls.Merge(msg.CallBackCalls);
                } else {
                  _objToReturn.CallBackCalls = msg.CallBackCalls;
                }
              } else {
                _objToReturn.CallBackCalls = source.CallBackCalls;
              }                
              if (msg.ShouldSerializeAvailable()) {
                _objToReturn.Available = msg.Available;
              } else {
                _objToReturn.Available = source.Available;
              }                
              return _objToReturn;
            }
        default: return source;
      }
    }

    /// <summary>
    ///   A simple helper to merge one Queues into another simply ignoring missing fields
    /// </summary> 
    public static Queues Merge(this Queues source, Queues msg) {
      // This is the keyed list merge applied to queues. Each QueueStat in msg is inserted,
      // replaced, merged or removed by Id. An Updated queue in turn merges its agents, statistics
      // and call lists through the overloads above.
      switch (msg.Action) {                
        case ActionType.NoUpdates: return source;
        case ActionType.FullUpdate: return msg;
        case ActionType.Updated: {
            Queues _objToReturn = new Queues();
            _objToReturn.Action = msg.Action;
            if (msg.Items.Count > 0) {
              // Duplicate queue Ids in source make Dictionary.Add throw, exactly as in the agent
              // list.
              scg::Dictionary<int, QueueStat> _source = new scg::Dictionary<int, QueueStat>();
              foreach (QueueStat x in source.Items) {
                _source.Add(x.Id, x);
              }
              foreach (QueueStat updItem in msg.Items) {
                int _id = updItem.Id;
                switch(updItem.Action) {
                  case ActionType.FullUpdate:
                  case ActionType.Inserted: {
                    _source[_id] = updItem;
                    break;
                  }
                  case ActionType.Updated: {
                    // An Updated queue that is absent from source is skipped. A queue therefore
                    // first appears only through an Inserted or FullUpdate entry.
                    QueueStat _itm = _source.GetValueOrDefault(updItem.Id);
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
    ///   A simple helper to merge one IVRInfo into another simply ignoring missing fields
    /// </summary> 
    public static IVRInfo Merge(this IVRInfo source, IVRInfo msg) {
      // One IVR entry is merged here. Id comes from msg, Name and Number fall back individually,
      // and WaitingCalls is merged recursively only when both sides have it.
      switch (msg.Action) {                
        case ActionType.NoUpdates: return source;
        case ActionType.FullUpdate: return msg;
        case ActionType.Updated: {
            IVRInfo _objToReturn = new IVRInfo();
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
    ///   A simple helper to merge one IVRs into another simply ignoring missing fields
    /// </summary> 
    public static IVRs Merge(this IVRs source, IVRs msg) {
      // This is a keyed list merge over IVR entries with the same rules as the queue list.
      // Example: source holds IVR 7, and msg holds only 7 Deleted. The result container is empty
      // but still marked Updated.
      switch (msg.Action) {                
        case ActionType.NoUpdates: return source;
        case ActionType.FullUpdate: return msg;
        case ActionType.Updated: {
            IVRs _objToReturn = new IVRs();
            _objToReturn.Action = msg.Action;
            if (msg.Items.Count > 0) {
              scg::Dictionary<int, IVRInfo> _source = new scg::Dictionary<int, IVRInfo>();
              foreach (IVRInfo x in source.Items) {
                _source.Add(x.Id, x);
              }
              foreach (IVRInfo updItem in msg.Items) {
                int _id = updItem.Id;
                switch(updItem.Action) {
                  case ActionType.FullUpdate:
                  case ActionType.Inserted: {
                    _source[_id] = updItem;
                    break;
                  }
                  case ActionType.Updated: {
                    IVRInfo _itm = _source.GetValueOrDefault(updItem.Id);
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
    ///   A simple helper to merge one ParkingInfo into another simply ignoring missing fields
    /// </summary> 
    public static ParkingInfo Merge(this ParkingInfo source, ParkingInfo msg) {
      // Parking entries merge the same way as IVR entries. Id is taken from msg, Name and Number
      // fall back individually, and WaitingCalls follows the null-aware rule.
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
      // This is a keyed list merge over parking entries. An empty msg.Items keeps every parking
      // from source, so an Updated container without items cannot clear the list. Clearing needs
      // Deleted items or a FullUpdate container.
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
      // There is no Action switch here, and the object is always rebuilt. Type falls back to
      // source when msg's check is false. Update recurses into its type's merge only when both
      // sides carry one.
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
    /// A new request is built in which Folder and IdGroup each come from msg when its check is true
    /// and from source otherwise. Example: msg names only IdGroup, so source's Folder is kept.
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
    /// Folder falls back to source, but Files is taken only from msg. The result lists msg's files,
    /// and when msg has none the list stays empty even if source had files.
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
    /// Folder and File fall back independently. Example: msg's check is true only for File, so the
    /// result pairs msg's File with source's Folder.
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
    /// File and Id each fall back to source independently when msg's check returns false. A new
    /// request is returned, and both inputs stay unchanged.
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
  }
}
#endregion
