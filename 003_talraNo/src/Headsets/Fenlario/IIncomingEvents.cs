/*
 * Async callbacks for an incoming call being rejected or accepted.
 */
namespace _talraNo.Headsets.Fenlario;

interface IIncomingEvents
{
    Task OnCallRejectedAsync(string callId);

    Task OnCallAcceptedAsync(string callId);
}
