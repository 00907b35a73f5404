/*
 * Combines two instances of each call-history, queue-call, quality-report, rights, extension-list
 * and acknowledgement message into a new instance, treating the second argument as an update laid
 * over the first. For a plain field, the update's ShouldSerialize check decides whether it carries
 * a value: if it does, that value wins; if not, the base value is kept. Nested messages present on
 * both sides are merged again through the matching Merge overload, so a CallHistoryRecord merge
 * reaches CallHistoryConnections and a QualityReport merge reaches its LegReport parties. Repeated
 * fields take only the update's elements. ExtensionInfo and ResponseGetExtensions instead branch
 * on the update's Action, and the list version applies insert, update and delete operations to
 * items keyed by Id.
 */
using System;
using System.Collections.Generic;

namespace MyPhone.Notifications.Extensions
{
    public static partial class GenericMessageMergeExtensions
    {
        /// <summary>
        /// Lays msg over source field by field and returns a new QueueCallRecord. Both arguments
        /// must be non-null. The method assigns only to the new instance; the two inputs are read
        /// and not assigned to.
        /// </summary>
        public static QueueCallRecord Merge(this QueueCallRecord source, QueueCallRecord msg)
        {
            // Both guards run before any field is read, so a null argument fails fast with
            // ArgumentNullException naming the parameter, and no partly built result is ever
            // returned.
            ArgumentNullException.ThrowIfNull(source);
            ArgumentNullException.ThrowIfNull(msg);

            // Starting from a default instance means every field below is filled from exactly one
            // input. Example: source.QueueNumber is 5; if msg has no QueueNumber set the result
            // keeps 5, and if msg sets 7 the result gets 7.
            QueueCallRecord __result = new();
            if (msg.ShouldSerializeId())
                __result.Id = msg.Id;
            else
                __result.Id = source.Id;

            if (msg.ShouldSerializeQueueNumber())
                __result.QueueNumber = msg.QueueNumber;
            else
                __result.QueueNumber = source.QueueNumber;

            // Three cases for a nested message: both sides present means a recursive merge; only
            // msg present means msg's object is assigned; msg absent means source's object is
            // assigned, and that may itself be null.
            if (msg.TimeStart is not null)
              if (source.TimeStart is not null)
                __result.TimeStart = source.TimeStart.Merge(msg.TimeStart);
              else
                __result.TimeStart = msg.TimeStart;
            else
                __result.TimeStart = source.TimeStart;

            // Waiting and Polling are decided independently, so an update that carries only
            // Polling leaves source's Waiting in place.
            if (msg.ShouldSerializeWaiting())
                __result.Waiting = msg.Waiting;
            else
                __result.Waiting = source.Waiting;

            if (msg.ShouldSerializePolling())
                __result.Polling = msg.Polling;
            else
                __result.Polling = source.Polling;

            if (msg.ShouldSerializeFromUserPart())
                __result.FromUserPart = msg.FromUserPart;
            else
                __result.FromUserPart = source.FromUserPart;

            if (msg.ShouldSerializeFromDisplayName())
                __result.FromDisplayName = msg.FromDisplayName;
            else
                __result.FromDisplayName = source.FromDisplayName;

            if (msg.ShouldSerializeDealStatus())
                __result.DealStatus = msg.DealStatus;
            else
                __result.DealStatus = source.DealStatus;

            if (msg.ShouldSerializeIsManager())
                __result.IsManager = msg.IsManager;
            else
                __result.IsManager = source.IsManager;

            // Queue and User follow the same three-case rule as TimeStart, each through its own
            // type's Merge overload.
            if (msg.Queue is not null)
              if (source.Queue is not null)
                __result.Queue = source.Queue.Merge(msg.Queue);
              else
                __result.Queue = msg.Queue;
            else
                __result.Queue = source.Queue;

            if (msg.User is not null)
              if (source.User is not null)
                __result.User = source.User.Merge(msg.User);
              else
                __result.User = msg.User;
            else
                __result.User = source.User;

            return __result;
        }

        /// <summary>
        /// Merges a queue-call query. The time filter is merged recursively, while the paging and
        /// search fields are replaced one at a time by whatever msg carries.
        /// </summary>
        public static RequestQueueCalls Merge(this RequestQueueCalls source, RequestQueueCalls msg)
        {
            ArgumentNullException.ThrowIfNull(source);
            ArgumentNullException.ThrowIfNull(msg);

            RequestQueueCalls __result = new();
            if (msg.TimeStart is not null)
              if (source.TimeStart is not null)
                __result.TimeStart = source.TimeStart.Merge(msg.TimeStart);
              else
                __result.TimeStart = msg.TimeStart;
            else
                __result.TimeStart = source.TimeStart;

            // Limit and offset are independent. Example: source has limit 50 and offset 0; msg
            // carries only offset 50; the result has limit 50 and offset 50, which is the next
            // page of the same size.
            if (msg.ShouldSerializeRecordLimit())
                __result.RecordLimit = msg.RecordLimit;
            else
                __result.RecordLimit = source.RecordLimit;

            if (msg.ShouldSerializeRecordOffset())
                __result.RecordOffset = msg.RecordOffset;
            else
                __result.RecordOffset = source.RecordOffset;

            if (msg.ShouldSerializeSearch())
                __result.Search = msg.Search;
            else
                __result.Search = source.Search;

            return __result;
        }

