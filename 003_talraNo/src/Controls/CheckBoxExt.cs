using _talraNo.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using System.Reactive.Disposables;
using System.Windows.Input;

namespace _talraNo.Controls
{
    /// <summary>
    /// Checkbox whose visible state follows the bound IsChecked; a user click only runs Command,
    /// and the box reverts until the bound value changes.
    /// </summary>
    public class CheckBoxExt : CheckBox
    {
        public static readonly DependencyProperty IsCheckedProperty =
            DependencyProperty.Register("IsChecked", typeof(bool?), typeof(CheckBoxExt), new PropertyMetadata(defaultValue: false, propertyChangedCallback: OnIsCheckedPropertyChanged));

        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register("Command", typeof(ICommand), typeof(CheckBoxExt), new PropertyMetadata(null));

        public static readonly DependencyProperty CommandParameterProperty =
            DependencyProperty.Register("CommandParameter", typeof(object), typeof(CheckBoxExt), new PropertyMetadata(null));

        private bool _propertyUpdating;
        private bool _restoringValue;

        public CheckBoxExt()
            : base()
        {
            base.Checked += CheckBox_CheckedChange;
            base.Unchecked += CheckBox_CheckedChange;
            base.Indeterminate += CheckBox_CheckedChange;
        }

        /// <summary>
        /// Gets or sets a value indicating whether this checkbox is checked.
        /// </summary>
        public new bool? IsChecked
        {
            get { return (bool?)GetValue(IsCheckedProperty); }
            set { SetValue(IsCheckedProperty, value); }
        }

        /// <summary>
        /// Gets or sets the command to execute when the check operation is completed.
        /// </summary>
        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }

        public new event RoutedEventHandler? Checked;
        public new event RoutedEventHandler? Indeterminate;
        public new event RoutedEventHandler? Unchecked;

        /// <summary>
        /// Handles user clicks. The guards skip changes made by this class itself, which would
        /// otherwise re-enter this handler endlessly.
        /// </summary>
        private void CheckBox_CheckedChange(object sender, RoutedEventArgs e)
        {
            if (_propertyUpdating || _restoringValue) return;

            using var _ = Disposable.Create(() =>
            {
                _restoringValue = false;
            });

            _restoringValue = true;
            // Puts the base state back to the bound value, so a click never changes the check
            // state by itself.
            base.IsChecked = IsChecked;
            Command?.CheckAndExecute(CommandParameter);
        }

        private static void OnIsCheckedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((CheckBoxExt)d).OnIsCheckedPropertyChanged((bool?)e.NewValue);
        }

        /// <summary>
        /// Mirrors the bound value into the base checkbox and raises this class's own events. The
        /// flag keeps the base events from being treated as a user click.
        /// </summary>
        private void OnIsCheckedPropertyChanged(bool? newValue)
        {
            using var _ = Disposable.Create(() =>
            {
                _propertyUpdating = false;
            });

            _propertyUpdating = true;
            base.IsChecked = newValue;

            if (newValue.HasValue)
            {
                if (newValue.Value)
                    Checked?.Invoke(this, new RoutedEventArgs());
                else
                    Unchecked?.Invoke(this, new RoutedEventArgs());
            }
            else
            {
                Indeterminate?.Invoke(this, new RoutedEventArgs());
            }
        }
    }
}
