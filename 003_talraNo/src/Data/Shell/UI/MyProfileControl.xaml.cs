/*
 * Code-behind for a profile panel whose state is pushed in from outside through dependency
 * properties: header, picture, status flags and the commands its menu items invoke. Assigning
 * FwProfiles is the one property with logic attached: it writes each profile into one of five
 * fixed menu items and derives CurrentFwProfileType from whichever profile is marked selected.
 * Pressing the picture either runs the profiles navigation command or opens the picture's attached
 * flyout, depending on whether Header is set. Two static functions turn the quality monitoring
 * status into an icon and a visibility. The constructor must run InitializeComponent first,
 * because the profile callback writes to menu items it creates.
 */
using System.Collections.Generic;
using _talraNo.Controls;
using _talraNo.Convertors;
using _talraNo.Data.Dialer.UI;
using _talraNo.Data.FwProfiles;
using _talraNo.Data.Monitoring;
using _talraNo.Data.Profiles;
using _talraNo.UI;
using FontAwesome6;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using System;
using System.Windows.Input;

#nullable enable

namespace _talraNo.Data.Shell.UI;

public sealed partial class MyProfileControl
{
    /// <summary>
    /// Header decides what pressing the picture does: while it is null the picture navigates
    /// instead of opening its flyout.
    /// </summary>
    public static readonly DependencyProperty HeaderProperty =
        DependencyProperty.Register(
            nameof(Header), typeof(MyProfileHeader),
            typeof(MyProfileControl), new PropertyMetadata(null));

    public static readonly DependencyProperty UserPictureProperty =
        DependencyProperty.Register(
            nameof(UserPicture), typeof(UserPictureState),
            typeof(MyProfileControl), new PropertyMetadata(null));

    /// <summary>
    /// The command properties here and below default to null, so every menu action stays inert
    /// until the host binds a command.
    /// </summary>
    public static readonly DependencyProperty ToggleQueueLoggedInStatusCommandProperty =
        DependencyProperty.Register(
            nameof(ToggleQueueLoggedInStatusCommand), typeof(ICommand),
            typeof(MyProfileControl), new PropertyMetadata(null));

    public static readonly DependencyProperty IsQueueStatusAllowedProperty =
        DependencyProperty.Register(
            nameof(IsQueueStatusAllowed), typeof(bool),
            typeof(MyProfileControl), new PropertyMetadata(false));

    public static readonly DependencyProperty IsQueueStatusLoggedInProperty =
        DependencyProperty.Register(
            nameof(IsQueueStatusLoggedIn), typeof(bool),
            typeof(MyProfileControl), new PropertyMetadata(false));

    // Boss-Secretary mode
    public static readonly DependencyProperty ToggleBossSecretaryAvailabilityCommandProperty =
        DependencyProperty.Register(
            nameof(ToggleBossSecretaryAvailabilityCommand), typeof(ICommand),
            typeof(MyProfileControl), new PropertyMetadata(null));

    public static readonly DependencyProperty IsBossSecretaryAllowedProperty =
        DependencyProperty.Register(
            nameof(IsBossSecretaryAllowed), typeof(bool),
            typeof(MyProfileControl), new PropertyMetadata(false));

    public static readonly DependencyProperty IsBossSecretaryEnabledProperty =
        DependencyProperty.Register(
            nameof(IsBossSecretaryEnabled), typeof(bool),
            typeof(MyProfileControl), new PropertyMetadata(false));

    /// <summary>
    /// Typed as object so the property can hold null when no profile is selected; its getter reads
    /// the stored value back as an int.
    /// </summary>
    public static readonly DependencyProperty CurrentFwProfileTypeProperty =
        DependencyProperty.Register(
            nameof(CurrentFwProfileType), typeof(object),
            typeof(MyProfileControl), new PropertyMetadata(null));

    public static readonly DependencyProperty SetFwProfileCommandProperty =
        DependencyProperty.Register(
            nameof(SetFwProfileCommand), typeof(ICommand),
            typeof(MyProfileControl), new PropertyMetadata(null));

