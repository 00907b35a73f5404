/*
 * Exposes CloseDialogStream, a Unit stream that carries only signals.
 */
using _talraNo.UI.Dialogs;
using System;
using System.Reactive;

namespace _talraNo.UI
{
    public interface IDialogManager
    {
        IObservable<Unit> CloseDialogStream { get; }
    }
}
