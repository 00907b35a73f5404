/*
 * Delivers system-wide hotkey presses as an observable stream. NativeHotkeyListener replaces the
 * main window's window procedure once, in its static constructor, and turns each WM_HOTKEY message
 * into a HotKeyOptionType value. WindowsGlobalHotKeyRegistrationImpl registers hotkeys on that
 * same window with the option type as the hotkey id, so the id returns in the message's wParam and
 * maps straight back to the option. App.MainWindow must exist before either class is first used.
 */
using System;
using System.ComponentModel;
using System.Reactive.Subjects;
using System.Runtime.InteropServices;
using _talraNo.Data.Settings;
using _talraNo.Data.Util;
using Windows.Win32;
using Windows.Win32.Foundation;
using Windows.Win32.UI.Input.KeyboardAndMouse;
using Windows.Win32.UI.WindowsAndMessaging;
using WinRT.Interop;
using Windows.System;

namespace _talraNo.Platfrom.Windows;


internal static class NativeHotkeyListener
{
    const uint WM_HOTKEY = 0x0312;
    private static readonly IntPtr _originalProcPtr;
    private static readonly WNDPROC _originalProcDelegate;
    private static readonly Subject<HotKeyOptionType> _hotKeySubject = new();

    public static IObservable<HotKeyOptionType> HotKeyStream => _hotKeySubject;
    
    /// <summary>
    /// Held in a static field so the delegate stays alive while Windows holds the function pointer
    /// made from it.
    /// </summary>
    private static readonly WNDPROC proc;
    
    static NativeHotkeyListener() {
        proc = HotKeyPrcStatic;
        
        var hwnd = new HWND(WindowNative.GetWindowHandle(App.MainWindow!).ToInt32());
        _originalProcPtr = PInvoke.GetWindowLongPtr(hwnd, WINDOW_LONG_PTR_INDEX.GWLP_WNDPROC); 
        if (_originalProcPtr == 0) {
            throw new Win32Exception("Failed to get original WNDPROC");
        }
        // The previous procedure is kept so that every message other than WM_HOTKEY is passed on
        // to it.
        _originalProcDelegate = Marshal.GetDelegateForFunctionPointer<WNDPROC>(_originalProcPtr);
        
        var procPtr = Marshal.GetFunctionPointerForDelegate(proc);
        if (PInvoke.SetWindowLongPtr(hwnd, WINDOW_LONG_PTR_INDEX.GWLP_WNDPROC, procPtr) == IntPtr.Zero)
        {
            throw new Win32Exception();
        }
    }
    
    private static LRESULT HotKeyPrcStatic(HWND hwnd, uint uMsg, WPARAM wParam, LPARAM lParam) {
        if (uMsg == WM_HOTKEY) {
            // An id that is not a defined option type is still reported, as None.
            if (Enum.IsDefined(typeof(HotKeyOptionType), (uint)(nuint)wParam)) {
                _hotKeySubject.OnNext((HotKeyOptionType)(uint)(nuint)wParam);
            }
            else {
                _hotKeySubject.OnNext(HotKeyOptionType.None);
            }
            // A handled hotkey returns zero and is not passed to the previous procedure.
            return (LRESULT)IntPtr.Zero;
        }
        return PInvoke.CallWindowProc(_originalProcDelegate, hwnd, uMsg, wParam, lParam);
    }

}


internal class WindowsGlobalHotKeyRegistrationImpl : IGlobalHotKeyRegistration {
    public IObservable<HotKeyOptionType> HotKeyPressedStream { get; }
    private readonly HWND _hwnd;

    public WindowsGlobalHotKeyRegistrationImpl() {
        _hwnd = new HWND(WindowNative.GetWindowHandle(App.MainWindow).ToInt32());
        // Reading the stream here runs the listener's static constructor, so the window procedure
        // is in place before any hotkey is registered.
        HotKeyPressedStream = NativeHotkeyListener.HotKeyStream;
    }

    public void UnregisterHotKey(HotKeySetting hotKeySetting) {
        if (!PInvoke.UnregisterHotKey(_hwnd, (int)hotKeySetting.OptionType)) {
            throw new Win32Exception();
        }
    }

    public void RegisterHotKey(HotKeySetting hotKeySetting) {
        var modifier = ToKeyModifierCode(hotKeySetting.KeyModifiers);
        if (!PInvoke.RegisterHotKey(_hwnd, (int)hotKeySetting.OptionType, modifier,
                (uint)hotKeySetting.key)) {
            throw new Win32Exception();
        }
    }

    /// <summary>
    /// Maps WinRT modifier flags to Win32 ones, with Menu standing for Alt; Control plus Shift
    /// gives MOD_CONTROL | MOD_SHIFT. A combination with none of the four modifiers throws, so
    /// every hotkey needs at least one.
    /// </summary>
    private static HOT_KEY_MODIFIERS ToKeyModifierCode(VirtualKeyModifiers key) {
        HOT_KEY_MODIFIERS code = default;
        
        if (key.HasFlag(VirtualKeyModifiers.Control)) {
            code |= HOT_KEY_MODIFIERS.MOD_CONTROL;
        }

        if (key.HasFlag(VirtualKeyModifiers.Menu)) {
            code |= HOT_KEY_MODIFIERS.MOD_ALT;
        }

        if (key.HasFlag(VirtualKeyModifiers.Shift)) {
            code |= HOT_KEY_MODIFIERS.MOD_SHIFT;
        }

        if (key.HasFlag(VirtualKeyModifiers.Windows)) {
            code |= HOT_KEY_MODIFIERS.MOD_WIN;
        }

        if (code == default(HOT_KEY_MODIFIERS)) {
            throw new ArgumentException($"Modifier is not valid {key}");
        }
        
        return code;
    }
}
