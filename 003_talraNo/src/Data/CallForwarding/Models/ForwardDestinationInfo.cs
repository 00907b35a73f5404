using MyPhone.Notifications;

namespace _talraNo.Data.CallForwarding.Models;

/// <summary>
/// Each check compares only FwdType, so at most one of the three returns true for a destination.
/// </summary>
public record struct ForwardDestinationInfo(ForwardDestination Destination, bool SameAsAllCalls)
{
    /// <summary>
    /// Voicemail corresponds to ForwardDestinationType.FDVoiceMail.
    /// </summary>
    public readonly bool IsVoiceMailEnabled()
    {
        return Destination.FwdType == ForwardDestinationType.FDVoiceMail;
    }

    /// <summary>
    /// Rebound corresponds to ForwardDestinationType.FDRebound.
    /// </summary>
    public readonly bool IsReboundEnabled()
    {
        return Destination.FwdType == ForwardDestinationType.FDRebound;
    }

    /// <summary>
    /// Call deflection corresponds to ForwardDestinationType.FDDeflect.
    /// </summary>
    public readonly bool IsCallDeflectionEnabled()
    {
        return Destination.FwdType == ForwardDestinationType.FDDeflect;
    }
}
