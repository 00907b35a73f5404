using System.ComponentModel;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace _talraNo.Attached;

/// <summary>
/// Shows a view model's validation errors (INotifyDataErrorInfo) as the Description of a text box or suggestion
/// box once FormSubmitted is true: the errors of ValidationPropertyName, or all of them when no name is set.
/// </summary>
public sealed class Validation : DependencyObject
{
    public static readonly DependencyProperty ValidationProviderProperty =
        DependencyProperty.RegisterAttached("ValidationProvider", typeof(INotifyDataErrorInfo), typeof(Validation),
            new PropertyMetadata(null, OnValidationProviderChanged));

    public static readonly DependencyProperty FormSubmittedProperty =
        DependencyProperty.RegisterAttached("FormSubmitted", typeof(bool), typeof(Validation),
            new PropertyMetadata(false, (element, _) => ShowErrors(element)));

    public static readonly DependencyProperty ValidationPropertyNameProperty =
        DependencyProperty.RegisterAttached("ValidationPropertyName", typeof(string), typeof(Validation),
            new PropertyMetadata(null, (element, _) => ShowErrors(element)));

    public static INotifyDataErrorInfo GetValidationProvider(DependencyObject element) =>
        (INotifyDataErrorInfo)element.GetValue(ValidationProviderProperty);

    public static void SetValidationProvider(DependencyObject element, INotifyDataErrorInfo value) =>
        element.SetValue(ValidationProviderProperty, value);

    public static bool GetFormSubmitted(DependencyObject element) => (bool)element.GetValue(FormSubmittedProperty);

    public static void SetFormSubmitted(DependencyObject element, bool value) => element.SetValue(FormSubmittedProperty, value);

    public static string GetValidationPropertyName(DependencyObject element) => (string)element.GetValue(ValidationPropertyNameProperty);

    public static void SetValidationPropertyName(DependencyObject element, string value) =>
        element.SetValue(ValidationPropertyNameProperty, value);

    private static void OnValidationProviderChanged(DependencyObject element, DependencyPropertyChangedEventArgs args)
    {
        // The rules may report on any thread; the element is updated on its own.
        if (args.NewValue is INotifyDataErrorInfo provider)
        {
            provider.ErrorsChanged += (_, _) => element.DispatcherQueue.TryEnqueue(() => ShowErrors(element));
        }
        ShowErrors(element);
    }

    private static void ShowErrors(DependencyObject element)
    {
        var provider = GetValidationProvider(element);
        var errors = provider != null && GetFormSubmitted(element)
            ? string.Join(Environment.NewLine, provider.GetErrors(GetValidationPropertyName(element))?.Cast<object>() ?? [])
            : string.Empty;
        var description = errors.Length > 0 ? errors : null;
        switch (element)
        {
            case TextBox textBox:
                textBox.Description = description;
                break;
            case AutoSuggestBox suggestBox:
                suggestBox.Description = description;
                break;
        }
    }
}
