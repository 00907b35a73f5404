/*
 * A WinUI user control that holds a read-only collection of BindingCallItem values and three
 * ICommand values, each kept in a dependency property so that bindings and styles can supply them
 * and be notified when they change. The CLR properties are thin wrappers over GetValue and
 * SetValue, so a value set through a binding is the same value the getters return.
 */
using _talraNo.Controls;
using _talraNo.Data.Dialer;
using _talraNo.Data.Util;
using Microsoft.UI.Xaml;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace _talraNo.Data.Shell.UI.Notifications
{
    public sealed partial class MultilineIncomingCall : Microsoft.UI.Xaml.Controls.UserControl
    {
        /// <summary>
        /// All four properties default to null through PropertyMetadata, so the getters return null
        /// until a binding or setter supplies a value.
        /// </summary>
        public static readonly DependencyProperty CallItemsProperty =
            DependencyProperty.Register("CallItem", typeof(ReadOnlyCollection<BindingCallItem>), typeof(MultilineIncomingCall), new PropertyMetadata(null));
        public static readonly DependencyProperty AnswerCommandProperty =
            DependencyProperty.Register(nameof(AnswerCommand), typeof(ICommand), typeof(MultilineIncomingCall), new PropertyMetadata(null));
        public static readonly DependencyProperty DropCommandProperty =
            DependencyProperty.Register(nameof(DropCommand), typeof(ICommand), typeof(MultilineIncomingCall), new PropertyMetadata(null));
        public static readonly DependencyProperty VMailCommandProperty =
            DependencyProperty.Register(nameof(VMailCommand), typeof(ICommand), typeof(MultilineIncomingCall), new PropertyMetadata(null));

        public MultilineIncomingCall()
        {
            // Loads the control's XAML markup and builds its element tree.
            InitializeComponent();
        }

        public ReadOnlyCollection<BindingCallItem> CallItems
        {
            // The cast is needed because GetValue returns object, and the null default passes
            // through it unchanged.
            get => (ReadOnlyCollection<BindingCallItem>)GetValue(CallItemsProperty);
            set => SetValue(CallItemsProperty, value);
        }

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

        public ICommand VMailCommand
        {
            get => (ICommand)GetValue(VMailCommandProperty);
            set => SetValue(VMailCommandProperty, value);
        }
    }
}
