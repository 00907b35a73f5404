/*
 * A Telerik chat control that can be switched to read-only and that publishes the text of its
 * input box as an observable. OnApplyTemplate stores the template parts in fields. SetReadOnly
 * does nothing until the template has been applied, so OnApplyTemplate applies the current
 * IsReadOnly value itself. The input box is then pushed into a subject, which the constructor's
 * pipeline follows.
 */
using System.Reactive.Linq;
using System.Reactive.Subjects;
using _talraNo.Data.Util;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Telerik.UI.Xaml.Controls;
using TextBox = Microsoft.UI.Xaml.Controls.TextBox;

namespace _talraNo.Data.Chats.UI;

public class RadChatExt : RadChat {
    /// <summary>
    /// Every change goes through SetReadOnly. Before the template exists that call returns early,
    /// and the stored value is applied later.
    /// </summary>
    public static readonly DependencyProperty IsReadOnlyProperty = DependencyProperty.Register(nameof(IsReadOnly), typeof(bool), typeof(RadChatExt), new PropertyMetadata(false, (sender, args) => {
        var radChatExt = (RadChatExt)sender;
        radChatExt.SetReadOnly((bool)args.NewValue);
    }));
    
    private TextBox? _inputBox;
    private ItemsControl? _toolbarItemsControl;
    private RadToggleButton? _toolbarButton;
    private RadButton? _sendButton;
    private Border? _inputBoxContainer;
    private bool _isTemplateApplied;
    /// <summary>
    /// Starts as null, so InputTextStream emits an empty string until the template supplies the
    /// input box.
    /// </summary>
    private readonly BehaviorSubject<TextBox?> _inputTextBoxSubj = new(null);

    public RadChatExt() {
        ToolBarCommands.Clear();
        // SwitchMap drops the previous box's TextChanged subscription when a new box arrives.
        // DistinctUntilChanged removes repeated text. Replay(1).RefCount() shares one subscription
        // and gives late subscribers the latest text.
        InputTextStream = _inputTextBoxSubj
            .SwitchMap(textBox => textBox == null ? 
                Observable.Return(string.Empty) : //rx switchmap doesnt' ignore null, have to manually return empty
                Observable.FromEventPattern<TextChangedEventArgs>(textBox, nameof(textBox.TextChanged))
                    .Select(_ => textBox.Text ?? string.Empty)
                    .StartWith(textBox.Text))
            .DistinctUntilChanged()
            .Replay(1)
            .RefCount();
    }

    public IObservable<string> InputTextStream { get; }

    /// <summary>
    /// Does nothing before the template is applied. Otherwise it moves the caret to the end of the
    /// new text.
    /// </summary>
    public void SetInput(string message) {
        if (_inputBox == null) {
            return;
        }
        _inputBox.Text = message;
        _inputBox.Select(_inputBox.Text.Length, 0);
    }

    /// <summary>
    /// The new modifier hides RadChat's IsReadOnly, so code that holds this control typed as
    /// RadChat reads the base member instead.
    /// </summary>
    public new bool IsReadOnly {
        get => (bool)GetValue(IsReadOnlyProperty);
        set => SetValue(IsReadOnlyProperty, value);
    }

    protected override void OnApplyTemplate() {
        base.OnApplyTemplate();
        _inputBox = GetTemplateChild("PART_InputBox") as TextBox;
        _sendButton = GetTemplateChild("SendButton") as RadButton;
        _toolbarButton = GetTemplateChild("PART_ToolBarButton") as RadToggleButton;
        _toolbarItemsControl = GetTemplateChild("PART_ToolBarItemsControl") as ItemsControl;
        _inputBoxContainer = GetTemplateChild("InputBoxContainer") as Border;
        _isTemplateApplied = true;
        // Applies any IsReadOnly value that was set before the template parts existed.
        SetReadOnly(IsReadOnly);
        _inputTextBoxSubj.OnNext(_inputBox);
    }


    private void SetReadOnly(bool readOnly) {
        if (!_isTemplateApplied) {
            return;
        }

        var isEnabled = !readOnly;
        if (_inputBox != null) {
            _inputBox.IsEnabled = isEnabled;
        }

        if (_sendButton != null) {
            _sendButton.IsEnabled = isEnabled;
        }

        if (_toolbarButton != null) {
            _toolbarButton.IsEnabled = isEnabled;
            // Disabling also unchecks the toolbar toggle, so it cannot stay checked while it
            // cannot be clicked.
            if (!isEnabled) {
                _toolbarButton.IsChecked = false;
            }
        }

        if (_toolbarItemsControl != null) {
            _toolbarItemsControl.IsEnabled = isEnabled;
        }

        var visibility = readOnly ? Visibility.Collapsed : Visibility.Visible;
        if (_inputBoxContainer != null && _inputBoxContainer.Visibility != visibility) {
            _inputBoxContainer.Visibility = visibility;
        }
        
        // When the control is editable, each call, including the one from OnApplyTemplate, gives
        // the input box keyboard focus.
        if (IsReadOnly == false) {
            _inputBox?.Focus(FocusState.Programmatic);
        }
    }
}
