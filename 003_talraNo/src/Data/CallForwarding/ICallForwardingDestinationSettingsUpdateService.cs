using System;
using _talraNo.Data.CallForwarding.Models;
using _talraNo.Data.Util.Wrappers;

namespace _talraNo.Data.CallForwarding;

/// <summary>
/// Saves destination settings for a forwarding profile and reports the outcome as an
/// OperationResult.
/// </summary>
public interface ICallForwardingDestinationSettingsUpdateService
{
    IObservable<OperationResult> Update(
        CallForwardingProfileInfo profileInfo,
        CallForwardingDestinationSettings destinationSettings);
}
