/*
 * Dialer page code-behind that routes keyboard, pointer, focus and clipboard input around the
 * number box to a reactive view model. The constructor resolves services from `this.Get`. On
 * activation it subscribes to view-model streams (refocus when the keypad shows, close suggestions
 * when the list empties, the conference-method dialog, error notifications), and all of these are
 * disposed on deactivation. A `CallNavigation` parameter is acted on once and then marked handled.
 * Two shared flags, pointer-over-panel and input-focus, decide whether keys and focus changes go
 * to the box or to page shortcuts.
 */
using System.Collections;
using System.Collections.Immutable;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows.Input;
using _talraNo.Attributes;
using _talraNo.Behaviors.DynamicMenu;
using _talraNo.Data;
using _talraNo.Data.Contacts;
using _talraNo.Data.Dialer;
using _talraNo.Data.Dialer.UI;
using _talraNo.Data.Extensions;
using _talraNo.Data.Settings.UI;
using _talraNo.Data.Util;
using _talraNo.Platform;
using _talraNo.Telephony;
using _talraNo.UI;
using _talraNo.Util;
using CommunityToolkit.WinUI;
using DynamicData.Binding;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Navigation;
using ReactiveUI;
using Serilog;
using Windows.System;
using Microsoft.UI;


namespace _talraNo.Data.Dialer.UI;

[Navigate(GoBack = false)]
public sealed partial class DialerPage : DialerPageReactive
{
    private readonly ISchedulerProvider _schedulerProvider;
    private readonly IClipboard _clipboard;
    private readonly ILogger _log;
    private readonly IDialerModel _dialerModel;
    /// <summary>
    /// Set by the NoCallPanel pointer enter and exit handlers; `InputNumber_LosingFocus` reads it
    /// to keep the box focused while the pointer is over that panel.
    /// </summary>
    private bool _pointerOverInputPanel;
    /// <summary>
    /// Kept in step by the GotFocus and LostFocus handlers; Space, Escape, copy and paste read it
    /// to choose between box editing and page behaviour.
    /// </summary>
    private bool _inputboxHasFocus;

    public ColorSchemeProvider ColorSchemeProvider { get; }

    public DialerPage()
    {
        InitializeComponent();

        this.InitInstanceCounter<DialerPage>(this);
        _schedulerProvider = this.Get<ISchedulerProvider>();
        _clipboard = this.Get<IClipboard>();
        _log = this.Get<ILoggerFactory>().Get<DialerPage>();
        _dialerModel = this.Get<IDialerModel>();
        ColorSchemeProvider = this.Get<ColorSchemeProvider>();

        DataContext = ViewModel;

        this.WhenActivated(disposables =>
        {
            // With no initial notification, only a later change of `ShowKeypad` to true moves
            // focus.
            ViewModel!.WhenValueChanged(vm => vm.ShowKeypad, notifyOnInitialValue: false)
                .Where(x => x)
                .Do(_ => TakeFocus())
                .Subscribe().DisposeWith(disposables);

            // Maps each collection change to "has items" and lets only transitions through, so the
            // suggestion list is closed once when the list turns empty.
            ViewModel!.NumberSelectorVm.Items
                .ObserveCollectionChanges()
                .Select(x => ((ICollection) x.Sender!).Count != 0)
                .DistinctUntilChanged()
                .Subscribe(hasItems =>
                {
                    if (!hasItems)
                    {
                        InputNumber.IsSuggestionListOpen = false;
                    }
                })
                .DisposeWith(disposables);

            // The dialog receives the selected call id and the page's `XamlRoot`, which WinUI
            // content dialogs need to be shown. Its result is `SelectedDialerAction`, and the
            // close behavior hides it if that call goes away.
            ViewModel.SelectConferenceMethodInteraction.RegisterDialogInteractionHandler(
                    selectedCallId => new ConferenceMethodSelectionDialog(selectedCallId)
                    {
                        XamlRoot = XamlRoot
                    },
                    static dialog => dialog.SelectedDialerAction,
                    (dialog, _, dialogDisposables) => AttachCustomDialogCloseBehavior(dialog, dialogDisposables),
                    true)
                .DisposeWith(disposables);

            RegisterNotificationHandler(disposables);
        });


        // Focus moves off the input box once the page has loaded.
        Loaded += static (s, e) => ((DialerPage)s).TakeFocus();
    }

