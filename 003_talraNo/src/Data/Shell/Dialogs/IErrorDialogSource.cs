/*
 * Error dialog content comes either from an exception or from a translation key.
 */
using System;

namespace _talraNo.Data.Shell.Dialogs;

public interface IErrorDialogSource {
  public record ExceptionErrorSource(Exception Exception) : IErrorDialogSource;

  public record TranslationErrorSource(string Key) : IErrorDialogSource;
}
