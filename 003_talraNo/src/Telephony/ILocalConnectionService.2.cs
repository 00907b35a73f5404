/*
 * Operations on local connections within one profile: look one up by SIP dialog or numeric id,
 * list them all, convert a notification object, and issue call commands. Commands return
 * IObservable<Unit>, which carries no data, only completion or an error.
 */
using System.Reactive;
using _talraNo.Data.Util;
using _talraNo.Telephony.Core;

namespace _talraNo.Telephony;

public interface ILocalConnectionService
{
    IObservable<LocConnection> GetLocalConnection(string profileGuid, SipDialogId sipDialogId);
    IObservable<LocConnection> GetLocalConnection(string profileGuid, int lcId);
    IObservable<ReadOnlyList<LocConnection>> GetLocalConnections(string profileGuid);
    IObservable<LocConnection> Convert(string profileGuid, MyPhone.Notifications.LocalConnection lc);
    IObservable<Unit> AnswerCall(string profileGuid, int lcId);
    /// <summary>
    /// rejectAction is optional and defaults to null.
    /// </summary>
    IObservable<Unit> Drop(string profileGuid, int lcId, RejectAction? rejectAction = null);
    IObservable<Unit> PickUp(string profileGuid, int lcId);
    /// <summary>
    /// PickUp, Divert and Transfer each have an overload that takes a whole LocConnection instead
    /// of its id.
    /// </summary>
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
    /// <summary>
    /// Join takes two connection ids and a device contact string.
    /// </summary>
    IObservable<Unit> Join(string profileGuid, int LcId1, int LcId2, string deviceContact);
}
