/*
 * Lists side panel sizes; None is first and so the default value.
 */
namespace _talraNo.Data.Shell.BLF;

public enum SidePanelSize
{
    None,
    Small,
    Normal
}
