/*
 * Shows one of two link texts and brushes depending on an on/off state, and turns a click into
 * either a command call or a flip of that state. The dependency properties hold the two texts, the
 * three brushes, the state, and an optional command with its parameter. Select and SelectColor
 * pick the text and the brush for a given state and enabled flag. The constructor has to load the
 * markup before the control is used.
 */
using _talraNo.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Documents;
using Microsoft.UI.Xaml.Media;
using System.Windows.Input;

namespace _talraNo.Controls;

public sealed partial class LinkToggle : UserControl
{
    public static readonly DependencyProperty PositiveLinkProperty =
        DependencyProperty.Register(nameof(PositiveLink), typeof(string), typeof(LinkToggle), new PropertyMetadata(null));

    public static readonly DependencyProperty NegativeLinkProperty =
        DependencyProperty.Register(nameof(NegativeLink), typeof(string), typeof(LinkToggle), new PropertyMetadata(null));

    /// <summary>
    /// IsOn defaults to false, so the negative text and brush apply until it is set.
    /// </summary>
    public static readonly DependencyProperty IsOnProperty =
        DependencyProperty.Register(nameof(IsOn), typeof(bool), typeof(LinkToggle), new PropertyMetadata(false));

    public static readonly DependencyProperty PositiveColorProperty =
        DependencyProperty.Register(nameof(PositiveColor), typeof(Brush), typeof(LinkToggle), new PropertyMetadata(null));

    public static readonly DependencyProperty NegativeColorProperty =
        DependencyProperty.Register(nameof(NegativeColor), typeof(Brush), typeof(LinkToggle), new PropertyMetadata(null));

    public static readonly DependencyProperty DisabledColorProperty =
        DependencyProperty.Register(nameof(DisabledColor), typeof(Brush), typeof(LinkToggle), new PropertyMetadata(null));

    /// <summary>
    /// When this command is set, clicks are sent to it and the control no longer flips IsOn on its
    /// own.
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

    public Brush PositiveColor
    {
        get => (Brush)GetValue(PositiveColorProperty);
        set => SetValue(PositiveColorProperty, value);
    }

    public Brush NegativeColor
    {
        get => (Brush)GetValue(NegativeColorProperty);
        set => SetValue(NegativeColorProperty, value);
    }

    public Brush DisabledColor
    {
        get => (Brush)GetValue(DisabledColorProperty);
        set => SetValue(DisabledColorProperty, value);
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
        this.InitializeComponent();
    }

    private void Hyperlink_Click(Hyperlink sender, HyperlinkClickEventArgs args)
    {
        // If a command is bound, the click goes to it with ToggleParameter and IsOn is not changed
        // here. Only when no command is set does the control invert IsOn itself.
        if (this.Toggle is not null)
        {
            this.Toggle.CheckAndExecute(this.ToggleParameter);
        }
        else
        {
            this.IsOn = !this.IsOn;
        }
    }

    /// <summary>
    /// A null pick becomes an empty string. For example, if isOn is true and PositiveLink was never
    /// set, the result is empty rather than null.
    /// </summary>
    private string Select(bool isOn, string positive, string negative)
    {
        return (isOn ? positive : negative) ?? string.Empty;
    }

    /// <summary>
    /// The disabled brush wins over the on/off state. Unlike Select, a null brush is returned as it
    /// is.
    /// </summary>
    private Brush SelectColor(bool isEnabled, bool isOn, Brush disabled, Brush positive, Brush negative)
    {
        if (!isEnabled)
        {
            return disabled;
        }
        return !isOn ? negative : positive;
    }
}
