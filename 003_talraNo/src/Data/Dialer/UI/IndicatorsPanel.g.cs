using _talraNo.Telephony.Phones;

namespace _talraNo.Data.Dialer.UI
{
    public sealed partial class IndicatorsPanel : global::Microsoft.UI.Xaml.Controls.UserControl
    {
        public IndicatorsPanel()
        {
            this.InitializeComponent();
        }

        public static readonly global::Microsoft.UI.Xaml.DependencyProperty IsRingerMutedProperty =
            global::Microsoft.UI.Xaml.DependencyProperty.Register(nameof(IsRingerMuted), typeof(bool), typeof(IndicatorsPanel), new global::Microsoft.UI.Xaml.PropertyMetadata(false));

        public bool IsRingerMuted
        {
            get
            {
                return (bool)GetValue(IsRingerMutedProperty);
            }
            set
            {
                SetValue(IsRingerMutedProperty, value);
            }
        }

        public static readonly global::Microsoft.UI.Xaml.DependencyProperty ToggleRingerMuteProperty =
            global::Microsoft.UI.Xaml.DependencyProperty.Register(nameof(ToggleRingerMute), typeof(System.Windows.Input.ICommand), typeof(IndicatorsPanel), new global::Microsoft.UI.Xaml.PropertyMetadata(null));

        public System.Windows.Input.ICommand ToggleRingerMute
        {
            get
            {
                return (System.Windows.Input.ICommand)GetValue(ToggleRingerMuteProperty);
            }
            set
            {
                SetValue(ToggleRingerMuteProperty, value);
            }
        }

        public static readonly global::Microsoft.UI.Xaml.DependencyProperty PhoneDeviceProperty =
            global::Microsoft.UI.Xaml.DependencyProperty.Register(nameof(PhoneDevice), typeof(PhoneDeviceInfo), typeof(IndicatorsPanel), new global::Microsoft.UI.Xaml.PropertyMetadata(null));

        public PhoneDeviceInfo PhoneDevice
        {
            get
            {
                return (PhoneDeviceInfo)GetValue(PhoneDeviceProperty);
            }
            set
            {
                SetValue(PhoneDeviceProperty, value);
            }
        }

        private static FontAwesome6.EFontAwesomeIcon GetDeviceIcon(PhoneDeviceInfo phoneDevice) => phoneDevice?.Type is { } type ? type.GetDeviceIcon() : default;

        public static readonly global::Microsoft.UI.Xaml.DependencyProperty PhoneDeviceMenuSourceProperty =
            global::Microsoft.UI.Xaml.DependencyProperty.Register(nameof(PhoneDeviceMenuSource), typeof(_talraNo.Behaviors.DynamicMenu.IDynamicMenuItemsSource), typeof(IndicatorsPanel), new global::Microsoft.UI.Xaml.PropertyMetadata(null));

        public _talraNo.Behaviors.DynamicMenu.IDynamicMenuItemsSource PhoneDeviceMenuSource 
        {
            get
            {
                return (_talraNo.Behaviors.DynamicMenu.IDynamicMenuItemsSource)GetValue(PhoneDeviceMenuSourceProperty);
            }
            set
            {
                SetValue(PhoneDeviceMenuSourceProperty, value);
            }
        }

        public static readonly global::Microsoft.UI.Xaml.DependencyProperty ToggleQueueLoggedInStatusCommandProperty =
            global::Microsoft.UI.Xaml.DependencyProperty.Register(nameof(ToggleQueueLoggedInStatusCommand), typeof(System.Windows.Input.ICommand), typeof(IndicatorsPanel), new global::Microsoft.UI.Xaml.PropertyMetadata(null));

        public System.Windows.Input.ICommand ToggleQueueLoggedInStatusCommand
        {
            get
            {
                return (System.Windows.Input.ICommand)GetValue(ToggleQueueLoggedInStatusCommandProperty);
            }
            set
            {
                SetValue(ToggleQueueLoggedInStatusCommandProperty, value);
            }
        }

        public static readonly global::Microsoft.UI.Xaml.DependencyProperty IsQueueStatusAllowedProperty =
            global::Microsoft.UI.Xaml.DependencyProperty.Register(nameof(IsQueueStatusAllowed), typeof(bool), typeof(IndicatorsPanel), new global::Microsoft.UI.Xaml.PropertyMetadata(false));

        public bool IsQueueStatusAllowed
        {
            get
            {
                return (bool)GetValue(IsQueueStatusAllowedProperty);
            }
            set
            {
                SetValue(IsQueueStatusAllowedProperty, value);
            }
        }

        public static readonly global::Microsoft.UI.Xaml.DependencyProperty IsQueueStatusLoggedInProperty =
            global::Microsoft.UI.Xaml.DependencyProperty.Register(nameof(IsQueueStatusLoggedIn), typeof(bool), typeof(IndicatorsPanel), new global::Microsoft.UI.Xaml.PropertyMetadata(false));

        public bool IsQueueStatusLoggedIn
        {
            get
            {
                return (bool)GetValue(IsQueueStatusLoggedInProperty);
            }
            set
            {
                SetValue(IsQueueStatusLoggedInProperty, value);
            }
        }
    }
}