    /// <summary>
    /// The change callback below rebuilds the profile menu from the new collection. A null new
    /// value is ignored, so the menu items and CurrentFwProfileType keep whatever they held before.
    /// </summary>
    public static readonly DependencyProperty FwProfilesProprty =
        DependencyProperty.Register(
            nameof(FwProfiles), typeof(IEnumerable<FwProfile>), typeof(MyProfileControl),
            new PropertyMetadata(null, (dependencyObject, args) =>
            {
                if (dependencyObject is MyProfileControl myProfileControl)
                    if (args.NewValue is IEnumerable<FwProfile> fwProfiles)
                    {
                        // Tracks whether any profile in this pass was marked selected.
                        // CurrentFwProfileType is cleared afterwards if none was, so it cannot
                        // keep pointing at a profile from an earlier collection.
                        var hasSelectedFwProfile = false;

                        foreach (var fwProfile in fwProfiles)
                        {
                            // Throws for a type outside the five known ones, which aborts the loop
                            // partway. Items handled before that point are already updated.
                            myProfileControl.SetupFwProfileMenuItem(fwProfile);

                            // If several profiles are marked selected, the last one in enumeration
                            // order wins. For example, [Available not selected, Away selected, Dnd
                            // selected] ends with CurrentFwProfileType = Dnd.
                            if (fwProfile.IsSelected)
                            {
                                myProfileControl.CurrentFwProfileType = fwProfile.Type;
                                hasSelectedFwProfile = true;
                            }
                        }

                        // An empty collection also ends here: no menu item changes and the current
                        // type becomes null. Menu items whose type is absent from the new
                        // collection keep their old text and tag.
                        if (!hasSelectedFwProfile)
                            myProfileControl.CurrentFwProfileType = null;
                    }
            }));

    public static readonly DependencyProperty NavigateToTemporaryStatusSettingsCommandProperty =
        DependencyProperty.Register(
            nameof(NavigateToTemporaryStatusSettings), typeof(ICommand),
            typeof(MyProfileControl), new PropertyMetadata(null));

    public static readonly DependencyProperty NavigateToOverrideOfficeHoursSettingsProperty =
        DependencyProperty.Register(
            nameof(NavigateToOverrideOfficeHoursSettings), typeof(ICommand),
            typeof(MyProfileControl), new PropertyMetadata(null));

    public static readonly DependencyProperty HasOverrideOfficeHoursProperty =
        DependencyProperty.Register(
            nameof(HasOverrideOfficeHours), typeof(bool),
            typeof(MyProfileControl), new PropertyMetadata(false));

    public static readonly DependencyProperty NavigateToCallForwardingSettingsCommandProperty =
        DependencyProperty.Register(
            nameof(NavigateToCallForwardingSettings), typeof(ICommand),
            typeof(MyProfileControl), new PropertyMetadata(null));

    public static readonly DependencyProperty IsCallForwardingAllowedProperty =
        DependencyProperty.Register(
            nameof(IsCallForwardingAllowed), typeof(bool),
            typeof(MyProfileControl), new PropertyMetadata(false));

    public static readonly DependencyProperty IsRingerMutedProperty =
        DependencyProperty.Register(
            nameof(IsRingerMuted), typeof(bool),
            typeof(MyProfileControl), new PropertyMetadata(false));

    public static readonly DependencyProperty ConfigureRingerCommandProperty =
        DependencyProperty.Register(
            nameof(ConfigureRingerCommand), typeof(ICommand),
            typeof(MyProfileControl), new PropertyMetadata(null));

    public static readonly DependencyProperty NavigateToProfilesCommandProperty =
        DependencyProperty.Register(
            nameof(NavigateToProfilesCommand), typeof(ICommand),
            typeof(MyProfileControl), new PropertyMetadata(null));

    public static readonly DependencyProperty NavigateToGreetingsCommandProperty =
        DependencyProperty.Register(
            nameof(NavigateToGreetingsCommand), typeof(ICommand),
            typeof(MyProfileControl), new PropertyMetadata(null));

    public static readonly DependencyProperty MonitorQualityCommandProperty =
        DependencyProperty.Register(
            nameof(MonitorQualityCommand), typeof(ICommand),
            typeof(MyProfileControl), new PropertyMetadata(null));

