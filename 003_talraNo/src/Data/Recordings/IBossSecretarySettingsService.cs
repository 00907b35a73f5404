/*
 * Reads boss-secretary settings as a stream and toggles availability; both return OperationResult
 * wrappers.
 */
using _talraNo.Data.BossSecretary;
using _talraNo.Data.Util.Wrappers;

namespace _talraNo.Data.Recordings;

public interface IBossSecretarySettingsService
{
    IObservable<OperationResult<BossSecretarySettings>> GetSettingsStream();

    IObservable<OperationResult> ToggleBossSecretaryAvailability();
}
