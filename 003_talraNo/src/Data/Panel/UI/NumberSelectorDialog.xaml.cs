/*
 * Lets the user pick a phone number for a call, either from a suggestion list or by typing it.
 * Each user keystroke is pushed into the view model's search text, while submitting a query or
 * clicking the primary button stores a SelectedNumber on the view model. Every path skips the work
 * when no view model is attached.
 */
using _talraNo.Data.Contacts;
using _talraNo.Data.Util;
using Microsoft.UI.Xaml.Controls;
using ReactiveUI;
using ReactiveUI.WinUI;

namespace _talraNo.Data.Panel.UI;

public sealed partial class NumberSelectorDialog : ReactiveNumberSelectDialog
{
    public int CallId { get; set; }

    public NumberSelectorDialog(int callId)
    {
        InitializeComponent();
        this.InitInstanceCounter<NumberSelectorDialog>();
        this.CallId = callId;
        // Makes the primary button the dialog's highlighted default action.
        DefaultButton = ContentDialogButton.Primary;
    }
    
    private void InputNumber_QuerySubmitted(AutoSuggestBox sender, AutoSuggestBoxQuerySubmittedEventArgs args)
    {
        if (ViewModel is null) return;
        
        // A chosen suggestion keeps its voicemail flag, while free text is always sent as a plain
        // number.
        if (args.ChosenSuggestion is ContactNumberItem item)
        {
            NotifyAndClose(item.Number, item.IsVMail);
        }
        else
        {
            NotifyAndClose(InputNumber.Text, false);
        }
    }

    private void InputNumber_TextChanged(AutoSuggestBox sender, AutoSuggestBoxTextChangedEventArgs args)
    {
        if(args.Reason != AutoSuggestionBoxTextChangeReason.UserInput) return; //Only propagate user input, because we handle suggestion chosen with QuerySubmitted event
        if (ViewModel is null) return;
        
        ViewModel.SearchText = InputNumber.Text;
    }

    private void ReactiveNumberSelectDialog_PrimaryButtonClick(ContentDialog sender, ContentDialogButtonClickEventArgs args)
    {
        // Empty text leaves the previous selection untouched, though the dialog still closes as
        // usual.
        if(ViewModel is not null && InputNumber.Text.IsNotEmpty())
            ViewModel.SetSelectedNumber(new SelectedNumber(InputNumber.Text, false));
    }

    private void NotifyAndClose(string number, bool isVmail)
    {
        // The selection is stored before hiding, so it is already set when the dialog closes.
        ViewModel?.SetSelectedNumber(new SelectedNumber(number, isVmail));
        Hide();
    }
}
