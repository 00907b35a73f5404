using _talraNo.Data.BossSecretary;
using _talraNo.Data.Util.Wrappers;
using System;

namespace _talraNo.Data.Recordings
{
    /// <summary>
    /// Returns settings and toggles availability as results.
    /// </summary>
    public interface IBossSecretarySettingsService
    {
        IObservable<OperationResult<BossSecretarySettings>> GetSettingsStream();
        IObservable<OperationResult> ToggleBossSecretaryAvailability();
    }
}
