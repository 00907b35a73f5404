using _talraNo.UI;
using CommunityToolkit.WinUI.Behaviors;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using WinRT;

namespace _talraNo.Behaviors;

/// <summary>
/// Keeps SearchText and Selected of an AutoSuggestBox in sync and sets Touched after the first
/// focus loss.
/// </summary>
public class AutoSuggestBoxSelectedBehavior : BehaviorBase<AutoSuggestBox>
{
    public static readonly DependencyProperty SearchTextProperty = 
        DependencyProperty.Register(
            nameof(SearchText), 
            typeof(string),
            typeof(AutoSuggestBoxSelectedBehavior),
            new PropertyMetadata(null));

    public string SearchText
    {
        get => (string)GetValue(SearchTextProperty);
        set => SetValue(SearchTextProperty, value);
    }

    public static readonly DependencyProperty SelectedProperty = 
        DependencyProperty.Register(
            nameof(Selected), 
            typeof(object),
            typeof(AutoSuggestBoxSelectedBehavior),
            new PropertyMetadata(null));

    public object Selected
    {
        get => GetValue(SelectedProperty);
        set => SetValue(SelectedProperty, value);
    }

    public static readonly DependencyProperty TouchedProperty =
        DependencyProperty.Register(
            nameof(Touched),
            typeof(bool),
            typeof(AutoSuggestBoxSelectedBehavior),
            new PropertyMetadata(false));

    public bool Touched
    {
        get => (bool)GetValue(TouchedProperty);
        set => SetValue(TouchedProperty, value);
    }

    /// <summary>
    /// Expression-bodied, so each access builds a new Lazy and searches for the TextBox again.
    /// </summary>
    private Lazy<TextBox> _lazyTextBox => new(GetAssociatedTextBox);

    protected override void OnAttached()
    {
        base.OnAttached();

        AssociatedObject.SuggestionChosen += 
            AssociatedObject_SuggestionChosen;
        AssociatedObject.TextChanged += AssociatedObject_TextChanged;
        AssociatedObject.GotFocus += AssociatedObject_GotFocus;
        AssociatedObject.LostFocus += AssociatedObject_LostFocus;
    }

    protected override void OnDetaching()
    {
        AssociatedObject.SuggestionChosen -= 
            AssociatedObject_SuggestionChosen;
        AssociatedObject.TextChanged -= AssociatedObject_TextChanged;
        AssociatedObject.GotFocus -= AssociatedObject_GotFocus;
        AssociatedObject.LostFocus -= AssociatedObject_LostFocus;

        base.OnDetaching();
    }

    private void AssociatedObject_TextChanged(AutoSuggestBox sender,
        AutoSuggestBoxTextChangedEventArgs args)
    {
        // Only typing counts; text set by code or by choosing a suggestion must not change the
        // search.
        if (args.Reason != AutoSuggestionBoxTextChangeReason.UserInput)
        {
            return;
        }

        // Typing after a pick removes the picked item's text, keeps only the newly typed part as
        // the search, and clears the pick.
        if (Selected is not null)
        {
            string search = Selected.ToString() ?? string.Empty;
            SearchText = sender.Text.Replace(search, string.Empty);

            sender.Text = SearchText;
            Selected = null;
            return;
        }

        SearchText = sender.Text;
    }

    private void AssociatedObject_GotFocus(object sender, RoutedEventArgs e)
    {
        if (sender is not AutoSuggestBox)
        {
            return;
        }

        // Deferred so that it runs after the control has applied its own focus selection, leaving
        // the caret at the start with nothing selected.
        DispatcherQueue.TryEnqueue(
            () =>
            {
                if (_lazyTextBox.Value is { } textBox)
                {
                    textBox.SelectionStart = 0; 
                    textBox.SelectionLength = 0;
                }
            });
    }
    
    private void AssociatedObject_LostFocus(object sender, RoutedEventArgs e)
    {
        if (sender is not AutoSuggestBox autoSuggestBox)
        {
            return;
        }

        // Text without a chosen item is cleared on leaving, so the box never shows unselected
        // text.
        if (Selected is null)
        {
            autoSuggestBox.Text = string.Empty;
        }

        Touched = true;
    }
    
    private void AssociatedObject_SuggestionChosen(AutoSuggestBox sender, 
        AutoSuggestBoxSuggestionChosenEventArgs args)
    {
        if (sender is null)
        {
            return;
        }
        
        Selected = args.SelectedItem;
    }

    private TextBox GetAssociatedTextBox()
    {
        if (AssociatedObject
                .FindChild<TextBox>("TextBox") is not { } textBox)
        {
            throw new Exception("Element not found");
        }
        
        return textBox;
    }
}