    /// <summary>
    /// Defaults to Unknown, which ShowMonitoringItem maps to Collapsed, so the monitoring entry
    /// stays hidden until the host supplies a real status.
    /// </summary>
    public static readonly DependencyProperty MonitoringStatusProperty =
        DependencyProperty.Register(
            nameof(MonitoringStatus), typeof(QualityMonitoringStatus),
            typeof(MyProfileControl), new PropertyMetadata(QualityMonitoringStatus.Unknown));

    public MyProfileControl()
    {
        InitializeComponent();
        // Resolved once from the application's service container and exposed read-only for the
        // control's bindings.
        ColorSchemeProvider = App.GetService<ColorSchemeProvider>();
    }

    public MyProfileHeader Header
    {
        get => (MyProfileHeader)GetValue(HeaderProperty);
        set => SetValue(HeaderProperty, value);
    }

    public UserPictureState UserPicture
    {
        get => (UserPictureState)GetValue(UserPictureProperty);
        set => SetValue(UserPictureProperty, value);
    }

    public ICommand? ToggleQueueLoggedInStatusCommand
    {
        get => (ICommand?)GetValue(ToggleQueueLoggedInStatusCommandProperty);
        set => SetValue(ToggleQueueLoggedInStatusCommandProperty, value);
    }

    public bool IsQueueStatusAllowed
    {
        get => (bool)GetValue(IsQueueStatusAllowedProperty);
        set => SetValue(IsQueueStatusAllowedProperty, value);
    }

    public bool IsQueueStatusLoggedIn
    {
        get => (bool)GetValue(IsQueueStatusLoggedInProperty);
        set => SetValue(IsQueueStatusLoggedInProperty, value);
    }

    public ICommand ToggleBossSecretaryAvailabilityCommand
    {
        get => (ICommand)GetValue(ToggleBossSecretaryAvailabilityCommandProperty);
        set => SetValue(ToggleBossSecretaryAvailabilityCommandProperty, value);
    }

    public bool IsBossSecretaryAllowed
    {
        get => (bool)GetValue(IsBossSecretaryAllowedProperty);
        set => SetValue(IsBossSecretaryAllowedProperty, value);
    }

    public bool IsBossSecretaryEnabled
    {
        get => (bool)GetValue(IsBossSecretaryEnabledProperty);
        set => SetValue(IsBossSecretaryEnabledProperty, value);
    }

    /// <summary>
    /// The getter unboxes a stored value as int and returns null when nothing is stored. Values
    /// written here, including those from the FwProfiles callback, must therefore unbox as int.
    /// </summary>
    public object? CurrentFwProfileType
    {
        get => GetValue(CurrentFwProfileTypeProperty) is { } value ? (int)value : null;
        set => SetValue(CurrentFwProfileTypeProperty, value);
    }

    public ICommand? SetFwProfileCommand
    {
        get => (ICommand?)GetValue(SetFwProfileCommandProperty);
        set => SetValue(SetFwProfileCommandProperty, value);
    }

    public IEnumerable<FwProfile> FwProfiles
    {
        get => (IEnumerable<FwProfile>)GetValue(FwProfilesProprty);
        set => SetValue(FwProfilesProprty, value);
    }

    /// <summary>
    /// Each profile type maps to exactly one named menu item, so a type appearing twice in a
    /// collection overwrites the same item and the later profile wins.
    /// </summary>
    private void SetupFwProfileMenuItem(FwProfile fwProfile)
    {
        var menuItem = fwProfile.Type switch
        {
            FwProfileType.Available => AvailableMenuItem,
            FwProfileType.Away => AwayMenuItem,
            FwProfileType.Dnd => DndMenuItem,
            FwProfileType.CustomAvailable => CustomAvailableMenuItem,
            FwProfileType.CustomAway => CustomAwayMenuItem,
            _ => throw new Exception("Unexpected fw fwProfile type")
        };
        // The profile itself is kept in Tag so a menu click can recover which profile it stands
        // for.
        menuItem.Text = fwProfile.GetNameWithStatus();
        menuItem.Tag = fwProfile;
    }

    public ICommand NavigateToTemporaryStatusSettings
    {
        get => (ICommand)GetValue(NavigateToTemporaryStatusSettingsCommandProperty);
        set => SetValue(NavigateToTemporaryStatusSettingsCommandProperty, value);
    }

