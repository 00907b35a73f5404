/*
 * Sequential codes from 1 to 7, not bits, so a call names exactly one entry form.
 */
namespace _talraNo.Platform.Windows.TaskBar
{
    public enum ShellAddToRecentDocs
    {
        Pidl = 0x001,
        PathA = 0x002,
        PathW = 0x003,
        AppIdInfo = 0x004,
        AppIdInfoIdList = 0x005,
        Link = 0x006,
        AppIdInfoLink = 0x007,
    }
}
