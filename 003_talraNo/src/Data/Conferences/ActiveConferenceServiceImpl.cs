using System.Reactive;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Util;
using MyPhone.Notifications;
using MyPhone.Notifications.Extensions;

namespace _talraNo.Data.Conferences;

public class ActiveConferenceServiceImpl : IActiveConferenceService
{
  private IMyPhoneManager _myPhoneManager;

  public ActiveConferenceServiceImpl(
    IMyPhoneManager _myPhoneManager)
  {
    this._myPhoneManager = _myPhoneManager;
  }

  public IObservable<Unit> AddParticipant(string profileGuid, ConferencePin pin, string phoneNumber)
    => ChangeConf(profileGuid, pin, r => { r.Method = "add"; r.Member = phoneNumber; });

  public IObservable<Unit> DropParticipant(string profileGuid, ConferencePin pin, ConfParticipantId confPartId)
    => ChangeConf(profileGuid, pin, r => { r.Method = "drop"; r.Member = confPartId.Value.ToString(); });

  public IObservable<Unit> MuteParticipant(string profileGuid, ConferencePin pin, ConfParticipantId confPartId, bool mute)
    => ChangeConf(profileGuid, pin, r => { r.Method = "mute"; r.Member = confPartId.Value.ToString(); r.Mute = mute ? "1" : "0"; });

  public IObservable<Unit> FinishConf(string profileGuid, ConferencePin pin, bool deleteSchedule)
    => ChangeConf(profileGuid, pin, r =>
    {
      r.Method = "delete";
      if (deleteSchedule)
      {
        // Hold is set to "0" only when the schedule is deleted too, otherwise it is left unset.
        r.Hold = "0";
      }
    });

  private IObservable<Unit> ChangeConf(string profileGuid, ConferencePin pin, Action<RequestChangeConference> requestFiller)
  {
    // SwitchMap drops a pending request if a newer MyInfo arrives.
    return _myPhoneManager.MyInfoOrError(profileGuid)
      .SwitchMap(myInfo =>
      {
        // No pin is sent for the user's own private conference. Any other conference is addressed
        // by its pin.
        var myOwnPrivatePin = ConferenceHelpers.IsMyPrivateConf(pin, myInfo.Number);
        var request = new RequestChangeConference();
        if (myOwnPrivatePin == false)
        {
          request.Pin = pin.Value;
        }

        // The filler runs after the pin is set, so it can still set the other fields.
        requestFiller(request);
        return _myPhoneManager.Request(profileGuid, request.ToGm())
          .SelectUnit();
      });
  }
}