    protected override void OnNavigatedTo(NavigationEventArgs e)
    {
        _log.Debug("OnNavigatedTo {NavigationParameter}", e.Parameter);

        // The checks run in order: no parameter or view model, a parameter of another type, then
        // one already handled. Each case returns without side effects.
        if (e.Parameter is null || ViewModel is null)
        {
            return;
        }

        if (e.Parameter is not CallNavigation callNavigation)
        {
            return;
        }

        if (callNavigation.IsHandled)
        {
            return;
        }

        // DialOnly only fills in the number. Voicemail or a plain call request starts the call,
        // with a missing name passed as empty.
        if (callNavigation.DialOnly)
        {
            _log.Debug("OnNavigatedTo - ValidateAndSetText {Number}", callNavigation.Number);
            ViewModel.ValidateAndSetText(callNavigation.Number);
        }
        else if (callNavigation.Voicemail)
        {
            ViewModel.RequestVMailCall(callNavigation.Number, callNavigation.Name ?? string.Empty);
        }
        else
        {
            ViewModel.RequestMakeCall(callNavigation.Number, callNavigation.Name ?? string.Empty);
        }

        // Marking handled keeps a later navigation carrying the same object from repeating the
        // call.
        callNavigation.MarkAsHandled();
    }

    private void RegisterNotificationHandler(CompositeDisposable subscriptions)
    {
        // Both error streams feed a single in-app notification queue.
        Observable.Merge(ViewModel!.DialerErrorMessageStream, ViewModel!.ErrorMessageStream)
            .RegisterInAppNotificationHandler(PopupNotifier.NotificationQueue, _schedulerProvider)
            .DisposeWith(subscriptions);
    }

