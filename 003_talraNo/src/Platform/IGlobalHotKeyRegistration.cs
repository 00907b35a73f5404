/*
 * Registers and unregisters global hotkeys by setting; key presses arrive as HotKeyOptionType
 * values.
 */
using _talraNo.Data.Settings;

namespace _talraNo.Platform;

public interface IGlobalHotKeyRegistration
{
    IObservable<HotKeyOptionType> HotKeyPressedStream { get; }

    void RegisterHotKey(HotKeySetting hotKeySetting);

    void UnregisterHotKey(HotKeySetting hotKeySetting);
}
