/*
 * Declares registering and unregistering global hot keys and a stream of pressed HotKeyOptionType
 * values.
 */
using _talraNo.Data.Settings;
using System;

namespace _talraNo.Platform;

public interface IGlobalHotKeyRegistration
{
    IObservable<HotKeyOptionType> HotKeyPressedStream { get; }
    void RegisterHotKey(HotKeySetting hotKeySetting);

    void UnregisterHotKey(HotKeySetting hotKeySetting);
}
