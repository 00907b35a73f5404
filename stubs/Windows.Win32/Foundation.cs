// Stand-in for CsWin32's Windows.Win32.Foundation (not served): the handle and message-parameter types.
namespace Windows.Win32.Foundation;

/// <summary>
/// Only the value and its conversions are given, while CsWin32's handle types also offer Null,
/// IsNull and equality operators.
/// </summary>
public readonly struct HWND
{
    public readonly nint Value;

    public HWND(nint value) => Value = value;

    public static implicit operator nint(HWND value) => value.Value;

    public static explicit operator HWND(nint value) => new(value);
}

public readonly struct LRESULT
{
    public readonly nint Value;

    public LRESULT(nint value) => Value = value;

    public static implicit operator nint(LRESULT value) => value.Value;

    public static explicit operator LRESULT(nint value) => new(value);
}

public readonly struct WPARAM
{
    public readonly nuint Value;

    public WPARAM(nuint value) => Value = value;

    public static implicit operator nuint(WPARAM value) => value.Value;

    public static implicit operator WPARAM(nuint value) => new(value);
}

public readonly struct LPARAM
{
    public readonly nint Value;

    public LPARAM(nint value) => Value = value;

    public static implicit operator nint(LPARAM value) => value.Value;

    public static implicit operator LPARAM(nint value) => new(value);
}
