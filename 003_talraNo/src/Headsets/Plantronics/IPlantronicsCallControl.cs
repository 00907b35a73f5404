/*
 * Commands that report call state changes to a Plantronics headset, each call identified by an
 * integer id.
 */
namespace _talraNo.Headsets.Plantronics;

public interface IPlantronicsCallControl
{
    void DoIncomingCall(int callId, string contactName, string number);

    void DoOutgoingCall(int callId, string contactName, string number);

    void DoAnswerCall(int callId);

    void DoHoldCall(int callId);

    void DoResumeCall(int callId);

    void DoTerminateCall(int callId);
}
