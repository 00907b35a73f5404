/*
 * Values telling what kind of item is added to recent documents.
 */
namespace _talraNo.Platform.Windows.TaskBar;

public enum ShellAddToRecentDocs
{
    Pidl = 0x1,
    PathA = 0x2,
    PathW = 0x3,
    AppIdInfo = 0x4,
    AppIdInfoIdList = 0x5,
    Link = 0x6,
    AppIdInfoLink = 0x7,
}
