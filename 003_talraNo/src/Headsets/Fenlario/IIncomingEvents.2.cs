using System.Threading.Tasks;

namespace _talraNo.Headsets.Fenlario;

/// <summary>
/// Used in <code>TrackCall()</code> to trigger reject/accept of call when page clicked on headset
/// </summary>
internal interface IIncomingEvents
{
    /// <summary>
    /// Async handlers keyed by call id, one for each headset choice.
    /// </summary>
    Task OnCallRejectedAsync(string callId);
    
    Task OnCallAcceptedAsync(string callId);
}