        /// <summary>
        /// Same rules as the RequestQueueCalls overload, but this message holds only the time
        /// filter and the search text.
        /// </summary>
        public static RequestQueueCallsCount Merge(this RequestQueueCallsCount source, RequestQueueCallsCount msg)
        {
            ArgumentNullException.ThrowIfNull(source);
            ArgumentNullException.ThrowIfNull(msg);

            RequestQueueCallsCount __result = new();
            if (msg.TimeStart is not null)
              if (source.TimeStart is not null)
                __result.TimeStart = source.TimeStart.Merge(msg.TimeStart);
              else
                __result.TimeStart = msg.TimeStart;
            else
                __result.TimeStart = source.TimeStart;

            if (msg.ShouldSerializeSearch())
                __result.Search = msg.Search;
            else
                __result.Search = source.Search;

            return __result;
        }

        /// <summary>
        /// All four fields are plain values, so each one comes from msg when msg carries it and
        /// from source otherwise.
        /// </summary>
        public static RequestSetQueueCallData Merge(this RequestSetQueueCallData source, RequestSetQueueCallData msg)
        {
            ArgumentNullException.ThrowIfNull(source);
            ArgumentNullException.ThrowIfNull(msg);

            RequestSetQueueCallData __result = new();
            if (msg.ShouldSerializeId())
                __result.Id = msg.Id;
            else
                __result.Id = source.Id;

            if (msg.ShouldSerializeDealStatus())
                __result.DealStatus = msg.DealStatus;
            else
                __result.DealStatus = source.DealStatus;

            if (msg.ShouldSerializeIsVisible())
                __result.IsVisible = msg.IsVisible;
            else
                __result.IsVisible = source.IsVisible;

            if (msg.ShouldSerializeQueueNumber())
                __result.QueueNumber = msg.QueueNumber;
            else
                __result.QueueNumber = source.QueueNumber;

            return __result;
        }

        /// <summary>
        /// Merges a bulk update of queue calls. The id collection and the queue-number list are
        /// handled differently from the scalar flags below them.
        /// </summary>
        public static RequestSetQueueCallDataBulk Merge(this RequestSetQueueCallDataBulk source, RequestSetQueueCallDataBulk msg)
        {
            ArgumentNullException.ThrowIfNull(source);
            ArgumentNullException.ThrowIfNull(msg);

            RequestSetQueueCallDataBulk __result = new();
            // IdLists is taken whole from whichever side is non-null, msg first. It is not merged
            // recursively the way TimeStart is, so ids in source are not combined with ids in msg.
            if (msg.IdLists is not null)
                __result.IdLists = msg.IdLists;
            else
                __result.IdLists = source.IdLists;

            // Only msg's queue numbers enter the result list. If msg has none, the result list
            // stays empty even when source has some.
            if (msg.QueueNumbers.Count > 0)
              __result.QueueNumbers.AddRange(msg.QueueNumbers);

            // DealStatus and IsVisible use the usual presence rule, so a bulk update may change
            // one flag and keep the other from source.
            if (msg.ShouldSerializeDealStatus())
                __result.DealStatus = msg.DealStatus;
            else
                __result.DealStatus = source.DealStatus;

            if (msg.ShouldSerializeIsVisible())
                __result.IsVisible = msg.IsVisible;
            else
                __result.IsVisible = source.IsVisible;

            return __result;
        }

        /// <summary>
        /// The result contains only msg's records; none of source's records are added. An update
        /// with zero records therefore yields an empty Records list.
        /// </summary>
        public static ResponseQueueCalls Merge(this ResponseQueueCalls source, ResponseQueueCalls msg)
        {
            ArgumentNullException.ThrowIfNull(source);
            ArgumentNullException.ThrowIfNull(msg);

            ResponseQueueCalls __result = new();
            if (msg.Records.Count > 0)
              __result.Records.AddRange(msg.Records);

            return __result;
        }

