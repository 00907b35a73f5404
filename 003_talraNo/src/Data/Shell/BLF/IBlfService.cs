/*
 * Streams the read-only BLF list for a given profile GUID.
 */
using _talraNo.Data.Util;

namespace _talraNo.Data.Shell.BLF;

public interface IBlfService
{
    IObservable<ReadOnlyList<IBlf>> GetBlfsStream(string profileGuid);
}
