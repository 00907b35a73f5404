/*
 * A user control whose hyperlink click either runs a bound command or, when no command is bound,
 * flips its own IsOn value. The click handler is wired to the hyperlinks of both TextBlocks, so
 * either link triggers the same logic. PositiveLink and NegativeLink are plain string dependency
 * properties that are available for binding.
 */
using System.Windows.Input;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Documents;

namespace _talraNo.Controls;

/// <summary>
///     Button-like control displaying a link.
/// </summary>
public sealed partial class LinkToggle : UserControl
{
    public static readonly DependencyProperty PositiveLinkProperty =
        DependencyProperty.Register(nameof(PositiveLink), typeof(string), typeof(LinkToggle), new PropertyMetadata(null));

    public static readonly DependencyProperty NegativeLinkProperty =
        DependencyProperty.Register(nameof(NegativeLink), typeof(string), typeof(LinkToggle), new PropertyMetadata(null));

    /// <summary>
    /// Defaults to false; the control changes it itself only when Toggle is null, so with a command
    /// bound the command or a binding must update it.
    /// </summary>
    public static readonly DependencyProperty IsOnProperty =
        DependencyProperty.Register(nameof(IsOn), typeof(bool), typeof(LinkToggle), new PropertyMetadata(false));

    /// <summary>
    /// When set, this command takes over the click completely, and ToggleParameter is passed to
    /// both CanExecute and Execute.
    /// </summary>
    public static readonly DependencyProperty ToggleProperty =
        DependencyProperty.Register(nameof(Toggle), typeof(ICommand), typeof(LinkToggle), new PropertyMetadata(null));

    public static readonly DependencyProperty ToggleParameterProperty =
        DependencyProperty.Register(nameof(ToggleParameter), typeof(object), typeof(LinkToggle), new PropertyMetadata(null));

    public string PositiveLink
    {
        get => (string)GetValue(PositiveLinkProperty);
        set => SetValue(PositiveLinkProperty, value);
    }

    public string NegativeLink
    {
        get => (string)GetValue(NegativeLinkProperty);
        set => SetValue(NegativeLinkProperty, value);
    }

    public bool IsOn
    {
        get => (bool)GetValue(IsOnProperty);
        set => SetValue(IsOnProperty, value);
    }

    public ICommand Toggle
    {
        get => (ICommand)GetValue(ToggleProperty);
        set => SetValue(ToggleProperty, value);
    }

    public object ToggleParameter
    {
        get => GetValue(ToggleParameterProperty);
        set => SetValue(ToggleParameterProperty, value);
    }

    public LinkToggle()
    {
        InitializeComponent();
    }

    /// <summary>Hyperlink of either TextBlock has been clicked.</summary>
    private void Hyperlink_Click(Hyperlink sender, HyperlinkClickEventArgs args)
    {
        if (Toggle != null)
        {
            // If the command reports it cannot execute, the click does nothing and IsOn stays
            // unchanged.
            if (Toggle.CanExecute(ToggleParameter))
                Toggle.Execute(ToggleParameter);
        }
        else
        {
            // With no command, each click inverts the value, so false becomes true and a second
            // click returns it to false.
            IsOn = !IsOn;
        }
    }
}