        /// <summary>
        /// Merges one party of a call-history entry. The three timestamps and the two contacts are
        /// nested messages merged recursively; the DN, caller-id, role and call-type fields are
        /// scalars.
        /// </summary>
        public static CallHistoryParty Merge(this CallHistoryParty source, CallHistoryParty msg)
        {
            ArgumentNullException.ThrowIfNull(source);
            ArgumentNullException.ThrowIfNull(msg);

            CallHistoryParty __result = new();
            if (msg.ShouldSerializeId())
                __result.Id = msg.Id;
            else
                __result.Id = source.Id;

            // StartTime, ConnectedAt and EndedAt are merged separately, so an update that only
            // reports the end of a call keeps source's start and connect times.
            if (msg.StartTime is not null)
              if (source.StartTime is not null)
                __result.StartTime = source.StartTime.Merge(msg.StartTime);
              else
                __result.StartTime = msg.StartTime;
            else
                __result.StartTime = source.StartTime;

            if (msg.ConnectedAt is not null)
              if (source.ConnectedAt is not null)
                __result.ConnectedAt = source.ConnectedAt.Merge(msg.ConnectedAt);
              else
                __result.ConnectedAt = msg.ConnectedAt;
            else
                __result.ConnectedAt = source.ConnectedAt;

            if (msg.EndedAt is not null)
              if (source.EndedAt is not null)
                __result.EndedAt = source.EndedAt.Merge(msg.EndedAt);
              else
                __result.EndedAt = msg.EndedAt;
            else
                __result.EndedAt = source.EndedAt;

            // The Party fields and the Via fields are independent values. An update can change the
            // via side of a party without touching its own DN, name or caller id.
            if (msg.ShouldSerializePartyDN())
                __result.PartyDN = msg.PartyDN;
            else
                __result.PartyDN = source.PartyDN;

            if (msg.ShouldSerializePartyDNType())
                __result.PartyDNType = msg.PartyDNType;
            else
                __result.PartyDNType = source.PartyDNType;

            if (msg.ShouldSerializePartyDNName())
                __result.PartyDNName = msg.PartyDNName;
            else
                __result.PartyDNName = source.PartyDNName;

            if (msg.ShouldSerializePartyCallerId())
                __result.PartyCallerId = msg.PartyCallerId;
            else
                __result.PartyCallerId = source.PartyCallerId;

            if (msg.ShouldSerializeViaRole())
                __result.ViaRole = msg.ViaRole;
            else
                __result.ViaRole = source.ViaRole;

            if (msg.ShouldSerializeViaDN())
                __result.ViaDN = msg.ViaDN;
            else
                __result.ViaDN = source.ViaDN;

            if (msg.ShouldSerializeViaDNType())
                __result.ViaDNType = msg.ViaDNType;
            else
                __result.ViaDNType = source.ViaDNType;

            if (msg.ShouldSerializeViaDNName())
                __result.ViaDNName = msg.ViaDNName;
            else
                __result.ViaDNName = source.ViaDNName;

            if (msg.ShouldSerializeViaCallerId())
                __result.ViaCallerId = msg.ViaCallerId;
            else
                __result.ViaCallerId = source.ViaCallerId;

            if (msg.ShouldSerializeCallType())
                __result.CallType = msg.CallType;
            else
                __result.CallType = source.CallType;

            // PartyContact and ViaContact follow the three-case nested rule: recursive merge when
            // both are present, msg's contact when only msg has one, otherwise source's, which may
            // be null.
            if (msg.PartyContact is not null)
              if (source.PartyContact is not null)
                __result.PartyContact = source.PartyContact.Merge(msg.PartyContact);
              else
                __result.PartyContact = msg.PartyContact;
            else
                __result.PartyContact = source.PartyContact;

            if (msg.ViaContact is not null)
              if (source.ViaContact is not null)
                __result.ViaContact = source.ViaContact.Merge(msg.ViaContact);
              else
                __result.ViaContact = msg.ViaContact;
            else
                __result.ViaContact = source.ViaContact;

            return __result;
        }

        /// <summary>
        /// Only msg's parties go into the result. CallHistoryRecord reaches this overload when both
        /// of its Connections are non-null, so a merged record then holds just the update's
        /// parties.
        /// </summary>
        public static CallHistoryConnections Merge(this CallHistoryConnections source, CallHistoryConnections msg)
        {
            ArgumentNullException.ThrowIfNull(source);
            ArgumentNullException.ThrowIfNull(msg);

            CallHistoryConnections __result = new();
            if (msg.Parties.Count > 0)
              __result.Parties.AddRange(msg.Parties);

            return __result;
        }

        /// <summary>
        /// The report request holds one value, and msg's value wins only when msg carries it.
        /// </summary>
        public static RequestCallReport Merge(this RequestCallReport source, RequestCallReport msg)
        {
            ArgumentNullException.ThrowIfNull(source);
            ArgumentNullException.ThrowIfNull(msg);

            RequestCallReport __result = new();
            if (msg.ShouldSerializeActiveConnection())
                __result.ActiveConnection = msg.ActiveConnection;
            else
                __result.ActiveConnection = source.ActiveConnection;

            return __result;
        }

