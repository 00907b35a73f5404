/*
 * Holds one party of one call history entry; StartTime is preformatted local text and Duration may
 * be null.
 */
using System;
using _talraNo.Data.Contacts;
using _talraNo.Data.Util;
using ReactiveUI.Fody.Helpers;
using Serilog;

namespace _talraNo.Data.CallHistory;

public record CallHistoryRecord(
    int Id,
    int PartyId,
    string PartyNumber,
    string PartyName,
    NumberType PartyNumberType,
    Contact PartyContact,
    CallHistoryRecordType Type,
    string StartTime,
    string Duration)
{
}