    public ICommand NavigateToOverrideOfficeHoursSettings
    {
        get => (ICommand)GetValue(NavigateToOverrideOfficeHoursSettingsProperty);
        set => SetValue(NavigateToOverrideOfficeHoursSettingsProperty, value);
    }

    public bool HasOverrideOfficeHours
    {
        get => (bool)GetValue(HasOverrideOfficeHoursProperty);
        set => SetValue(HasOverrideOfficeHoursProperty, value);
    }

    public ICommand? NavigateToCallForwardingSettings
    {
        get => (ICommand?)GetValue(NavigateToCallForwardingSettingsCommandProperty);
        set => SetValue(NavigateToCallForwardingSettingsCommandProperty, value);
    }

    public bool IsCallForwardingAllowed
    {
        get => (bool)GetValue(IsCallForwardingAllowedProperty);
        set => SetValue(IsCallForwardingAllowedProperty, value);
    }

    public bool IsRingerMuted
    {
        get => (bool)GetValue(IsRingerMutedProperty);
        set => SetValue(IsRingerMutedProperty, value);
    }

    public ICommand? ConfigureRingerCommand
    {
        get => (ICommand?)GetValue(ConfigureRingerCommandProperty);
        set => SetValue(ConfigureRingerCommandProperty, value);
    }

    public ICommand NavigateToProfilesCommand
    {
        get => (ICommand)GetValue(NavigateToProfilesCommandProperty);
        set => SetValue(NavigateToProfilesCommandProperty, value);
    }

    public ICommand NavigateToGreetingsCommand
    {
        get => (ICommand)GetValue(NavigateToGreetingsCommandProperty);
        set => SetValue(NavigateToGreetingsCommandProperty, value);
    }

    public ICommand MonitorQualityCommand
    {
        get => (ICommand)GetValue(MonitorQualityCommandProperty);
        set => SetValue(MonitorQualityCommandProperty, value);
    }

    public QualityMonitoringStatus MonitoringStatus
    {
        get => (QualityMonitoringStatus)GetValue(MonitoringStatusProperty);
        set => SetValue(MonitoringStatusProperty, value);
    }

    public ColorSchemeProvider ColorSchemeProvider { get; }

    /// <summary>
    /// With no Header there is nothing to show in the flyout, so the press navigates to the
    /// profiles page instead; the null-conditional call does nothing when no command is bound.
    /// Otherwise the flyout attached to the picture element is opened.
    /// </summary>
    private void PersonePicture_PointerPressed(object sender, PointerRoutedEventArgs e)
    {
        if (Header is null)
        {
            // Executed through CheckAndExecute with a null parameter. The early return keeps the
            // flyout from opening as well.
            NavigateToProfilesCommand?.CheckAndExecute(null);
            return;
        }

        FlyoutBase.ShowAttachedFlyout(PersonePicture);
    }

    /// <summary>
    /// Maps each defined status to an icon: Unknown gives no icon, Disabled a clock and Enabled a
    /// chart line. An undefined enum value, such as one cast from an integer, throws
    /// ArgumentOutOfRangeException rather than falling back to a default.
    /// </summary>
    public static EFontAwesomeIcon GetMonitoringIcon(QualityMonitoringStatus status)
    {
        return status switch
        {
            QualityMonitoringStatus.Unknown => EFontAwesomeIcon.None,
            QualityMonitoringStatus.Disabled => EFontAwesomeIcon.Regular_Clock,
            QualityMonitoringStatus.Enabled => EFontAwesomeIcon.Solid_ChartLine,
            _ => throw new ArgumentOutOfRangeException(nameof(status), status,
                "Unknown value of enum 'QualityMonitoringStatus'")
        };
    }

    /// <summary>
    /// Only Unknown hides the item, matching GetMonitoringIcon returning no icon for that status.
    /// Disabled and Enabled, and any other value, show it.
    /// </summary>
    public static Visibility ShowMonitoringItem(QualityMonitoringStatus status)
    {
        return status == QualityMonitoringStatus.Unknown
            ? Visibility.Collapsed
            : Visibility.Visible;
    }
}