        /// <summary>
        /// Dn and Days are decided separately. Example: source monitors some Dn for 7 days; msg
        /// carries only Days 30; the result keeps the Dn and uses 30 days.
        /// </summary>
        public static RequestMonitor Merge(this RequestMonitor source, RequestMonitor msg)
        {
            ArgumentNullException.ThrowIfNull(source);
            ArgumentNullException.ThrowIfNull(msg);

            RequestMonitor __result = new();
            if (msg.ShouldSerializeDn())
                __result.Dn = msg.Dn;
            else
                __result.Dn = source.Dn;

            if (msg.ShouldSerializeDays())
                __result.Days = msg.Days;
            else
                __result.Days = source.Days;

            return __result;
        }

        /// <summary>
        /// A single field is handled with the usual presence rule.
        /// </summary>
        public static RequestRights Merge(this RequestRights source, RequestRights msg)
        {
            ArgumentNullException.ThrowIfNull(source);
            ArgumentNullException.ThrowIfNull(msg);

            RequestRights __result = new();
            if (msg.ShouldSerializeDn())
                __result.Dn = msg.Dn;
            else
                __result.Dn = source.Dn;

            return __result;
        }

        /// <summary>
        /// Monitor comes from msg when msg carries it, and otherwise from source.
        /// </summary>
        public static ResponseRights Merge(this ResponseRights source, ResponseRights msg)
        {
            ArgumentNullException.ThrowIfNull(source);
            ArgumentNullException.ThrowIfNull(msg);

            ResponseRights __result = new();
            if (msg.ShouldSerializeMonitor())
                __result.Monitor = msg.Monitor;
            else
                __result.Monitor = source.Monitor;

            return __result;
        }

        /// <summary>
        /// Merges the per-leg statistics of a quality report, one of the 18 scalar fields at a
        /// time. Because each field is decided by itself, an update that carries only receive-side
        /// counters keeps source's transmit-side counters, codec and address.
        /// </summary>
        public static QualityReport.LegReport Merge(this QualityReport.LegReport source, QualityReport.LegReport msg)
        {
            ArgumentNullException.ThrowIfNull(source);
            ArgumentNullException.ThrowIfNull(msg);

            QualityReport.LegReport __result = new();
            if (msg.ShouldSerializeNumber())
                __result.Number = msg.Number;
            else
                __result.Number = source.Number;

            if (msg.ShouldSerializeUserAgent())
                __result.UserAgent = msg.UserAgent;
            else
                __result.UserAgent = source.UserAgent;

            if (msg.ShouldSerializeAddress())
                __result.Address = msg.Address;
            else
                __result.Address = source.Address;

            if (msg.ShouldSerializeType())
                __result.Type = msg.Type;
            else
                __result.Type = source.Type;

            if (msg.ShouldSerializeCodec())
                __result.Codec = msg.Codec;
            else
                __result.Codec = source.Codec;

            // The MOS values for each direction are separate fields, so one direction's score can
            // be refreshed while the other keeps its earlier value.
            if (msg.ShouldSerializeMOSFromPBX())
                __result.MOSFromPBX = msg.MOSFromPBX;
            else
                __result.MOSFromPBX = source.MOSFromPBX;

            if (msg.ShouldSerializeRtt())
                __result.Rtt = msg.Rtt;
            else
                __result.Rtt = source.Rtt;

            if (msg.ShouldSerializeRxJitter())
                __result.RxJitter = msg.RxJitter;
            else
                __result.RxJitter = source.RxJitter;

            if (msg.ShouldSerializeRxLost())
                __result.RxLost = msg.RxLost;
            else
                __result.RxLost = source.RxLost;

            if (msg.ShouldSerializeRxPackets())
                __result.RxPackets = msg.RxPackets;
            else
                __result.RxPackets = source.RxPackets;

            if (msg.ShouldSerializeMOSToPBX())
                __result.MOSToPBX = msg.MOSToPBX;
            else
                __result.MOSToPBX = source.MOSToPBX;

            if (msg.ShouldSerializeTxJitter())
                __result.TxJitter = msg.TxJitter;
            else
                __result.TxJitter = source.TxJitter;

            if (msg.ShouldSerializeTxLost())
                __result.TxLost = msg.TxLost;
            else
                __result.TxLost = source.TxLost;

            if (msg.ShouldSerializeTxPackets())
                __result.TxPackets = msg.TxPackets;
            else
                __result.TxPackets = source.TxPackets;

            if (msg.ShouldSerializeTxBursts())
                __result.TxBursts = msg.TxBursts;
            else
                __result.TxBursts = source.TxBursts;

            if (msg.ShouldSerializeTxBurstLen())
                __result.TxBurstLen = msg.TxBurstLen;
            else
                __result.TxBurstLen = source.TxBurstLen;

            if (msg.ShouldSerializeDuration())
                __result.Duration = msg.Duration;
            else
                __result.Duration = source.Duration;

            if (msg.ShouldSerializeTunnelAddress())
                __result.TunnelAddress = msg.TunnelAddress;
            else
                __result.TunnelAddress = source.TunnelAddress;

            return __result;
        }

