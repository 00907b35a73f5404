using System;
using _talraNo.Data.CallForwarding.Enums;
using _talraNo.Data.CallForwarding.Models;
using _talraNo.Data.FwProfiles;
using _talraNo.Data.Util.Wrappers;

namespace _talraNo.Data.CallForwarding
{
    /// <summary>
    /// Gets forwarding destination settings for one profile, extension, status type and destination
    /// kind, each result wrapped in an OperationResult.
    /// </summary>
    public interface ICallForwardingDestinationSettingsService
    {
        IObservable<OperationResult<CallForwardingDestinationSettingsInfo>> GetInfoStream(
            string profileGuid,
            string extension,
            FwProfileType statusType,
            CallForwardingDestinationSettingsType destinationSettingsType);
    }
}
