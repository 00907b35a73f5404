/*
 * Dialog outcomes; Ok is 0, so default(DialogResult) is Ok.
 */
namespace _talraNo.Data.Shell.Dialogs;

public enum DialogResult
{
    Ok = 0,
    Cancel,
    None
}
