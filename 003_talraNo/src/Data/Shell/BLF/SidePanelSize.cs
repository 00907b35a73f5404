/*
 * Side panel sizes: None is 0 and the default, followed by Small and Normal.
 */
using DynamicData;

namespace _talraNo.Data.Shell.BLF;

public enum SidePanelSize
{
    None = 0,
    Small,
    Normal,
}
