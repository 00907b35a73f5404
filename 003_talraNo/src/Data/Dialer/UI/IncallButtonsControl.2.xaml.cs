/*
 * Pushes an InCallButtonsState snapshot into the control's in-call buttons whenever the State
 * dependency property gets a new value. OnStateChanged spreads the snapshot over the buttons.
 * Those passed to SetBaseBtnState receive only IsEnabled. Those passed to SetBtnState also receive
 * IsChecked. The attendant-transfer mode decides which of two toggle buttons gets its state.
 * Command and DialerCommand are ICommand dependency properties with no change callback.
 */
using _talraNo.Convertors;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Data;
using System.Windows.Input;

namespace _talraNo.Data.Dialer.UI;

public sealed partial class IncallButtonsControl : UserControl
{
    /// <summary>
    /// The default is null. The callback runs only when the property's value changes, so assigning
    /// the same instance again does not refresh the buttons.
    /// </summary>
    public static readonly DependencyProperty StateProperty =
        DependencyProperty.Register(
            nameof(State),
            typeof(InCallButtonsState),
            typeof(IncallButtonsControl),
            new PropertyMetadata(null, OnStateChanged));

    public InCallButtonsState State
    {
        get { return (InCallButtonsState)GetValue(StateProperty); }
        set { SetValue(StateProperty, value); }
    }

    public IncallButtonsControl()
    {
        InitializeComponent();
    }

    private static void OnStateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        // A null or non-InCallButtonsState value fails this test, so the buttons keep whatever
        // enabled and checked values they had.
        if (d is IncallButtonsControl c &&
            e.NewValue is InCallButtonsState state)
        {
            SetBaseBtnState(c.BtnAddCall, state.NewCall);
            SetBaseBtnState(c.BtnMeeting, state.Meeting);
            SetBaseBtnState(c.BtnTransfer, state.Transfer);
            c.SetAttTransferButton(state.AttendantTransfer, state.AttendantTransferMode);
            SetBaseBtnState(c.BtnDialpad, state.Dialpad);
            SetBaseBtnState(c.BtnVideo, state.Video);

            SetBtnState(c.BtnRecord, state.Record);
            SetBtnState(c.BtnHold, state.Hold);
            SetBtnState(c.BtnMute, state.Mute);
        }
    }

    /// <summary>
    /// Only the button matching the mode is updated. In CommitTransfer mode BtnAttTransferMakeCall
    /// is left untouched, and in any other mode BtnAttTransferCommit is.
    /// </summary>
    private void SetAttTransferButton(IconButtonState state, AttendantTransferBtnMode icon)
    {
        if (icon == AttendantTransferBtnMode.CommitTransfer)
        {
            SetBtnState(BtnAttTransferCommit, state);
        }
        else
        {
            SetBtnState(BtnAttTransferMakeCall, state);
        }
    }

    private static void SetBaseBtnState(ButtonBase btn, IconButtonState state)
    {
        // IsEnabled is assigned only when it differs, so an unchanged state writes nothing to the
        // button.
        if (btn.IsEnabled != state.IsEnabled)
            btn.IsEnabled = state.IsEnabled;
    }

    private static void SetBtnState(ToggleButton btn, IconButtonState state)
    {
        SetBaseBtnState(btn, state);

        if (btn.IsChecked != state.IsActivated)
            btn.IsChecked = state.IsActivated;
    }

    public ICommand Command
    {
        get { return (ICommand)GetValue(CommandProperty); }
        set { SetValue(CommandProperty, value); }
    }

    public static readonly DependencyProperty CommandProperty =
        DependencyProperty.Register("Command", typeof(ICommand), typeof(IncallButtonsControl), new PropertyMetadata(null));

    public ICommand DialerCommand
    {
        get { return (ICommand)GetValue(DialerCommandProperty); }
        set { SetValue(DialerCommandProperty, value); }
    }

    public static readonly DependencyProperty DialerCommandProperty =
        DependencyProperty.Register("DialerCommand", typeof(ICommand), typeof(IncallButtonsControl), new PropertyMetadata(null));
}
