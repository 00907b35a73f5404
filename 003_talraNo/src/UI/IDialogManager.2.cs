using System;
using System.Reactive;

namespace _talraNo.UI
{
    /// <summary>
    /// Emits when open dialogs are asked to close.
    /// </summary>
    public interface IDialogManager
    {
        IObservable<Unit> CloseDialogStream { get; }
    }
}
