/*
 * Mirrors an InCallButtonsState object onto the control's call-action buttons. Assigning State
 * raises OnStateChanged, which copies each IconButtonState onto its button: plain buttons take
 * only the enabled flag, while toggle buttons also take the checked flag. The toggle check-change
 * handler re-applies the whole State, so the state object, not a click, decides what stays
 * checked. The attended-transfer entry drives one of two buttons, chosen by its mode.
 */
using Microsoft.UI.Text;
using System.Windows.Input;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using _talraNo.Convertors;

namespace _talraNo.Data.Dialer.UI
{
    public sealed partial class IncallButtonsControl : UserControl
    {
        public IncallButtonsControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A null new value fails the type pattern in OnStateChanged, so clearing State leaves
        /// every button as it was.
        /// </summary>
        public static readonly DependencyProperty StateProperty = DependencyProperty.Register(nameof(State), typeof(InCallButtonsState), typeof(IncallButtonsControl), new PropertyMetadata(default, OnStateChanged));

        /// <summary>
        /// Gets or sets a value representing the current state of the control.
        /// </summary>
        public InCallButtonsState State
        {
            get => (InCallButtonsState)GetValue(StateProperty);
            set => SetValue(StateProperty, value);
        }

        public static readonly DependencyProperty CommandProperty = DependencyProperty.Register(nameof(Command), typeof(ICommand), typeof(IncallButtonsControl), new PropertyMetadata(default));

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public static readonly DependencyProperty DialerCommandProperty = DependencyProperty.Register(nameof(DialerCommand), typeof(ICommand), typeof(IncallButtonsControl), new PropertyMetadata(default));

        public ICommand DialerCommand
        {
            get => (ICommand)GetValue(DialerCommandProperty);
            set => SetValue(DialerCommandProperty, value);
        }

        public static readonly DependencyProperty SelectConferenceMethodCommandProperty = DependencyProperty.Register(nameof(SelectConferenceMethodCommand), typeof(ICommand), typeof(IncallButtonsControl), new PropertyMetadata(default));

        public ICommand SelectConferenceMethodCommand
        {
            get => (ICommand)GetValue(SelectConferenceMethodCommandProperty);
            set => SetValue(SelectConferenceMethodCommandProperty, value);
        }

        private static void OnStateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is not IncallButtonsControl src || e.NewValue is not InCallButtonsState newState)
            {
                return;
            }

            src.SetAllButtonsState(newState);
        }

        private void SetAllButtonsState(InCallButtonsState state)
        {
            // Meeting feeds two buttons: BtnCreateConference takes only its enabled flag, while
            // BtnConference further down also takes its checked flag.
            SetBaseBtnState(BtnAddCall, state.NewCall);
            SetBaseBtnState(BtnTransfer, state.Transfer);
            SetAttTransferButton(state.AttendantTransfer, state.AttendantTransferMode);
            SetBaseBtnState(BtnDialpad, state.Dialpad);
            SetBaseBtnState(BtnVideo, state.Video);
            SetBaseBtnState(BtnCreateConference, state.Meeting);

            SetBtnState(BtnRecord, state.Record);
            SetBtnState(BtnHold, state.Hold);
            SetBtnState(BtnMute, state.Mute);
            SetBtnState(BtnConference, state.Meeting);
        }

        private static void SetBaseBtnState(ButtonBase btn, IconButtonState state)
        {
            // The property is written only when it differs, so repeated passes with an unchanged
            // state set nothing.
            if (btn.IsEnabled != state.IsEnabled)
            {
                btn.IsEnabled = state.IsEnabled;
            }
        }

        private static void SetBtnState(ToggleButton btn, IconButtonState state)
        {
            SetBaseBtnState(btn, state);
            // Setting IsChecked here can raise check-change events; because the value is written
            // only when it differs, a second pass finds nothing to change and stops.
            if (btn.IsChecked != state.IsActivated)
            {
                btn.IsChecked = state.IsActivated;
            }
        }

        private void ToggleButton_CheckedChanged(object sender, RoutedEventArgs e)
        {
            // HACK: during init
            if (State == null)
            {
                return;
            }
            // Re-applying State right after a click snaps every toggle back to the value that
            // State holds, so a click changes nothing until State itself is updated.
            SetAllButtonsState(State);
        }

        private void SetAttTransferButton(IconButtonState state, AttendantTransferBtnMode icon)
        {
            // Only the button that matches the mode is updated; the other keeps its previous
            // enabled and checked values. For example, CommitTransfer updates
            // BtnAttTransferCommit, and any other mode updates BtnAttTransferMakeCall.
            if (icon == AttendantTransferBtnMode.CommitTransfer)
            {
                SetBtnState(BtnAttTransferCommit, state);
            }
            else
            {
                SetBtnState(BtnAttTransferMakeCall, state);
            }
        }
    }
}
