/*
 * Merges a stored message (source) with an incoming one (msg) to produce the current state, for
 * system parameters, the office-hours request, queue statistics, queue agents, queues and IVRs.
 * Scalar fields take msg's value when msg's ShouldSerialize method for that field returns true,
 * and keep source's otherwise. Nested messages recurse into their own Merge overload when both
 * sides hold one. Apart from ResponseSystemParameters and RequestSetOfficeHoursMode, each overload
 * first checks msg.Action. The list containers rebuild their items by Id, so a Queues merge runs
 * down through QueueStat, QueueAgents, QueueAgent and QueueAgentStat, and an IVRs merge runs
 * through IVRInfo.
 */
namespace MyPhone.Notifications.Extensions
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Extension methods for merging generic messages.
    /// </summary>
    public static partial class GenericMessageMergeExtensions
    {
        /// <summary>
        /// Merge this message with the source message.
        /// </summary>
        /// <param name="source">Source message.</param>
        /// <param name="msg">Origin message.</param>
        /// <returns>Merged message.</returns>
        public static ResponseSystemParameters Merge(this ResponseSystemParameters source, ResponseSystemParameters msg)
        {
            // Both arguments must be non-null, and the check runs before any field is read. Nested
            // merges in this class test each side for null before calling Merge, so a missing
            // nested message never reaches these guards from inside the class.
            _ = source ?? throw new ArgumentNullException(nameof(source));
            _ = msg ?? throw new ArgumentNullException(nameof(msg));

            // The result is a new object rather than an edit of either input, so source stays as
            // it was. Reference-typed field values and nested messages are assigned straight
            // across, so the result shares them with whichever input supplied them.
            ResponseSystemParameters result = new ResponseSystemParameters();

            // Every scalar field follows the same rule: msg wins where its ShouldSerialize check
            // reports the field, and source fills the gap otherwise. For example, if source has
            // VmailDialCode "A" and msg's check for it returns false, the result keeps "A". If the
            // check returns true, msg's value is used even when it equals the type's default.
            if (msg.ShouldSerializeVmailDialCode())
            {
                result.VmailDialCode = msg.VmailDialCode;
            }
            else
            {
                result.VmailDialCode = source.VmailDialCode;
            }
            if (msg.ShouldSerializeIntercomDialCode())
            {
                result.IntercomDialCode = msg.IntercomDialCode;
            }
            else
            {
                result.IntercomDialCode = source.IntercomDialCode;
            }
            if (msg.ShouldSerializeCustom1Name())
            {
                result.Custom1Name = msg.Custom1Name;
            }
            else
            {
                result.Custom1Name = source.Custom1Name;
            }
            if (msg.ShouldSerializeCustom2Name())
            {
                result.Custom2Name = msg.Custom2Name;
            }
            else
            {
                result.Custom2Name = source.Custom2Name;
            }
            if (msg.ShouldSerializeWebMeetingURI())
            {
                result.WebMeetingURI = msg.WebMeetingURI;
            }
            else
            {
                result.WebMeetingURI = source.WebMeetingURI;
            }
            if (msg.ShouldSerializeWebRtcGatewayDn())
            {
                result.WebRtcGatewayDn = msg.WebRtcGatewayDn;
            }
            else
            {
                result.WebRtcGatewayDn = source.WebRtcGatewayDn;
            }
            if (msg.ShouldSerializeWebMeetingParameters())
            {
                result.WebMeetingParameters = msg.WebMeetingParameters;
            }
            else
            {
                result.WebMeetingParameters = source.WebMeetingParameters;
            }
            if (msg.ShouldSerializeWebMeetingBestMCU())
            {
                result.WebMeetingBestMCU = msg.WebMeetingBestMCU;
            }
            else
            {
                result.WebMeetingBestMCU = source.WebMeetingBestMCU;
            }
            if (msg.ShouldSerializeDialCodeProfile())
            {
                result.DialCodeProfile = msg.DialCodeProfile;
            }
            else
            {
                result.DialCodeProfile = source.DialCodeProfile;
            }
            // The queue login and logout fields are replaced whole, with no combining of old and
            // new values, in the same way as the dial-code fields above.
            if (msg.ShouldSerializeLoggedInQueue())
            {
                result.LoggedInQueue = msg.LoggedInQueue;
            }
            else
            {
                result.LoggedInQueue = source.LoggedInQueue;
            }
            if (msg.ShouldSerializeLoggedOutQueue())
            {
                result.LoggedOutQueue = msg.LoggedOutQueue;
            }
            else
            {
                result.LoggedOutQueue = source.LoggedOutQueue;
            }
            if (msg.ShouldSerializeIsLastFirst())
            {
                result.IsLastFirst = msg.IsLastFirst;
            }
            else
            {
                result.IsLastFirst = source.IsLastFirst;
            }
            if (msg.ShouldSerializePhonebookMinMatch())
            {
                result.PhonebookMinMatch = msg.PhonebookMinMatch;
            }
            else
            {
                result.PhonebookMinMatch = source.PhonebookMinMatch;
            }
            if (msg.ShouldSerializeCstaUserAgents())
            {
                result.CstaUserAgents = msg.CstaUserAgents;
            }
            else
            {
                result.CstaUserAgents = source.CstaUserAgents;
            }
            if (msg.ShouldSerializeHotelIvr())
            {
                result.HotelIvr = msg.HotelIvr;
            }
            else
            {
                result.HotelIvr = source.HotelIvr;
            }
            if (msg.ShouldSerializeConfCallParticipants())
            {
                result.ConfCallParticipants = msg.ConfCallParticipants;
            }
            else
            {
                result.ConfCallParticipants = source.ConfCallParticipants;
            }
            if (msg.ShouldSerializeChatIsEnabled())
            {
                result.ChatIsEnabled = msg.ChatIsEnabled;
            }
            else
            {
                result.ChatIsEnabled = source.ChatIsEnabled;
            }
            if (msg.ShouldSerializeAllowWebrtcEndpoint())
            {
                result.AllowWebrtcEndpoint = msg.AllowWebrtcEndpoint;
            }
            else
            {
                result.AllowWebrtcEndpoint = source.AllowWebrtcEndpoint;
            }
            // Size limits are taken from one side only, never combined or compared, so a msg value
            // smaller than source's still replaces it.
            if (msg.ShouldSerializeMaxChatAttachmentFileSize())
            {
                result.MaxChatAttachmentFileSize = msg.MaxChatAttachmentFileSize;
            }
            else
            {
                result.MaxChatAttachmentFileSize = source.MaxChatAttachmentFileSize;
            }
            if (msg.ShouldSerializePbxExternalHost())
            {
                result.PbxExternalHost = msg.PbxExternalHost;
            }
            else
            {
                result.PbxExternalHost = source.PbxExternalHost;
            }
            if (msg.ShouldSerializePbxInternalHost())
            {
                result.PbxInternalHost = msg.PbxInternalHost;
            }
            else
            {
                result.PbxInternalHost = source.PbxInternalHost;
            }
            if (msg.WebRtcCodecs.Count > 0)
            {
                result.WebRtcCodecs.AddRange(msg.WebRtcCodecs);
            }
            if (msg.ShouldSerializeIsElectronEnabled())
            {
                result.IsElectronEnabled = msg.IsElectronEnabled;
            }
            else
            {
                result.IsElectronEnabled = source.IsElectronEnabled;
            }
            if (msg.ShouldSerializeHideCrmContacts())
            {
                result.HideCrmContacts = msg.HideCrmContacts;
            }
            else
            {
                result.HideCrmContacts = source.HideCrmContacts;
            }
            if (msg.ShouldSerializeCurrentInOutOfficeMode())
            {
                result.CurrentInOutOfficeMode = msg.CurrentInOutOfficeMode;
            }
            else
            {
                result.CurrentInOutOfficeMode = source.CurrentInOutOfficeMode;
            }
            if (msg.ShouldSerializeDefaultMaxImageSizeForProviders())
            {
                result.DefaultMaxImageSizeForProviders = msg.DefaultMaxImageSizeForProviders;
            }
            else
            {
                result.DefaultMaxImageSizeForProviders = source.DefaultMaxImageSizeForProviders;
            }
            // String settings such as the key and language are copied by reference from whichever
            // side wins. Nothing here validates or normalises them.
            if (msg.ShouldSerializeVapidPublicKey())
            {
                result.VapidPublicKey = msg.VapidPublicKey;
            }
            else
            {
                result.VapidPublicKey = source.VapidPublicKey;
            }
            if (msg.ShouldSerializeSystemLanguage())
            {
                result.SystemLanguage = msg.SystemLanguage;
            }
            else
            {
                result.SystemLanguage = source.SystemLanguage;
            }
            if (msg.ShouldSerializeMultiCompanyMode())
            {
                result.MultiCompanyMode = msg.MultiCompanyMode;
            }
            else
            {
                result.MultiCompanyMode = source.MultiCompanyMode;
            }
            if (msg.ShouldSerializeAllowChangePasswords())
            {
                result.AllowChangePasswords = msg.AllowChangePasswords;
            }
            else
            {
                result.AllowChangePasswords = source.AllowChangePasswords;
            }
            if (msg.ShouldSerializeCrmConfigured())
            {
                result.CrmConfigured = msg.CrmConfigured;
            }
            else
            {
                result.CrmConfigured = source.CrmConfigured;
            }
            if (msg.ShouldSerializeCrmAddContactAllowed())
            {
                result.CrmAddContactAllowed = msg.CrmAddContactAllowed;
            }
            else
            {
                result.CrmAddContactAllowed = source.CrmAddContactAllowed;
            }
            if (msg.ShouldSerializeHasSystemOwner())
            {
                result.HasSystemOwner = msg.HasSystemOwner;
            }
            else
            {
                result.HasSystemOwner = source.HasSystemOwner;
            }
            if (msg.ShouldSerializeLicenseProduct())
            {
                result.LicenseProduct = msg.LicenseProduct;
            }
            else
            {
                result.LicenseProduct = source.LicenseProduct;
            }
            // A nested message has three outcomes. When both sides have one, they are merged
            // through its own Merge. When only msg has one, msg's is used. When msg has none,
            // source's is kept. No ShouldSerialize check applies here; a null on msg's side means
            // "no change".
            if (msg.LicenseExpiredAt != null)
            {
                if (source.LicenseExpiredAt != null)
                {
                    // Source is the receiver and msg the argument, matching the order used for the
                    // top-level call, so msg's values take priority inside the nested merge too.
                    result.LicenseExpiredAt = source.LicenseExpiredAt.Merge(msg.LicenseExpiredAt);
                }
                else
                {
                    result.LicenseExpiredAt = msg.LicenseExpiredAt;
                }
            }
            else
            {
                // If both sides are null, the result stays null as well.
                result.LicenseExpiredAt = source.LicenseExpiredAt;
            }
            if (msg.ShouldSerializePrependNameToCID())
            {
                result.PrependNameToCID = msg.PrependNameToCID;
            }
            else
            {
                result.PrependNameToCID = source.PrependNameToCID;
            }
            if (msg.ShouldSerializeHideInteractionHistory())
            {
                result.HideInteractionHistory = msg.HideInteractionHistory;
            }
            else
            {
                result.HideInteractionHistory = source.HideInteractionHistory;
            }
            if (msg.ShouldSerializeAvatarStyle())
            {
                result.AvatarStyle = msg.AvatarStyle;
            }
            else
            {
                result.AvatarStyle = source.AvatarStyle;
            }
            if (msg.ShouldSerializeBrandLogoImage())
            {
                result.BrandLogoImage = msg.BrandLogoImage;
            }
            else
            {
                result.BrandLogoImage = source.BrandLogoImage;
            }
            if (msg.ShouldSerializeBrandMainImage())
            {
                result.BrandMainImage = msg.BrandMainImage;
            }
            else
            {
                result.BrandMainImage = source.BrandMainImage;
            }
            if (msg.ShouldSerializeBrandUrl())
            {
                result.BrandUrl = msg.BrandUrl;
            }
            else
            {
                result.BrandUrl = source.BrandUrl;
            }
            if (msg.ShouldSerializePickupDialCode())
            {
                result.PickupDialCode = msg.PickupDialCode;
            }
            else
            {
                result.PickupDialCode = source.PickupDialCode;
            }
            if (msg.ShouldSerializeAllowBlockCalls())
            {
                result.AllowBlockCalls = msg.AllowBlockCalls;
            }
            else
            {
                result.AllowBlockCalls = source.AllowBlockCalls;
            }
            // This follows the same three-way rule as LicenseExpiredAt: nested merge when both
            // exist, msg's when only it has one, and source's, which may be null, otherwise.
            if (msg.Enl != null)
            {
                if (source.Enl != null)
                {
                    result.Enl = source.Enl.Merge(msg.Enl);
                }
                else
                {
                    result.Enl = msg.Enl;
                }
            }
            else
            {
                result.Enl = source.Enl;
            }

            // Every field handled above has now been set from one side or the other, so the
            // returned object never depends on defaults for those fields.
            return result;
        }

        /// <summary>
        /// Merge this message with the source message.
        /// </summary>
        /// <param name="source">Source message.</param>
        /// <param name="msg">Origin message.</param>
        /// <returns>Merged message.</returns>
        public static RequestSetOfficeHoursMode Merge(this RequestSetOfficeHoursMode source, RequestSetOfficeHoursMode msg)
        {
            // The same argument checks apply as in the other overloads, and a null here throws
            // ArgumentNullException.
            _ = source ?? throw new ArgumentNullException(nameof(source));
            _ = msg ?? throw new ArgumentNullException(nameof(msg));

            // Unlike the queue messages, this request has no Action gate, so a fresh object is
            // built on every call.
            RequestSetOfficeHoursMode result = new RequestSetOfficeHoursMode();

            // There is only one field to decide. Msg's mode is used when reported, and source's
            // mode is kept otherwise.
            if (msg.ShouldSerializeCurrentInOutOfficeMode())
            {
                result.CurrentInOutOfficeMode = msg.CurrentInOutOfficeMode;
            }
            else
            {
                result.CurrentInOutOfficeMode = source.CurrentInOutOfficeMode;
            }

            return result;
        }

        /// <summary>
        /// Merge this message with the source message.
        /// </summary>
        /// <param name="source">Source message.</param>
        /// <param name="msg">Origin message.</param>
        /// <returns>Merged message.</returns>
        public static QueueStatistics Merge(this QueueStatistics source, QueueStatistics msg)
        {
            _ = source ?? throw new ArgumentNullException(nameof(source));
            _ = msg ?? throw new ArgumentNullException(nameof(msg));

            // The Action gate decides how much merging happens. Only Updated goes on to the
            // field-by-field merge. Every other value exits early without building a new object.
            switch (msg.Action)
            {
                case ActionType.NoUpdates:
                    // The source instance itself is returned, not a copy, so a caller that changes
                    // the result also changes the stored source.
                    return source;
                case ActionType.FullUpdate:
                    // Msg is returned as is. Fields that msg does not report are not filled in
                    // from source; a full update fully replaces the old state.
                    return msg;
                case ActionType.Updated:
                    break;
                default:
                    // Any other Action, including Inserted and Deleted, leaves the statistics as
                    // they were. Only a containing list merge gives those values meaning.
                    return source;
            }

            // A new instance is built only on the Updated path.
            QueueStatistics result = new QueueStatistics();

            // Only Updated reaches this point, so when msg reports its Action the result is marked
            // Updated; otherwise source's Action is carried over.
            if (msg.ShouldSerializeAction())
            {
                result.Action = msg.Action;
            }
            else
            {
                result.Action = source.Action;
            }
            // Counters are overwritten, not summed. If source has TotalCallsIn 10 and msg reports
            // TotalCallsIn 12, the result is 12, not 22. If msg does not report it, 10 is kept.
            if (msg.ShouldSerializeCurCallsWaiting())
            {
                result.CurCallsWaiting = msg.CurCallsWaiting;
            }
            else
            {
                result.CurCallsWaiting = source.CurCallsWaiting;
            }
            if (msg.ShouldSerializeCurCallsPolling())
            {
                result.CurCallsPolling = msg.CurCallsPolling;
            }
            else
            {
                result.CurCallsPolling = source.CurCallsPolling;
            }
            if (msg.ShouldSerializeCurCallsRepolling())
            {
                result.CurCallsRepolling = msg.CurCallsRepolling;
            }
            else
            {
                result.CurCallsRepolling = source.CurCallsRepolling;
            }
            if (msg.ShouldSerializeCurCallsServicing())
            {
                result.CurCallsServicing = msg.CurCallsServicing;
            }
            else
            {
                result.CurCallsServicing = source.CurCallsServicing;
            }
            if (msg.ShouldSerializeTotalCallsIn())
            {
                result.TotalCallsIn = msg.TotalCallsIn;
            }
            else
            {
                result.TotalCallsIn = source.TotalCallsIn;
            }
            if (msg.ShouldSerializeTotalCallsServiced())
            {
                result.TotalCallsServiced = msg.TotalCallsServiced;
            }
            else
            {
                result.TotalCallsServiced = source.TotalCallsServiced;
            }
            if (msg.ShouldSerializeTotalCallsDroppedInWait())
            {
                result.TotalCallsDroppedInWait = msg.TotalCallsDroppedInWait;
            }
            else
            {
                result.TotalCallsDroppedInWait = source.TotalCallsDroppedInWait;
            }
            if (msg.ShouldSerializeTotalCallsDroppedInPoll())
            {
                result.TotalCallsDroppedInPoll = msg.TotalCallsDroppedInPoll;
            }
            else
            {
                result.TotalCallsDroppedInPoll = source.TotalCallsDroppedInPoll;
            }
            if (msg.ShouldSerializeTotalAgentsDialed())
            {
                result.TotalAgentsDialed = msg.TotalAgentsDialed;
            }
            else
            {
                result.TotalAgentsDialed = source.TotalAgentsDialed;
            }
            if (msg.ShouldSerializeTotalAgentsRefused())
            {
                result.TotalAgentsRefused = msg.TotalAgentsRefused;
            }
            else
            {
                result.TotalAgentsRefused = source.TotalAgentsRefused;
            }
            if (msg.ShouldSerializeTotalAgentCallsExpired())
            {
                result.TotalAgentCallsExpired = msg.TotalAgentCallsExpired;
            }
            else
            {
                result.TotalAgentCallsExpired = source.TotalAgentCallsExpired;
            }
            if (msg.ShouldSerializeTotalCallsReachedMaxTime())
            {
                result.TotalCallsReachedMaxTime = msg.TotalCallsReachedMaxTime;
            }
            else
            {
                result.TotalCallsReachedMaxTime = source.TotalCallsReachedMaxTime;
            }
            if (msg.ShouldSerializeTotalUserRequestedEnd())
            {
                result.TotalUserRequestedEnd = msg.TotalUserRequestedEnd;
            }
            else
            {
                result.TotalUserRequestedEnd = source.TotalUserRequestedEnd;
            }
            if (msg.ShouldSerializeTotalNoAgentsEnded())
            {
                result.TotalNoAgentsEnded = msg.TotalNoAgentsEnded;
            }
            else
            {
                result.TotalNoAgentsEnded = source.TotalNoAgentsEnded;
            }
            if (msg.ShouldSerializeTotalTransfersFailed())
            {
                result.TotalTransfersFailed = msg.TotalTransfersFailed;
            }
            else
            {
                result.TotalTransfersFailed = source.TotalTransfersFailed;
            }
            if (msg.ShouldSerializeTotalCallbacksRequested())
            {
                result.TotalCallbacksRequested = msg.TotalCallbacksRequested;
            }
            else
            {
                result.TotalCallbacksRequested = source.TotalCallbacksRequested;
            }
            if (msg.ShouldSerializeTotalCallbacksServiced())
            {
                result.TotalCallbacksServiced = msg.TotalCallbacksServiced;
            }
            else
            {
                result.TotalCallbacksServiced = source.TotalCallbacksServiced;
            }
            if (msg.ShouldSerializeTotalCallbacksFailed())
            {
                result.TotalCallbacksFailed = msg.TotalCallbacksFailed;
            }
            else
            {
                result.TotalCallbacksFailed = source.TotalCallbacksFailed;
            }
            // Waiting and servicing times are treated as totals sent by the far side and replaced
            // whole. No value is accumulated or computed locally.
            if (msg.ShouldSerializeTotalWaitingTime())
            {
                result.TotalWaitingTime = msg.TotalWaitingTime;
            }
            else
            {
                result.TotalWaitingTime = source.TotalWaitingTime;
            }
            if (msg.ShouldSerializeTotalServicingTime())
            {
                result.TotalServicingTime = msg.TotalServicingTime;
            }
            else
            {
                result.TotalServicingTime = source.TotalServicingTime;
            }
            // The longest-waiting value is taken from msg when reported, with no maximum taken
            // against source's value.
            if (msg.ShouldSerializeLongestWaitingTime())
            {
                result.LongestWaitingTime = msg.LongestWaitingTime;
            }
            else
            {
                result.LongestWaitingTime = source.LongestWaitingTime;
            }
            if (msg.ShouldSerializeTotalCallsEscalated())
            {
                result.TotalCallsEscalated = msg.TotalCallsEscalated;
            }
            else
            {
                result.TotalCallsEscalated = source.TotalCallsEscalated;
            }
            if (msg.ShouldSerializeTotalCallsAbandoned())
            {
                result.TotalCallsAbandoned = msg.TotalCallsAbandoned;
            }
            else
            {
                result.TotalCallsAbandoned = source.TotalCallsAbandoned;
            }

            // The result combines msg's reported counters with source's remaining ones, so each
            // counter may come from a different message.
            return result;
        }

        /// <summary>
        /// Merge this message with the source message.
        /// </summary>
        /// <param name="source">Source message.</param>
        /// <param name="msg">Origin message.</param>
        /// <returns>Merged message.</returns>
        public static QueueAgentStat Merge(this QueueAgentStat source, QueueAgentStat msg)
        {
            // Agent statistics use the same null checks as the other overloads.
            _ = source ?? throw new ArgumentNullException(nameof(source));
            _ = msg ?? throw new ArgumentNullException(nameof(msg));

            // The gate is the same as for the queue statistics: NoUpdates and unknown actions keep
            // source, FullUpdate takes msg, and Updated merges. When QueueAgent.Merge calls this,
            // the nested statistic's own Action decides the outcome, not the parent agent's.
            switch (msg.Action)
            {
                case ActionType.NoUpdates:
                    return source;
                case ActionType.FullUpdate:
                    return msg;
                case ActionType.Updated:
                    break;
                default:
                    return source;
            }

            // A new instance is built only for a partial update.
            QueueAgentStat result = new QueueAgentStat();

            if (msg.ShouldSerializeAction())
            {
                result.Action = msg.Action;
            }
            else
            {
                result.Action = source.Action;
            }
            // The dial, refusal and expiry counters are replaced individually. For example, msg
            // reporting only TotalTimesDialed 7 changes that count and leaves every other counter
            // at source's value.
            if (msg.ShouldSerializeTotalTimesDialed())
            {
                result.TotalTimesDialed = msg.TotalTimesDialed;
            }
            else
            {
                result.TotalTimesDialed = source.TotalTimesDialed;
            }
            if (msg.ShouldSerializeTotalTimesRefused())
            {
                result.TotalTimesRefused = msg.TotalTimesRefused;
            }
            else
            {
                result.TotalTimesRefused = source.TotalTimesRefused;
            }
            if (msg.ShouldSerializeTotalTimesCallExpired())
            {
                result.TotalTimesCallExpired = msg.TotalTimesCallExpired;
            }
            else
            {
                result.TotalTimesCallExpired = source.TotalTimesCallExpired;
            }
            if (msg.ShouldSerializeTotalCallsServiced())
            {
                result.TotalCallsServiced = msg.TotalCallsServiced;
            }
            else
            {
                result.TotalCallsServiced = source.TotalCallsServiced;
            }
            if (msg.ShouldSerializeTotalTalkTime())
            {
                result.TotalTalkTime = msg.TotalTalkTime;
            }
            else
            {
                result.TotalTalkTime = source.TotalTalkTime;
            }
            if (msg.ShouldSerializeTotalCallsEscalated())
            {
                result.TotalCallsEscalated = msg.TotalCallsEscalated;
            }
            else
            {
                result.TotalCallsEscalated = source.TotalCallsEscalated;
            }
            if (msg.ShouldSerializeTotalLoggedInTime())
            {
                result.TotalLoggedInTime = msg.TotalLoggedInTime;
            }
            else
            {
                result.TotalLoggedInTime = source.TotalLoggedInTime;
            }
            // Login and logout timestamps are overwritten independently. A msg that reports only
            // LastLogOutUtc keeps source's LastLogInUtc.
            if (msg.ShouldSerializeLastLogInUtc())
            {
                result.LastLogInUtc = msg.LastLogInUtc;
            }
            else
            {
                result.LastLogInUtc = source.LastLogInUtc;
            }
            if (msg.ShouldSerializeLastLogOutUtc())
            {
                result.LastLogOutUtc = msg.LastLogOutUtc;
            }
            else
            {
                result.LastLogOutUtc = source.LastLogOutUtc;
            }

            // The returned statistics may mix fresh and carried-over fields.
            return result;
        }

        /// <summary>
        /// Merge this message with the source message.
        /// </summary>
        /// <param name="source">Source message.</param>
        /// <param name="msg">Origin message.</param>
        /// <returns>Merged message.</returns>
        public static QueueAgent Merge(this QueueAgent source, QueueAgent msg)
        {
            _ = source ?? throw new ArgumentNullException(nameof(source));
            _ = msg ?? throw new ArgumentNullException(nameof(msg));

            // The agent-level gate runs before any nested merge. A FullUpdate agent therefore
            // brings its own Stat and ActiveCalls as is, without merging them with source's.
            switch (msg.Action)
            {
                case ActionType.NoUpdates:
                    return source;
                case ActionType.FullUpdate:
                    return msg;
                case ActionType.Updated:
                    break;
                default:
                    return source;
            }

            // A new instance is built on the Updated path only.
            QueueAgent result = new QueueAgent();

            if (msg.ShouldSerializeAction())
            {
                result.Action = msg.Action;
            }
            else
            {
                result.Action = source.Action;
            }
            // Id goes through the same presence rule. When the call comes from QueueAgents, msg's
            // Id equals the dictionary key, so the agent's Id stays the same.
            if (msg.ShouldSerializeId())
            {
                result.Id = msg.Id;
            }
            else
            {
                result.Id = source.Id;
            }
            if (msg.ShouldSerializeNumber())
            {
                result.Number = msg.Number;
            }
            else
            {
                result.Number = source.Number;
            }
            if (msg.ShouldSerializeFirstName())
            {
                result.FirstName = msg.FirstName;
            }
            else
            {
                result.FirstName = source.FirstName;
            }
            if (msg.ShouldSerializeLastName())
            {
                result.LastName = msg.LastName;
            }
            else
            {
                result.LastName = source.LastName;
            }
            // Stat merges through QueueAgentStat.Merge, which applies its own Action gate. For
            // example, msg.Stat with NoUpdates returns source.Stat unchanged, even though the
            // agent itself is Updated.
            if (msg.Stat != null)
            {
                if (source.Stat != null)
                {
                    result.Stat = source.Stat.Merge(msg.Stat);
                }
                else
                {
                    result.Stat = msg.Stat;
                }
            }
            else
            {
                result.Stat = source.Stat;
            }
            // ActiveCalls is combined through its own Merge overload under the same three-way null
            // rule.
            if (msg.ActiveCalls != null)
            {
                if (source.ActiveCalls != null)
                {
                    result.ActiveCalls = source.ActiveCalls.Merge(msg.ActiveCalls);
                }
                else
                {
                    result.ActiveCalls = msg.ActiveCalls;
                }
            }
            else
            {
                result.ActiveCalls = source.ActiveCalls;
            }
            // Status, availability and priority are scalar settings replaced from msg when
            // reported.
            if (msg.ShouldSerializeQueueStatus())
            {
                result.QueueStatus = msg.QueueStatus;
            }
            else
            {
                result.QueueStatus = source.QueueStatus;
            }
            if (msg.ShouldSerializeAvailable())
            {
                result.Available = msg.Available;
            }
            else
            {
                result.Available = source.Available;
            }
            if (msg.ShouldSerializePriority())
            {
                result.Priority = msg.Priority;
            }
            else
            {
                result.Priority = source.Priority;
            }

            // A returned agent can hold nested objects shared with either input.
            return result;
        }

        /// <summary>
        /// Merge this message with the source message.
        /// </summary>
        /// <param name="source">Source message.</param>
        /// <param name="msg">Origin message.</param>
        /// <returns>Merged message.</returns>
        public static QueueAgents Merge(this QueueAgents source, QueueAgents msg)
        {
            _ = source ?? throw new ArgumentNullException(nameof(source));
            _ = msg ?? throw new ArgumentNullException(nameof(msg));

            // For the collection, FullUpdate replaces the whole agent list with msg's. Only
            // Updated merges the list item by item.
            switch (msg.Action)
            {
                case ActionType.NoUpdates:
                    return source;
                case ActionType.FullUpdate:
                    return msg;
                case ActionType.Updated:
                    break;
                default:
                    return source;
            }

            // A new container is built whose Items list is filled below.
            QueueAgents result = new QueueAgents();

            // The Action is copied under the presence rule before the items are rebuilt.
            if (msg.ShouldSerializeAction())
            {
                result.Action = msg.Action;
            }
            else
            {
                result.Action = source.Action;
            }
            // An Updated collection with no items changes nothing in the list. The branch below
            // then carries source's items across as they are.
            if (msg.Items.Count > 0)
            {
                // Source's agents are indexed by Id so that each incoming item can find, replace
                // or remove its match in one lookup.
                Dictionary<int, QueueAgent> list = new Dictionary<int, QueueAgent>();

                foreach (QueueAgent item in source.Items)
                {
                    // Dictionary.Add throws ArgumentException if source holds two agents with the
                    // same Id, so source's Ids must be unique.
                    list.Add(item.Id, item);
                }

                // Incoming items are applied in order, and a later entry for the same Id acts on
                // the result of an earlier one. For example, starting from Ids {1, 2, 3}, applying
                // Updated 2, Deleted 3 and Inserted 4 leaves 1, a merged 2, and 4.
                foreach (QueueAgent item in msg.Items)
                {
                    switch (item.Action)
                    {
                        case ActionType.FullUpdate:
                        case ActionType.Inserted:
                            {
                                // Inserted and FullUpdate both store the incoming agent whole.
                                // They add it when the Id is new and replace the existing entry
                                // otherwise, with no field merging.
                                list[item.Id] = item;
                            }
                            break;
                        case ActionType.Updated:
                            {
                                // GetValueOrDefault yields null for an unknown Id, and the pattern
                                // test fails on null. An Updated entry for an agent not in the
                                // list is therefore dropped instead of added.
                                if (list.GetValueOrDefault(item.Id) is QueueAgent updated)
                                {
                                    // The incoming item carries Updated, so QueueAgent.Merge
                                    // passes its gate and merges field by field with the stored
                                    // agent.
                                    list[item.Id] = updated.Merge(item);
                                }
                            }
                            break;
                        case ActionType.Deleted:
                            {
                                // Removing an Id that is not present returns false and changes
                                // nothing, so a repeated delete is harmless.
                                list.Remove(item.Id);
                            }
                            break;
                        // NoUpdates items and any unlisted action leave the matching entry as it
                        // is.
                        case ActionType.NoUpdates:
                        default:
                            break;
                    }
                }

                // Items are copied in the dictionary's enumeration order, which the dictionary
                // does not promise to match source's order once entries are removed and added.
                result.Items.AddRange(list.Values);
            }
            else if (source.Items.Count > 0)
            {
                // Source's agent references are copied into the new list, so the result's list is
                // distinct but its agents are shared.
                result.Items.AddRange(source.Items);
            }

            // The container is new, but its agents may be the same instances held by source or
            // msg.
            return result;
        }

        /// <summary>
        /// Merge this message with the source message.
        /// </summary>
        /// <param name="source">Source message.</param>
        /// <param name="msg">Origin message.</param>
        /// <returns>Merged message.</returns>
        public static QueueStat Merge(this QueueStat source, QueueStat msg)
        {
            _ = source ?? throw new ArgumentNullException(nameof(source));
            _ = msg ?? throw new ArgumentNullException(nameof(msg));

            // The queue-level gate runs first. A FullUpdate queue replaces agents, statistics and
            // call lists in one step instead of merging them.
            switch (msg.Action)
            {
                case ActionType.NoUpdates:
                    return source;
                case ActionType.FullUpdate:
                    return msg;
                case ActionType.Updated:
                    break;
                default:
                    return source;
            }

            // A new instance is built only for Updated queues.
            QueueStat result = new QueueStat();

            if (msg.ShouldSerializeAction())
            {
                result.Action = msg.Action;
            }
            else
            {
                result.Action = source.Action;
            }
            // Id, Name and Number follow the scalar presence rule. Within Queues, msg's Id equals
            // the dictionary key.
            if (msg.ShouldSerializeId())
            {
                result.Id = msg.Id;
            }
            else
            {
                result.Id = source.Id;
            }
            if (msg.ShouldSerializeName())
            {
                result.Name = msg.Name;
            }
            else
            {
                result.Name = source.Name;
            }
            if (msg.ShouldSerializeNumber())
            {
                result.Number = msg.Number;
            }
            else
            {
                result.Number = source.Number;
            }
            // Agents go through QueueAgents.Merge, so agent Inserted, Updated and Deleted entries
            // are applied by Id inside this queue.
            if (msg.Agents != null)
            {
                if (source.Agents != null)
                {
                    result.Agents = source.Agents.Merge(msg.Agents);
                }
                else
                {
                    result.Agents = msg.Agents;
                }
            }
            else
            {
                result.Agents = source.Agents;
            }
            // Stat goes through QueueStatistics.Merge, so counter updates use that overload's
            // Action gate and replace-not-sum rule.
            if (msg.Stat != null)
            {
                if (source.Stat != null)
                {
                    result.Stat = source.Stat.Merge(msg.Stat);
                }
                else
                {
                    result.Stat = msg.Stat;
                }
            }
            else
            {
                result.Stat = source.Stat;
            }
            // Waiting, polling and callback calls each merge through their own Merge overload
            // under the same rule: merge when both exist, take msg's when only it has one, keep
            // source's otherwise.
            if (msg.WaitingCalls != null)
            {
                if (source.WaitingCalls != null)
                {
                    result.WaitingCalls = source.WaitingCalls.Merge(msg.WaitingCalls);
                }
                else
                {
                    result.WaitingCalls = msg.WaitingCalls;
                }
            }
            else
            {
                result.WaitingCalls = source.WaitingCalls;
            }
            if (msg.PollingCalls != null)
            {
                if (source.PollingCalls != null)
                {
                    result.PollingCalls = source.PollingCalls.Merge(msg.PollingCalls);
                }
                else
                {
                    result.PollingCalls = msg.PollingCalls;
                }
            }
            else
            {
                result.PollingCalls = source.PollingCalls;
            }
            if (msg.CallBackCalls != null)
            {
                if (source.CallBackCalls != null)
                {
                    result.CallBackCalls = source.CallBackCalls.Merge(msg.CallBackCalls);
                }
                else
                {
                    result.CallBackCalls = msg.CallBackCalls;
                }
            }
            else
            {
                result.CallBackCalls = source.CallBackCalls;
            }
            // Availability is a scalar and is replaced from msg when reported.
            if (msg.ShouldSerializeAvailable())
            {
                result.Available = msg.Available;
            }
            else
            {
                result.Available = source.Available;
            }

            // The queue returned combines the recursively merged children with the chosen scalar
            // fields.
            return result;
        }

        /// <summary>
        /// Merge this message with the source message.
        /// </summary>
        /// <param name="source">Source message.</param>
        /// <param name="msg">Origin message.</param>
        /// <returns>Merged message.</returns>
        public static Queues Merge(this Queues source, Queues msg)
        {
            _ = source ?? throw new ArgumentNullException(nameof(source));
            _ = msg ?? throw new ArgumentNullException(nameof(msg));

            // For the queue list, FullUpdate takes msg's list whole, and NoUpdates or any unknown
            // action keeps source's.
            switch (msg.Action)
            {
                case ActionType.NoUpdates:
                    return source;
                case ActionType.FullUpdate:
                    return msg;
                case ActionType.Updated:
                    break;
                default:
                    return source;
            }

            // A new container is built for the Updated path.
            Queues result = new Queues();

            if (msg.ShouldSerializeAction())
            {
                result.Action = msg.Action;
            }
            else
            {
                result.Action = source.Action;
            }
            // The item rebuild runs only when msg carries queue entries. With none, source's
            // queues are copied across unchanged.
            if (msg.Items.Count > 0)
            {
                // Source's queues are keyed by Id to apply the incoming changes.
                Dictionary<int, QueueStat> list = new Dictionary<int, QueueStat>();

                foreach (QueueStat item in source.Items)
                {
                    // A duplicate queue Id in source makes Add throw ArgumentException before any
                    // change is applied.
                    list.Add(item.Id, item);
                }

                // Changes are applied in msg's order. For example, with source queues {10, 20},
                // entries Deleted 10 then Inserted 10 leave a fresh 10 and 20, while the reverse
                // order leaves only 20.
                foreach (QueueStat item in msg.Items)
                {
                    switch (item.Action)
                    {
                        case ActionType.FullUpdate:
                        case ActionType.Inserted:
                            {
                                // The incoming queue is stored whole, with no field merge against
                                // any existing entry.
                                list[item.Id] = item;
                            }
                            break;
                        case ActionType.Updated:
                            {
                                // An Updated entry only merges with a queue already in the list.
                                // Unknown Ids are ignored.
                                if (list.GetValueOrDefault(item.Id) is QueueStat updated)
                                {
                                    // This calls QueueStat.Merge, which in turn merges agents,
                                    // statistics and call lists, so a single queue update can
                                    // change several nested layers.
                                    list[item.Id] = updated.Merge(item);
                                }
                            }
                            break;
                        case ActionType.Deleted:
                            {
                                // Deleting an unknown Id does nothing.
                                list.Remove(item.Id);
                            }
                            break;
                        case ActionType.NoUpdates:
                        default:
                            break;
                    }
                }

                // The result list follows the dictionary's enumeration order.
                result.Items.AddRange(list.Values);
            }
            else if (source.Items.Count > 0)
            {
                // The queue instances are shared with source, not copied.
                result.Items.AddRange(source.Items);
            }

            return result;
        }

        /// <summary>
        /// Merge this message with the source message.
        /// </summary>
        /// <param name="source">Source message.</param>
        /// <param name="msg">Origin message.</param>
        /// <returns>Merged message.</returns>
        public static IVRInfo Merge(this IVRInfo source, IVRInfo msg)
        {
            _ = source ?? throw new ArgumentNullException(nameof(source));
            _ = msg ?? throw new ArgumentNullException(nameof(msg));

            // An IVR entry uses the same gate: only Updated merges fields, and every other Action
            // returns one of the inputs as is.
            switch (msg.Action)
            {
                case ActionType.NoUpdates:
                    return source;
                case ActionType.FullUpdate:
                    return msg;
                case ActionType.Updated:
                    break;
                default:
                    return source;
            }

            // A new instance is built only when fields must be combined.
            IVRInfo result = new IVRInfo();

            if (msg.ShouldSerializeAction())
            {
                result.Action = msg.Action;
            }
            else
            {
                result.Action = source.Action;
            }
            // Id, Name and Number each come from msg when reported and from source otherwise.
            if (msg.ShouldSerializeId())
            {
                result.Id = msg.Id;
            }
            else
            {
                result.Id = source.Id;
            }
            if (msg.ShouldSerializeName())
            {
                result.Name = msg.Name;
            }
            else
            {
                result.Name = source.Name;
            }
            if (msg.ShouldSerializeNumber())
            {
                result.Number = msg.Number;
            }
            else
            {
                result.Number = source.Number;
            }
            // WaitingCalls is the only nested message here, and it merges through its own overload
            // when both sides have one.
            if (msg.WaitingCalls != null)
            {
                if (source.WaitingCalls != null)
                {
                    result.WaitingCalls = source.WaitingCalls.Merge(msg.WaitingCalls);
                }
                else
                {
                    result.WaitingCalls = msg.WaitingCalls;
                }
            }
            else
            {
                result.WaitingCalls = source.WaitingCalls;
            }

            // Scalar fields and the waiting-call list may come from different inputs.
            return result;
        }

        /// <summary>
        /// Merge this message with the source message.
        /// </summary>
        /// <param name="source">Source message.</param>
        /// <param name="msg">Origin message.</param>
        /// <returns>Merged message.</returns>
        public static IVRs Merge(this IVRs source, IVRs msg)
        {
            _ = source ?? throw new ArgumentNullException(nameof(source));
            _ = msg ?? throw new ArgumentNullException(nameof(msg));

            // The IVR list shares the collection gate: NoUpdates keeps source, FullUpdate takes
            // msg, and unknown actions keep source.
            switch (msg.Action)
            {
                case ActionType.NoUpdates:
                    return source;
                case ActionType.FullUpdate:
                    return msg;
                case ActionType.Updated:
                    break;
                default:
                    return source;
            }

            // A new container is built for item-level changes.
            IVRs result = new IVRs();

            if (msg.ShouldSerializeAction())
            {
                result.Action = msg.Action;
            }
            else
            {
                result.Action = source.Action;
            }
            // When msg has no IVR entries, the else branch keeps source's entries.
            if (msg.Items.Count > 0)
            {
                // The map holds source's IVRs by Id while msg's entries are applied.
                Dictionary<int, IVRInfo> list = new Dictionary<int, IVRInfo>();

                foreach (IVRInfo item in source.Items)
                {
                    // Source's IVR Ids must be unique, or Add throws ArgumentException.
                    list.Add(item.Id, item);
                }

                // Each entry acts on the map as it stands after the earlier entries, so order
                // matters when one Id appears more than once.
                foreach (IVRInfo item in msg.Items)
                {
                    switch (item.Action)
                    {
                        case ActionType.FullUpdate:
                        case ActionType.Inserted:
                            {
                                // Inserted and FullUpdate entries replace or add the IVR whole.
                                list[item.Id] = item;
                            }
                            break;
                        case ActionType.Updated:
                            {
                                // An update for an IVR missing from the map is skipped, not
                                // inserted.
                                if (list.GetValueOrDefault(item.Id) is IVRInfo updated)
                                {
                                    // IVRInfo.Merge keeps source's fields where the incoming entry
                                    // does not report them and merges the waiting calls.
                                    list[item.Id] = updated.Merge(item);
                                }
                            }
                            break;
                        case ActionType.Deleted:
                            {
                                // Removing an absent Id is a no-op.
                                list.Remove(item.Id);
                            }
                            break;
                        case ActionType.NoUpdates:
                        default:
                            break;
                    }
                }

                // The rebuilt list holds what remains after every entry is applied, in the
                // dictionary's enumeration order.
                result.Items.AddRange(list.Values);
            }
            else if (source.Items.Count > 0)
            {
                // Source's IVR instances are reused in the new list.
                result.Items.AddRange(source.Items);
            }

            // The returned container is new, but its IVR entries may be shared with either input.
            return result;
        }
    }
}
