/*
 * Attached call data that carries only the TAPI call identifier.
 */
using System.Diagnostics.CodeAnalysis;
using _talraNo.Data.Dialer;
using _talraNo.Data.Profiles;
using _talraNo.Telephony.Core;
using _talraNo.Telephony.Tapi;

namespace _talraNo.Activation
{
    record TapiCallAttachedData(int TapiCallId) : ICallAttachedData;
}
