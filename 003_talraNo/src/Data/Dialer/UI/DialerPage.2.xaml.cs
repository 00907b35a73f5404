/*
 * Code-behind for a dialer page that gets clipboard, logger and dialog services, binds a reactive
 * view model, and passes navigation parameters, keyboard shortcuts, suggestion-box input and
 * call-list selection on to that view model. Pointer and focus events set two flags: whether the
 * pointer is over the input panel and whether the number box has focus. The Escape, Space,
 * text-change and losing-focus handlers read those flags to decide where focus goes. While the
 * page is active, errors from the view model are shown one dialog at a time. TakeFocus moves focus
 * to the enclosing ScrollViewer, away from the number box.
 */
using System;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using _talraNo.Attributes;
using _talraNo.Controls;
using _talraNo.Data.Contacts;
using _talraNo.Data.Dialer.CallActions;
using _talraNo.Data.Util;
using _talraNo.Platform;
using _talraNo.UWP.Util;
using _talraNo.UWP.Util.Converters;
using _talraNo.UI;
using CommunityToolkit.WinUI.UI;
using DynamicData.Binding;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Navigation;
using ReactiveUI;
using Serilog;
using Windows.System;
using Windows.UI.Core;
using Microsoft.UI.Dispatching;

namespace _talraNo.Data.Dialer.UI
{
    [Navigate(GoBack = false)]
    public sealed partial class DialerPage : DialerPageReactive
    {
        private readonly IClipboard _clipboard;
        private readonly ILogger _log;
        private readonly IDialogFactory _dialogFactory;
        /// <summary>
        /// Set by the NoCallPanel pointer enter and exit handlers; InputNumber_LosingFocus reads it
        /// to cancel pointer-driven focus loss.
        /// </summary>
        private bool _pointerOverInputPanel;
        /// <summary>
        /// Tracks the number box's focus through its GotFocus and LostFocus handlers; it decides
        /// between clearing and moving focus on Escape, and whether Space is left to the box.
        /// </summary>
        private bool _inputboxHasFocus;
        public DialerPage()
        {
            InitializeComponent();

            _clipboard = App.GetService<IClipboard>();
            _log = App.GetService<ILoggerFactory>().Get<DialerPage>();
            _dialogFactory = App.GetService<IDialogFactory>();

            // The same instance serves as DataContext for XAML bindings and as ViewModel for the
            // reactive helpers.
            var vm = App.GetReactiveVm<DialerPageVm>();
            DataContext = vm;
            ViewModel = vm;

            // Subscriptions added here are disposed when the page deactivates.
            this.WhenActivated(subscription =>
            {
                // ConcatMap waits for each dialog's task to finish before showing the next error,
                // so two errors that arrive together give two dialogs in turn rather than
                // overlapping ones.
                vm.ShowErrorStream
                    .ConcatMap(errorText => DisplayErrorDialogAsync(errorText).ToObservable())
                    .Subscribe()
                    .DisposeWith(subscription);

                // Only changes to true move focus off the number box; hiding the keypad does
                // nothing here.
                vm.WhenValueChanged(vm => vm.ShowKeypad)
                    .Where(x => x)
                    .Do(_ => TakeFocus())
                    .Subscribe()
                    .DisposeWith(subscription);
            });

            // Runs on every Loaded, so the number box starts without focus.
            Loaded += (s, e) =>
            {
                TakeFocus();
            };
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            _log.Debug("OnNavigatedTo {NavigationParameter}", e.Parameter);
            // A navigation with no parameter, or one that arrives before the view model exists,
            // leaves the page as it is.
            if (e.Parameter is null) return;
            if (ViewModel is null) return;
            if (e.Parameter is CallNavigation callNavigation)
            {
                // DialOnly only fills the number box; otherwise a call is requested at once,
                // either to voicemail or as a normal call, with a null name replaced by an empty
                // string.
                if (callNavigation.DialOnly)
                {
                    _log.Debug("OnNavigatedTo - ValidateAndSetText {Number}", callNavigation.Number);
                    ViewModel.ValidateAndSetText(callNavigation.Number);
                }
                else
                {
                    if (callNavigation.Voicemail)
                    {
                        ViewModel.RequestVMailCall(callNavigation.Number, callNavigation.Name ?? string.Empty);
                    }
                    else
                    {
                        ViewModel.RequestMakeCall(callNavigation.Number, callNavigation.Name ?? string.Empty);
                    }
                }
            }
        }

        private void ManyCallsView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only the first added item counts; a pure deselection, which has no added items, is
            // ignored.
            if (e.AddedItems.FirstOrDefault() is BindingCallItem item)
            {
                ViewModel?.SelectCall.Execute(item.Id);
            }
        }

        private async Task DisplayErrorDialogAsync(string message)
        {

            // The "t_Error" and "t_OK" strings are passed to the dialog factory as they stand.
            var dialog = _dialogFactory.CreateInfoDialog(XamlRoot, "t_Error", message, "t_OK");
            await dialog.ShowAsync();
        }

