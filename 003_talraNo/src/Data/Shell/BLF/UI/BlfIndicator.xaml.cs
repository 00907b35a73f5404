/*
 * User control whose code-behind loads its XAML layout and exposes one bindable BlfColor
 * dependency property, registered with a null default.
 */
using Microsoft.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using WinRT;

namespace _talraNo.Data.Shell.BLF.UI
{
    public sealed partial class BlfIndicator : UserControl
    {
        public static readonly DependencyProperty BlfColorProperty =
            DependencyProperty.Register("BlfColor", typeof(object), typeof(BlfIndicator), new PropertyMetadata(null));

        public BlfIndicator()
        {
            InitializeComponent();
        }

        public object? BlfColor
        {
            // Reads the stored value as a nullable BlfColor and converts it to a nullable int, so
            // the null default comes back as null.
            get => (int?)(BlfColor?)GetValue(BlfColorProperty);
            set => SetValue(BlfColorProperty, value);
        }
    }
}
