// Stand-in for the toolkit's XAML helpers (not served), used by 003_talraNo's XAML: the 8.x CommunityToolkit.WinUI
// state triggers, HyperlinkExtensions and EnumValuesExtension.
using System.Windows.Input;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Documents;
using Microsoft.UI.Xaml.Markup;

namespace CommunityToolkit.WinUI;

/// <summary>Active while Value equals To.</summary>
public class IsEqualStateTrigger : StateTriggerBase
{
    public static readonly DependencyProperty ValueProperty =
        DependencyProperty.Register(nameof(Value), typeof(object), typeof(IsEqualStateTrigger), new PropertyMetadata(null, (d, _) => ((IsEqualStateTrigger)d).Update()));

    public static readonly DependencyProperty ToProperty =
        DependencyProperty.Register(nameof(To), typeof(object), typeof(IsEqualStateTrigger), new PropertyMetadata(null, (d, _) => ((IsEqualStateTrigger)d).Update()));

    public object Value
    {
        get => GetValue(ValueProperty);
        set => SetValue(ValueProperty, value);
    }

    public object To
    {
        get => GetValue(ToProperty);
        set => SetValue(ToProperty, value);
    }

    private void Update() => SetActive(ValueComparer.Compare(Value, To) == 0);
}

public enum Comparison
{
    LessThan,
    LessThanOrEqual,
    Equal,
    GreaterThanOrEqual,
    GreaterThan,
}

/// <summary>Active while Value compared with To holds by Comparison.</summary>
public class CompareStateTrigger : StateTriggerBase
{
    public static readonly DependencyProperty ValueProperty =
        DependencyProperty.Register(nameof(Value), typeof(object), typeof(CompareStateTrigger), new PropertyMetadata(null, (d, _) => ((CompareStateTrigger)d).Update()));

    public static readonly DependencyProperty ToProperty =
        DependencyProperty.Register(nameof(To), typeof(object), typeof(CompareStateTrigger), new PropertyMetadata(null, (d, _) => ((CompareStateTrigger)d).Update()));

    public static readonly DependencyProperty ComparisonProperty =
        DependencyProperty.Register(nameof(Comparison), typeof(Comparison), typeof(CompareStateTrigger), new PropertyMetadata(Comparison.Equal, (d, _) => ((CompareStateTrigger)d).Update()));

    public object Value
    {
        get => GetValue(ValueProperty);
        set => SetValue(ValueProperty, value);
    }

    public object To
    {
        get => GetValue(ToProperty);
        set => SetValue(ToProperty, value);
    }

    public Comparison Comparison
    {
        get => (Comparison)GetValue(ComparisonProperty);
        set => SetValue(ComparisonProperty, value);
    }

    private void Update()
    {
        var order = ValueComparer.Compare(Value, To);
        SetActive(order != null && Comparison switch
        {
            Comparison.LessThan => order < 0,
            Comparison.LessThanOrEqual => order <= 0,
            Comparison.Equal => order == 0,
            Comparison.GreaterThanOrEqual => order >= 0,
            _ => order > 0,
        });
    }
}

internal static class ValueComparer
{
    /// <summary>Orders left and right, turning right (often a XAML string) into left's type first; null when they cannot be ordered.</summary>
    public static int? Compare(object left, object right)
    {
        if (left == null || right == null)
        {
            return left == right ? 0 : null;
        }
        try
        {
            if (left.GetType() != right.GetType())
            {
                right = left is Enum
                    ? Enum.Parse(left.GetType(), right.ToString()!)
                    : Convert.ChangeType(right, left.GetType(), System.Globalization.CultureInfo.InvariantCulture);
            }
        }
        catch (Exception e) when (e is FormatException or InvalidCastException or ArgumentException)
        {
            return null;
        }
        return left is IComparable comparable ? comparable.CompareTo(right) : Equals(left, right) ? 0 : null;
    }
}

/// <summary>Runs Command with CommandParameter when the Hyperlink is clicked.</summary>
public static class HyperlinkExtensions
{
    public static readonly DependencyProperty CommandProperty =
        DependencyProperty.RegisterAttached("Command", typeof(ICommand), typeof(HyperlinkExtensions), new PropertyMetadata(null, OnCommandChanged));

    public static readonly DependencyProperty CommandParameterProperty =
        DependencyProperty.RegisterAttached("CommandParameter", typeof(object), typeof(HyperlinkExtensions), new PropertyMetadata(null));

    public static ICommand GetCommand(Hyperlink obj) => (ICommand)obj.GetValue(CommandProperty);

    public static void SetCommand(Hyperlink obj, ICommand value) => obj.SetValue(CommandProperty, value);

    public static object GetCommandParameter(Hyperlink obj) => obj.GetValue(CommandParameterProperty);

    public static void SetCommandParameter(Hyperlink obj, object value) => obj.SetValue(CommandParameterProperty, value);

    private static void OnCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        var hyperlink = (Hyperlink)d;
        hyperlink.Click -= OnClick;
        if (e.NewValue != null)
        {
            hyperlink.Click += OnClick;
        }
    }

    private static void OnClick(Hyperlink sender, HyperlinkClickEventArgs args)
    {
        var command = GetCommand(sender);
        var parameter = GetCommandParameter(sender);
        if (command?.CanExecute(parameter) == true)
        {
            command.Execute(parameter);
        }
    }
}

/// <summary>The values of the enum Type, for an ItemsSource in XAML.</summary>
[MarkupExtensionReturnType(ReturnType = typeof(Array))]
public sealed class EnumValuesExtension : MarkupExtension
{
    public Type Type { get; set; }

    protected override object ProvideValue() => Enum.GetValues(Type);
}
