/*
 * Runs call-history operations for one profile through IMyPhoneManager requests and turns the
 * server replies into pages of app-level CallHistoryRecord objects. GetPage sends abandoned calls
 * to the queue endpoint and every other type to the regular history endpoint. Each branch converts
 * every returned record by combining contact lookups from IContactService with the session's
 * block-number capability, then zips the per-record streams into one page result. The delete,
 * reset and deal-status methods send a single request and keep only whether it succeeded, while
 * the missed-calls counter is read from the profile's MyInfo stream.
 */
using System.Collections.Immutable;
using System.Reactive;
using System.Reactive.Linq;
using System.Runtime.InteropServices;
using _talraNo.Data.Contacts;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Util;
using _talraNo.Data.Util.Wrappers;
using MyPhone.Notifications;
using MyPhone.Notifications.Extensions;
using Contact = _talraNo.Data.Contacts.Contact;

namespace _talraNo.Data.CallHistory;

public class CallHistoryServiceImpl : ICallHistoryService
{
    private readonly IMyPhoneManager _myPhoneManager;
    private readonly ILocalizationService _locService;
    private readonly IContactService _contactService;

    public CallHistoryServiceImpl(IMyPhoneManager myPhone, ILocalizationService locService, IContactService contactService)
    {
        _myPhoneManager = myPhone;
        _locService = locService;
        _contactService = contactService;
    }

    /// <summary>
    /// Abandoned calls must take the queue branch, because the regular branch's
    /// Convert(CallHistoryRecordType) throws NotSupportedException for Abandoned. Offset and
    /// pageSize are passed to the server unchecked.
    /// </summary>
    public IObservable<OperationResult<CallHistoryRequestResult>> GetPage(string profileGuid, string searchText, CallHistoryRecordType type,
        int offset, int pageSize)
    {
        ArgumentNullException.ThrowIfNull(profileGuid);
        ArgumentNullException.ThrowIfNull(searchText);
        EnumHelper.ThrowIfOutOfRange(type);
        return type == CallHistoryRecordType.Abandoned
            ? GetQueueCalls(profileGuid, searchText, offset, pageSize)
            : GetRegularCalls(profileGuid, searchText, type, offset, pageSize);
    }

    public IObservable<int> GetMissedCallsCounterStream(string profileGuid)
    {
        // A null MyInfo is mapped to 0 rather than filtered out, so subscribers still get an
        // emission, showing zero missed calls.
        return _myPhoneManager.MyInfoOrNullStream(profileGuid)
            .Select(myInfo => myInfo?.MissedCallsCount ?? 0);
    }

    public IObservable<Unit> ResetMissedCallsCounter(string profileGuid)
    {
        var request = new RequestResetMyMissedCalls();
        // The reply's content is discarded, so the caller only learns about completion or an
        // error.
        return _myPhoneManager.Request(profileGuid, request.ToGm()).Select(_ => Unit.Default);
    }

    public IObservable<OperationResult> UpdateQueueDealStatus(string profileGuid, int id, string queueNumber,
        QueueCallDealStatus dealStatus)
    {
        ArgumentNullException.ThrowIfNull(profileGuid);
        ArgumentNullException.ThrowIfNull(queueNumber);
        EnumHelper.ThrowIfOutOfRange(dealStatus);

        var req = new RequestSetQueueCallData
        {
            Id = id,
            QueueNumber = queueNumber,
            DealStatus = dealStatus
        };
        // Unlike the delete methods, which return bare Unit streams, this result is wrapped by
        // ToOperationResult so callers receive an OperationResult instead of a raw reply.
        return _myPhoneManager.Request(profileGuid, req.ToGm())
                              .SelectUnit()
                              .ToOperationResult();
    }

    public IObservable<Unit> DeleteRegularCall(string profileGuid, int id)
    {
        ArgumentNullException.ThrowIfNull(profileGuid);

        // A one-element id list with the IdList type limits the deletion to that single regular
        // record.
        var req = new RequestDeleteCallHistory
        {
            IdLists = new[] {id},
            Type = DeleteHistoryType.IdList
        };
        return _myPhoneManager.Request(profileGuid, req.ToGm()).SelectUnit();
    }

    public IObservable<Unit> DeleteQueueCall(string profileGuid, int id, string queueNumber)
    {
        ArgumentNullException.ThrowIfNull(profileGuid);
        ArgumentNullException.ThrowIfNull(queueNumber);

        // Queue calls are not deleted on the server. They are hidden by sending the same request
        // used for deal status with IsVisible set to false.
        var req = new RequestSetQueueCallData
        {
            Id = id,
            QueueNumber = queueNumber,
            IsVisible = false
        };
        return _myPhoneManager.Request(profileGuid, req.ToGm()).SelectUnit();
    }

    public IObservable<Unit> DeleteAllRegularCalls(string profileGuid)
    {
        ArgumentNullException.ThrowIfNull(profileGuid);

        // No id list is set, so All covers the whole regular history. Queue calls use
        // RequestSetQueueCallData and are not part of this request.
        var req = new RequestDeleteCallHistory
        {
            Type = DeleteHistoryType.All
        };
        return _myPhoneManager.Request(profileGuid, req.ToGm()).SelectUnit();
    }