        /// <summary>
        /// Merges a whole quality report. Party1 and Party2 go through the LegReport overload
        /// above, so their statistics combine field by field instead of being replaced wholesale.
        /// </summary>
        public static QualityReport Merge(this QualityReport source, QualityReport msg)
        {
            ArgumentNullException.ThrowIfNull(source);
            ArgumentNullException.ThrowIfNull(msg);

            QualityReport __result = new();
            if (msg.ShouldSerializeCallID())
                __result.CallID = msg.CallID;
            else
                __result.CallID = source.CallID;

            if (msg.ShouldSerializeSummary())
                __result.Summary = msg.Summary;
            else
                __result.Summary = source.Summary;

            // When msg has a Party1 and source does not, msg's leg object is assigned directly.
            // When msg has none, source's leg is kept, and it may be null.
            if (msg.Party1 is not null)
              if (source.Party1 is not null)
                __result.Party1 = source.Party1.Merge(msg.Party1);
              else
                __result.Party1 = msg.Party1;
            else
                __result.Party1 = source.Party1;

            if (msg.Party2 is not null)
              if (source.Party2 is not null)
                __result.Party2 = source.Party2.Merge(msg.Party2);
              else
                __result.Party2 = msg.Party2;
            else
                __result.Party2 = source.Party2;

            // Transcoding and Mos are report-level values and are taken by the presence rule,
            // separately from the two legs.
            if (msg.ShouldSerializeTranscoding())
                __result.Transcoding = msg.Transcoding;
            else
                __result.Transcoding = source.Transcoding;

            if (msg.ShouldSerializeMos())
                __result.Mos = msg.Mos;
            else
                __result.Mos = source.Mos;

            return __result;
        }

        /// <summary>
        /// Merges one call-history record. Connections combine through the CallHistoryConnections
        /// overload, while Qualities is a repeated field taken only from msg.
        /// </summary>
        public static CallHistoryRecord Merge(this CallHistoryRecord source, CallHistoryRecord msg)
        {
            ArgumentNullException.ThrowIfNull(source);
            ArgumentNullException.ThrowIfNull(msg);

            CallHistoryRecord __result = new();
            if (msg.ShouldSerializeDnOwner())
                __result.DnOwner = msg.DnOwner;
            else
                __result.DnOwner = source.DnOwner;

            if (msg.ShouldSerializeId())
                __result.Id = msg.Id;
            else
                __result.Id = source.Id;

            // Both Connections present means a recursive merge, which keeps only msg's parties;
            // only msg present assigns msg's object; otherwise source's object, possibly null, is
            // used.
            if (msg.Connections is not null)
              if (source.Connections is not null)
                __result.Connections = source.Connections.Merge(msg.Connections);
              else
                __result.Connections = msg.Connections;
            else
                __result.Connections = source.Connections;

            // Source's quality reports are not carried over. The result holds msg's reports, or
            // none when msg has none.
            if (msg.Qualities.Count > 0)
              __result.Qualities.AddRange(msg.Qualities);

            // HasQualityRecords is decided by its own presence check and is not derived from the
            // Qualities list above.
            if (msg.ShouldSerializeHasQualityRecords())
                __result.HasQualityRecords = msg.HasQualityRecords;
            else
                __result.HasQualityRecords = source.HasQualityRecords;

            return __result;
        }

        /// <summary>
        /// The three identifiers are decided one by one, so an update may change only the party CDR
        /// id and keep the call and owner ids from source.
        /// </summary>
        public static RequestCallQualityReport Merge(this RequestCallQualityReport source, RequestCallQualityReport msg)
        {
            ArgumentNullException.ThrowIfNull(source);
            ArgumentNullException.ThrowIfNull(msg);

            RequestCallQualityReport __result = new();
            if (msg.ShouldSerializeCallId())
                __result.CallId = msg.CallId;
            else
                __result.CallId = source.CallId;

            if (msg.ShouldSerializeOwnerCdrId())
                __result.OwnerCdrId = msg.OwnerCdrId;
            else
                __result.OwnerCdrId = source.OwnerCdrId;

            if (msg.ShouldSerializePartyCdrId())
                __result.PartyCdrId = msg.PartyCdrId;
            else
                __result.PartyCdrId = source.PartyCdrId;

            return __result;
        }

