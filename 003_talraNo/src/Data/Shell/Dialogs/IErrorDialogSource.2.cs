using System;

namespace _talraNo.Data.Shell.Dialogs;

/// <summary>
/// Records compare by value, so two sources with the same key or same exception instance are equal.
/// </summary>
public interface IErrorDialogSource
{
    /// <summary>
    ///     Indicates that the error comes from a translation key
    /// </summary>
    public record TranslationErrorSource(string key) : IErrorDialogSource;

    /// <summary>
    ///     Indicates that the error comes from a clr exception
    /// </summary>
    public record ExceptionErrorSource(Exception Exception) : IErrorDialogSource;
}
