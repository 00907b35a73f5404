/*
 * Window control: bring to front, hide, and close, plus a shown flag and an activation stream.
 */
using System;

namespace _talraNo.Data.Util;

public interface IAppWindowManager
{
    void BringToFrontActive();

    void Hide();

    void Close();
    
    bool IsShown { get; }

    IObservable<bool> IsActivatedStream { get; }
}
