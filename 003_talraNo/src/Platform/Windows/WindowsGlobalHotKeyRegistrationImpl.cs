/*
 * Registers system-wide hotkeys against the main window handle and turns the resulting window
 * messages into a stream of option types. One message stream from a WindowMessageMonitor is shared
 * by two consumers: the hotkey stream, and a subscription, live until Dispose, that swallows
 * maximize requests. Each hotkey uses its option type's numeric value as its id, so the id that
 * comes back in WM_HOTKEY maps straight back to the option.
 */
using System.ComponentModel;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using _talraNo.Data.Settings;
using _talraNo.Data.Util;
using Windows.Win32;
using Windows.Win32.Foundation;
using Windows.Win32.UI.Input.KeyboardAndMouse;
using WinUIEx.Messaging;
using HOT_KEY_MODIFIERS = Windows.Win32.UI.Input.KeyboardAndMouse.HOT_KEY_MODIFIERS;

namespace _talraNo.Platform.Windows;

internal sealed class WindowsGlobalHotKeyRegistrationImpl : IGlobalHotKeyRegistration, IDisposable
{
    private const uint WM_HOTKEY = 0x0312;
    private const uint WM_SYSCOMMAND = 0x0112;
    private const uint SC_MAXIMIZE = 0xF030;

    private readonly WindowMessageMonitor _monitor;
    private readonly IAsserts _asserts;
    private readonly HWND _hwnd;
    public IObservable<HotKeyOptionType> HotKeyPressedStream { get; }

    private readonly CompositeDisposable _subscriptions = new();

    public WindowsGlobalHotKeyRegistrationImpl(IAsserts asserts)
    {
        _asserts = asserts;
        _monitor = new WindowMessageMonitor(App.MainWindow);
        _monitor.DisposeWith(_subscriptions);
        _hwnd = new HWND(WinRT.Interop.WindowNative.GetWindowHandle(App.MainWindow));
        // Publish().RefCount() keeps a single event handler on the monitor however many consumers
        // subscribe.
        var intSrc = Observable
            .FromEventPattern<WindowMessageEventArgs>(
                handler => _monitor.WindowMessageReceived += handler,
                handler => _monitor.WindowMessageReceived -= handler).Select(pattern => pattern.EventArgs)
            .Publish().RefCount();

        HotKeyPressedStream = intSrc
            .SelectNotNull(args =>
            {
                HotKeyOptionType? result = null;
                if (args.Message.MessageId == WM_HOTKEY)
                {
                    // WParam carries the registration id. An id with no matching option becomes
                    // None, so the press is still reported.
                    if (Enum.IsDefined(typeof(HotKeyOptionType), (uint)args.Message.WParam))
                    {
                        result = (HotKeyOptionType)(uint)args.Message.WParam;
                    }
                    else
                    {
                        result = HotKeyOptionType.None;
                    }

                    // Marking the message handled with a zero result keeps it from the window's
                    // default processing.
                    args.Handled = true;
                    args.Result = new LRESULT(nint.Zero);
                }

                // Null for every other message, so only hotkey presses reach subscribers.
                return result;
            })
            .Publish()
            .RefCount();

        intSrc.Do(args =>
        {
            if (args.Message.MessageId == WM_SYSCOMMAND)
            {
                // The low four bits of WParam are masked off before comparing, since Windows uses
                // them internally for system commands.
                if ((args.Message.WParam & 0xFFF0) == SC_MAXIMIZE)
                {
                    // disable maximize button
                    args.Handled = true;
                    args.Result = new LRESULT(nint.Zero);
                }
            }
        }).Subscribe().DisposeWith(_subscriptions);
    }

    public void UnregisterHotKey(HotKeySetting hotKeySetting)
    {
        _asserts.AssertMainThread();
        // The id must be the option type's value used in RegisterHotKey. The parameterless
        // Win32Exception picks up the last Win32 error.
        var result = PInvoke.UnregisterHotKey(_hwnd, (int)hotKeySetting.OptionType); 
        if (!result)
        {
            throw new Win32Exception();
        }
    }

    public void RegisterHotKey(HotKeySetting hotKeySetting)
    {
        _asserts.AssertMainThread();
        var modifierCode = ToKeyModifierCode(hotKeySetting.KeyModifiers);
        // Fails and throws when Windows refuses the combination, for example when another program
        // already holds it.
        var result = PInvoke.RegisterHotKey(_hwnd, (int)hotKeySetting.OptionType, modifierCode, (uint)(long)hotKeySetting.Key);
        if (!result)
        {
            throw new Win32Exception();
        }
    }

    private static HOT_KEY_MODIFIERS ToKeyModifierCode(global::Windows.System.VirtualKeyModifiers key)
    {
        HOT_KEY_MODIFIERS result = default;
        if (key.HasFlag(global::Windows.System.VirtualKeyModifiers.Control))
        {
            result |= HOT_KEY_MODIFIERS.MOD_CONTROL;
        }

        if (key.HasFlag(global::Windows.System.VirtualKeyModifiers.Menu))
        {
            result |= HOT_KEY_MODIFIERS.MOD_ALT;
        }

        if (key.HasFlag(global::Windows.System.VirtualKeyModifiers.Shift))
        {
            result |= HOT_KEY_MODIFIERS.MOD_SHIFT;
        }

        if (key.HasFlag(global::Windows.System.VirtualKeyModifiers.Windows))
        {
            result |= HOT_KEY_MODIFIERS.MOD_WIN;
        }

        // Only Control, Menu (as Alt), Shift and Windows are kept. For example, Control|Shift
        // gives MOD_CONTROL|MOD_SHIFT, while no modifier throws, so a bare key is never
        // registered.
        if (result == 0)
        {
            throw new ArgumentException($"Modifier is not valid {key}");
        }

        return result;
    }

    public void Dispose()
    {
        _subscriptions.Dispose();
    }
}
