/*
 * Exposes dependency properties for an indicator panel: a topmost flag, ringer mute state with its
 * toggle command, queue login status with its toggle command, and the current phone device. The
 * constructor watches QueueStatus and writes a derived Visibility into IsQIndicatorVisible, which
 * is Visible only while QueueStatus is non-null. Small static helpers turn values into display
 * forms: a logged-in check, an icon per device type, and a 180 or 0 degree angle from the topmost
 * flag.
 */
using System;
using System.Reactive.Linq;
using System.Windows.Input;
using _talraNo.Data.Queues;
using _talraNo.Telephony.Phones;
using Microsoft.UI.Xaml;
using ReactiveUI;

namespace _talraNo.Data.Dialer.UI;

public sealed partial class IndicatorsPanel
{
    public static readonly DependencyProperty AlwaysOnTopProperty = DependencyProperty.Register(
        nameof(AlwaysOnTop), typeof(bool), typeof(IndicatorsPanel), new PropertyMetadata(null));

    public static readonly DependencyProperty IsRingerMutedProperty = DependencyProperty.Register(
        nameof(IsRingerMuted), typeof(bool), typeof(IndicatorsPanel), new PropertyMetadata(null));

    public static readonly DependencyProperty ToggleRingerMuteProperty = DependencyProperty.Register(
        nameof(ToggleRingerMute), typeof(ICommand), typeof(IndicatorsPanel), new PropertyMetadata(null));

    public static readonly DependencyProperty QueueStatusProperty = DependencyProperty.Register(
        nameof(QueueStatus), typeof(QueueLoginStatus?), typeof(IndicatorsPanel), new PropertyMetadata(null));

    public static readonly DependencyProperty ToggleQueueStatusCommandProperty = DependencyProperty.Register(
        nameof(ToggleQueueStatusCommand), typeof(ICommand), typeof(IndicatorsPanel), new PropertyMetadata(null));

    public static readonly DependencyProperty PhoneDeviceProperty = DependencyProperty.Register(
        nameof(PhoneDevice), typeof(PhoneDeviceInfo), typeof(IndicatorsPanel), new PropertyMetadata(null));

    /// <summary>
    /// Defaults to Collapsed, the same value a null QueueStatus produces.
    /// </summary>
    public static readonly DependencyProperty IsQIndicatorVisibleProperty = DependencyProperty.Register(
        nameof(IsQIndicatorVisible), typeof(Visibility), typeof(IndicatorsPanel),
        new PropertyMetadata(Visibility.Collapsed));

    public bool AlwaysOnTop
    {
        get => (bool)GetValue(AlwaysOnTopProperty);
        set => SetValue(AlwaysOnTopProperty, value);
    }

    public bool IsRingerMuted
    {
        get => (bool)GetValue(IsRingerMutedProperty);
        set => SetValue(IsRingerMutedProperty, value);
    }

    public ICommand? ToggleRingerMute
    {
        get => (ICommand?)GetValue(ToggleRingerMuteProperty);
        set => SetValue(ToggleRingerMuteProperty, value);
    }

    public QueueLoginStatus? QueueStatus
    {
        get => (QueueLoginStatus?)GetValue(QueueStatusProperty);
        set => SetValue(QueueStatusProperty, value);
    }

    public ICommand ToggleQueueStatusCommand
    {
        get => (ICommand)GetValue(ToggleQueueStatusCommandProperty);
        set => SetValue(ToggleQueueStatusCommandProperty, value);
    }

    public PhoneDeviceInfo? PhoneDevice
    {
        get => (PhoneDeviceInfo?)GetValue(PhoneDeviceProperty);
        set => SetValue(PhoneDeviceProperty, value);
    }

    public IndicatorsPanel()
    {
        InitializeComponent();

        // WhenAnyValue emits the current value when subscribed, so IsQIndicatorVisible is set at
        // construction and again on each later QueueStatus change; for example, setting
        // QueueStatus back to null collapses the indicator.
        this.WhenAnyValue(item => item.QueueStatus)
            .Select(QIndicatorVisibility)
            .Subscribe(qVisibility => IsQIndicatorVisible = qVisibility);
        return;

        // Declared after the return so the constructor's steps read first; null maps to Collapsed,
        // and any status value, whether logged in or not, maps to Visible.
        static Visibility QIndicatorVisibility(QueueLoginStatus? status)
            => status is null ? Visibility.Collapsed : Visibility.Visible;
    }

    /// <summary>
    /// Null and every status other than LoggedIn give false.
    /// </summary>
    private static bool IsLoggedIn(QueueLoginStatus? status) => status == QueueLoginStatus.LoggedIn;

    /// <summary>
    /// A null device yields a null Type, which falls to the discard arm along with any unlisted
    /// type and returns the icon enum's default value.
    /// </summary>
    private static FontAwesome6.EFontAwesomeIcon GetDeviceIcon(PhoneDeviceInfo? phoneDevice) =>
        phoneDevice?.Type switch
        {
            PhoneDeviceType.Softphone => FontAwesome6.EFontAwesomeIcon.Solid_PhoneLaptop,
            PhoneDeviceType.Mobile => FontAwesome6.EFontAwesomeIcon.Solid_PhoneFlip,
            PhoneDeviceType.HardPhone => FontAwesome6.EFontAwesomeIcon.Solid_Phone,
            _ => default
        };

    /// <summary>
    /// True gives 180 degrees and false gives 0, with no values in between.
    /// </summary>
    private static double GetTransformAngle(bool alwaysOnTop) => alwaysOnTop ? 180 : 0;

    /// <summary>
    /// Written by the constructor's subscription, so a value set directly is replaced on the next
    /// QueueStatus change.
    /// </summary>
    public Visibility IsQIndicatorVisible
    {
        get => (Visibility)GetValue(IsQIndicatorVisibleProperty);
        set => SetValue(IsQIndicatorVisibleProperty, value);
    }
}
