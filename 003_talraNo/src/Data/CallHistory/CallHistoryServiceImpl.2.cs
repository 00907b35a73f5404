/*
 * Fetches call history pages and the missed-call count through the phone manager, and turns server
 * records into display records. GetPage sends one request, then converts each server record into
 * one record per remaining party. Each party's contact is resolved asynchronously, and the results
 * are zipped back together in order. Delete, DeleteAll and ResetMissedCallsCounter send a request
 * and reduce the reply to Unit.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using _talraNo.Data.Contacts;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Util;
using MyPhone;
using MyPhone.Notifications;
using MyPhone.Notifications.Extensions;
using Serilog;

namespace _talraNo.Data.CallHistory;

public class CallHistoryServiceImpl : ICallHistoryService
{
    public CallHistoryServiceImpl(IMyPhoneManager myPhone, ILocalizationService locService, IContactService contactService)
    {
        _myPhone = myPhone;
        _locService = locService;
        _contactService = contactService;
    }

    public IObservable<CallHistoryRequestResult> GetPage(
        string profileGuid,
        string? searchText,
        int offset,
        int pageSize)
    {
        // Offset and page size map directly to the server's record offset and limit; all call
        // types are always requested.
        var request = new RequestCallHistory
        {
            Search = searchText,
            RecordOffset = offset,
            RecordLimit = pageSize,
            CallType = CallHistoryType.AllCalls
        };

        // The result count is the number of server records, not of flattened party records: 20
        // records with two parties each give count 20 and 40 items.
        IObservable<CallHistoryRequestResult> res = _myPhone.Request(profileGuid, request.ToGm())
        .SelectMany(gm =>
        {
            ResponseCallHistory response = gm.CallHistory;
            // An empty page returns at once with count 0 and no conversion.
            if (response.Records.IsEmpty())
                return Observable.Return(new CallHistoryRequestResult(0, ImmutableList<CallHistoryRecord>.Empty));

            // Each record yields an observable of its party records; Zip waits for all of them in
            // record order, and SelectMany flattens them into one list.
            return response.Records.Select(@record=>
                {
                    return Convert(profileGuid, record);
                })
                .Zip()
                .Select(records => new CallHistoryRequestResult(response.Records.Count, records.SelectMany(x => x).ToImmutableList()));
        });
        return res;
    }

    public IObservable<int> GetMissedCallsCounterStream(string profileGuid)
    {
        // When no user info is available, the count is 0.
        return _myPhone.MyInfoOrNullStream(profileGuid)
        .Select(myInfo => myInfo?.MissedCallsCount ?? 0);
    }

    public IObservable<Unit> ResetMissedCallsCounter(string profileGuid)
    {
        var request = new RequestResetMyMissedCalls();
        return _myPhone.Request(profileGuid, request.ToGm()).Select(_ => Unit.Default);
    }

    public IObservable<Unit> Delete(string profileGuid, int recId)
    {
        // A single record is deleted through an id-list request holding just its id.
        return _myPhone.Request(profileGuid, new RequestDeleteCallHistory { IdLists = new []{ recId }, Type = DeleteHistoryType.IdList }.ToGm())
        .Select(_ => Unit.Default);
    }

    public IObservable<Unit> DeleteAll(string profileGuid)
    {
        var request = new RequestDeleteCallHistory
        {
            Type = DeleteHistoryType.All
        };
        IObservable<Unit> res = _myPhone.Request(profileGuid, request.ToGm())
        .Select(_ => Unit.Default);
        return res;
    }

    private IObservable<IEnumerable<CallHistoryRecord>> Convert(string profileGuid, MyPhone.Notifications.CallHistoryRecord record)
    {
        // Parties with DN "MakeCall" are dropped first. Special-menu parties are then dropped only
        // if more than one party remains. For example, [MakeCall, SpecialMenu, Extension] becomes
        // [SpecialMenu, Extension], then [Extension], while a lone special-menu party is kept.
        IEnumerable<CallHistoryParty> callHistoryParties = record.Connections.Parties.Where(party => party.PartyDN != "MakeCall");
        if (callHistoryParties.Count() > 1)
            callHistoryParties = callHistoryParties.Where(party => party.PartyDNType != DnType.SpecialMenu);

        // A record with no parties left contributes nothing to the page.
        if (callHistoryParties.None())
        {
            return Observable.Return(ImmutableList<CallHistoryRecord>.Empty);
        }
        return callHistoryParties.Select((party) =>
            {
                string? duration = null;
                // Both timestamps are required; a party that was never connected or is still
                // ongoing gets no duration. Duration runs from ConnectedAt, not StartTime, so
                // ringing time is left out.
                if (party.ConnectedAt != null && party.EndedAt != null)
                {
                    // For example, connected at 10:00:05 and ended at 10:01:35 gives a 90-second
                    // span, which FormatSecOrMin turns into localized text.
                    var callDuration = party.EndedAt.ToDateTime() - party.ConnectedAt.ToDateTime();
                    duration = callDuration.FormatSecOrMin(_locService);
                }

                // A contact lookup runs only when the server attached a contact; otherwise the
                // party gets a null contact.
                IObservable<Contact?> mappedContactOrNull = (party.PartyContact != null)
                    ? _contactService.Convert(profileGuid, party.PartyContact)
                    : Observable.Return((Contact?) null);
                return mappedContactOrNull.Select(contact =>
                {
                    int recId = @record.Id;
                    int partyId = party.Id;
                    string partyNumber = GetCallHistoryPartyNumber(party);
                    NumberType numberType = party.PartyDNType.ToNumberType();
                    
                    // Every party of one server record shares recId, and partyId tells them apart.
                    // The start time is shifted to local time before formatting.
                    return new CallHistoryRecord(recId, partyId, partyNumber, party.PartyDNName, numberType, contact, Convert(party.CallType), party.StartTime.ToDateTime().ToLocalTime().FormatLong(), duration);
                });
            })
            .Zip();
    }
    
    /// <summary>
    /// AllCalls maps to Any. An unknown value throws, and because this runs inside Select, the
    /// exception surfaces as an error on the GetPage observable.
    /// </summary>
    private static CallHistoryRecordType Convert(CallHistoryType callType)
        => callType switch
        {
            CallHistoryType.AllCalls => CallHistoryRecordType.Any,
            CallHistoryType.Missed => CallHistoryRecordType.Missed,
            CallHistoryType.Outgoing => CallHistoryRecordType.Outgoing,
            CallHistoryType.Received => CallHistoryRecordType.Received,
            _ => throw new ArgumentException("Unknown call history record type", nameof(callType))
        };

    /// <summary>
    /// The shown number depends on DN type: the DN name for None, the caller id for external lines,
    /// and the DN itself otherwise.
    /// </summary>
    private static string GetCallHistoryPartyNumber(CallHistoryParty party)
        => party.PartyDNType switch
        {
            DnType.None => party.PartyDNName,
            DnType.ExternalLine => party.PartyCallerId,
            _ => party.PartyDN
        };
    private readonly IMyPhoneManager _myPhone;
    private readonly ILocalizationService _locService;
    private readonly IContactService _contactService;
}
