/*
 * Combines two messages of the same type field by field into one result, where values present in
 * the second argument (msg) win and the first argument (source) fills the gaps. Each scalar field
 * is decided by msg's ShouldSerialize check for that field. A nested message field is merged by
 * the matching Merge overload when both sides are non-null. A repeated field takes only msg's
 * items. A few fields are copied from msg with no check at all, so for those the source value is
 * lost. ExtensionInfo and ResponseGetExtensions first switch on msg.Action and may hand back one
 * of the inputs itself, and ResponseGetExtensions also applies per-item insert, update and delete
 * actions keyed by Id.
 */
using System;
using System.Collections.Generic;

namespace MyPhone.Notifications.Extensions
{
    public static partial class GenericMessageMergeExtensions
    {
        /// <summary>
        /// Builds a merged queue call record. Id comes straight from msg, and every other scalar
        /// falls back to source when msg's ShouldSerialize check for it is false. For example, if
        /// source has Waiting 30 and msg leaves Waiting unset, the result has Waiting 30; if msg
        /// sets Waiting to 5, the result has 5. TimeStart, Queue and User are nested and follow the
        /// three-way null rule.
        /// </summary>
        public static MyPhone.Notifications.QueueCallRecord Merge(this MyPhone.Notifications.QueueCallRecord source, QueueCallRecord msg)
        {
            // A fresh instance is filled from the two inputs, so the assignments below only write
            // to result and never to source or msg.
            var result = new MyPhone.Notifications.QueueCallRecord();
            // There is no presence check here, so a msg that carries no Id gives the result msg's
            // default Id rather than keeping source's.
            result.Id = msg.Id;
            if (msg.ShouldSerializeQueueNumber()) result.QueueNumber = msg.QueueNumber;
            else result.QueueNumber = source.QueueNumber;
            // Three-way rule for nested fields: both non-null merges them recursively, only msg
            // non-null takes msg's object, and otherwise source's object is used, which may itself
            // be null.
            if (msg.TimeStart != null && source.TimeStart != null) result.TimeStart = Extensions.GenericMessageMergeExtensions.Merge(source.TimeStart, msg.TimeStart);
            else if (msg.TimeStart != null) result.TimeStart = msg.TimeStart;
            else result.TimeStart = source.TimeStart;
            if (msg.ShouldSerializeWaiting()) result.Waiting = msg.Waiting;
            else result.Waiting = source.Waiting;
            if (msg.ShouldSerializePolling()) result.Polling = msg.Polling;
            else result.Polling = source.Polling;
            if (msg.ShouldSerializeFromUserPart()) result.FromUserPart = msg.FromUserPart;
            else result.FromUserPart = source.FromUserPart;
            if (msg.ShouldSerializeFromDisplayName()) result.FromDisplayName = msg.FromDisplayName;
            else result.FromDisplayName = source.FromDisplayName;
            if (msg.ShouldSerializeDealStatus()) result.DealStatus = msg.DealStatus;
            else result.DealStatus = source.DealStatus;
            if (msg.ShouldSerializeIsManager()) result.IsManager = msg.IsManager;
            else result.IsManager = source.IsManager;
            // Queue is resolved the same way as TimeStart, so a msg without a Queue leaves
            // source's Queue in the result untouched.
            if (msg.Queue != null && source.Queue != null) result.Queue = Extensions.GenericMessageMergeExtensions.Merge(source.Queue, msg.Queue);
            else if (msg.Queue != null) result.Queue = msg.Queue;
            else result.Queue = source.Queue;
            if (msg.User != null && source.User != null) result.User = Extensions.GenericMessageMergeExtensions.Merge(source.User, msg.User);
            else if (msg.User != null) result.User = msg.User;
            else result.User = source.User;
            return result;
        }
        /// <summary>
        /// Merges a paged query request. Each paging field falls back on its own. For example, if
        /// source has RecordLimit 50 and RecordOffset 0 and msg sets only RecordOffset 50, the
        /// result asks for limit 50 at offset 50.
        /// </summary>
        public static MyPhone.Notifications.RequestQueueCalls Merge(this MyPhone.Notifications.RequestQueueCalls source, RequestQueueCalls msg)
        {
            var result = new MyPhone.Notifications.RequestQueueCalls();
            if (msg.TimeStart != null && source.TimeStart != null) result.TimeStart = Extensions.GenericMessageMergeExtensions.Merge(source.TimeStart, msg.TimeStart);
            else if (msg.TimeStart != null) result.TimeStart = msg.TimeStart;
            else result.TimeStart = source.TimeStart;
            // RecordLimit and RecordOffset are decided separately, so changing one never resets
            // the other.
            if (msg.ShouldSerializeRecordLimit()) result.RecordLimit = msg.RecordLimit;
            else result.RecordLimit = source.RecordLimit;
            if (msg.ShouldSerializeRecordOffset()) result.RecordOffset = msg.RecordOffset;
            else result.RecordOffset = source.RecordOffset;
            if (msg.ShouldSerializeSearch()) result.Search = msg.Search;
            else result.Search = source.Search;
            return result;
        }
        /// <summary>
        /// Follows the same rules as the paged query request, but has only the time and search
        /// criteria, with no limit or offset.
        /// </summary>
        public static MyPhone.Notifications.RequestQueueCallsCount Merge(this MyPhone.Notifications.RequestQueueCallsCount source, RequestQueueCallsCount msg)
        {
            var result = new MyPhone.Notifications.RequestQueueCallsCount();
            if (msg.TimeStart != null && source.TimeStart != null) result.TimeStart = Extensions.GenericMessageMergeExtensions.Merge(source.TimeStart, msg.TimeStart);
            else if (msg.TimeStart != null) result.TimeStart = msg.TimeStart;
            else result.TimeStart = source.TimeStart;
            if (msg.ShouldSerializeSearch()) result.Search = msg.Search;
            else result.Search = source.Search;
            return result;
        }
        /// <summary>
        /// Id is copied from msg unconditionally. DealStatus, IsVisible and QueueNumber each keep
        /// source's value unless msg reports them as set.
        /// </summary>
        public static MyPhone.Notifications.RequestSetQueueCallData Merge(this MyPhone.Notifications.RequestSetQueueCallData source, RequestSetQueueCallData msg)
        {
            var result = new MyPhone.Notifications.RequestSetQueueCallData();
            result.Id = msg.Id;
            if (msg.ShouldSerializeDealStatus()) result.DealStatus = msg.DealStatus;
            else result.DealStatus = source.DealStatus;
            if (msg.ShouldSerializeIsVisible()) result.IsVisible = msg.IsVisible;
            else result.IsVisible = source.IsVisible;
            if (msg.ShouldSerializeQueueNumber()) result.QueueNumber = msg.QueueNumber;
            else result.QueueNumber = source.QueueNumber;
            return result;
        }
        /// <summary>
        /// IdLists is replaced as a whole and its contents are not merged. A non-null msg.IdLists
        /// wins even if it holds fewer ids than source's.
        /// </summary>
        public static MyPhone.Notifications.RequestSetQueueCallDataBulk Merge(this MyPhone.Notifications.RequestSetQueueCallDataBulk source, RequestSetQueueCallDataBulk msg)
        {
            var result = new MyPhone.Notifications.RequestSetQueueCallDataBulk();
            if (msg.IdLists != null) result.IdLists = msg.IdLists;
            else result.IdLists = source.IdLists;
            // Only msg's queue numbers are added, and source's list is never read. If source holds
            // [1, 2] and msg holds [], the result is empty; if msg holds [3], the result is [3].
            if (msg.QueueNumbers.Count > 0) result.QueueNumbers.AddRange(msg.QueueNumbers);
            if (msg.ShouldSerializeDealStatus()) result.DealStatus = msg.DealStatus;
            else result.DealStatus = source.DealStatus;
            if (msg.ShouldSerializeIsVisible()) result.IsVisible = msg.IsVisible;
            else result.IsVisible = source.IsVisible;
            return result;
        }
        /// <summary>
        /// Only msg.Records is used and source is never dereferenced. The result is a new message
        /// holding msg's records, and it is empty when msg has none.
        /// </summary>
        public static MyPhone.Notifications.ResponseQueueCalls Merge(this MyPhone.Notifications.ResponseQueueCalls source, ResponseQueueCalls msg)
        {
            var result = new MyPhone.Notifications.ResponseQueueCalls();
            if (msg.Records.Count > 0) result.Records.AddRange(msg.Records);
            return result;
        }
        /// <summary>
        /// Merges one party of a call. Id is taken from msg. The three timestamps and the two
        /// contacts use the three-way null rule, and each party and via field falls back to source
        /// individually.
        /// </summary>
        public static MyPhone.Notifications.CallHistoryParty Merge(this MyPhone.Notifications.CallHistoryParty source, CallHistoryParty msg)
        {
            var result = new MyPhone.Notifications.CallHistoryParty();
            result.Id = msg.Id;
            // Each timestamp is resolved on its own. A msg that carries only EndedAt keeps
            // source's StartTime and ConnectedAt.
            if (msg.StartTime != null && source.StartTime != null) result.StartTime = Extensions.GenericMessageMergeExtensions.Merge(source.StartTime, msg.StartTime);
            else if (msg.StartTime != null) result.StartTime = msg.StartTime;
            else result.StartTime = source.StartTime;
            if (msg.ConnectedAt != null && source.ConnectedAt != null) result.ConnectedAt = Extensions.GenericMessageMergeExtensions.Merge(source.ConnectedAt, msg.ConnectedAt);
            else if (msg.ConnectedAt != null) result.ConnectedAt = msg.ConnectedAt;
            else result.ConnectedAt = source.ConnectedAt;
            if (msg.EndedAt != null && source.EndedAt != null) result.EndedAt = Extensions.GenericMessageMergeExtensions.Merge(source.EndedAt, msg.EndedAt);
            else if (msg.EndedAt != null) result.EndedAt = msg.EndedAt;
            else result.EndedAt = source.EndedAt;
            if (msg.ShouldSerializePartyDN()) result.PartyDN = msg.PartyDN;
            else result.PartyDN = source.PartyDN;
            if (msg.ShouldSerializePartyDNType()) result.PartyDNType = msg.PartyDNType;
            else result.PartyDNType = source.PartyDNType;
            if (msg.ShouldSerializePartyDNName()) result.PartyDNName = msg.PartyDNName;
            else result.PartyDNName = source.PartyDNName;
            if (msg.ShouldSerializePartyCallerId()) result.PartyCallerId = msg.PartyCallerId;
            else result.PartyCallerId = source.PartyCallerId;
            if (msg.ShouldSerializeViaRole()) result.ViaRole = msg.ViaRole;
            else result.ViaRole = source.ViaRole;
            if (msg.ShouldSerializeViaDN()) result.ViaDN = msg.ViaDN;
            else result.ViaDN = source.ViaDN;
            if (msg.ShouldSerializeViaDNType()) result.ViaDNType = msg.ViaDNType;
            else result.ViaDNType = source.ViaDNType;
            if (msg.ShouldSerializeViaDNName()) result.ViaDNName = msg.ViaDNName;
            else result.ViaDNName = source.ViaDNName;
            if (msg.ShouldSerializeViaCallerId()) result.ViaCallerId = msg.ViaCallerId;
            else result.ViaCallerId = source.ViaCallerId;
            if (msg.ShouldSerializeCallType()) result.CallType = msg.CallType;
            else result.CallType = source.CallType;
            // PartyContact and ViaContact recurse only when both sides exist. A contact present
            // only in source survives, and one present only in msg is taken as is.
            if (msg.PartyContact != null && source.PartyContact != null) result.PartyContact = Extensions.GenericMessageMergeExtensions.Merge(source.PartyContact, msg.PartyContact);
            else if (msg.PartyContact != null) result.PartyContact = msg.PartyContact;
            else result.PartyContact = source.PartyContact;
            if (msg.ViaContact != null && source.ViaContact != null) result.ViaContact = Extensions.GenericMessageMergeExtensions.Merge(source.ViaContact, msg.ViaContact);
            else if (msg.ViaContact != null) result.ViaContact = msg.ViaContact;
            else result.ViaContact = source.ViaContact;
            return result;
        }
        /// <summary>
        /// Parties are taken only from msg and are not matched to source's parties by Id. An empty
        /// msg list yields an empty result list even when source had parties.
        /// </summary>
        public static MyPhone.Notifications.CallHistoryConnections Merge(this MyPhone.Notifications.CallHistoryConnections source, CallHistoryConnections msg)
        {
            var result = new MyPhone.Notifications.CallHistoryConnections();
            if (msg.Parties.Count > 0) result.Parties.AddRange(msg.Parties);
            return result;
        }
        /// <summary>
        /// Merges one leg of a quality report. Number, UserAgent and Codec are copied from msg
        /// unconditionally, and the remaining address and metric fields fall back to source. For
        /// example, if msg sets only RxLost 3, the result has RxLost 3, msg's values for Number,
        /// UserAgent and Codec (defaults if unset), and source's values for every other metric.
        /// </summary>
        public static MyPhone.Notifications.QualityReport.LegReport Merge(this MyPhone.Notifications.QualityReport.LegReport source, QualityReport.LegReport msg)
        {
            var result = new MyPhone.Notifications.QualityReport.LegReport();
            result.Number = msg.Number;
            result.UserAgent = msg.UserAgent;
            if (msg.ShouldSerializeAddress()) result.Address = msg.Address;
            else result.Address = source.Address;
            if (msg.ShouldSerializeType()) result.Type = msg.Type;
            else result.Type = source.Type;
            // Codec sits between checked fields but has no check, so it follows msg even when msg
            // never set it.
            result.Codec = msg.Codec;
            if (msg.ShouldSerializeMOSFromPBX()) result.MOSFromPBX = msg.MOSFromPBX;
            else result.MOSFromPBX = source.MOSFromPBX;
            if (msg.ShouldSerializeRtt()) result.Rtt = msg.Rtt;
            else result.Rtt = source.Rtt;
            if (msg.ShouldSerializeRxJitter()) result.RxJitter = msg.RxJitter;
            else result.RxJitter = source.RxJitter;
            if (msg.ShouldSerializeRxLost()) result.RxLost = msg.RxLost;
            else result.RxLost = source.RxLost;
            if (msg.ShouldSerializeRxPackets()) result.RxPackets = msg.RxPackets;
            else result.RxPackets = source.RxPackets;
            if (msg.ShouldSerializeMOSToPBX()) result.MOSToPBX = msg.MOSToPBX;
            else result.MOSToPBX = source.MOSToPBX;
            if (msg.ShouldSerializeTxJitter()) result.TxJitter = msg.TxJitter;
            else result.TxJitter = source.TxJitter;
            if (msg.ShouldSerializeTxLost()) result.TxLost = msg.TxLost;
            else result.TxLost = source.TxLost;
            if (msg.ShouldSerializeTxPackets()) result.TxPackets = msg.TxPackets;
            else result.TxPackets = source.TxPackets;
            if (msg.ShouldSerializeTxBursts()) result.TxBursts = msg.TxBursts;
            else result.TxBursts = source.TxBursts;
            if (msg.ShouldSerializeTxBurstLen()) result.TxBurstLen = msg.TxBurstLen;
            else result.TxBurstLen = source.TxBurstLen;
            if (msg.ShouldSerializeDuration()) result.Duration = msg.Duration;
            else result.Duration = source.Duration;
            if (msg.ShouldSerializeTunnelAddress()) result.TunnelAddress = msg.TunnelAddress;
            else result.TunnelAddress = source.TunnelAddress;
            return result;
        }
        /// <summary>
        /// CallID, Summary and Transcoding always come from msg. Party1 and Party2 are combined by
        /// the matching Merge overload when both sides are non-null, and Mos falls back to source.
        /// </summary>
        public static MyPhone.Notifications.QualityReport Merge(this MyPhone.Notifications.QualityReport source, QualityReport msg)
        {
            var result = new MyPhone.Notifications.QualityReport();
            result.CallID = msg.CallID;
            result.Summary = msg.Summary;
            if (msg.Party1 != null && source.Party1 != null) result.Party1 = Extensions.GenericMessageMergeExtensions.Merge(source.Party1, msg.Party1);
            else if (msg.Party1 != null) result.Party1 = msg.Party1;
            else result.Party1 = source.Party1;
            if (msg.Party2 != null && source.Party2 != null) result.Party2 = Extensions.GenericMessageMergeExtensions.Merge(source.Party2, msg.Party2);
            else if (msg.Party2 != null) result.Party2 = msg.Party2;
            else result.Party2 = source.Party2;
            result.Transcoding = msg.Transcoding;
            if (msg.ShouldSerializeMos()) result.Mos = msg.Mos;
            else result.Mos = source.Mos;
            return result;
        }
        /// <summary>
        /// DnOwner and Id come from msg unconditionally, and Connections uses the three-way null
        /// rule. HasQualityRecords falls back to source.
        /// </summary>
        public static MyPhone.Notifications.CallHistoryRecord Merge(this MyPhone.Notifications.CallHistoryRecord source, CallHistoryRecord msg)
        {
            var result = new MyPhone.Notifications.CallHistoryRecord();
            result.DnOwner = msg.DnOwner;
            result.Id = msg.Id;
            if (msg.Connections != null && source.Connections != null) result.Connections = Extensions.GenericMessageMergeExtensions.Merge(source.Connections, msg.Connections);
            else if (msg.Connections != null) result.Connections = msg.Connections;
            else result.Connections = source.Connections;
            // Quality entries are taken from msg only, so this list and HasQualityRecords can
            // disagree after a merge if msg sets one but not the other.
            if (msg.Qualities.Count > 0) result.Qualities.AddRange(msg.Qualities);
            if (msg.ShouldSerializeHasQualityRecords()) result.HasQualityRecords = msg.HasQualityRecords;
            else result.HasQualityRecords = source.HasQualityRecords;
            return result;
        }
        /// <summary>
        /// The result holds only msg's quality entries, and source is never read.
        /// </summary>
        public static MyPhone.Notifications.ResponseCallQualityReport Merge(this MyPhone.Notifications.ResponseCallQualityReport source, ResponseCallQualityReport msg)
        {
            var result = new MyPhone.Notifications.ResponseCallQualityReport();
            if (msg.Qualities.Count > 0) result.Qualities.AddRange(msg.Qualities);
            return result;
        }
        /// <summary>
        /// Unlike the queue-call request, CallType, DnOwner, RecordLimit and RecordOffset are
        /// copied from msg without a check. For example, if source asks for limit 50 at offset 100
        /// and msg sets only Search, the result carries msg's limit and offset (defaults if unset),
        /// not 50 and 100.
        /// </summary>
        public static MyPhone.Notifications.RequestCallHistory Merge(this MyPhone.Notifications.RequestCallHistory source, RequestCallHistory msg)
        {
            var result = new MyPhone.Notifications.RequestCallHistory();
            result.CallType = msg.CallType;
            result.DnOwner = msg.DnOwner;
            result.RecordLimit = msg.RecordLimit;
            result.RecordOffset = msg.RecordOffset;
            if (msg.ShouldSerializeSearch()) result.Search = msg.Search;
            else result.Search = source.Search;
            // From and To form the date range, and each end is merged separately with the
            // three-way null rule.
            if (msg.From != null && source.From != null) result.From = Extensions.GenericMessageMergeExtensions.Merge(source.From, msg.From);
            else if (msg.From != null) result.From = msg.From;
            else result.From = source.From;
            if (msg.To != null && source.To != null) result.To = Extensions.GenericMessageMergeExtensions.Merge(source.To, msg.To);
            else if (msg.To != null) result.To = msg.To;
            else result.To = source.To;
            return result;
        }
        /// <summary>
        /// Counterpart of the history request without paging: CallType and DnOwner always come from
        /// msg, while Search, From and To can fall back to source.
        /// </summary>
        public static MyPhone.Notifications.RequestCallHistoryCount Merge(this MyPhone.Notifications.RequestCallHistoryCount source, RequestCallHistoryCount msg)
        {
            var result = new MyPhone.Notifications.RequestCallHistoryCount();
            result.CallType = msg.CallType;
            result.DnOwner = msg.DnOwner;
            if (msg.ShouldSerializeSearch()) result.Search = msg.Search;
            else result.Search = source.Search;
            if (msg.From != null && source.From != null) result.From = Extensions.GenericMessageMergeExtensions.Merge(source.From, msg.From);
            else if (msg.From != null) result.From = msg.From;
            else result.From = source.From;
            if (msg.To != null && source.To != null) result.To = Extensions.GenericMessageMergeExtensions.Merge(source.To, msg.To);
            else if (msg.To != null) result.To = msg.To;
            else result.To = source.To;
            return result;
        }
        /// <summary>
        /// The result holds only msg's history records, and source is never read.
        /// </summary>
        public static MyPhone.Notifications.ResponseCallHistory Merge(this MyPhone.Notifications.ResponseCallHistory source, ResponseCallHistory msg)
        {
            var result = new MyPhone.Notifications.ResponseCallHistory();
            if (msg.Records.Count > 0) result.Records.AddRange(msg.Records);
            return result;
        }
        /// <summary>
        /// Type always comes from msg. IdLists is picked whole by a null test, and StartFrom uses
        /// the three-way null rule.
        /// </summary>
        public static MyPhone.Notifications.RequestDeleteCallHistory Merge(this MyPhone.Notifications.RequestDeleteCallHistory source, RequestDeleteCallHistory msg)
        {
            var result = new MyPhone.Notifications.RequestDeleteCallHistory();
            result.Type = msg.Type;
            if (msg.IdLists != null) result.IdLists = msg.IdLists;
            else result.IdLists = source.IdLists;
            if (msg.StartFrom != null && source.StartFrom != null) result.StartFrom = Extensions.GenericMessageMergeExtensions.Merge(source.StartFrom, msg.StartFrom);
            else if (msg.StartFrom != null) result.StartFrom = msg.StartFrom;
            else result.StartFrom = source.StartFrom;
            return result;
        }
        /// <summary>
        /// The outcome depends on msg.Action. NoUpdates and any unlisted action return the source
        /// instance itself, and FullUpdate returns the msg instance itself. Only Updated builds a
        /// new object that merges field by field. Because an input can be returned directly, a
        /// caller that mutates the result may also be mutating source or msg.
        /// </summary>
        public static MyPhone.Notifications.ExtensionInfo Merge(this MyPhone.Notifications.ExtensionInfo source, ExtensionInfo msg)
        {
            switch (msg.Action)
            {
                // msg is ignored entirely and source is passed through, so nothing is allocated.
                case ActionType.NoUpdates: return source;
                // msg replaces source wholesale: even fields msg leaves unset do not fall back to
                // source.
                case ActionType.FullUpdate: return msg;
                case ActionType.Updated: var result = new MyPhone.Notifications.ExtensionInfo();
            // Copying Action keeps Updated on the merged item, so the result records how it was
            // produced.
            result.Action = msg.Action;
            // Id is copied without a check, and ResponseGetExtensions relies on this because it
            // keys items by Id and the merged item keeps msg's Id.
            result.Id = msg.Id;
            if (msg.ShouldSerializeType()) result.Type = msg.Type;
            else result.Type = source.Type;
            if (msg.ShouldSerializeNumber()) result.Number = msg.Number;
            else result.Number = source.Number;
            if (msg.ShouldSerializeFirstName()) result.FirstName = msg.FirstName;
            else result.FirstName = source.FirstName;
            if (msg.ShouldSerializeLastName()) result.LastName = msg.LastName;
            else result.LastName = source.LastName;
            if (msg.ShouldSerializeMobileNumber()) result.MobileNumber = msg.MobileNumber;
            else result.MobileNumber = source.MobileNumber;
            if (msg.ShouldSerializeEmailAddress()) result.EmailAddress = msg.EmailAddress;
            else result.EmailAddress = source.EmailAddress;
            if (msg.ShouldSerializeOther()) result.Other = msg.Other;
            else result.Other = source.Other;
            // ContactImage, like every field in this branch, keeps source's value unless msg
            // reports it as set, so an update that omits the image leaves the old one in place.
            if (msg.ShouldSerializeContactImage()) result.ContactImage = msg.ContactImage;
            else result.ContactImage = source.ContactImage;
            if (msg.ShouldSerializeHideInPhoneBook()) result.HideInPhoneBook = msg.HideInPhoneBook;
            else result.HideInPhoneBook = source.HideInPhoneBook;
            return result;
                // Actions such as Inserted or Deleted are not handled at this level and leave
                // source as it is.
                default: return source;
            }
        }
        /// <summary>
        /// Only Type is merged, falling back to source when msg does not report it as set.
        /// </summary>
        public static MyPhone.Notifications.RequestGetExtensions Merge(this MyPhone.Notifications.RequestGetExtensions source, RequestGetExtensions msg)
        {
            var result = new MyPhone.Notifications.RequestGetExtensions();
            if (msg.ShouldSerializeType()) result.Type = msg.Type;
            else result.Type = source.Type;
            return result;
        }
        /// <summary>
        /// Uses the same top-level Action switch as ExtensionInfo: NoUpdates and unknown actions
        /// return source, and FullUpdate returns msg. Updated rebuilds the item list from source's
        /// items plus msg's per-item changes, and when msg has no items, source's items are copied
        /// across unchanged.
        /// </summary>
        public static MyPhone.Notifications.ResponseGetExtensions Merge(this MyPhone.Notifications.ResponseGetExtensions source, ResponseGetExtensions msg)
        {
            switch (msg.Action)
            {
                case ActionType.NoUpdates: return source;
                case ActionType.FullUpdate: return msg;
                case ActionType.Updated: var result = new MyPhone.Notifications.ResponseGetExtensions();
            result.Action = msg.Action;
            // For example, suppose source has Ids 1, 2, 3 and msg holds 2 Deleted, 4 Inserted, 1
            // Updated and 9 Updated. The result then holds 1 (merged), 3 and 4, and 9 is dropped
            // because no item with that Id exists.
            if (msg.Items.Count > 0)
            {
                var dict = new System.Collections.Generic.Dictionary<int, MyPhone.Notifications.ExtensionInfo>();
                // Dictionary.Add throws ArgumentException if two source items share an Id, so
                // source's Ids must be unique for this branch to succeed.
                foreach (var message in source.Items) dict.Add(message.Id, message);
                // Incoming items are applied in list order, so when two entries target the same
                // Id, the later one decides the outcome.
                foreach (var message in msg.Items)
                {
                    var key = message.Id;
                    switch (message.Action)
                    {
                        // FullUpdate and Inserted both store msg's item as is, which replaces any
                        // existing entry with that Id or adds a new one.
                        case ActionType.FullUpdate: case ActionType.Inserted: dict[key] = message; break;
                        // The existing entry is merged with the ExtensionInfo overload above.
                        // Since message.Action is Updated, that call takes its field-by-field
                        // branch. An Updated item whose Id is not present is skipped, not
                        // inserted.
                        case ActionType.Updated: var item = dict.GetValueOrDefault(message.Id); if (item != null) dict[key] = item.Merge(message); break;
                        // Removing an absent Id does nothing. Items with any other action, such as
                        // NoUpdates, match no case and leave the entry as it was.
                        case ActionType.Deleted: dict.Remove(message.Id); break;
                    }
                }
                // Items come out in the dictionary's enumeration order, and the Dictionary
                // contract does not promise this matches the order of source's items.
                result.Items.AddRange(dict.Values);
            }
            else if (source.Items.Count > 0) result.Items.AddRange(source.Items);
            return result;
                default: return source;
            }
        }
        /// <summary>
        /// Success always comes from msg. The error fields fall back to source one by one, and
        /// Parameters holds only msg's entries.
        /// </summary>
        public static MyPhone.Notifications.ResponseAcknowledge Merge(this MyPhone.Notifications.ResponseAcknowledge source, ResponseAcknowledge msg)
        {
            var result = new MyPhone.Notifications.ResponseAcknowledge();
            result.Success = msg.Success;
            if (msg.ShouldSerializeErrorCode()) result.ErrorCode = msg.ErrorCode;
            else result.ErrorCode = source.ErrorCode;
            if (msg.ShouldSerializeMessage()) result.Message = msg.Message;
            else result.Message = source.Message;
            if (msg.ShouldSerializeExceptionType()) result.ExceptionType = msg.ExceptionType;
            else result.ExceptionType = source.ExceptionType;
            if (msg.ShouldSerializeExceptionMessage()) result.ExceptionMessage = msg.ExceptionMessage;
            else result.ExceptionMessage = source.ExceptionMessage;
            if (msg.ShouldSerializeErrorType()) result.ErrorType = msg.ErrorType;
            else result.ErrorType = source.ErrorType;
            // source.Parameters is never read, so an acknowledgement merged from a msg without
            // parameters ends up with none.
            if (msg.Parameters.Count > 0) result.Parameters.AddRange(msg.Parameters);
            return result;
        }
        /// <summary>
        /// Every scalar falls back to source on its own check. Contact is the only nested field and
        /// uses the three-way null rule.
        /// </summary>
        public static MyPhone.Notifications.ChatRecipient Merge(this MyPhone.Notifications.ChatRecipient source, ChatRecipient msg)
        {
            var result = new MyPhone.Notifications.ChatRecipient();
            if (msg.ShouldSerializeExtNumber()) result.ExtNumber = msg.ExtNumber;
            else result.ExtNumber = source.ExtNumber;
            if (msg.ShouldSerializeName()) result.Name = msg.Name;
            else result.Name = source.Name;
            if (msg.ShouldSerializeBridgeNumber()) result.BridgeNumber = msg.BridgeNumber;
            else result.BridgeNumber = source.BridgeNumber;
            if (msg.ShouldSerializeEmail()) result.Email = msg.Email;
            else result.Email = source.Email;
            if (msg.Contact != null && source.Contact != null) result.Contact = Extensions.GenericMessageMergeExtensions.Merge(source.Contact, msg.Contact);
            else if (msg.Contact != null) result.Contact = msg.Contact;
            else result.Contact = source.Contact;
            if (msg.ShouldSerializeIdRecipient()) result.IdRecipient = msg.IdRecipient;
            else result.IdRecipient = source.IdRecipient;
            if (msg.ShouldSerializeRecipientType()) result.RecipientType = msg.RecipientType;
            else result.RecipientType = source.RecipientType;
            if (msg.ShouldSerializePhoneNumber()) result.PhoneNumber = msg.PhoneNumber;
            else result.PhoneNumber = source.PhoneNumber;
            if (msg.ShouldSerializeIpAddress()) result.IpAddress = msg.IpAddress;
            else result.IpAddress = source.IpAddress;
            if (msg.ShouldSerializeIsModerator()) result.IsModerator = msg.IsModerator;
            else result.IsModerator = source.IsModerator;
            if (msg.ShouldSerializeMemberGid()) result.MemberGid = msg.MemberGid;
            else result.MemberGid = source.MemberGid;
            if (msg.ShouldSerializeUserData()) result.UserData = msg.UserData;
            else result.UserData = source.UserData;
            return result;
        }
        /// <summary>
        /// Recipient is combined by the matching Merge overload when both sides are present. The
        /// status flags, including the field spelled Staus, each fall back to source.
        /// </summary>
        public static MyPhone.Notifications.ChatRecipientEx Merge(this MyPhone.Notifications.ChatRecipientEx source, ChatRecipientEx msg)
        {
            var result = new MyPhone.Notifications.ChatRecipientEx();
            if (msg.Recipient != null && source.Recipient != null) result.Recipient = Extensions.GenericMessageMergeExtensions.Merge(source.Recipient, msg.Recipient);
            else if (msg.Recipient != null) result.Recipient = msg.Recipient;
            else result.Recipient = source.Recipient;
            if (msg.ShouldSerializeIsAnonymousActive()) result.IsAnonymousActive = msg.IsAnonymousActive;
            else result.IsAnonymousActive = source.IsAnonymousActive;
            if (msg.ShouldSerializeIsRemoved()) result.IsRemoved = msg.IsRemoved;
            else result.IsRemoved = source.IsRemoved;
            if (msg.ShouldSerializeIsWhisperer()) result.IsWhisperer = msg.IsWhisperer;
            else result.IsWhisperer = source.IsWhisperer;
            if (msg.ShouldSerializeCanAddUsers()) result.CanAddUsers = msg.CanAddUsers;
            else result.CanAddUsers = source.CanAddUsers;
            if (msg.ShouldSerializeCanBeDeleted()) result.CanBeDeleted = msg.CanBeDeleted;
            else result.CanBeDeleted = source.CanBeDeleted;
            if (msg.ShouldSerializeStaus()) result.Staus = msg.Staus;
            else result.Staus = source.Staus;
            return result;
        }
        /// <summary>
        /// IdRecipient always comes from msg, while the delivery, read, sender, member and emoji
        /// fields fall back to source.
        /// </summary>
        public static MyPhone.Notifications.ChatRecipientRef Merge(this MyPhone.Notifications.ChatRecipientRef source, ChatRecipientRef msg)
        {
            var result = new MyPhone.Notifications.ChatRecipientRef();
            result.IdRecipient = msg.IdRecipient;
            if (msg.ShouldSerializeDelivery()) result.Delivery = msg.Delivery;
            else result.Delivery = source.Delivery;
            if (msg.ShouldSerializeIsRead()) result.IsRead = msg.IsRead;
            else result.IsRead = source.IsRead;
            if (msg.ShouldSerializeIsSender()) result.IsSender = msg.IsSender;
            else result.IsSender = source.IsSender;
            if (msg.ShouldSerializeMemberGid()) result.MemberGid = msg.MemberGid;
            else result.MemberGid = source.MemberGid;
            if (msg.ShouldSerializeEmoji()) result.Emoji = msg.Emoji;
            else result.Emoji = source.Emoji;
            return result;
        }
        /// <summary>
        /// All four fields, including the message identifiers, fall back to source. A msg that sets
        /// only Emoji therefore keeps source's MsgGid, MemberGid and IdMessage as the target.
        /// </summary>
        public static MyPhone.Notifications.RequestSetMessageEmoji Merge(this MyPhone.Notifications.RequestSetMessageEmoji source, RequestSetMessageEmoji msg)
        {
            var result = new MyPhone.Notifications.RequestSetMessageEmoji();
            if (msg.ShouldSerializeMsgGid()) result.MsgGid = msg.MsgGid;
            else result.MsgGid = source.MsgGid;
            if (msg.ShouldSerializeMemberGid()) result.MemberGid = msg.MemberGid;
            else result.MemberGid = source.MemberGid;
            if (msg.ShouldSerializeEmoji()) result.Emoji = msg.Emoji;
            else result.Emoji = source.Emoji;
            if (msg.ShouldSerializeIdMessage()) result.IdMessage = msg.IdMessage;
            else result.IdMessage = source.IdMessage;
            return result;
        }
        /// <summary>
        /// IdMessage, MsgGid and Message each fall back independently, so an edit that carries only
        /// new text keeps source's message identifiers.
        /// </summary>
        public static MyPhone.Notifications.RequestEditChatMessage Merge(this MyPhone.Notifications.RequestEditChatMessage source, RequestEditChatMessage msg)
        {
            var result = new MyPhone.Notifications.RequestEditChatMessage();
            if (msg.ShouldSerializeIdMessage()) result.IdMessage = msg.IdMessage;
            else result.IdMessage = source.IdMessage;
            if (msg.ShouldSerializeMsgGid()) result.MsgGid = msg.MsgGid;
            else result.MsgGid = source.MsgGid;
            if (msg.ShouldSerializeMessage()) result.Message = msg.Message;
            else result.Message = source.Message;
            return result;
        }
        /// <summary>
        /// Identifier and text fields fall back to source. Recipients comes from msg only, and
        /// EditedAt uses the three-way null rule.
        /// </summary>
        public static MyPhone.Notifications.NotificationChatMessageChanged Merge(this MyPhone.Notifications.NotificationChatMessageChanged source, NotificationChatMessageChanged msg)
        {
            var result = new MyPhone.Notifications.NotificationChatMessageChanged();
            if (msg.ShouldSerializeIdMessage()) result.IdMessage = msg.IdMessage;
            else result.IdMessage = source.IdMessage;
            if (msg.ShouldSerializeMsgGid()) result.MsgGid = msg.MsgGid;
            else result.MsgGid = source.MsgGid;
            if (msg.ShouldSerializeIdConversation()) result.IdConversation = msg.IdConversation;
            else result.IdConversation = source.IdConversation;
            if (msg.ShouldSerializeCnvGid()) result.CnvGid = msg.CnvGid;
            else result.CnvGid = source.CnvGid;
            // An empty msg.Recipients list leaves the result with no recipients, even if source
            // listed some.
            if (msg.Recipients.Count > 0) result.Recipients.AddRange(msg.Recipients);
            if (msg.ShouldSerializeMessage()) result.Message = msg.Message;
            else result.Message = source.Message;
            if (msg.EditedAt != null && source.EditedAt != null) result.EditedAt = Extensions.GenericMessageMergeExtensions.Merge(source.EditedAt, msg.EditedAt);
            else if (msg.EditedAt != null) result.EditedAt = msg.EditedAt;
            else result.EditedAt = source.EditedAt;
            return result;
        }
        /// <summary>
        /// The single field is taken from msg when msg reports it as set, and from source
        /// otherwise.
        /// </summary>
        public static MyPhone.Notifications.ForwardInfo Merge(this MyPhone.Notifications.ForwardInfo source, ForwardInfo msg)
        {
            var result = new MyPhone.Notifications.ForwardInfo();
            if (msg.ShouldSerializeOriginalMsgId()) result.OriginalMsgId = msg.OriginalMsgId;
            else result.OriginalMsgId = source.OriginalMsgId;
            return result;
        }

    }
}