        /// <summary>
        /// As with the other response lists, only msg's quality reports appear in the result.
        /// </summary>
        public static ResponseCallQualityReport Merge(this ResponseCallQualityReport source, ResponseCallQualityReport msg)
        {
            ArgumentNullException.ThrowIfNull(source);
            ArgumentNullException.ThrowIfNull(msg);

            ResponseCallQualityReport __result = new();
            if (msg.Qualities.Count > 0)
              __result.Qualities.AddRange(msg.Qualities);

            return __result;
        }

        /// <summary>
        /// Merges a call-history query. The scalar filters and paging values follow the presence
        /// rule, and the From and To bounds are nested messages merged recursively.
        /// </summary>
        public static RequestCallHistory Merge(this RequestCallHistory source, RequestCallHistory msg)
        {
            ArgumentNullException.ThrowIfNull(source);
            ArgumentNullException.ThrowIfNull(msg);

            RequestCallHistory __result = new();
            if (msg.ShouldSerializeCallType())
                __result.CallType = msg.CallType;
            else
                __result.CallType = source.CallType;

            if (msg.ShouldSerializeDnOwner())
                __result.DnOwner = msg.DnOwner;
            else
                __result.DnOwner = source.DnOwner;

            if (msg.ShouldSerializeRecordLimit())
                __result.RecordLimit = msg.RecordLimit;
            else
                __result.RecordLimit = source.RecordLimit;

            if (msg.ShouldSerializeRecordOffset())
                __result.RecordOffset = msg.RecordOffset;
            else
                __result.RecordOffset = source.RecordOffset;

            if (msg.ShouldSerializeSearch())
                __result.Search = msg.Search;
            else
                __result.Search = source.Search;

            // From and To are handled separately. An update that narrows only the end of the range
            // keeps source's start, and a side missing from both inputs stays null.
            if (msg.From is not null)
              if (source.From is not null)
                __result.From = source.From.Merge(msg.From);
              else
                __result.From = msg.From;
            else
                __result.From = source.From;

            if (msg.To is not null)
              if (source.To is not null)
                __result.To = source.To.Merge(msg.To);
              else
                __result.To = msg.To;
            else
                __result.To = source.To;

            return __result;
        }

        /// <summary>
        /// This overload keeps the same filter fields as the RequestCallHistory overload but has no
        /// limit or offset.
        /// </summary>
        public static RequestCallHistoryCount Merge(this RequestCallHistoryCount source, RequestCallHistoryCount msg)
        {
            ArgumentNullException.ThrowIfNull(source);
            ArgumentNullException.ThrowIfNull(msg);

            RequestCallHistoryCount __result = new();
            if (msg.ShouldSerializeCallType())
                __result.CallType = msg.CallType;
            else
                __result.CallType = source.CallType;

            if (msg.ShouldSerializeDnOwner())
                __result.DnOwner = msg.DnOwner;
            else
                __result.DnOwner = source.DnOwner;

            if (msg.ShouldSerializeSearch())
                __result.Search = msg.Search;
            else
                __result.Search = source.Search;

            if (msg.From is not null)
              if (source.From is not null)
                __result.From = source.From.Merge(msg.From);
              else
                __result.From = msg.From;
            else
                __result.From = source.From;

            if (msg.To is not null)
              if (source.To is not null)
                __result.To = source.To.Merge(msg.To);
              else
                __result.To = msg.To;
            else
                __result.To = source.To;

            return __result;
        }

        /// <summary>
        /// The result's Records list holds msg's records only; an empty update gives an empty list.
        /// </summary>
        public static ResponseCallHistory Merge(this ResponseCallHistory source, ResponseCallHistory msg)
        {
            ArgumentNullException.ThrowIfNull(source);
            ArgumentNullException.ThrowIfNull(msg);

            ResponseCallHistory __result = new();
            if (msg.Records.Count > 0)
              __result.Records.AddRange(msg.Records);

            return __result;
        }

        /// <summary>
        /// Count is a single value: msg's count if msg carries one, otherwise source's.
        /// </summary>
        public static ResponseCallHistoryCount Merge(this ResponseCallHistoryCount source, ResponseCallHistoryCount msg)
        {
            ArgumentNullException.ThrowIfNull(source);
            ArgumentNullException.ThrowIfNull(msg);

            ResponseCallHistoryCount __result = new();
            if (msg.ShouldSerializeCount())
                __result.Count = msg.Count;
            else
                __result.Count = source.Count;

            return __result;
        }

