/*
 * Lists dialog outcomes; Ok is first, so a default DialogResult is Ok, not None.
 */
namespace _talraNo.Data.Shell.Dialogs;

public enum DialogResult
{
    Ok,
    Cancel,
    None
}
