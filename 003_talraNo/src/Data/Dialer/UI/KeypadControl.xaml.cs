/*
 * Hosts a keypad user control that forwards keyboard accelerator input to one bindable command,
 * passing the key's symbol as the command parameter.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Windows.System;

namespace _talraNo.Data.Dialer.UI
{
    public sealed partial class KeypadControl : UserControl
    {

        public KeypadControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The property is registered with a null default, so the accelerator handlers do nothing
        /// until a command is bound.
        /// </summary>
        public static readonly DependencyProperty ClickCommandProperty = DependencyProperty.Register(
            nameof(ClickCommand),
            typeof(System.Windows.Input.ICommand),
            typeof(KeypadControl),
            new PropertyMetadata(null)
        );

        public System.Windows.Input.ICommand ClickCommand
        {
            get { return (System.Windows.Input.ICommand)GetValue(ClickCommandProperty); }
            set { SetValue(ClickCommandProperty, value); }
        }

        private void KeyboardAccelerator_Invoked_Add(KeyboardAccelerator sender, KeyboardAcceleratorInvokedEventArgs args)
        {
            ClickCommand?.Execute("+");
        }

        /// <summary>
        /// The subtract accelerator passes "-" where the add accelerator passes "+"; if no command
        /// is bound, the null-conditional call skips execution.
        /// </summary>
        private void KeyboardAccelerator_Invoked_Substract(KeyboardAccelerator sender, KeyboardAcceleratorInvokedEventArgs args)
        {
            ClickCommand?.Execute("-");
        }
    }
}
