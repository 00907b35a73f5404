namespace _talraNo.Data.Shell.Dialogs;

/// <summary>
/// How a dialog was closed.
/// </summary>
public record SimpleDialogResult(DialogResult Result)
{
    /// <summary>
    /// A dialog that was not shown or was closed without a choice.
    /// </summary>
    public static SimpleDialogResult Default() => new(DialogResult.None);
}

/// <summary>
/// How a dialog was closed and the value it produced; the value counts only with Ok.
/// </summary>
public record ComplexContentDialogResult<T>(DialogResult Result, T Value);
