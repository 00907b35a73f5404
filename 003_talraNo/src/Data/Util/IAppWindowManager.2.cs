/*
 * Declares window show, hide and close control and a stream of activation state.
 */
using System;

namespace _talraNo.Data.Util;

public interface IAppWindowManager
{
    void BringToFrontActive();

    bool IsShown { get; }

    void Hide();

    void Close();

    IObservable<bool> IsActivatedStream { get; }
}
