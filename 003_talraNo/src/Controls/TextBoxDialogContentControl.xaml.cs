/*
 * Page used as dialog content that exposes a string value and a maximum length as dependency
 * properties, so either can be bound from markup or set in code.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace _talraNo.Controls
{
    public sealed partial class TextBoxDialogContentControl : Page
    {
        public static readonly DependencyProperty TextBoxValueProperty =
            DependencyProperty.Register("TextBoxValue", typeof(string), typeof(TextBoxDialogContentControl), new PropertyMetadata(null));

        public static readonly DependencyProperty MaxLengthProperty =
            DependencyProperty.Register("MaxLength", typeof(int), typeof(TextBoxDialogContentControl), new PropertyMetadata(null));
        
        public TextBoxDialogContentControl()
        {
            InitializeComponent();

            // MaxLength holds int.MaxValue from construction until a caller assigns a different
            // value.
            MaxLength = int.MaxValue;
        }

        public string TextBoxValue
        {
            // Returns null until a value is set, because the property is registered with a null
            // default.
            get => (string)GetValue(TextBoxValueProperty);
            set => SetValue(TextBoxValueProperty, value);
        }

        public int MaxLength
        {
            get => (int)GetValue(MaxLengthProperty);
            set => SetValue(MaxLengthProperty, value);
        }
    }
}
