/*
 * Operations on local connections, keyed by profileGuid plus an int lcId, a LocConnection or a
 * SipDialogId. Lookups return observable LocConnection values or lists. Actions return
 * IObservable<Unit>, which only signals completion. PickUp, Divert and Transfer each have an lcId
 * overload and a LocConnection overload. Divert and Transfer share the destination and isVoicemail
 * parameters.
 */
using _talraNo.Data.Dialer;
using _talraNo.Data.Util;
using _talraNo.Platform;
using _talraNo.Telephony.Core;
using _talraNo.Telephony.Phones;
using Serilog;
using System;
using System.Reactive;

namespace _talraNo.Telephony
{
    public interface ILocalConnectionService
    {
        IObservable<LocConnection> GetLocalConnection(string profileGuid, SipDialogId sipDialogId);

        IObservable<LocConnection> GetLocalConnection(string profileGuid, int lcId);

        IObservable <ReadOnlyList<LocConnection>> GetLocalConnections(string profileGuid);           

        IObservable<Unit> AnswerCall(string profileGuid, int lcId);

        /// <summary>
        /// rejectAction defaults to null, so callers may drop a connection without choosing a
        /// reason.
        /// </summary>
        IObservable<Unit> Drop(
            string profileGuid,
            int lcId,
            RejectAction? rejectAction = null
        );

        IObservable<Unit> PickUp(string profileGuid, int lcId);

        IObservable<Unit> PickUp(string profileGuid, LocConnection lc);

        IObservable<Unit> BargeIn(string profileGuid, int lcId, BargeInMode mode);

        IObservable<Unit> Divert(string profileGuid, int lcId, string destination, bool isVoicemail);

        IObservable<Unit> Divert(string profileGuid, LocConnection lc, string destination, bool isVoicemail);

        IObservable<Unit> Transfer(string profileGuid, int lcId, string destination, bool isVoicemail);

        IObservable<Unit> Transfer(string profileGuid, LocConnection lc, string destination, bool isVoicemail);

        IObservable<Unit> Park(string profileGuid, int lcId);

        IObservable<Unit> Unpark(string profileGuid, int lcId);

        IObservable<Unit> ManageRecording(string profileGuid, LocConnection lc, bool start);

        IObservable<Unit> MonitorQuality(string profileGuid, int lcId);

        IObservable<Unit> Join(string profileGuid, int LcId1, int LcId2, string deviceContact);
    }

    /// <summary>
    /// Reasons a drop can report when passed to Drop.
    /// </summary>
    public enum RejectAction
    {
        Terminate,
        Busy,
        NoAnswer
    }
}
