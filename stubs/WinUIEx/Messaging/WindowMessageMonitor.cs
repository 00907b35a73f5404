// Stand-in for WinUIEx (not served): raises WindowMessageReceived for each message of a window, by subclassing its
// window procedure (comctl32 SetWindowSubclass); a handler that sets Handled answers the message with Result.
using System.Runtime.InteropServices;
using Microsoft.UI.Xaml;

namespace WinUIEx.Messaging;

public struct Message
{
    public nint Hwnd;
    public uint MessageId;
    public nuint WParam;
    public nint LParam;
}

public sealed class WindowMessageEventArgs : EventArgs
{
    internal WindowMessageEventArgs(Message message) => Message = message;

    public Message Message { get; }

    public bool Handled { get; set; }

    public nint Result { get; set; }
}

public sealed class WindowMessageMonitor : IDisposable
{
    private delegate nint SubclassProc(nint hwnd, uint msg, nuint wParam, nint lParam, nuint id, nuint refData);

    private readonly nint _hwnd;
    private readonly SubclassProc _proc;
    private EventHandler<WindowMessageEventArgs> _handlers;

    public WindowMessageMonitor(Window window)
        : this(WinRT.Interop.WindowNative.GetWindowHandle(window))
    {
    }

    public WindowMessageMonitor(nint hwnd)
    {
        _hwnd = hwnd;
        _proc = OnMessage;
    }

    public event EventHandler<WindowMessageEventArgs> WindowMessageReceived
    {
        add
        {
            if (_handlers == null)
            {
                SetWindowSubclass(_hwnd, _proc, 101, 0);
            }
            _handlers += value;
        }
        remove
        {
            _handlers -= value;
            if (_handlers == null)
            {
                RemoveWindowSubclass(_hwnd, _proc, 101);
            }
        }
    }

    private nint OnMessage(nint hwnd, uint msg, nuint wParam, nint lParam, nuint id, nuint refData)
    {
        var args = new WindowMessageEventArgs(new Message { Hwnd = hwnd, MessageId = msg, WParam = wParam, LParam = lParam });
        _handlers?.Invoke(this, args);
        return args.Handled ? args.Result : DefSubclassProc(hwnd, msg, wParam, lParam);
    }

    public void Dispose()
    {
        if (_handlers != null)
        {
            _handlers = null;
            RemoveWindowSubclass(_hwnd, _proc, 101);
        }
    }

    [DllImport("comctl32.dll")]
    private static extern bool SetWindowSubclass(nint hwnd, SubclassProc proc, nuint id, nuint refData);

    [DllImport("comctl32.dll")]
    private static extern bool RemoveWindowSubclass(nint hwnd, SubclassProc proc, nuint id);

    [DllImport("comctl32.dll")]
    private static extern nint DefSubclassProc(nint hwnd, uint msg, nuint wParam, nint lParam);
}