    private void ManyCallsView_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        // Only the first added item counts; a pure deselection adds nothing and does nothing.
        if (e.AddedItems.FirstOrDefault() is BindingCallItem item)
        {
            ViewModel?.SelectCall.CheckAndExecute(item.Id);
        }
    }

    private void KeyboardAccelerator_Invoked(KeyboardAccelerator sender,
        KeyboardAcceleratorInvokedEventArgs args)
    {
        if (ViewModel is null)
        {
            return;
        }

        // Every accelerator is marked handled except Space while the box has focus, so a space can
        // still be typed into the number.
        args.Handled = !(args.KeyboardAccelerator.Key == VirtualKey.Space && _inputboxHasFocus);

        if (args.KeyboardAccelerator.Modifiers == VirtualKeyModifiers.None)
        {
            if (args.KeyboardAccelerator.Key == VirtualKey.Escape)
            {
                // Escape on an empty, focused box moves focus out. Otherwise it clears the number,
                // even when the box is not focused.
                if (ViewModel.InputNumber.IsEmpty() && _inputboxHasFocus)
                {
                    TakeFocus();
                }
                else
                {
                    ViewModel.InputNumber = string.Empty;
                }

                return;
            }

            if (args.KeyboardAccelerator.Key == VirtualKey.Space && !_inputboxHasFocus)
            {
                // Deferred through the dispatcher queue. SearchText is set to empty first so that
                // setting it to the box text counts as a change even when the value is the same;
                // any exception is ignored.
                DispatcherQueue.TryEnqueue(() =>
                {
                    try
                    {
                        ((UIElement) InputNumber).Focus(FocusState.Keyboard);

                        if (ViewModel is not null)
                        {
                            ViewModel.NumberSelectorVm.SearchText = string.Empty;
                            ViewModel.NumberSelectorVm.SearchText = InputNumber.Text;
                        }
                    }
                    catch (Exception)
                    {
                        // ignore
                    }
                });
            }
        }
    }

    private async void KeyboardAccelerator_CopyInvoked(KeyboardAccelerator sender,
        KeyboardAcceleratorInvokedEventArgs args)
    {
        // While the box has focus, copying is left to the box itself.
        if (_inputboxHasFocus)
        {
            return;
        }

        args.Handled = true;

        await _clipboard.SetTextAsync(InputNumber.Text);
    }

    private async void KeyboardAccelerator_PasteInvoked(KeyboardAccelerator sender,
        KeyboardAcceleratorInvokedEventArgs args)
    {
        // Same rule as copy: a focused box handles its own paste.
        if (_inputboxHasFocus)
        {
            return;
        }

        args.Handled = true;

        var text = await _clipboard.GetTextAsync();

        if (text is not null)
        {
            var pastedText = text;
            _log.Debug("Paste \"{PastedNumber}\", current input: \"{InputNumber}\"", pastedText,
                ViewModel.InputNumber);
            // Pasted text is appended to the current input, e.g. "12" plus "34" gives "1234",
            // which is then validated and set.
            ViewModel?.ValidateAndSetText(ViewModel.InputNumber + pastedText);
        }
    }

    private void InputNumber_QuerySubmitted(AutoSuggestBox sender, AutoSuggestBoxQuerySubmittedEventArgs args)
    {
        if (ViewModel is null)
        {
            return;
        }

        // A chosen suggestion dials the contact's number and name; otherwise the raw box text is
        // used with no name.
        TakeFocus();

        if (args.ChosenSuggestion is ContactNumberItem item)
        {
            ViewModel.ProcessEnterClick(item.GetItemNumber(), item.Name);
        }
        else
        {
            ViewModel.ProcessEnterClick(InputNumber.Text, null);
        }
    }

    private void InputNumber_TextChanged(
        AutoSuggestBox sender, AutoSuggestBoxTextChangedEventArgs args)
    {
        // Only typing by the user drives the suggestion search, so text set from code does not
        // start a new search.
        if (args.Reason == AutoSuggestionBoxTextChangeReason.UserInput)
        {
            if (ViewModel is null)
            {
                return;
            }

            ViewModel.NumberSelectorVm.SearchText = InputNumber.Text;
        }

        // The list stays closed for empty text or an unfocused box.
        if (sender.Text.IsEmpty() || !_inputboxHasFocus)
        {
            sender.IsSuggestionListOpen = false;
        }
    }

    private void AttachCustomDialogCloseBehavior(
        ConferenceMethodSelectionDialog dialog,
        CompositeDisposable dialogDisposables)
    {
        // Lives only as long as the dialog's disposables. It hides the dialog once the selected
        // call id is no longer among the current calls.
        _dialerModel.CallsItemsStream.Subscribe(callItems =>
        {
            if (callItems.None(callItem => callItem.Id == dialog.SelectedCallId))
            {
                dialog.Hide();
            }
        }).DisposeWith(dialogDisposables);
    }

    /// <summary>
    /// Both visibility helpers hide the text for an empty facility. Otherwise exactly one of them
    /// is Visible: prepend when `prependFacility` is true, append when it is false.
    /// </summary>
    public static Visibility AppendTextVisibility(bool prependFacility, string facility) =>
        string.IsNullOrEmpty(facility)
            ? Visibility.Collapsed
            : (prependFacility ? Visibility.Collapsed : Visibility.Visible);

    public static Visibility PrependTextVisibility(bool prependFacility, string facility) =>
        string.IsNullOrEmpty(facility)
            ? Visibility.Collapsed
            : (prependFacility ? Visibility.Visible : Visibility.Collapsed);

    private void StackPanel_PointerPressed(object sender, PointerRoutedEventArgs e)
    {
        ((UIElement) InputNumber).Focus(FocusState.Keyboard);
    }

    private void InputNumber_LosingFocus(UIElement sender, LosingFocusEventArgs args)
    {
        // A mouse, touch or pen move of focus to another element is cancelled while the pointer is
        // over the input panel. Keyboard focus changes always pass.
        if (_pointerOverInputPanel && args.InputDevice is FocusInputDeviceKind.Mouse or FocusInputDeviceKind.Touch or FocusInputDeviceKind.Pen &&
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
        // Focuses the nearest ScrollViewer ancestor, which takes focus off the box; if there is
        // none, nothing happens.
        this.FindAscendant<ScrollViewer>()?.Focus(FocusState.Keyboard);
    }
}