        /// <summary>
        /// Merges a delete request. Type is a scalar, IdLists is taken whole from one side, and
        /// StartFrom is merged recursively.
        /// </summary>
        public static RequestDeleteCallHistory Merge(this RequestDeleteCallHistory source, RequestDeleteCallHistory msg)
        {
            ArgumentNullException.ThrowIfNull(source);
            ArgumentNullException.ThrowIfNull(msg);

            RequestDeleteCallHistory __result = new();
            if (msg.ShouldSerializeType())
                __result.Type = msg.Type;
            else
                __result.Type = source.Type;

            // IdLists comes from msg when msg's list object exists, even if it holds no ids;
            // source's list is used only when msg's is null.
            if (msg.IdLists is not null)
                __result.IdLists = msg.IdLists;
            else
                __result.IdLists = source.IdLists;

            if (msg.StartFrom is not null)
              if (source.StartFrom is not null)
                __result.StartFrom = source.StartFrom.Merge(msg.StartFrom);
              else
                __result.StartFrom = msg.StartFrom;
            else
                __result.StartFrom = source.StartFrom;

            return __result;
        }

        /// <summary>
        /// The handling depends on msg.Action, not on which fields msg carries. A full update
        /// replaces the whole entry, a no-updates marker keeps source, and only Updated merges
        /// field by field.
        /// </summary>
        public static ExtensionInfo Merge(this ExtensionInfo source, ExtensionInfo msg)
        {
            ArgumentNullException.ThrowIfNull(source);
            ArgumentNullException.ThrowIfNull(msg);

          switch (msg.Action)
          {
            case ActionType.FullUpdate:
              // Returns the msg instance itself, not a new object. The caller then shares it with
              // whatever else holds msg.
              return msg;
            case ActionType.NoUpdates:
              // Returns the source instance itself, unchanged.
              return source;
            case ActionType.Updated:
              // Only this branch builds a new ExtensionInfo. Each field then comes from msg when
              // msg carries it and from source otherwise.
              ExtensionInfo __result = new();
              // Action follows the same presence rule as the data fields, so the result's Action
              // is msg's when msg carries it and source's otherwise.
              if (msg.ShouldSerializeAction())
                __result.Action = msg.Action;
              else
                __result.Action = source.Action;

              if (msg.ShouldSerializeId())
                __result.Id = msg.Id;
              else
                __result.Id = source.Id;

              if (msg.ShouldSerializeType())
                __result.Type = msg.Type;
              else
                __result.Type = source.Type;

              if (msg.ShouldSerializeNumber())
                __result.Number = msg.Number;
              else
                __result.Number = source.Number;

              if (msg.ShouldSerializeFirstName())
                __result.FirstName = msg.FirstName;
              else
                __result.FirstName = source.FirstName;

              if (msg.ShouldSerializeLastName())
                __result.LastName = msg.LastName;
              else
                __result.LastName = source.LastName;

              if (msg.ShouldSerializeMobileNumber())
                __result.MobileNumber = msg.MobileNumber;
              else
                __result.MobileNumber = source.MobileNumber;

              if (msg.ShouldSerializeEmailAddress())
                __result.EmailAddress = msg.EmailAddress;
              else
                __result.EmailAddress = source.EmailAddress;

              if (msg.ShouldSerializeOther())
                __result.Other = msg.Other;
              else
                __result.Other = source.Other;

              // ContactImage and HideInPhoneBook are replaced like any other scalar. An update
              // that leaves out the image keeps the one already in source.
              if (msg.ShouldSerializeContactImage())
                __result.ContactImage = msg.ContactImage;
              else
                __result.ContactImage = source.ContactImage;

              if (msg.ShouldSerializeHideInPhoneBook())
                __result.HideInPhoneBook = msg.HideInPhoneBook;
              else
                __result.HideInPhoneBook = source.HideInPhoneBook;

              return __result;
            // Any other action, such as Inserted or Deleted, returns source unchanged. Those
            // actions only take effect inside the list merge of ResponseGetExtensions.
            default:
              return source;
          }
        }

        /// <summary>
        /// A single field, Type, is taken with the usual presence rule.
        /// </summary>
        public static RequestGetExtensions Merge(this RequestGetExtensions source, RequestGetExtensions msg)
        {
            ArgumentNullException.ThrowIfNull(source);
            ArgumentNullException.ThrowIfNull(msg);

            RequestGetExtensions __result = new();
            if (msg.ShouldSerializeType())
                __result.Type = msg.Type;
            else
                __result.Type = source.Type;

            return __result;
        }

