/*
 * Carries the TAPI pipe's new connection state to OnConnectionChanged handlers.
 */
namespace _talraNo.Telephony.Tapi;

public class TapiConnectionStatusEventArgs(bool isConnected) : EventArgs
{
    public bool IsConnected { get; } = isConnected;
}
