using System;
using System.Reactive;
using _talraNo.Data.CallForwarding.Models;
using _talraNo.Data.FwProfiles;
using _talraNo.Data.Util.Wrappers;

namespace _talraNo.Data.CallForwarding
{
    public interface ICallForwardingSettingsService
    {
        /// <summary>
        /// Each emission of updateTriggerStream is a signal to load the info again.
        /// </summary>
        IObservable<OperationResult<CallForwardingSettingsInfo>> GetInfoStream(
            string profileGuid, 
            string extension, 
            FwProfileType statusType,
            IObservable<Unit> updateTriggerStream);
    }
}
