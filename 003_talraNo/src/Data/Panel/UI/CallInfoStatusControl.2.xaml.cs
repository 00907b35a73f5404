/*
 * Code-behind for a user control that exposes a call state as a bindable dependency property.
 * Apart from that, it only loads its XAML-defined layout.
 */
using _talraNo.Enums;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Navigation;
 

namespace _talraNo.Data.Panel.UI
{
    public sealed partial class CallInfoStatusControl : UserControl
    {
        public object CallState
        {
            get => GetValue(CallStateProperty);
            set => SetValue(CallStateProperty, value);
        }

        /// <summary>
        /// The property type is registered as ActiveCallState while the wrapper above is typed
        /// object. The default is null, so the control has no state until one is bound or set.
        /// </summary>
        public static readonly DependencyProperty CallStateProperty =
            DependencyProperty.Register(
                nameof(CallState),
                typeof(ActiveCallState),
                typeof(CallInfoStatusControl),
                new PropertyMetadata(null)
            );

        public CallInfoStatusControl()
        {
            InitializeComponent();
        }
    }
}