        /// <summary>
        /// Applies a change set to an extension list. FullUpdate returns msg as is, NoUpdates
        /// returns source as is, and Updated replays each of msg's items against source's items,
        /// matching them by Id.
        /// </summary>
        public static ResponseGetExtensions Merge(this ResponseGetExtensions source, ResponseGetExtensions msg)
        {
            ArgumentNullException.ThrowIfNull(source);
            ArgumentNullException.ThrowIfNull(msg);

          // The switch looks at the list message's own Action. Each item's Action is read
          // separately in the loop below.
          switch (msg.Action)
          {
            case ActionType.FullUpdate:
              return msg;
            case ActionType.NoUpdates:
              return source;
            case ActionType.Updated:
              ResponseGetExtensions __result = new();
              if (msg.ShouldSerializeAction())
                __result.Action = msg.Action;
              else
                __result.Action = source.Action;

              // When msg lists no items, the else branch copies source's items instead of
              // replaying anything.
              if (msg.Items.Count > 0)
              {
                // The dictionary is keyed by extension Id. This lets each item in msg find,
                // replace or remove its counterpart in source.
                var itemsById = new Dictionary<int, ExtensionInfo>();
                foreach (var item in source.Items)
                {
                  // Dictionary.Add throws ArgumentException if two of source's items share an Id,
                  // so source.Items must hold distinct Ids.
                  itemsById.Add(item.Id, item);
                }
                // Items are applied in msg's order, so a later entry for the same Id acts on the
                // outcome of an earlier one. Example: an Inserted item followed by a Deleted item
                // for Id 4 leaves no Id 4.
                foreach (var element in msg.Items)
                {
                  var id = element.Id;
                  switch (element.Action)
                  {
                    case ActionType.FullUpdate:
                    // FullUpdate and Inserted both store the element under its Id. This adds it
                    // when the Id is new and replaces it completely when the Id already exists.
                    case ActionType.Inserted:
                      itemsById[id] = element;
                      break;
                    case ActionType.Updated:
                      // GetValueOrDefault yields null for an unknown Id, so the pattern fails and
                      // an update for an extension not in source is skipped. A known Id is merged
                      // through the ExtensionInfo overload, which branches again on the element's
                      // Action.
                      if (itemsById.GetValueOrDefault(element.Id) is ExtensionInfo value)
                        itemsById[id] = value.Merge(element);
                      break;
                    case ActionType.Deleted:
                      // Removing an Id that is not present does nothing. An item with any action
                      // that has no case here, such as NoUpdates, leaves the dictionary as it is.
                      itemsById.Remove(element.Id);
                      break;
                  }
                }
                // Example: source has Ids 1, 2 and 3, and msg has 2 Updated, 3 Deleted and 4
                // Inserted; the result holds 1, the merged 2, and 4. Dictionary gives no
                // documented ordering, so the list order is not guaranteed to match source's.
                __result.Items.AddRange(itemsById.Values);
              }
              else
              {
                // With no items in msg, source's list is copied as it is, so an Updated message
                // that only changes Action keeps all existing extensions.
                if (source.Items.Count > 0)
                  __result.Items.AddRange(source.Items);
              }

              return __result;
            default:
              // Any other list Action returns source unchanged.
              return source;
          }
        }

        /// <summary>
        /// Merges an acknowledgement. The status and error fields follow the presence rule one by
        /// one, while Parameters is taken only from msg.
        /// </summary>
        public static ResponseAcknowledge Merge(this ResponseAcknowledge source, ResponseAcknowledge msg)
        {
            ArgumentNullException.ThrowIfNull(source);
            ArgumentNullException.ThrowIfNull(msg);

            ResponseAcknowledge __result = new();
            if (msg.ShouldSerializeSuccess())
                __result.Success = msg.Success;
            else
                __result.Success = source.Success;

            // Success and the error details are decided independently, so an update that carries
            // only an ErrorCode keeps source's Message and exception fields.
            if (msg.ShouldSerializeErrorCode())
                __result.ErrorCode = msg.ErrorCode;
            else
                __result.ErrorCode = source.ErrorCode;

            if (msg.ShouldSerializeMessage())
                __result.Message = msg.Message;
            else
                __result.Message = source.Message;

            if (msg.ShouldSerializeExceptionType())
                __result.ExceptionType = msg.ExceptionType;
            else
                __result.ExceptionType = source.ExceptionType;

            if (msg.ShouldSerializeExceptionMessage())
                __result.ExceptionMessage = msg.ExceptionMessage;
            else
                __result.ExceptionMessage = source.ExceptionMessage;

            if (msg.ShouldSerializeErrorType())
                __result.ErrorType = msg.ErrorType;
            else
                __result.ErrorType = source.ErrorType;

            // Source's parameters are not carried over. The result holds msg's parameters, or an
            // empty list when msg has none.
            if (msg.Parameters.Count > 0)
              __result.Parameters.AddRange(msg.Parameters);

            if (msg.ShouldSerializeIsCustomMessage())
                __result.IsCustomMessage = msg.IsCustomMessage;
            else
                __result.IsCustomMessage = source.IsCustomMessage;

            return __result;
        }
    }
}
