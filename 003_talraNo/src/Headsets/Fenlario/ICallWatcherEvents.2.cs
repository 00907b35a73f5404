using System;
using System.Threading.Tasks;
using _talraNo.Telephony;

namespace _talraNo.Headsets.Fenlario;

/// <summary>
/// the idea here was to disable <see cref="AppCallEvents"/> in <see cref="CallWatcher"/>
/// upon IDisposable disposal mid method call if the <see cref="CallWatcher"/> instance was created from <see cref="FenlarioDevice"/>,
/// thereby suppressing its observable stream being passed along in the subscription pipeline for call control state methods.
/// This was meant to happen before the <see cref="CallWatcher"/>'s logic triggers sending these calls, but after its instantiation
/// <br></br>
/// The motivation is that disconnecting the device must close FenlarioDevice instances, which would then be removed from a
/// CallWatcher instance's CallManagers' dictionary before they are referenced for call control methods
/// </summary>
internal interface ICallWatcherEvents : IDisposable
{
    /// <summary>
    /// Every member is async and identifies the call by a string call id.
    /// </summary>
    Task AddIncomingCallAsync(string callId);
    
    Task RejectIncomingCallAsync(string callId);
    
    Task AcceptIncomingCallAsync(string callId);
    
    Task AddCallAsync(string callId);
    
    /// <summary>
    /// Only EndCallAsync carries a CommandSource alongside the call id.
    /// </summary>
    Task EndCallAsync(string callId, CommandSource commandSource);
}
