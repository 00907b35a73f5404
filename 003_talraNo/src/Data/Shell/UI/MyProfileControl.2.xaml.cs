/*
 * Backs a WinUI user control that shows a profile picture and exposes its state and actions as
 * dependency properties for the host to bind. Most of these properties only hold values or
 * commands. FwProfiles is the exception: its change callback walks the new collection, relabels
 * one fixed menu item per profile and derives CurrentFwProfileType from whichever profile is
 * selected. Pressing the picture either opens the flyout attached to it, when a Header is present,
 * or runs NavigateToProfilesCommand.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using _talraNo.Data.FwProfiles;
using _talraNo.Data.Queues;
using CommunityToolkit.WinUI.UI.Controls;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Imaging;
using Microsoft.UI.Xaml.Shapes;

namespace _talraNo.Data.Shell.UI;

public sealed partial class MyProfileControl: UserControl
{
	public MyProfileControl()
	{
		// Assigns the named elements, such as the menu items and PersonePicture, that
		// SetupFwProfileMenuItem and the pointer handler use.
		InitializeComponent();
	}

	public MyProfileHeader Header
	{
		get => (MyProfileHeader) GetValue(HeaderProperty);
		set => SetValue(HeaderProperty, value);
	}

	public static readonly DependencyProperty HeaderProperty =
		DependencyProperty.Register(
			"Header",
			typeof(MyProfileHeader),
			typeof(MyProfileControl),
			new PropertyMetadata(null));

	public static readonly DependencyProperty UserPictureProperty =
		DependencyProperty.Register(
			"UserPicture",
			typeof(Controls.UserPictureState),
			typeof(MyProfileControl),
			new PropertyMetadata(null));

	public Controls.UserPictureState? UserPicture
	{
		get => (Controls.UserPictureState?)GetValue(UserPictureProperty);
		set => SetValue(UserPictureProperty, value);
	}

	public static readonly DependencyProperty QueueStatusProperty =
		DependencyProperty.Register(
			"QueueStatus",
			typeof(QueueLoginStatus),
			typeof(MyProfileControl),
			new PropertyMetadata(null));

	public QueueLoginStatus? QueueStatus
	{
		get => (QueueLoginStatus?)GetValue(QueueStatusProperty);
		set => SetValue(QueueStatusProperty, value);
	}

	public static readonly DependencyProperty ToggleQueueStatusCommandProperty =
		DependencyProperty.Register(
			"ToggleQueueStatusCommand",
			typeof(ICommand),
			typeof(MyProfileControl),
			new PropertyMetadata(null));

	public ICommand? ToggleQueueStatusCommand
	{
		get => (ICommand?)GetValue(ToggleQueueStatusCommandProperty);
		set => SetValue(ToggleQueueStatusCommandProperty, value);
	}

	public static readonly DependencyProperty CurrentFwProfileTypeProperty =
		DependencyProperty.Register(
			"CurrentFwProfileType",
			typeof(object),
			typeof(MyProfileControl),
			new PropertyMetadata(null));

	public object? CurrentFwProfileType
	{
		get
		{
			// The value is read once and checked for null before the cast, so an unset property
			// yields null instead of throwing on the unboxing cast.
			var value = GetValue(CurrentFwProfileTypeProperty);
			if (value == null)
			{
				return null;
			}

			return (int) value;
		}
		set => SetValue(CurrentFwProfileTypeProperty, value);
	}

	public static readonly DependencyProperty SetFwProfileCommandProperty =
		DependencyProperty.Register(
			"SetFwProfileCommand",
			typeof(ICommand),
			typeof(MyProfileControl),
			new PropertyMetadata(null));

	public ICommand? SetFwProfileCommand
	{
		get => (ICommand?) GetValue(SetFwProfileCommandProperty);
		set => SetValue(SetFwProfileCommandProperty, value);
	}

	public static readonly DependencyProperty FwProfilesProprty =
		DependencyProperty.Register(
			"FwProfiles",
			typeof(IEnumerable<FwProfile>),
			typeof(MyProfileControl),
			new PropertyMetadata(null, (dependencyObject, args) =>
			{
				// The callback ignores any value that is not an IEnumerable<FwProfile>, including
				// null. Clearing FwProfiles therefore leaves the menu texts and
				// CurrentFwProfileType as they were.
				if (dependencyObject is MyProfileControl control)
				{
					if (args.NewValue is IEnumerable<FwProfile> fwProfiles)
					{
						var anyFwProfileSelected = false;
						// Every profile is applied in order, and a later profile replaces any
						// earlier one. If two profiles share a Type, the later one's name ends up
						// on the shared item. If several are selected, the last one wins. For
						// example, [Away (selected), Dnd (selected)] leaves CurrentFwProfileType
						// at Dnd.
						foreach (var fwProfile in fwProfiles)
						{
							control.SetupFwProfileMenuItem(fwProfile);
							if (fwProfile.IsSelected)
							{
								control.CurrentFwProfileType = fwProfile.Type;
								anyFwProfileSelected = true;
							}
						}

						// Resets the selection when the new collection has no selected profile, or
						// is empty, so a stale selection from an earlier collection does not
						// remain.
						if (!anyFwProfileSelected)
						{
							control.CurrentFwProfileType = null;
						}
					}
				}
			}));

	public IEnumerable<FwProfile>? FwProfiles
	{
		get => (IEnumerable<FwProfile>?) GetValue(FwProfilesProprty);
		set => SetValue(FwProfilesProprty, value);
	}

	/// <summary>
	/// Maps each of the five known profile types to its fixed menu item. Any other type throws, and
	/// the exception escapes the FwProfiles change callback, so the rest of that collection is not
	/// processed.
	/// </summary>
	private void SetupFwProfileMenuItem(FwProfile fwProfile)
	{
		MenuFlyoutItem menuItem;
		switch (fwProfile.Type)
		{
			case FwProfileType.Available:
				menuItem = AvailableMenuItem;
				break;
			case FwProfileType.Away:
				menuItem = AwayMenuItem;
				break;
			case FwProfileType.Dnd:
				menuItem = DndMenuItem;
				break;
			case FwProfileType.CustomAvailable:
				menuItem = CustomAvailableMenuItem;
				break;
			case FwProfileType.CustomAway:
				menuItem = CustomAwayMenuItem;
				break;
			default:
				throw new Exception("Unexpected fw fwProfile type");
		}

		menuItem.Text = fwProfile.Name;
		// The menu item keeps the whole profile object in Tag, not just its name.
		menuItem.Tag = fwProfile;
	}

	public static readonly DependencyProperty ConfigureFwProfilesCommandProperty =
		DependencyProperty.Register(
			"ConfigureFwProfilesCommand",
			typeof(ICommand),
			typeof(MyProfileControl),
			new PropertyMetadata(null));

	public ICommand? ConfigureFwProfilesCommand
	{
		get => (ICommand?) GetValue(ConfigureFwProfilesCommandProperty);
		set => SetValue(ConfigureFwProfilesCommandProperty, value);
	}

	public static readonly DependencyProperty IsRingerMutedProperty =
		DependencyProperty.Register(
			"IsRingerMuted",
			typeof(bool),
			typeof(MyProfileControl),
			new PropertyMetadata(false));

	/// <summary>
	/// Defaults to false, as registered in its metadata.
	/// </summary>
	public bool IsRingerMuted
	{
		get => (bool) GetValue(IsRingerMutedProperty);
		set => SetValue(IsRingerMutedProperty, value);
	}

	public static readonly DependencyProperty ConfigureRingerCommandProperty =
		DependencyProperty.Register(
			"ConfigureRingerCommand",
			typeof(ICommand),
			typeof(MyProfileControl),
			new PropertyMetadata(null));

	public ICommand? ConfigureRingerCommand
	{
		get => (ICommand?) GetValue(ConfigureRingerCommandProperty);
		set => SetValue(ConfigureRingerCommandProperty, value);
	}

	public static readonly DependencyProperty NavigateToProfilesCommandProperty =
		DependencyProperty.Register(
			"NavigateToProfilesCommand",
			typeof(ICommand),
			typeof(MyProfileControl),
			new PropertyMetadata(null));

	public ICommand? NavigateToProfilesCommand
	{
		get => (ICommand?) GetValue(NavigateToProfilesCommandProperty);
		set => SetValue(NavigateToProfilesCommandProperty, value);
	}

	private void PersonePicture_PointerPressed(object sender, PointerRoutedEventArgs e)
	{
		// A non-null Header takes priority: the attached flyout is shown, and the navigation
		// command is not considered.
		if (Header != null)
		{
			FlyoutBase.ShowAttachedFlyout(PersonePicture);
		}
		else if (NavigateToProfilesCommand?.CanExecute(null) is true)
		{
			// This is reached only when the command is non-null and CanExecute returned true. The
			// pattern match treats a null command the same as one that cannot execute.
			NavigateToProfilesCommand.Execute(null);
		}
	}
}