        private async void KeyboardAccelerator_Invoked(
            KeyboardAccelerator sender,
            KeyboardAcceleratorInvokedEventArgs args)
        {
            if (ViewModel is null) return;
            // Modifiers must equal Control exactly, so Ctrl+Shift+C does not copy.
            if (args.KeyboardAccelerator.Modifiers == VirtualKeyModifiers.Control)
            {
                if (args.KeyboardAccelerator.Key == VirtualKey.C)
                {
                    await _clipboard.SetTextAsync(InputNumber.Text);
                }
                else if (args.KeyboardAccelerator.Key == VirtualKey.V)
                {
                    var text = await _clipboard.GetTextAsync();
                    // Pasted text goes through ValidateAndSetText rather than being assigned
                    // directly, the same path DialOnly navigation uses.
                    ViewModel?.ValidateAndSetText(text ?? string.Empty);
                }
            }
            else if (args.KeyboardAccelerator.Modifiers == VirtualKeyModifiers.None)
            {
                if (args.KeyboardAccelerator.Key == VirtualKey.Escape)
                {
                    // The first Escape clears a non-empty number, and a second Escape on the now
                    // empty, focused box moves focus away. If the box is empty and unfocused,
                    // Escape just assigns an empty string again.
                    if (ViewModel.InputNumber.IsEmpty() && _inputboxHasFocus)
                    {
                        TakeFocus();
                    }
                    else
                    {
                        ViewModel.InputNumber = string.Empty;
                    }
                }
                else if (args.KeyboardAccelerator.Key == VirtualKey.Space)
                {
                    if (!_inputboxHasFocus)
                    {
                        // Focusing and the search update are queued on the dispatcher to run after
                        // this handler returns; any exception there is swallowed.
                        DispatcherQueue.TryEnqueue(() =>
                        {
                            try
                            {
                                InputNumber.Focus(FocusState.Keyboard);
                                if (ViewModel != null)
                                {
                                    // Because SearchText is set to empty first, the second
                                    // assignment differs from the first even when the box text
                                    // equals the earlier search.
                                    ViewModel.NumberSelectorVm.SearchText = string.Empty;
                                    ViewModel.NumberSelectorVm.SearchText = InputNumber.Text;
                                }
                            }
                            catch (Exception)
                            {
                            }
                        });
                    }
                }
            }
            // Every one of these shortcuts is marked handled, except Space when the box already
            // has focus, so the box gets the keystroke.
            args.Handled = !(args.KeyboardAccelerator.Key == VirtualKey.Space && _inputboxHasFocus);
        }

        private void InputNumber_QuerySubmitted(
            AutoSuggestBox sender,
            AutoSuggestBoxQuerySubmittedEventArgs args)
        {
            if (ViewModel is null) return;
            TakeFocus();
            // A chosen suggestion supplies both number and name, while Enter on typed text passes
            // the box text with no name.
            if (args.ChosenSuggestion is ContactNumberItem item)
            {
                ViewModel.ProcessEnterClick(item.Number, item.Name);
            }
            else
            {
                ViewModel.ProcessEnterClick(InputNumber.Text,null);
            }
        }

        private void InputNumber_TextChanged(
            AutoSuggestBox sender,
            AutoSuggestBoxTextChangedEventArgs args)
        {
            // Only user typing updates the search; programmatic text changes do not.
            if (args.Reason == AutoSuggestionBoxTextChangeReason.UserInput)
            {
                if (ViewModel is null) return;
                ViewModel.NumberSelectorVm.SearchText = InputNumber.Text;
            }

            // The suggestion list is closed only when the box is both empty and unfocused.
            if (sender.Text.IsEmpty() && !_inputboxHasFocus)
            {
                // More of a hack, to make the user interface behave better - causes badly designed behaviour otherwise esp.,
                // when clicking into and out of the textbox in a hurry
                sender.IsSuggestionListOpen = false;
            }
        }

        private void StackPanel_PointerPressed(object sender, PointerRoutedEventArgs e)
        {
            // A press anywhere on the panel focuses the number box.
            InputNumber.Focus(FocusState.Keyboard);
        }

        private void InputNumber_LosingFocus(
            UIElement sender,
            LosingFocusEventArgs args)
        {
            // When under the phone icon there doesn't seem to have any hit region for the inputPanel
            // so we remember if the pointer was over the region previously and use that to work out
            // if we should cancel it.
            if (args.InputDevice == FocusInputDeviceKind.Pointer &&
                _pointerOverInputPanel &&
                args.NewFocusedElement != null)
            {
                args.Cancel = true;
                args.Handled = true;
            }
        }

        private void NoCallPanel_PointerExited(object sender, PointerRoutedEventArgs e)
        {
            _pointerOverInputPanel = false;
        }

        private void NoCallPanel_PointerEntered(object sender, PointerRoutedEventArgs e)
        {
            _pointerOverInputPanel = true;
        }

        private void InputNumber_LostFocus(object sender, RoutedEventArgs e)
        {
            _inputboxHasFocus = false;
        }

        private void InputNumber_GotFocus(object sender, RoutedEventArgs e)
        {
            _inputboxHasFocus = true;
        }

        private void TakeFocus()
        {
            // Focusing the nearest ScrollViewer ancestor takes focus out of the number box; with
            // no ScrollViewer ancestor, nothing happens.
            this.FindAscendant<ScrollViewer>()?.Focus(FocusState.Keyboard);
        }

        private void AlwaysOnTopToggle_GettingFocus(
            UIElement sender,
            GettingFocusEventArgs args)
        {
            // Prevent the user from focussing on the AlwaysOnTop toggle
            args.Cancel = true;
        }
    }
}
