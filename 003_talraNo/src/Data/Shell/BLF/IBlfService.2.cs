using _talraNo.Data.Util;

namespace _talraNo.Data.Shell.BLF;

/// <summary>
/// Has observables for fetching data from <see cref="MyPhoneSession"/>, providing them as UI-ready (<see cref="MyBlf"/>) items
/// </summary>
public interface IBlfService
{
    /// <summary>
    /// A per-profile stream of the whole BLF list, not of single items.
    /// </summary>
    IObservable<ReadOnlyList<IBlf>> GetBlfsStream(string profileGuid);
}
