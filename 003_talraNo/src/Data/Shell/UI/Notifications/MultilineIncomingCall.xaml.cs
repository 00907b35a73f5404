/*
 * A WinUI user control for several incoming calls at once, with a read-only list of call items and
 * four commands exposed as dependency properties that its XAML markup can bind to. The control has
 * no logic of its own: the host supplies the items and commands, and the markup uses them.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using _talraNo.Data.Dialer;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace _talraNo.Data.Shell.UI.Notifications
{
    public sealed partial class MultilineIncomingCall : UserControl
    {
        public MultilineIncomingCall()
        {
            // Builds the XAML-generated visual tree, so the markup's bindings exist once
            // construction ends.
            InitializeComponent();
        }

        public ReadOnlyCollection<BindingCallItem> CallItems
        {
            // Reads from the dependency property store rather than a field, so the value is null
            // until something sets or binds it.
            get => (ReadOnlyCollection<BindingCallItem>)GetValue(CallItemsProperty);
            set => SetValue(CallItemsProperty, value);
        }

        /// <summary>
        /// The control never invokes the commands itself, so a command left null simply does
        /// nothing for the element bound to it.
        /// </summary>
        public ICommand AnswerCommand
        {
            get => (ICommand)GetValue(AnswerCommandProperty);
            set => SetValue(AnswerCommandProperty, value);
        }

        public ICommand DropCommand
        {
            get => (ICommand)GetValue(DropCommandProperty);
            set => SetValue(DropCommandProperty, value);
        }

        public ICommand CopyCommand
        {
            get => (ICommand)GetValue(CopyCommandProperty);
            set => SetValue(CopyCommandProperty, value);
        }

        public ICommand VMailCommand
        {
            get => (ICommand)GetValue(VMailCommandProperty);
            set => SetValue(VMailCommandProperty, value);
        }

        /// <summary>
        /// Each registration has a null default and no change callback, so setting a value only
        /// updates bindings.
        /// </summary>
        public static readonly DependencyProperty CallItemsProperty =
            DependencyProperty.Register("CallItem", typeof(ReadOnlyCollection<BindingCallItem>), typeof(MultilineIncomingCall), new PropertyMetadata(null));

        public static readonly DependencyProperty AnswerCommandProperty =
            DependencyProperty.Register("AnswerCommand", typeof(ICommand), typeof(MultilineIncomingCall), new PropertyMetadata(null));

        public static readonly DependencyProperty DropCommandProperty =
            DependencyProperty.Register("DropCommand", typeof(ICommand), typeof(MultilineIncomingCall), new PropertyMetadata(null));

        public static readonly DependencyProperty CopyCommandProperty =
            DependencyProperty.Register("CopyCommand", typeof(ICommand), typeof(MultilineIncomingCall), new PropertyMetadata(null));

        public static readonly DependencyProperty VMailCommandProperty =
            DependencyProperty.Register("VMailCommand", typeof(ICommand), typeof(MultilineIncomingCall), new PropertyMetadata(null));
    }
}
