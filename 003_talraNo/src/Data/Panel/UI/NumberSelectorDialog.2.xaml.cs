/*
 * Lets the user pick a phone number from suggestions or typed text, and reports it through
 * `SelectedNumberStream`, which emits at most one choice and then completes. Typing feeds the view
 * model's search, and submitting a query emits the choice and closes the dialog. The Closed
 * handler completes the stream if submission did not.
 */
using System.Reactive;
using System.Reactive.Subjects;
using _talraNo.Data.Contacts;
using _talraNo.Data.Util;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using ReactiveUI;
using Windows.UI;


namespace _talraNo.Data.Panel.UI;

public sealed partial class NumberSelectorDialog : ReactiveNumberSelectDialog {
    public record SelectedNumber(string Number, bool Vmail);

    /// <summary>
    /// Starts as null, and `WhereNotNull` hides that seed, so subscribers only ever see a real
    /// choice.
    /// </summary>
    private readonly BehaviorSubject<SelectedNumber?> _selectedNumberSubj = new(null);
    private          bool                             _completed;

    public NumberSelectorDialog() {
        InitializeComponent();
        ViewModel                = App.GetReactiveVm<NumberSelectorVm>();
        ViewModel.AddVoicemailItems = true;

        Closed += (_, args) => {
            if (_completed) return;

            // The primary button without a prior submission falls back to the typed text; empty
            // text completes the stream with no value.
            if (args.Result == ContentDialogResult.Primary && _selectedNumberSubj.Value == null && InputNumber.Text.IsNotEmpty()) {
                _selectedNumberSubj.OnNext(new(InputNumber.Text, false));
            }

            _selectedNumberSubj.OnCompleted();
        };

        SelectedNumberStream = _selectedNumberSubj.WhereNotNull();
    }

    public IObservable<SelectedNumber> SelectedNumberStream { get; }

    private void InputNumber_QuerySubmitted(AutoSuggestBox sender, AutoSuggestBoxQuerySubmittedEventArgs args) {
        if (ViewModel is null) return;

        // A suggestion carries its own voicemail flag, while free text never counts as voicemail.
        if (args.ChosenSuggestion is ContactNumberItem item) {
            NotifyAndClose(item.Number, item.IsVMail);
        } else {
            NotifyAndClose(InputNumber.Text, false);
        }
    }

    private void InputNumber_TextChanged(AutoSuggestBox sender, AutoSuggestBoxTextChangedEventArgs args) {
        // Only typing re-runs the search, not text set by choosing a suggestion.
        if (args.Reason != AutoSuggestionBoxTextChangeReason.UserInput) return;
        if (ViewModel is null) return;

        ViewModel.SearchText = InputNumber.Text;
    }

    private void InputNumber_Invoked(KeyboardAccelerator sender, KeyboardAcceleratorInvokedEventArgs args) {
        if (args.KeyboardAccelerator.Key == Windows.System.VirtualKey.Escape) Hide();
    }

    private void NotifyAndClose(string number, bool isVmail) {
        _selectedNumberSubj.OnNext(new(number, isVmail));
        _selectedNumberSubj.OnCompleted();
        // This is set before `Hide`, so the Closed handler skips emitting and completing a second
        // time.
        _completed = true;

        Hide();
    }
}