    private IObservable<OperationResult<CallHistoryRequestResult>> GetQueueCalls(
        string profileGuid, string searchText, int offset, int pageSize)
    {
        var req = new RequestQueueCalls
        {
            Search = searchText,
            RecordOffset = offset,
            RecordLimit = pageSize
        };

        // The result's count is the number of records in this reply, not a server-side total.
        return
            _myPhoneManager.Request(profileGuid, req.ToGm())
                           .SelectMany(gm =>
                           {
                               // When the reply has no records, an empty result is returned
                               // directly instead of zipping an empty set of streams.
                               if (!gm.QueueCalls.Records.IsEmpty())
                               {
                                   // Zip emits once every per-record stream has produced a value,
                                   // with entries in the server's record order. A contact lookup
                                   // that never emits therefore holds back the whole page.
                                   return gm.QueueCalls.Records
                                            .Select(record => ConvertQueueCalls(profileGuid, record))
                                            .Zip()
                                            .Select(records => new CallHistoryRequestResult
                                            (
                                                gm.QueueCalls.Records.Count,
                                                records.ToArray().ToImmutableList()
                                            ));
                               }

                               return Observable.Return(CallHistoryRequestResult.Empty());
                           })
                           .ToOperationResultWithValue();
    }

    private IObservable<OperationResult<CallHistoryRequestResult>> GetRegularCalls(
        string profileGuid, string searchText, CallHistoryRecordType type, int offset, int pageSize)
    {
        var req = new RequestCallHistory
        {
            Search = searchText,
            RecordOffset = offset,
            RecordLimit = pageSize,
            CallType = Convert(type)
        };

        return
            _myPhoneManager.Request(profileGuid, req.ToGm())
                           .SelectMany(gm =>
                           {
                               // Each record below produces a list of per-party entries, not a
                               // single entry.
                               if (!gm.CallHistory.Records.None())
                               {
                                   // SelectMany flattens the per-record party lists, so the entry
                                   // list can differ in length from the count. For example, two
                                   // records with three and zero parties give a count of 2 and
                                   // three entries.
                                   return gm.CallHistory.Records
                                            .Select(record => ConvertRegularCalls(profileGuid, record))
                                            .Zip()
                                            .Select(records => new CallHistoryRequestResult
                                            (
                                                gm.CallHistory.Records.Count,
                                                records.SelectMany(a => a).ToImmutableList()
                                            ));
                               }

                               return Observable.Return(CallHistoryRequestResult.Empty());
                           })
                           .ToOperationResultWithValue();
    }

    /// <summary>
    /// Builds one display record per queue call. CombineLatest waits until the user contact, the
    /// queue contact and the capability have each emitted at least once. Take(1) fixes the
    /// capability at its first value, so later session changes do not re-emit the record.
    /// </summary>
    private IObservable<CallHistoryRecord> ConvertQueueCalls(string profileGuid, QueueCallRecord record)
    {
        IObservable<Contact?> userContactObservable = record.User is null
            ? Observable.Return<Contact?>(null)
            : _contactService.Convert(profileGuid, record.User);

        IObservable<Contact?> queueContactObservable = record.Queue is null
            ? Observable.Return<Contact?>(null)
            : _contactService.Convert(profileGuid, record.Queue);

        var canBlockNumberCapabilityObservable =
            _myPhoneManager.GetSession(profileGuid)
                           .Select(session => session?.Capabilities.CanBlockNumber ?? false)
                           .Take(1);

        // The queue record id fills both the record id and the party id, and the type is always
        // Abandoned. It carries no via data, no duration and no quality-records flag, and its deal
        // status comes from the server.
        return Observable
               .CombineLatest(userContactObservable, queueContactObservable, canBlockNumberCapabilityObservable,
                   (userContact, queueContact, canBlockNumberCapability) =>
                       (userContact, queueContact, canBlockNumberCapability))
               .Select(combinedContacts => new CallHistoryRecord(
                   record.Id,
                   record.Id,
                   record.FromUserPart,
                   record.FromDisplayName,
                   string.Empty,
                   NumberType.Queue,
                   combinedContacts.userContact,
                   null,
                   null,
                   record.QueueNumber,
                   combinedContacts.queueContact,
                   CallHistoryRecordType.Abandoned,
                   record.DealStatus,
                   record.TimeStart.ToFormattedLocalDateTimeString(),
                   null,
                   record.IsManager,
                   false,
                   combinedContacts.canBlockNumberCapability
               ));
    }

