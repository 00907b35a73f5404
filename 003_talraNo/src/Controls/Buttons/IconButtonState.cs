using System.Diagnostics.CodeAnalysis;

namespace _talraNo.Controls.Buttons;

/// <summary>
/// An immutable record for defining the state of an <see cref="IconButton"/>.
/// </summary>
public record IconButtonState(
    /// <summary>
    /// Indicates if the button is enabled.
    /// </summary>
    bool IsEnabled,

    /// <summary>
    /// Indicates if the button is activated.
    /// </summary>
    bool IsActivated)
{
    /// <summary>
    /// These four shared instances cover every combination of the two flags.
    /// </summary>
    public static readonly IconButtonState Disabled = new(IsEnabled: false, false);
    public static readonly IconButtonState Enabled = new(IsEnabled: true, false);
    public static readonly IconButtonState Activated = new(IsEnabled: true, true);
    public static readonly IconButtonState DisableActivated = new(IsEnabled: false, true);

    /// <summary>
    /// Always returns one of the shared instances rather than allocating, so equal flag pairs give
    /// the same reference.
    /// </summary>
    [SuppressMessage("ReSharper", "ArrangeMethodOrOperatorBody")]
    public static IconButtonState Get(bool isEnabled, bool isActivated) =>
        isEnabled
            ? isActivated
                ? Activated
                : Enabled
            : isActivated
                ? DisableActivated
                : Disabled;
}