    /// <summary>
    /// Expands one regular history record into one display entry per remaining party. Each entry
    /// shares record.Id but carries its own party.Id.
    /// </summary>
    private IObservable<IEnumerable<CallHistoryRecord>> ConvertRegularCalls(string profileGuid,
        global::MyPhone.Notifications.CallHistoryRecord record)
    {
        // Parties whose PartyDN is "MakeCall" are excluded before any counting.
        var parties = record.Connections.Parties
                            .Where(party => party.PartyDN != "MakeCall");
        // Queue parties are removed only when more than one party is left. For example, [queue,
        // extension] becomes [extension], while a lone [queue] is kept so the call still appears.
        if (parties.Count() > 1)
        {
            parties = parties.Where(party => party.PartyDNType != DnType.Queue);
        }

        // An empty list is emitted instead of an empty stream, so the outer Zip still gets a value
        // for this record and the page is not held back.
        if (parties.None())
        {
            return Observable.Return(ImmutableList<CallHistoryRecord>.Empty);
        }

        return parties
               .Select(party =>
                   {
                       string? duration = null;
                       if (party.ConnectedAt is not null && party.EndedAt is not null)
                       {
                           // Duration is measured from ConnectedAt, not StartTime, so it excludes
                           // the time before the call connected. For example, connected 10:00:00 and
                           // end 10:01:30 give 90 seconds. Calls that never connected or have not
                           // ended get no duration.
                           TimeSpan diff = party.EndedAt.ToDateTime() - party.ConnectedAt.ToDateTime();
                           duration = diff.FormatSecOrMin(_locService);
                       }

                       var partyContactObservable = party.PartyContact is not null
                           ? _contactService.Convert(profileGuid, party.PartyContact!)
                           : Observable.Return<Contact?>(null);

                       var viaContactObservable = party.ViaContact is not null
                           ? _contactService.Convert(profileGuid, party.ViaContact!)
                           : Observable.Return<Contact?>(null);

                       // The block-number capability is read once per party, each time taking only
                       // the session's first value.
                       var canBlockNumberCapabilityObservable =
                           _myPhoneManager.GetSession(profileGuid)
                                          .Select(session => session?.Capabilities.CanBlockNumber ?? false)
                                          .Take(1);

                       // A ViaDn is attached only when ViaDN is non-empty. The party's own
                       // CallType, not the requested filter, sets the entry's type.
                       return Observable
                              .CombineLatest(partyContactObservable,
                                  viaContactObservable, canBlockNumberCapabilityObservable,
                                  (partyContact, viaContact, canBlockNumberCapability) =>
                                      (partyContact, viaContact, canBlockNumberCapability))
                              .Select(combinedContacts =>
                                  new CallHistoryRecord(
                                      record.Id,
                                      party.Id,
                                      GetCallHistoryPartyNumber(party),
                                      party.PartyDNName,
                                      party.PartyCallerId,
                                      party.PartyDNType.ToNumberType(),
                                      combinedContacts.partyContact,
                                      combinedContacts.viaContact,
                                      string.IsNullOrEmpty(party.ViaDN)
                                          ? null
                                          : new ViaDn(party.ViaDN, party.ViaDNName),
                                      null,
                                      null,
                                      Convert(party.CallType),
                                      null,
                                      party.StartTime.ToFormattedLocalDateTimeString(),
                                      duration,
                                      true,
                                      record.HasQualityRecords,
                                      combinedContacts.canBlockNumberCapability
                                  ));
                   })
               .Zip();
    }

    /// <summary>
    /// Maps the server call type to the app type. An unmapped value throws ArgumentException inside
    /// the conversion pipeline.
    /// </summary>
    private static CallHistoryRecordType Convert(CallHistoryType callType) => callType switch
    {
        CallHistoryType.AllCalls => CallHistoryRecordType.Any,
        CallHistoryType.Missed => CallHistoryRecordType.Missed,
        CallHistoryType.Received => CallHistoryRecordType.Received,
        CallHistoryType.Outgoing => CallHistoryRecordType.Outgoing,
        _ => throw new ArgumentException("Unknown call history record type", nameof(callType))
    };

    /// <summary>
    /// Maps the requested filter to the server type. Abandoned has no server equivalent, which is
    /// why GetPage routes it to GetQueueCalls first.
    /// </summary>
    private static CallHistoryType Convert(CallHistoryRecordType type) => type switch
    {
        CallHistoryRecordType.Any => CallHistoryType.AllCalls,
        CallHistoryRecordType.Missed => CallHistoryType.Missed,
        CallHistoryRecordType.Received => CallHistoryType.Received,
        CallHistoryRecordType.Outgoing => CallHistoryType.Outgoing,
        CallHistoryRecordType.Abandoned => throw new NotSupportedException(
            "Abandoned calls should be requested separately from the queues."),
        _ => throw new ArgumentException("Unknown call history type", nameof(type))
    };

    /// <summary>
    /// Picks the number shown for a party: phones show the DN name, chats show the caller id, and
    /// every other type shows the raw DN.
    /// </summary>
    private static string GetCallHistoryPartyNumber(CallHistoryParty party) => party.PartyDNType switch
    {
        DnType.Phone => party.PartyDNName,
        DnType.Chat => party.PartyCallerId,
        _ => party.PartyDN
    };
}
